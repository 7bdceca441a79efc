/*
 * Fills a role icon from a RoleMain. InitRoleMainIcon stores the role and ownership flag, closes
 * every child control, and starts loading the picture and quality frame. Unless the transformed
 * style is asked for, it also sets the stars and level. Each child control is addressed by passing
 * an eRoleControls member's name as a string to the base SetControl, so renaming a member changes
 * which control is touched. The other setters switch single controls and must run after init,
 * because init closes them all again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A role icon: the role's head picture and its quality frame load separately, and the out
/// callback fires once both have loaded for the current init. Stars, level, the shard and promote
/// bars and the state marks are set by the callers afterwards.
/// </summary>
public class RoleMainIcon : IconBase_PictureFrame
{
    /// <summary>
    /// The role from the last init, or null for an empty slot. The load callback reads it only when
    /// it runs, so a second init before the first load finishes hands the newer role to the first
    /// callback.
    /// </summary>
    private RoleMain m_role;
    /// <summary>
    /// Set by init. SetIconType_Role checks it and shows the yellow bar only for owned roles.
    /// </summary>
    private bool m_isOwnedRole;

    /// <summary>
    /// Each member name is used as the name of the control it switches.
    /// </summary>
    private enum eRoleControls
    {
        Star,
        LvText,
        chip,
        Bar_Yellow,
        Bar_Green,
        select_Status,
        CheckStatus,
        InTeam_Status,
        Die_Status,
        New_Status,
        NotOwn_Status,
    }

    protected override void Awake()
    {
        base.Awake();
        // Hides every mark before any init, so a fresh icon shows none.
        SetAllControls_Close();
    }

    private void SetAllControls_Close()
    {
        SetControls_Close(typeof(eRoleControls));
    }

    private GameObject SetControl(eRoleControls ieControl, bool iShow)
    {
        return SetControl(ieControl.ToString(), iShow);
    }

    /// <param name="iIsOwnedRole">false：角色不是玩家擁有的(獎勵、預覽)</param>
    /// <param name="isGetTrans">true：以獲得(轉換)後的樣式顯示，只有圖片與外框</param>
    public void InitRoleMainIcon(RoleMain iRoleMain, Action<RoleMain, RoleMainIcon> iOutCallBack = null, bool iIsOwnedRole = true, bool isGetTrans = false)
    {
        m_role = iRoleMain;
        m_isOwnedRole = iIsOwnedRole;
        // Clears marks left by an earlier init when the icon is reused.
        SetAllControls_Close();

        // no role (a slot left empty, as a training room shows one): no picture, in the white frame
        if (iRoleMain == null)
        {
            // Here the callback gets null instead of m_role.
            LoadPictureAndFrame(RPS_Const.NullDataOnSetting.ToString(), RPSUtility.Logic.GetGeneralFrameAssetID(eQualityTypeData.White), () =>
            {
                if (iOutCallBack != null) { iOutCallBack(null, this); }
            });
            return;
        }

        string _iconAssetID = RPSUtility.Logic.RoleMainData_ToIconAssetId(iRoleMain.RoleDataSetting);
        CheckAndSet_IconDebugText(iRoleMain.RoleMainID.ToString(), _iconAssetID);
        LoadPictureAndFrame(_iconAssetID, RPSUtility.Logic.GetGeneralFrameAssetID(iRoleMain.eQuality), () =>
        {
            if (iOutCallBack != null) { iOutCallBack(m_role, this); }
        });

        // In the transformed style, stars and level stay closed from the reset above.
        if (!isGetTrans)
        {
            SetStars(iRoleMain.StarLv);
            // Not owned passes -1, which SetRoleLv hides.
            SetRoleLv(iIsOwnedRole ? iRoleMain.Level : -1);
        }

        //長按功能
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).SetData(iRoleMain.RoleMainID, iRoleMain.serialID, null, null);
    }

    /// <summary>等級，0 以下不顯示</summary>
    public void SetRoleLv(int iLv)
    {
        // For example, level 0 or -1 closes the text and skips writing it, while level 5 shows it
        // filled through the lv_text phrase.
        GameObject _lvText = SetControl(eRoleControls.LvText, iLv > 0);
        if (_lvText != null && iLv > 0)
        {
            _lvText.SetText(eGameText.UIPhrase.Global.lv_text, iLv);
        }
    }

    /// <summary>角色樣式 (非碎片)，isDetail 時顯示升星進度</summary>
    public void SetIconType_Role(bool isDetail = false)
    {
        SetControl(eRoleControls.chip, false);
        // Needs both the detail flag and ownership; otherwise the bar is closed.
        SetControl(eRoleControls.Bar_Yellow, isDetail && m_isOwnedRole);
    }

    /// <summary>碎片樣式: the shards owned of those needed</summary>
    public void SetIconType_Chip(int iOwnedAmount, int iReqAmount)
    {
        SetControl(eRoleControls.chip, true);
        SetRoleProgressBar_Yellow(iOwnedAmount, iReqAmount);
    }

    /// <summary>升星(碎片)進度條</summary>
    public void SetRoleProgressBar_Yellow(int iOwnedAmount, int iReqAmount)
    {
        GameObject _bar = SetControl(eRoleControls.Bar_Yellow, true);
        if (_bar == null) { return; }
        // A requirement of 0 or less counts as full, which also keeps the division below from
        // dividing by zero.
        bool _isFull = iReqAmount <= 0;
        // For example, 3 of 10 fills 0.3 and shows the fraction phrase with 3 and 10. For 12 of 10
        // the fill clamps to 1, but the text still shows 12 and 10.
        float _rate = _isFull ? 1f : Mathf.Clamp01((float)iOwnedAmount / iReqAmount);
        Image _img = _bar.GetComponentInChildren<Image>();
        if (_img != null) { SetImageFillment(_img, _rate); }
        Text _text = _bar.GetComponentInChildren<Text>();
        if (_text != null)
        {
            _text.text = _isFull ? Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.max_text)
                                 : string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.fraction), iOwnedAmount, iReqAmount);
        }
    }

    /// <summary>血量進度條 (0 到 1)</summary>
    public void SetRoleProgressBar_Green(float iRate)
    {
        GameObject _bar = SetControl(eRoleControls.Bar_Green, true);
        if (_bar == null) { return; }
        Image _img = _bar.GetComponentInChildren<Image>();
        // Clamped, so 1.4 fills fully and -0.2 empties.
        if (_img != null) { SetImageFillment(_img, Mathf.Clamp01(iRate)); }
    }

    public void SetSelectStatus(bool iShow) { SetControl(eRoleControls.select_Status, iShow); }

    public void SetCheckStatus(bool iShow) { SetControl(eRoleControls.CheckStatus, iShow); }

    public void SetInTeamStatus(bool iShow) { SetControl(eRoleControls.InTeam_Status, iShow); }

    public void SetDieStatus(bool iShow) { SetControl(eRoleControls.Die_Status, iShow); }

    public void SetNewStatus(bool iShow) { SetControl(eRoleControls.New_Status, iShow); }

    public RoleMain GetRoleData()
    {
        return m_role;
    }

    /// <summary>未擁有的角色: 灰階，不顯示等級</summary>
    public void SetNotOwnRoleStatus()
    {
        SetControl(eRoleControls.NotOwn_Status, true);
        // Also hides the level, whatever init set.
        SetRoleLv(-1);
    }

    /// <summary>長按時進入角色圖鑑</summary>
    public void LongPressEnterLibary()
    {
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).RoleIconLongPressEnterLibrary();
    }

    public void OffLongPressEnterLibrary()
    {
        ExtendFunction.GetorAddComponent<Global_MainUI_LongPress_Tip>(this.gameObject).SetEnterRoleLibrary(false);
    }
}
