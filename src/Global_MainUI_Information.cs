/*
 * Shows another player's profile in one of two panels, chosen by the eCreateType of the
 * PlayerTotalInfo passed on creation. Awake hides all three candidate panels. SetBaseInfomation
 * then activates the alliance or friend panel, wraps its five key children in a Layout indexed by
 * eMain, and fills in the name, level and power text. It also loads the HV prefab, the player icon
 * and the team icons, and wires the close button. The nested PlayerBaseInfo and PlayerTotalInfo
 * classes carry the data, and ClickObj wraps the layout's left and right buttons for outside
 * callers.
 */
using System;
using UnityEngine;
using com.teldatia.game.protobuf;

public class Global_MainUI_Information : MainUIBase
{
    /// <summary>
    /// Built in SetBaseInfomation. Get, Child_MainInfo, the ClickObj properties and the team icons
    /// all read through it, so none of them work before creation data arrives.
    /// </summary>
    Layout m_layout;
    PlayerTotalInfo m_reviewPlayer;

    #region OnCreateUISend 創立時需訂閱此UI所需參數
    /// <summary>
    /// 創立時需訂閱此UI所需參數
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnCreateUISend(params object[] iObject)
    {
        if (iObject != null)
        {
            // Anything other than a PlayerTotalInfo in the first slot is ignored, and no panel is
            // filled.
            if (iObject[0] is PlayerTotalInfo)
            {
                SetBaseInfomation(iObject[0] as PlayerTotalInfo);
            }
        }
    }
    #endregion

    #region OnUpdateUI Stack順序變動呼叫
    /// <summary>
    /// 每個Stack層所負責的專屬Function(Override Only)
    /// 此 UI 是跳出關掉使用
    /// </summary>
    /// <param name="iDestroyUIClassType">跳出關掉使用</param>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject) { }
    #endregion

    #region OnEscKeyCalled ESC後的動作
    /// <summary>
    /// ESC後的動作
    /// </summary>
    public override void OnEscKeyCalled()
    {
        // Destroys the view directly with no sound. The return button plays the back sound first,
        // through OnClick_Return.
        this.DesrtoyUIView_MySelf();
    }
    #endregion

    #region OnUIMessage 訊息互動，動作編號統一用 UIViewMessage CallUIMsgID
    public override void OnUIMessage(params object[] iObject) { }
    #endregion

    #region OnDirectlyCloseThisUI 直接關閉此UI(不會有關閉效果直接毀掉)
    /// <summary>
    /// 直接關閉此UI(不會有關閉效果直接毀掉)
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    #endregion



    GameObject Get(Layout.eMain ieMain) { return m_layout.Get(ieMain); }
    void Awake()
    {
        // Of these three panels, only Information and Information_forAlliance are switched back on
        // later, by SetBaseInfomation.
        GetGO("Fight").SetActive(false);
        GetGO("Information").SetActive(false);
        GetGO("Information_forAlliance").SetActive(false);
    }
    void Start()
    {
        UIInitEnd();
    }

    void OnClick_Return()
    {
        PlaySE("02_ClickBack");
        OnEscKeyCalled();
    }
    /// <summary>
    /// These return the current layout's left and right wrappers and are valid only after
    /// SetBaseInfomation has built m_layout.
    /// </summary>
    public ClickObj ClickObj_Left { get { return m_layout.clickObj_Left; } }
    public ClickObj ClickObj_Right { get { return m_layout.clickObj_Right; } }

    /// <summary>
    /// Child names are looked up under iGroup_View and must be listed in eMain order, because
    /// Layout indexes the returned array by the enum value.
    /// </summary>
    Layout Create_Layout(string iGroup_View, string[] iAry_ViewChild)
    {
        return new Layout(GetGOs  (GetGO(iGroup_View).transform, iAry_ViewChild));
    }
    GameObject Child_MainInfo(string iUIObjName) { return GetGO(Get(Layout.eMain.UI_MainInfo).transform, iUIObjName); }
    void SetBaseInfomation(PlayerTotalInfo iPlayInfo)
    {
        m_reviewPlayer = iPlayInfo;
        // Alliance players get the Information_forAlliance panel, and friends get the Information
        // panel.
        if (IsAlliancePlayerInfo())
        {
            GetGO("Information_forAlliance").SetActive(true);
            // Here Btn_Promotion lands at index 2 and Btn_out at index 3, so they become
            // Click_LeftBtn and Click_RightBtn.
            m_layout = Create_Layout( "Information_forAlliance",
                new string[] { "Player_Information", "heroSelect_IconALL", "Btn_Promotion", "Btn_out", "Close_Btn" });
            SetDetailInfo_Alliance();

            Child_MainInfo("Image_Title_VIP").SetActive(RPS_ProjectSettings.Get_VipState);
            Child_MainInfo("Image_VipDigits_root").SetActive(RPS_ProjectSettings.Get_VipState);
        }
        else if (IsFriendPlayerInfo())
        {
            GetGO("Information").SetActive(true);
            m_layout = Create_Layout( "Information",
                new string[] { "Friends_Information", "heroSelect_IconALL", "Btn_Left", "Btn_Right", "Close_Btn" });
            // The friend panel hides its guild name and guild rank rows.
            Child_MainInfo("Text_GuildName_title").SetActive(false);
            Child_MainInfo("Text_GuildName").SetActive(false);
            Child_MainInfo("Text_GuildRank_title").SetActive(false);
            Child_MainInfo("Text_GuildRank").SetActive(false);
            SetDetailInfo_Friend();
        }

        // The icon arrives asynchronously and is attached as the only child of Icon_Player_root.
        Singleton<GlobalIconModule>.Ins.GetPlayerIcon(iPlayInfo.IconClz, iPlayInfo.ePlayerType, (IconClass iIconClz, PlayerIcon iPlayerIcon) =>
        {
            Utility.AddChild_OnlyMe(iPlayerIcon.gameObject, GetObj_IconRoot());
        });

        SetTeamMemberIcon();

        m_layout.SetCloseEvent(OnClick_Return);

        // Runs for both layouts, so the VIP title and digit root follow the project's VIP setting.
        Child_MainInfo("Image_Title_VIP").SetActive(RPS_ProjectSettings.Get_VipState);
        Child_MainInfo("Image_VipDigits_root").SetActive(RPS_ProjectSettings.Get_VipState);
    }

    GameObject GetObj_IconRoot()
    {
        return GetGO(Get(Layout.eMain.UI_MainInfo).transform, "Icon_Player_root");
    }

    bool IsAlliancePlayerInfo() { return m_reviewPlayer.eCreateType == PlayerBaseInfo.eLayoutType.Alliance; }
    bool IsFriendPlayerInfo() { return m_reviewPlayer.eCreateType == PlayerBaseInfo.eLayoutType.Friend; }
    /// <summary>
    /// Holds the five root objects in eMain order. The left and right ClickObj wrappers are created
    /// once, in the constructor.
    /// </summary>
    class Layout
    {
        public enum eMain
        {
            UI_MainInfo,
            UI_TeamMember,
            Click_LeftBtn,
            Click_RightBtn,
            Click_Close
        }
        GameObject[] m_layout_MainGOs;
        ClickObj m_clickObj_Left;
        ClickObj m_clickObj_Right;

        public Layout(GameObject[] iAry_rootGameObjs)
        {
            m_layout_MainGOs = iAry_rootGameObjs;
            m_clickObj_Left = new ClickObj(Get(eMain.Click_LeftBtn));
            m_clickObj_Right = new ClickObj(Get(eMain.Click_RightBtn));
        }

        /// <summary>
        /// Casts the enum to its position, so eMain.Click_Close reads index 4 of the array.
        /// </summary>
        public GameObject Get(eMain ieMain) { return m_layout_MainGOs[(int)ieMain]; }
        public ClickObj clickObj_Left { get { return m_clickObj_Left; } }
        public ClickObj clickObj_Right { get { return m_clickObj_Right; } }

        public void SetCloseEvent(Action iOnClick) 
        {
            Get(eMain.Click_Close).GetorAddComponent<BtnClickEvent>().OnBtnClickCall = iOnClick;
        }
    }
    void SetTeamMemberIcon()
    {
        // Slots are matched to team members by sibling index. With 3 roles and 5 child slots,
        // slots 0 to 2 get icons, and slots 3 and 4 are left as they are.
        Transform _tra_root = Get(Layout.eMain.UI_TeamMember).transform;
        RoleMain[] _rmark = m_reviewPlayer.GetTeam_RoleMainData;
        int _team_Max = _rmark.Length;
        foreach (Transform child in _tra_root)
        {
            int index = child.GetSiblingIndex();
            if (index < _team_Max)
            {
                CacheRoleIcon_SubUI _roleIcon = child.gameObject.GetorAddComponent<CacheRoleIcon_SubUI>();
                _roleIcon.SetRole(_rmark[index], (RoleMainIcon iRoleIcon) => 
                { 
                    iRoleIcon.SetIconType_Role(false);
                });
            }
        }
    }

    public class PlayerBaseInfo
    {
        public enum eLayoutType
        {
            Alliance,
            Friend,
        }
        public eLayoutType eCreateType;
    
        public PlayerIcon.ePlayerIconType ePlayerType;
        public IconClass IconClz;
        public int Player_LV;
        public string Player_Name;
        public int Player_FightingForce;
        public int Player_HV;
    } 
    public class PlayerTotalInfo : PlayerBaseInfo
    {
        /// <summary>
        /// Copies every base field. The alliance fields and the team array keep their defaults
        /// until the caller sets them.
        /// </summary>
        public PlayerTotalInfo(PlayerBaseInfo iPlayerBaseInfo)
        {
            this.eCreateType = iPlayerBaseInfo.eCreateType;
            this.ePlayerType = iPlayerBaseInfo.ePlayerType;
            this.IconClz = iPlayerBaseInfo.IconClz;
            this.Player_LV = iPlayerBaseInfo.Player_LV;
            this.Player_Name = iPlayerBaseInfo.Player_Name;
            this.Player_FightingForce = iPlayerBaseInfo.Player_FightingForce;
            this.Player_HV = iPlayerBaseInfo.Player_HV;
        }
        
        #region Alliance
        public string AlliacneName;
        public string Vocation;
        public int DonateValue;
        #endregion

        #region Other
        public RoleMain[] GetTeam_RoleMainData;
        #endregion
    }

    void SetDetailInfo_Friend()
    {
        Get(Layout.eMain.UI_MainInfo).SetActive(true);
        ExtendFunction.SetText(Child_MainInfo("Text_PlayerName"), m_reviewPlayer.Player_Name);
        ExtendFunction.SetText(Child_MainInfo("Text_TeamLv"), m_reviewPlayer.Player_LV.ToString());
        ExtendFunction.SetText(Child_MainInfo("Text_TeamAbility"), m_reviewPlayer.Player_FightingForce.ToString());

        // Loads a prefab named from the HV value under Image_VipDigits_root, so HV 5 loads
        // Gift_Hv5. The load callback does nothing further.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("Gift_Hv" + m_reviewPlayer.Player_HV, (iLoadPrefab) =>
        {

        }, null, Child_MainInfo("Image_VipDigits_root"));
    }
    void SetDetailInfo_Alliance()
    {
        Get(Layout.eMain.UI_MainInfo).SetActive(true);

        ExtendFunction.SetText(Child_MainInfo("Text_PlayerName"), m_reviewPlayer.Player_Name);
        ExtendFunction.SetText(Child_MainInfo("Text_TeamLv_Title"), eGameText.UIPhrase.Global.player_lv);
        ExtendFunction.SetText(Child_MainInfo("Text_TeamLv"), m_reviewPlayer.Player_LV.ToString());
        ExtendFunction.SetText(Child_MainInfo("Text_TeamAbility_Title"), eGameText.UIPhrase.Global.fighting_power);
        ExtendFunction.SetText(Child_MainInfo("Text_TeamAbility"), m_reviewPlayer.Player_FightingForce.ToString());

        // The position and contribution rows are shown only when AlliacneName is non-empty.
        bool _bHasAlliance = !string.IsNullOrEmpty(m_reviewPlayer.AlliacneName);
        Child_MainInfo("position").SetActive(_bHasAlliance);
        Child_MainInfo("contribution").SetActive(_bHasAlliance);

        if (_bHasAlliance)
        {
            ExtendFunction.SetText(Child_MainInfo("Text_position_Title"), eGameText.UIPhrase.AllianceUI.vocation);
            ExtendFunction.SetText(Child_MainInfo("Text_position"), m_reviewPlayer.Vocation);
            ExtendFunction.SetText(Child_MainInfo("Text_contribution_Title"), eGameText.UIPhrase.AllianceUI.aggregate_contribution);
            ExtendFunction.SetText(Child_MainInfo("Text_contribution"), m_reviewPlayer.DonateValue.ToString());
        }

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("Gift_Hv" + m_reviewPlayer.Player_HV, (iLoadPrefab) =>
        {

        }, null, Child_MainInfo("Image_VipDigits_root"));
    }

    /// <summary>
    /// Each button action goes through ClickDelegate, which fetches the object's BtnClickEvent or
    /// adds one on first use.
    /// </summary>
    public class ClickObj:SubUIBase
    {
        GameObject m_ClickObj;
        public ClickObj(GameObject iClickObj) 
        {
            m_ClickObj = iClickObj;
        }
        BtnClickEvent ClickDelegate { get { return m_ClickObj.GetorAddComponent<BtnClickEvent>(); } }
        public void SetBtnClick_CallWithCustomObj<T>(T iCustomObj, Action<bool, T> iOnBtnClickCallWithCustomObj)
        {
            ClickDelegate.SetBtnClick_CallWithCustomObj<T>(iCustomObj, iOnBtnClickCallWithCustomObj);
        }
        public void SetBtnClick(Action iOnBtnClickCallback)
        {
            ClickDelegate.OnBtnClickCall = iOnBtnClickCallback;
        }
        /// <summary>
        /// Sets the label on the button's child object named Text.
        /// </summary>
        public void SetBtnTxt(string iTxt) { ExtendFunction.SetText(GetGO(m_ClickObj.transform, "Text"), iTxt); }
        public void BtnState(bool iIsOpen) { m_ClickObj.SetActive(iIsOpen); }
    }


}
