/*
 * Shows a player's avatar and account level. InitPlayerIcon picks a picture source from the player
 * data and a requested type, falling back from a social picture to the leader role's portrait and
 * from that to the level alone, while a default quality frame loads in parallel. The picture
 * arrives through method callbacks, so the readiness callback is kept in a field. Each loader
 * records its requested ID so that late, stale results are destroyed, and the caller's callback
 * fires once both picture and frame report ready.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RPSUtility;
using com.teldatia.game.protobuf;

/// <summary>
/// 玩家角色，會顯示Icon頭像，及LV，大廳的主玩家頭像。
/// </summary>
public class PlayerIcon : IconBase
{
    private GameObject m_iconPictureRoot;
    private GameObject m_QuilityBoxRoot;

    private IconClass m_IconClass;

    private bool m_iconReady = false;
    private bool m_QuilityReady = false;

    private Action<IconClass, PlayerIcon> m_outCallBack;


    /// <summary>
    /// Static, so it applies to every PlayerIcon. When false, social pictures are never chosen and
    /// the leader role portrait is used instead.
    /// </summary>
    public static bool isShowSocialPic = true;

    #region 玩家角色特定成員變數

    public enum ePlayerIconType
    {
        NONE,
        SOCIAL_PIC,
        LEADER_ROLE_PIC,
    }

    /// <summary>
    /// Awake hides only these three children; the picture and frame roots keep their prefab state.
    /// </summary>
    private enum eRoleMainControls
    {
        AccountLv, CheckStatus, select_Status,
    }
    #endregion

    void Awake()
    {
        m_iconPictureRoot = GetGO(transform,"icon_img_root");
        m_QuilityBoxRoot = GetGO(transform, "icon_Qualitybox_root");

        SetAllControls_Close_init();
    }

    private void SetAllControls_Close_init()
    {
        foreach (eRoleMainControls item in Enum.GetValues(typeof(eRoleMainControls)))
        {
            switch (item)
            {
                case eRoleMainControls.CheckStatus:
                    GetGO("CheckStatus").gameObject.SetActive(false);
                    break;


                case eRoleMainControls.AccountLv: GetGO("AccountLv").gameObject.SetActive(false); break;
                case eRoleMainControls.select_Status: GetGO("select_Status").gameObject.SetActive(false); break;
               
                default: Debug.LogError(item + "尚未定義關閉的實做方法"); break;
            }
        }
    }

    private void SetAllSubLoadStatusFalse()
    {
        m_iconReady = false;
        m_QuilityReady = false;
    }

    private void CheckAllSubLoadReady_AndOutCallBack()
    {
        if (m_iconReady && m_QuilityReady)
        {
            if (m_outCallBack != null)
            {
                m_outCallBack(m_IconClass, this);
            }
        }
    }

    /// <param name="iOutCallBack">進入GameObject就Active</param>
    public void InitPlayerIcon(IconClass iIconClass, ePlayerIconType iePlayerIconType_First, Action<IconClass,PlayerIcon> iOutCallBack = null)
    {
        // ChangeIconPicture routes a null iIconClass to the default picture.
        m_outCallBack = iOutCallBack;

        m_IconClass = iIconClass;

        SetAllSubLoadStatusFalse();

        ChangeIconPicture(iIconClass, iePlayerIconType_First,  CheckAllSubLoadReady_AndOutCallBack);
        
        //品種框
        ChangeQualityBox("Qualitybox_default", CheckAllSubLoadReady_AndOutCallBack);
    }

    
    /// <summary>
    /// 換頭像
    /// </summary>
    private void ChangeIconPicture(IconClass iIconClass, ePlayerIconType iePlayerIconType_First, Action iCallback)
    {
        // Stored in a field because AddIconGo and AddFbIconGo are passed as method groups and
        // cannot capture this argument.
        m_ChangeIconPicture_Callback = iCallback;


        // Null data or NONE loads the default picture and returns without showing the account
        // level.
        if (iIconClass == null || iePlayerIconType_First == ePlayerIconType.NONE)
        {
            m_last_IconAssetID = "default_pic";

            CheckAndSet_IconDebugText("null", "null");
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj("default_pic", "default_pic", AddIconGo, false);
            return;
        }

        // Either the global switch or the player's own isShowMySocialIcon can downgrade a
        // SOCIAL_PIC request to the leader role portrait.
        if (!isShowSocialPic || !iIconClass.isShowMySocialIcon)
        {
            iePlayerIconType_First = ePlayerIconType.LEADER_ROLE_PIC;
        }

        switch (iePlayerIconType_First)
        {
            case ePlayerIconType.LEADER_ROLE_PIC:
                if (iIconClass.leaderRole != null)
                {
                    LoadLeaderRolePic(iIconClass.leaderRole.roleID, iIconClass.accLV);
                }
                else
                {
                    Debug.LogError("iIconClass 是 null");
                    // With no leader role nothing loads, so the icon is marked ready here by hand.
                    // The outer callback then depends only on the frame.
                    SetAccountLv(iIconClass.accLV); m_iconReady = true; m_ChangeIconPicture_Callback();
                }
                break;

            case ePlayerIconType.SOCIAL_PIC:
                // Only accType 1 has a social picture path. Any other type goes to the leader role
                // portrait, or to the level alone.
                switch (iIconClass.accType)
                {
                    case 1://Fackbook = 1;
                        // A whitespace-only socialOpenId counts as empty after Trim.
                        if (iIconClass.socialOpenId.Trim() != string.Empty)
                        {
                            // Hides the level, check and select children, so a social picture is
                            // shown without the account level.
                            SetAllControls_Close_init();
                            LoadFbPic(iIconClass.socialOpenId);
                        }
                        else
                        {
                            Debug.LogError("社群帳號是Facebook，Social id欄位卻沒有Fb id， accName：" + iIconClass.accName);
                            // This fallback marks the icon ready when there is no leader role.
                            if (iIconClass.leaderRole != null) LoadLeaderRolePic(iIconClass.leaderRole.roleID, iIconClass.accLV);
                            else { SetAccountLv(iIconClass.accLV); m_iconReady = true; m_ChangeIconPicture_Callback(); }
                        }
                        break;
                    default:
                        if (iIconClass.leaderRole != null) LoadLeaderRolePic(iIconClass.leaderRole.roleID, iIconClass.accLV);
                        else { SetAccountLv(iIconClass.accLV); m_iconReady = true; m_ChangeIconPicture_Callback(); }
                        break;
                }
                break;

            // Any other type value still loads the leader role portrait and logs an error.
            default: 
                LoadLeaderRolePic(iIconClass.leaderRole.roleID, iIconClass.accLV);
                Debug.LogError("要顯示的IconClass，ePlayerIconType類型錯誤");
                break;
        }
    }

    /// <summary> 讀Excel表(玩家頭像)，取出對應英雄頭像 </summary>
    private void LoadLeaderRolePic(int iRoleID, int iAccLv)
    {
        CheckAndSet_IconDebugText(iRoleID.ToString(), "null");
        // The role ID is the primary key into RoleMainData. The row is converted to an icon asset
        // ID, which is recorded as the latest request.
        RoleMainData tTable = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleMainData>(ExcelEnum.RoleMainData.roleMainID, iRoleID);
        string tAssetID = RPSUtility.Logic.RoleMainData_ToIconAssetId(tTable);
        m_last_IconAssetID = tAssetID;
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(tAssetID, tAssetID, AddIconGo, false);
        // The level is shown at once, without waiting for the portrait to load.
        SetAccountLv(iAccLv);
    }

    /// <summary> 讀FbAPI，取出對應fb頭像 </summary>
    private void LoadFbPic(string iFbIdStr)
    {
        // The social ID doubles as the expected name: AddFbIconGo accepts the created object only
        // if its name equals this ID, ignoring case.
        m_last_IconAssetID = iFbIdStr;
        CheckAndSet_IconDebugText("fb:" + iFbIdStr, "null");
        TeldatiaFacebook_PORPG.instance.CreateFBPictureToGobj(iFbIdStr, AddFbIconGo);   
    }

    private string m_last_IconAssetID = string.Empty;
    private Action m_ChangeIconPicture_Callback;
    /// <summary>
    /// Shared by the default picture and leader role loads. Unlike ItemIcon, it leaves the picture
    /// root's active state alone.
    /// </summary>
    private void AddIconGo(GameObject iNewIconPicture, string iCustomStr)
    {
        if (m_iconPictureRoot != null && iCustomStr.ToLower() == m_last_IconAssetID.ToLower())
        {
            Utility.AddChild_OnlyMe(iNewIconPicture, m_iconPictureRoot);

            if (m_ChangeIconPicture_Callback != null)
            {
                m_iconReady = true;
                m_ChangeIconPicture_Callback();
            }
        }
        else
        {
            GameObject.Destroy(iNewIconPicture);
        }
    }

    /// <summary>
    /// 查表，換FB圖
    /// </summary>
    private void AddFbIconGo(GameObject iNewIconPicture)
    {
        if (m_iconPictureRoot != null && iNewIconPicture.name.ToLower() == m_last_IconAssetID.ToLower())
        {
            Utility.AddChild_OnlyMe(iNewIconPicture, m_iconPictureRoot);
            if (m_ChangeIconPicture_Callback != null)
            {
                m_iconReady = true;
                m_ChangeIconPicture_Callback();
            }

        }
        else
        {
            GameObject.Destroy(iNewIconPicture);
        }
    }

    private string m_last_QualityAssetID = string.Empty;
    /// <summary>
    /// 查表，換品質外框圖
    /// </summary>
    private void ChangeQualityBox(string iQualityAssetID, System.Action iCallback)
    {
        if (iQualityAssetID == "-1")
        {
            Debug.LogError("要讀取的資源圖不存在");
        }
        m_last_QualityAssetID = iQualityAssetID;

        // Uses the same stale-result guard as the icon loaders. SetHighligtMaterial holds back the
        // frame's highlight material until SetHighlightFrame is called.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iQualityAssetID, iQualityAssetID, (iQualityBoxGo, iCustomStr) =>
        {
            if (m_QuilityBoxRoot != null && iCustomStr.ToLower() == m_last_QualityAssetID.ToLower())
            {
                SetHighligtMaterial(iQualityBoxGo);
                Utility.AddChild_OnlyMe(iQualityBoxGo, m_QuilityBoxRoot);

                if (iCallback != null)
                {
                    m_QuilityReady = true;
                    iCallback();
                }
            }
            else
            {
                GameObject.Destroy(iQualityBoxGo);
            }
        }, false);
    }

    private void SetAccountLv(int iAccountLv)
    {
        GetGO("AccountLv").SetActive(true);
        GetGO("TitleLv_Text").GetComponent<Text>().text = "Lv";
        GetGO("Lv_Text").GetComponent<Text>().text = iAccountLv.ToString();
    }

    #region 其他功能介面

    public void SetCheckStatus(bool iShow)
    {
        GetGO("CheckStatus").SetActive(iShow);
    }

    /// <summary>
    /// activeInHierarchy also turns false when a parent is inactive.
    /// </summary>
    public bool IsCheckStatus()
    {
       return GetGO("CheckStatus").activeInHierarchy;
    }

    public void SetSelectStatus(bool iShow)
    {
        GetGO("select_Status").SetActive(iShow);
    }

    public bool IsSelectStatus()
    {
       return GetGO("select_Status").activeInHierarchy;
    }

    /// <summary>
    /// Returns the data passed to the last InitPlayerIcon, or null before any init.
    /// </summary>
    public IconClass GetIconClassData()
    {
        return m_IconClass;
    }

    #endregion
}
