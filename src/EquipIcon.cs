/*
 * A Unity UI icon for one Equip. Awake and every InitEquipIcon hide all the controls named in
 * eEquipControls. Init then stores the piece, loads its picture and its quality frame through the
 * base class, and attaches a long-press tip for the piece's ID and serial. The setters below each
 * toggle one child control by its enum name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An equipment icon: the equipment picture and its quality frame load separately, and the out
/// callback fires once both have loaded for the current init. Level, stars and the state marks
/// (better, worn, fate, selected, checked, change) are set by the callers afterwards.
/// </summary>
public class EquipIcon : IconBase_PictureFrame
{
    private Equip m_equip;

    private Action m_clickEvent_Change;

    /// <summary>
    /// Each member's name goes to the base SetControl as a string via ToString, so renaming a
    /// member changes which control it toggles.
    /// </summary>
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

    protected override void Awake()
    {
        base.Awake();
        SetAllControls_Close();
    }

    private void SetAllControls_Close()
    {
        SetControls_Close(typeof(eEquipControls));
    }

    private GameObject SetControl(eEquipControls ieControl, bool iShow)
    {
        return SetControl(ieControl.ToString(), iShow);
    }

    public void InitEquipIcon(Equip iEquip, Action<Equip, EquipIcon> iOutCallBack)
    {
        m_equip = iEquip;
        // Hiding everything first keeps marks from a previously shown piece off a reused icon.
        SetAllControls_Close();

        CheckAndSet_IconDebugText(iEquip.equipID.ToString(), iEquip.EquipDataSetting.iconAssetID);
        LoadPictureAndFrame(iEquip.EquipDataSetting.iconAssetID, RPSUtility.Logic.GetGeneralFrameAssetID(iEquip.eQuality), () =>
        {
            // The callback reads m_equip when loading finishes, so if the icon is initialised
            // again before then, it receives the newer piece.
            if (iOutCallBack != null) { iOutCallBack(m_equip, this); }
        });

        //長按功能
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).SetData(iEquip.equipID, iEquip.numberSerialID, null, null);
    }

    public Equip GetEquipData()
    {
        return m_equip;
    }

    /// <summary>強化等級，0 以下不顯示</summary>
    public void SetLv(int iLv)
    {
        GameObject _lvText = SetControl(eEquipControls.LvText, iLv > 0);
        // SetControl can return null, and text is written only for a positive level.
        if (_lvText != null && iLv > 0)
        {
            _lvText.SetText(eGameText.UIPhrase.Global.plusOne_text, iLv);
        }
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
        // The handler reads m_clickEvent_Change at click time, so a later call replaces the event.
        // GetorAddComponent reuses the same button component.
        ExtendFunction.GetorAddComponent<BtnClickEvent>(gameObject).OnBtnClickCall = () =>
        {
            if (m_clickEvent_Change != null) { m_clickEvent_Change(); }
        };
    }
}
