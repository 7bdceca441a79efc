using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An equipment icon: the equipment picture and its quality frame load separately, and the out
/// callback fires once both have loaded for the current init. Level, stars and the state marks
/// (better, worn, fate, selected, checked, change) are set by the callers afterwards.
/// </summary>
public class EquipIcon : IconBase
{
    private GameObject m_iconPictureRoot;
    private GameObject m_qualityBoxRoot;

    private Equip m_equip;

    private bool m_iconReady = false;
    private bool m_qualityReady = false;

    private Action<Equip, EquipIcon> m_outCallBack;
    private Action m_clickEvent_Change;

    /// <summary>
    /// Asset IDs of the latest request; a load whose ID differs is a stale reply and is destroyed.
    /// </summary>
    private string m_last_IconAssetID = string.Empty;
    private string m_last_QualityAssetID = string.Empty;

    private enum eEquipControls
    {
        LvText,
        Star,
        Up_Status,
        OnEquip_Status,
        Fate_Status,
        select_Status,
        CheckStatus,
        Change_Status,
    }

    void Awake()
    {
        m_iconPictureRoot = GetGO(transform, "icon_img_root");
        m_qualityBoxRoot = GetGO(transform, "icon_Qualitybox_root");
        SetAllControls_Close();
    }

    private void SetAllControls_Close()
    {
        foreach (eEquipControls item in Enum.GetValues(typeof(eEquipControls)))
        {
            SetControl(item, false);
        }
    }

    private void SetControl(eEquipControls ieControl, bool iShow)
    {
        GameObject _go = GetGO(ieControl.ToString());
        if (_go != null) { _go.SetActive(iShow); }
    }

    private void CheckAllSubLoadReady_AndOutCallBack()
    {
        if (m_iconReady && m_qualityReady && m_outCallBack != null)
        {
            m_outCallBack(m_equip, this);
        }
    }

    public void InitEquipIcon(Equip iEquip, Action<Equip, EquipIcon> iOutCallBack)
    {
        m_equip = iEquip;
        m_outCallBack = iOutCallBack;
        m_iconReady = false;
        m_qualityReady = false;
        SetAllControls_Close();

        CheckAndSet_IconDebugText(iEquip.equipID.ToString(), iEquip.EquipDataSetting.iconAssetID);
        ChangePicture(iEquip.EquipDataSetting.iconAssetID, m_iconPictureRoot, true);
        ChangePicture(RPSUtility.Logic.GetGeneralFrameAssetID(iEquip.eQuality), m_qualityBoxRoot, false);

        //長按功能
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).SetData(iEquip.equipID, iEquip.numberSerialID, null, null);
    }

    /// <summary>讀取圖片或外框，放到指定的節點下</summary>
    private void ChangePicture(string iAssetID, GameObject iRoot, bool iIsIcon)
    {
        if (iIsIcon) { m_last_IconAssetID = iAssetID; } else { m_last_QualityAssetID = iAssetID; }

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab_withCustomObj(iAssetID, iAssetID, (GameObject iNewGO, string iCustomStr) =>
        {
            string _last = iIsIcon ? m_last_IconAssetID : m_last_QualityAssetID;
            if (this == null || iCustomStr.ToLower() != _last.ToLower())
            {
                if (iNewGO != null) { UnityEngine.Object.Destroy(iNewGO); }
                return;
            }
            if (iNewGO != null && iRoot != null)
            {
                Utility.AddChild_OnlyMe(iNewGO, iRoot);
                if (!iIsIcon) { SetHighligtMaterial(iNewGO); }
            }
            if (iIsIcon) { m_iconReady = true; } else { m_qualityReady = true; }
            CheckAllSubLoadReady_AndOutCallBack();
        }, true);
    }

    public Equip GetEquipData()
    {
        return m_equip;
    }

    /// <summary>強化等級，0 以下不顯示</summary>
    public void SetLv(int iLv)
    {
        GameObject _lvText = GetGO(eEquipControls.LvText.ToString());
        if (_lvText == null) { return; }
        _lvText.SetActive(iLv > 0);
        if (iLv > 0)
        {
            _lvText.SetText(eGameText.UIPhrase.Global.plusOne_text, iLv);
        }
    }

    public void SetStars(int iStarNum)
    {
        GameObject _star = GetGO(eEquipControls.Star.ToString());
        if (_star == null) { return; }
        _star.SetActive(iStarNum > 0);
        ExtendFunction.GetorAddComponent<StarAll>(_star).SetStars(iStarNum);
    }

    /// <summary>比目前穿著的裝備好</summary>
    public void Set_UpStatus(bool iShow) { SetControl(eEquipControls.Up_Status, iShow); }

    /// <summary>穿著中</summary>
    public void Set_OnEquipStatus(bool iShow) { SetControl(eEquipControls.OnEquip_Status, iShow); }

    /// <summary>宿命裝備</summary>
    public void Set_FateStatus(bool iShow) { SetControl(eEquipControls.Fate_Status, iShow); }

    public void SetSelectStatus(bool iShow) { SetControl(eEquipControls.select_Status, iShow); }

    public void SetCheckStatus(bool iShow) { SetControl(eEquipControls.CheckStatus, iShow); }

    /// <summary>只顯示圖片與外框</summary>
    public void Set_OnlyIconPic()
    {
        SetAllControls_Close();
    }

    /// <summary>顯示「更換」，點擊時執行 SetClickEvent_Change 設定的事件</summary>
    public void SetChangeState(bool iShow)
    {
        SetControl(eEquipControls.Change_Status, iShow);
    }

    public void SetClickEvent_Change(Action iClickEvent)
    {
        m_clickEvent_Change = iClickEvent;
        ExtendFunction.GetorAddComponent<BtnClickEvent>(gameObject).OnBtnClickCall = () =>
        {
            if (m_clickEvent_Change != null) { m_clickEvent_Change(); }
        };
    }
}
