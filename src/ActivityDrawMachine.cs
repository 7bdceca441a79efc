/*
 * Drives one activity draw machine panel with a front and a back face, which are switched by
 * animator states. OnSettingLayoutInfo must run first: it fetches the DrawMachine that Start,
 * Update and OnSettingDrawUseItemIcon read, and it sets the flag that gates the per-frame
 * countdown. Start then builds the feature role icons, a render texture and an asynchronously
 * created camera that shows a 3D model of the selected role. Cost groups switch between a base
 * item icon and a second item icon based on the machine's IsCanDrawUseRoll checks. The draw
 * buttons hand prebuilt DrawExpense objects to caller-supplied actions.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

public class ActivityDrawMachine : DrawMachineUI
{
    #region ~ eMain ~
    /// <summary>
    /// Each value indexes m_layout_MainGOs, so its position must match the name at the same
    /// position in the array built in Awake; for example, Click_TurnToBack is 0 and maps to
    /// "FrontShow", and Txt_Tip_N_Draw is 25 and maps to "Text_ManyDraw".
    /// </summary>
    private enum eMain
    {
        Click_TurnToBack,
        Group_Cost_front,
        Root_MachineName_front,
        Group_RoleIconRoot,
        UI_RenderTexture,
        UI_RedDot_front,
        Txt_ImportantTip,
        Txt_Tip_Countdown_front,
        Txt_CountdownActivityTime,
        Click_TurnToFront,
        Click_IntoPreviewReward,
        Click_Once_Draw,
        Click_N_Draw,
        Root_MachineName_back,
        Group_Cost_OnceDraw,
        Group_Cost_N_Draw,
        Group_Bonus_OnceDraw,
        Group_Bonus_N_Draw,
        Group_Time_Activity,
        UI_Bg_GuaranteeGain,
        UI_RedDot_Single_back,
        UI_RedDot_N_Draw_back,
        Txt_DrawCouldGain,
        Txt_Flagship,
        Txt_Tip_OnceDraw,
        Txt_Tip_N_Draw,
    }
    #endregion


    #region ~ local variable ~
    /// <summary>
    /// The same "Text_Time" object is also Txt_CountdownActivityTime in the layout array; Update
    /// writes the countdown through this reference.
    /// </summary>
    private GameObject m_txt_countdownTime;
    GameObject[] m_layout_MainGOs;

    /// <summary>
    /// Format string from game text; Update passes days, hours, minutes and seconds as arguments 0
    /// to 3.
    /// </summary>
    string m_formate_Countdown;

    Animator m_anima_turnToBackOrFront;
    SmoothCameraMove m_smoothCameraMove;
    /// <summary>
    /// Assigned when the asynchronous RT camera creation completes and destroyed in OnDestroy; if
    /// there are no feature roles, the camera is never created and the field keeps its serialized
    /// value.
    /// </summary>
    [SerializeField]
    GameObject m_group_RTCamera;
    /// <summary>
    /// Taken from RenderTexture.GetTemporary; OnDestroy releases it and then nulls the field, so
    /// the release happens only once.
    /// </summary>
    RenderTexture m_renderTxture_role3DModule;
    /// <summary>
    /// The selected role icon: the index 0 icon after setup, then replaced each time a different
    /// icon is clicked.
    /// </summary>
    RoleMainIcon m_lastClickRoleIcon;

    DrawMachine m_drawMachine;
    /// <summary>
    /// Cached IsExistEndTime result; it gates the countdown in Update and the visibility of the
    /// activity time group.
    /// </summary>
    bool m_isExistAcitivityTime;
    #endregion


    #region UI 基本流程
    public override bool IsGenericLayout()
    {
        return false;
    }

    /// <summary>
    /// Resets the once-draw tip to the same string OnSettingLayoutInfo gives it, so it follows the
    /// machine's current state.
    /// </summary>
    public override void OnDrawResEvent()
    {
        Layout(eMain.Txt_Tip_OnceDraw).SetText(m_drawMachine.GetStr_GainItemWhenDraw_N_times());
    }

    /// <summary>
    /// Re-runs the cost item choice so the cost groups and red dots match the machine's state on
    /// return.
    /// </summary>
    public override void OnReturnToMainUI()
    {
        OnSettingDrawUseItemIcon();
    }


    /// <summary>
    /// Indexes the cached array by enum value; Awake must have run first, otherwise the array is
    /// null.
    /// </summary>
    GameObject Layout(eMain ieMain) { return m_layout_MainGOs[(int)ieMain]; }
    Transform LayoutTrans(eMain ieMain) { return Layout(ieMain).transform; }

    void Awake()
    {
        // Names are given in eMain order; adding or removing an enum value needs the same change
        // here at the same position.
        m_layout_MainGOs = GetGOs
        (
            new string[]
            {
                "FrontShow",
                "Group_DrawCost",
                "Root_Title_front",
                "Player_icon",
                "Screen_Charactor",
                "Global_RedPoint",
                "Text_rule_front",
                "Text_TimeInfo",
                "Text_Time",
                "Btn_return",
                "Btn_Reward",
                "Btn_one",
                "Btn_ten",
                "Root_Title_back",
                "Group_Single",
                "Group_Ten",
                "OneDrawTip",
                "TenDrawTip",
                "Group_ActivityTime",
                "img_guarantee",

                "RedPoint_Single_back",
                "RedPoint_Ten_back",

                "Text_DrawCouldGain",
                "Text_Flagship",
                "Text_OneDraw",
                "Text_ManyDraw"
            }
            );


        // This animator plays the turn states requested by the two face-turning click handlers.
        m_anima_turnToBackOrFront = this.GetComponent<Animator>();
        m_txt_countdownTime = GetGO("Text_Time");
        m_formate_Countdown = GetGameText(eGameText.UIPhrase.DrawCardUI.countdownTime_format);

        // Only the face-turning buttons are wired here; the preview and draw buttons are wired
        // later by the public SetClickEvent methods.
        SetClickComponent(ActivityDrawMachine.eMain.Click_TurnToBack, OnClick_TurnToBack);
        SetClickComponent(ActivityDrawMachine.eMain.Click_TurnToFront, OnClick_TurnToFront);
    }


    void Start()
    {
        Layout(ActivityDrawMachine.eMain.Txt_ImportantTip).SetText(eGameText.UIPhrase.DrawCardUI.get_activity_role);

        Layout(ActivityDrawMachine.eMain.Txt_Tip_Countdown_front).SetText(eGameText.UIPhrase.DrawCardUI.activity_over);

        GetGO(LayoutTrans(eMain.Click_IntoPreviewReward), "Text").SetText(eGameText.UIPhrase.DrawCardUI.review);

        Layout(eMain.Txt_DrawCouldGain).SetText(eGameText.UIPhrase.DrawCardUI.probability_to_get);

        // Reads m_drawMachine, so OnSettingLayoutInfo must have been called before Start runs.
        OnSetting_Create3DModelAndIcon();
    }


    void Update()
    {
        // Refreshes every frame while an end time exists; for a remaining span of 1 day 2 hours 3
        // minutes 4 seconds, the format receives 1, 2, 3, 4.
        if (m_isExistAcitivityTime)
        {
            TimeSpan t = m_drawMachine.GetTimeSpane_Deadline();
            m_txt_countdownTime.SetText(string.Format(m_formate_Countdown, t.Days, t.Hours, t.Minutes, t.Seconds));
        }
    }

    void OnDestroy()
    {
        // Destroys the camera group assigned in the camera creation callback, then returns the
        // texture taken by GetTemporary to Unity's temporary pool.
        Destroy(m_group_RTCamera);
        if (m_renderTxture_role3DModule != null)
        {
            RenderTexture.ReleaseTemporary(m_renderTxture_role3DModule);
            m_renderTxture_role3DModule = null;
        }
    }
    #endregion

    #region [ method ~ Setting ]


    /// <summary>
    /// Gets or adds the click component and writes InputID only when it differs from the requested
    /// id.
    /// </summary>
    BtnClickEvent GetClickBtn_AndSetInputId(ActivityDrawMachine.eMain ieMain_ClickGo, string iInputId)
    {
        BtnClickEvent clickEvent = Layout(ieMain_ClickGo).GetorAddComponent<BtnClickEvent>();

        if (clickEvent.InputID != iInputId)
        {
            clickEvent.InputID = iInputId;
        }

        return clickEvent;
    }

    void SetClickComponent(ActivityDrawMachine.eMain ieMain_ClickGo, Action iClickAction)
    {
        // Every button wired here gets the id "-1", and its OnBtnClickCall is replaced, so a later
        // call overrides the earlier action.
        GetClickBtn_AndSetInputId(ieMain_ClickGo, "-1").OnBtnClickCall = iClickAction;
    }


    /// <summary>
    /// Does anything only when the machine has feature roles; with none, no icons are filled, no
    /// render texture or camera is created, and m_smoothCameraMove stays null.
    /// </summary>
    void OnSetting_Create3DModelAndIcon()
    {
        List<RoleMain> _lzt_featureRole = m_drawMachine.GetLzt_FeatureRoles();
        int _featureRoleCounter = _lzt_featureRole.Count;

        if (_featureRoleCounter > 0)
        {
            // Child n of the icon root receives role n, and children past the role count are left
            // untouched; for example, with 3 roles and 5 children, children 3 and 4 get nothing.
            foreach (Transform layout in LayoutTrans(ActivityDrawMachine.eMain.Group_RoleIconRoot))
            {


                int _childIdx = layout.GetSiblingIndex();

                if (_childIdx < _featureRoleCounter)
                {
                    // The role icon is ready only inside this callback, so click wiring and the
                    // initial selection are done here.
                    layout.gameObject.AddComponent<CacheRoleIcon_SubUI>().SetRole(_lzt_featureRole[_childIdx], (iRoleIcon) =>
                    {
                        iRoleIcon.SetIconType_Role(true);
                        iRoleIcon.LongPressEnterLibary();

                        //*** C# note. 在lambda original variable _childIdx 要重新給值
                        iRoleIcon.gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = () => OnClick_ReviewRoleIcon(iRoleIcon, _lzt_featureRole[_childIdx]);


                        // Index 0 is the default selection, matching the model first shown by
                        // Change3DRoleModel(_lzt_featureRole[0]).
                        if (_childIdx == 0)
                        {
                            iRoleIcon.SetSelectStatus(true);
                            m_lastClickRoleIcon = iRoleIcon;
                        }
                    });
                }
            }

            // A 320 by 275 texture with a 24-bit depth buffer; it is shown on the Screen_Charactor
            // RawImage and rendered into by the RT camera once that camera exists.
            RenderTexture _renderTxture_role3DModule = RenderTexture.GetTemporary(320, 275, 24, RenderTextureFormat.ARGB32);
            m_renderTxture_role3DModule = _renderTxture_role3DModule;
            GetGO("Screen_Charactor").GetComponent<RawImage>().texture = _renderTxture_role3DModule;

            // Camera creation is asynchronous; the first model load waits inside the callback
            // because it needs m_smoothCameraMove.target, which is assigned there.
            Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Drawcard", (iRTCamera) =>
            {
                m_group_RTCamera = iRTCamera;

                Camera _rtCamera = GetGO(iRTCamera.transform, "RTCamera_Drawcard").GetComponent<Camera>();
                _rtCamera.targetTexture = _renderTxture_role3DModule;

                m_smoothCameraMove = _rtCamera.GetComponent<SmoothCameraMove>();
                m_smoothCameraMove.target = GetGO(iRTCamera.transform, "root_hero").transform;

                Change3DRoleModel(_lzt_featureRole[0]);
            });
        }
    }

    void Change3DRoleModel(RoleMain iReviewRole)
    {
        // Model creation is asynchronous; the callback parents the model under the camera target
        // and then aims the camera according to the model's height class.
        Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(iReviewRole.RoleModelID, iReviewRole.StarLv, (i3DRoleModel) =>
        {
            Utility.AddChild_OnlyMe(i3DRoleModel, m_smoothCameraMove.target.gameObject);

            RoleModelSize _modelSizeHelper = new RoleModelSize(i3DRoleModel);
            Vector3 _modelRotateAngle;
            // RoleModelSize derives position and rotation from the model's root heights, and
            // SetPosAndRotation applies them to the camera.
            Vector3 _modelPoint = _modelSizeHelper.GetModelPos_OutRotate(out _modelRotateAngle);

            m_smoothCameraMove.SetPosAndRotation(_modelPoint, _modelRotateAngle);
        });
    }


    /// <summary>
    /// Shows IconRoot_Cost2 with the second item's icon, hides IconRoot_Cost1, and writes the
    /// item's FormatCount to Text_Cost.
    /// </summary>
    void OnUseSecondItem(ActivityDrawMachine.eMain ieMain_Group, DrawMachine.UseDrawItem iUseDrawItem)
    {
        Transform _root = LayoutTrans(ieMain_Group);
        GameObject _group_IconSecondTotal = GetGO(_root, "IconRoot_Cost2");
        _group_IconSecondTotal.GetorAddComponent<SimpleIcon>().SetIcon(iUseDrawItem.ItemSetting.uiAssetID);
        _group_IconSecondTotal.SetActive(true);

        GetGO(_root, "IconRoot_Cost1").SetActive(false);
        GetGO(_root, "Text_Cost").SetText(iUseDrawItem.FormatCount);
    }

    /// <summary>
    /// Inverse of OnUseSecondItem: shows the base icon root and writes the plain cost amount.
    /// </summary>
    void OnUseFirstItem(ActivityDrawMachine.eMain ieMain_Group, string iCostAmount)
    {
        Transform _root = LayoutTrans(ieMain_Group);
        GetGO(_root, "IconRoot_Cost1").SetActive(true);
        GetGO(_root, "IconRoot_Cost2").SetActive(false);
        GetGO(_root, "Text_Cost").SetText(iCostAmount);
    }


    void OnSettingDrawUseItemIcon()
    {
        DrawMachine.UseDrawItem _useDrawItem_once;
        // Once-draw group: uses the second item when IsCanDrawUseRoll_OnceDraw returns true,
        // otherwise the base cost from GetCost_OnceDraw.
        bool _is_useSecondItem_once = m_drawMachine.IsCanDrawUseRoll_OnceDraw(out _useDrawItem_once);
        if (_is_useSecondItem_once)
        {
            OnUseSecondItem(ActivityDrawMachine.eMain.Group_Cost_OnceDraw, _useDrawItem_once);
        }
        else
        {
            OnUseFirstItem(ActivityDrawMachine.eMain.Group_Cost_OnceDraw, m_drawMachine.GetCost_OnceDraw().ToString());
        }


        DrawMachine.UseDrawItem _useDrawItem_N_Draw;
        bool _is_useSecondItem_N_Draw = m_drawMachine.IsCanDrawUseRoll_N_Draw(out _useDrawItem_N_Draw);
        if (_is_useSecondItem_N_Draw)
        {
            OnUseSecondItem(ActivityDrawMachine.eMain.Group_Cost_N_Draw, _useDrawItem_N_Draw);
        }
        else
        {
            OnUseFirstItem(ActivityDrawMachine.eMain.Group_Cost_N_Draw, m_drawMachine.GetCost_N_Draw().ToString());
        }


        // The front cost prefers the once-draw second item, then the N-draw one, then the base
        // once cost; for example, once false and N true shows the N-draw item on the front.
        if (_is_useSecondItem_once)
        {
            OnUseSecondItem(ActivityDrawMachine.eMain.Group_Cost_front, _useDrawItem_once);
        }
        else if (_is_useSecondItem_N_Draw)
        {
            OnUseSecondItem(ActivityDrawMachine.eMain.Group_Cost_front, _useDrawItem_N_Draw);
        }
        else
        {
            OnUseFirstItem(ActivityDrawMachine.eMain.Group_Cost_front, m_drawMachine.GetCost_OnceDraw().ToString());

        }




        // The front red dot lights when either mode can use the second item; each back dot follows
        // only its own mode.
        Layout(ActivityDrawMachine.eMain.UI_RedDot_front).SetActive(_is_useSecondItem_once || _is_useSecondItem_N_Draw);
        Layout(ActivityDrawMachine.eMain.UI_RedDot_Single_back).SetActive(_is_useSecondItem_once);
        Layout(ActivityDrawMachine.eMain.UI_RedDot_N_Draw_back).SetActive(_is_useSecondItem_N_Draw);
    }


    void OnSettingBonusIconAndTxt()
    {
        // One flag drives both bonus groups, so they are shown or hidden together.
        bool _isExistBonusReward = m_drawMachine.IsExistDrawBonusReward();
        Layout(ActivityDrawMachine.eMain.Group_Bonus_OnceDraw).SetActive(_isExistBonusReward);
        Layout(ActivityDrawMachine.eMain.Group_Bonus_N_Draw).SetActive(_isExistBonusReward);

        if (_isExistBonusReward)
        {
            OnCreateBonusInfo(ActivityDrawMachine.eMain.Group_Bonus_OnceDraw, m_drawMachine.GetBonusAmount_OnceDraw());
            OnCreateBonusInfo(ActivityDrawMachine.eMain.Group_Bonus_N_Draw, m_drawMachine.GetBonusAmount_N_Draw());
        }
    }


    /// <summary>
    /// Targets the IconRoot_Cost1 child, which OnUseFirstItem shows and OnUseSecondItem hides.
    /// </summary>
    void OnCreateDrawItemBaseIcon(ActivityDrawMachine.eMain ieMain, string iResourceIcon)
    {
        OnCreateSimpleIcon(GetGO(LayoutTrans(ieMain), "IconRoot_Cost1"), iResourceIcon);
    }

    void OnCreateSimpleIcon(ActivityDrawMachine.eMain ieMain, string iResourceName)
    {
        OnCreateSimpleIcon(Layout(ieMain), iResourceName);
    }

    void OnCreateSimpleIcon(GameObject iGO, string iResourceName)
    {
        iGO.GetorAddComponent<SimpleIcon>().SetIcon(iResourceName);
    }

    void OnCreateBaseDrawItemIcon()
    {
        // The front cost group and the once-draw button use the once-draw base icon; the N-draw
        // button uses its own icon.
        OnCreateDrawItemBaseIcon(ActivityDrawMachine.eMain.Group_Cost_front, m_drawMachine.GetUIRes_BaseItemIcon_OnceDraw());
        OnCreateDrawItemBaseIcon(ActivityDrawMachine.eMain.Click_Once_Draw, m_drawMachine.GetUIRes_BaseItemIcon_OnceDraw());
        OnCreateDrawItemBaseIcon(ActivityDrawMachine.eMain.Click_N_Draw, m_drawMachine.GetUIRes_BaseItemIcon_N_Draw());
    }


    void OnCreateBonusInfo(ActivityDrawMachine.eMain ieMain, int iGainBonusAmount)
    {
        Transform _root = LayoutTrans(ieMain);

        GetGO(_root, "Root_SpecificCoin").AddComponent<SimpleIcon>().SetIcon(m_drawMachine.GetUIRes_BonusIcon());
        // GetStr_GainItem is used as a format string, with the bonus amount as argument 0.
        GetGO(_root, "Text_DrawBonusTip").SetText(string.Format(m_drawMachine.GetStr_GainItem(), iGainBonusAmount));
    }
    #endregion


    #region [ method ~ OnClick ]


    /// <summary>
    /// Clicking the icon that is already selected does nothing, so the model is not rebuilt;
    /// otherwise the selection moves and the new role's model is loaded.
    /// </summary>
    void OnClick_ReviewRoleIcon(RoleMainIcon iRoleIcon, RoleMain iReviewRole)
    {
        if (m_lastClickRoleIcon != iRoleIcon)
        {
            iRoleIcon.SetSelectStatus(true);
            m_lastClickRoleIcon.SetSelectStatus(false);
            m_lastClickRoleIcon = iRoleIcon;

            Change3DRoleModel(iReviewRole);
        }
    }

    /// <summary>
    /// Plays the page-switch sound and the Animation_Drawcard_Turnon animator state.
    /// </summary>
    void OnClick_TurnToBack()
    {
        PlaySE("03_SwitchPage");

        m_anima_turnToBackOrFront.Play("Animation_Drawcard_Turnon");
    }

    void OnClick_TurnToFront()
    {
        PlaySE("03_SwitchPage");

        m_anima_turnToBackOrFront.Play("Animation_Drawcard_Turnoff");
    }
    #endregion



    #region ~ Library ~
    /// <summary>
    /// Unlike GetClickBtn_AndSetInputId, this leaves InputID unchanged.
    /// </summary>
    BtnClickEvent GetClickEvent(GameObject iClickGobj)
    {
        return iClickGobj.GetorAddComponent<BtnClickEvent>(); ;
    }
    #endregion



    #region ~ Pulic ~

    /// <summary>
    /// NOTE: 使用順序，先 OnSettingLayoutInfo 後 SetClick(Layout Event)
    /// </summary>
    public void OnSettingLayoutInfo()
    {
        // Everything else in this method, Start and the draw click setup read this machine, so it
        // is fetched first.
        m_drawMachine = GetDrawMachine();


        m_isExistAcitivityTime = m_drawMachine.IsExistEndTime();
        Layout(ActivityDrawMachine.eMain.Group_Time_Activity).SetActive(m_isExistAcitivityTime);
        Layout(ActivityDrawMachine.eMain.UI_Bg_GuaranteeGain).SetActive(m_drawMachine.IsExistGuaranteeCount());

        // Each button label uses the drawbuy phrase with the machine's draw count for that mode.
        GetGO(LayoutTrans(ActivityDrawMachine.eMain.Click_Once_Draw), "Text_one").SetText(eGameText.UIPhrase.DrawCardUI.drawbuy, m_drawMachine.GetDrawTimes_OnceDraw());
        GetGO(LayoutTrans(ActivityDrawMachine.eMain.Click_N_Draw), "Text_ten").SetText(eGameText.UIPhrase.DrawCardUI.drawbuy, m_drawMachine.GetDrawTimes_N_Draw());


        Layout(ActivityDrawMachine.eMain.Txt_Flagship).SetText(m_drawMachine.GetStr_FlagshipObj());
        Layout(ActivityDrawMachine.eMain.Txt_Tip_OnceDraw).SetText(m_drawMachine.GetStr_GainItemWhenDraw_N_times());
        Layout(ActivityDrawMachine.eMain.Txt_Tip_N_Draw).SetText(m_drawMachine.GetStr_GainItemWhenTenDraw());



        OnCreateSimpleIcon(ActivityDrawMachine.eMain.Root_MachineName_front, m_drawMachine.GetUIRes_MachineName());
        OnCreateSimpleIcon(ActivityDrawMachine.eMain.Root_MachineName_back, m_drawMachine.GetUIRes_MachineName());
        // Base icons are set before OnSettingDrawUseItemIcon decides which of the two icon roots
        // each cost group shows.
        OnCreateBaseDrawItemIcon();

        OnSettingBonusIconAndTxt();
        OnSettingDrawUseItemIcon();
    }

    public void SetClickEvent_IntoPreviewReward(Action<DrawMachine> iClickAction)
    {
        // The closure reads m_drawMachine when clicked, so it uses the field's value at click
        // time.
        GetClickEvent(Layout(ActivityDrawMachine.eMain.Click_IntoPreviewReward)).OnBtnClickCall = () => iClickAction(m_drawMachine);
    }

    public void SetClickEvent_Once_Draw(Action<DrawExpense> iClickAction)
    {
        // The expense is built once at registration and reused for every click, so it reflects
        // m_drawMachine as of this call.
        DrawExpense _drawExpense = DrawMachineUI.Create_OnceDrawExpense(m_drawMachine, this);
        SetClickComponent(ActivityDrawMachine.eMain.Click_Once_Draw, () => iClickAction(_drawExpense));
    }

    public void SetClickEvent_N_Draw(Action<DrawExpense> iClickAction)
    {
        DrawExpense _drawExpense = DrawMachineUI.Create_N_DrawExpense(m_drawMachine, this);
        SetClickComponent(ActivityDrawMachine.eMain.Click_N_Draw, () => iClickAction(_drawExpense));
    }
    #endregion
}
