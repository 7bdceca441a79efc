/*
 * Shows a role's small icon. InitRoleInfoIcon looks up the role's row in RoleInfoData and loads
 * its icon1_AssetId prefab while a default quality frame loads in parallel. Each loader records
 * its requested ID and destroys results that no longer match. The caller's callback receives the
 * role ID once both picture and frame are ready.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//角色，如左側排序清單。現階段已有，根據目前有的角色icon清單，所點出來的某英雄種族對應的小圖

public class RoleInfoIcon : IconBase
{
    private GameObject m_iconPictureRoot;
    private GameObject m_QuilityBoxRoot;

    private int m_RoleInfoId;

    private bool m_iconReady = false;
    private bool m_QuilityReady = false;

    private Action<int, RoleInfoIcon> m_outCallBack;

    #region 角色特定成員變數
    /// <summary>
    /// Awake hides one child per member, so a new member needs its own case in
    /// SetAllControls_Close_init.
    /// </summary>
    private enum eRoleMainControls
    {
        CheckStatus, select_Status,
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

    /// <summary>
    /// Both loaders call this, so the outer callback fires from whichever finishes second.
    /// </summary>
    private void CheckAllSubLoadReady_AndOutCallBack()
    {
        if (m_iconReady && m_QuilityReady)
        {
            if (m_outCallBack != null)
            {
                m_outCallBack(m_RoleInfoId, this);
            }
        }
    }

    /// <param name="iOutCallBack">進入GameObject就Active</param>
    public void InitRoleInfoIcon(int iRoleInfoId, Action<int,RoleInfoIcon> iOutCallBack = null)
    {
        m_outCallBack = iOutCallBack;

        m_RoleInfoId = iRoleInfoId;

        // Reset before the new loads start, so flags from a previous role cannot trigger the
        // callback early.
        SetAllSubLoadStatusFalse();

        ChangeIconPicture(iRoleInfoId, CheckAllSubLoadReady_AndOutCallBack);
        
        //品種框
        ChangeQualityBox("Qualitybox_default", CheckAllSubLoadReady_AndOutCallBack);
    }
    
    private Action m_ChangeIconPicture_Callback;
    private string m_last_IconAssetID = string.Empty;

    /// <summary>
    /// 換頭像
    /// </summary>
    private void ChangeIconPicture(int iRoleInfoId, Action iCallback)
    {
        // Kept in a field because AddIconGo is passed as a method group and cannot capture it.
        m_ChangeIconPicture_Callback = iCallback;

        CheckAndSet_IconDebugText(iRoleInfoId.ToString(), "null");
        // The row for iRoleInfoId must exist in RoleInfoData, since its icon1_AssetId is read
        // directly.
        RoleInfoData tTable = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleID, iRoleInfoId);        
        string tAssetID = tTable.icon1_AssetId;       

        // Recorded as the latest request. If a second init asks for B while A is loading, A
        // arrives with a custom string not equal to B and is destroyed.
        m_last_IconAssetID = tAssetID;
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(tAssetID, tAssetID, AddIconGo, false);        
    }

    private void AddIconGo(GameObject iNewIconPicture, string iCustomStr)
    {
        // The match ignores case, and results arriving after the picture root is gone are
        // destroyed too.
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
        // The asset ID is also the custom string handed back to the callback, and that string is
        // what the staleness check compares.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iQualityAssetID, iQualityAssetID, (iQualityBoxGo, iCustomStr) =>
        {
            if (m_QuilityBoxRoot != null && iCustomStr.ToLower() == m_last_QualityAssetID.ToLower())
            {
                // The frame's highlight material is stashed and cleared here, to be restored by
                // SetHighlightFrame.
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

    

    #region 其他功能介面

    public void SetCheckStatus(bool iShow)
    {
        GetGO("CheckStatus").SetActive(iShow);
    }

    /// <summary>
    /// Uses activeInHierarchy, so an inactive parent makes this false.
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
    #endregion
}
