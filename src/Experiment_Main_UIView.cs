/*
 * Shows trial progress and leads into the team editor. Start and OnUpdateUI both call ShowInfo,
 * but only OnUpdateUI asks the server for fresh info first. Start therefore shows whatever
 * ExperimentModule already holds. Leaving with Esc clears GoBackMainUI, which the editor sets
 * before a battle.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 研究所主畫面：目前的關卡、敵方剩餘血量、今日剩餘次數，挑戰按鈕進入研究所編隊。
/// </summary>
public class Experiment_Main_UIView : ClosableMainUIBase
{
    private GameObject m_txt_Section;
    private GameObject m_txt_Progress;
    private GameObject m_txt_Count;
    private GameObject m_btn_Challenge;

    #region MainUIBase
    /// <summary>從戰鬥或編隊回來時重新取得進度</summary>
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // The loading overlay stays on until the info reply arrives and the screen is redrawn.
        Singleton<ExperimentModule>.Ins.SendExperimentInfoPacket(() =>
        {
            ShowInfo();
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
    }

    public override void OnEscKeyCalled()
    {
        // The flag is cleared before the base close, so the value set by the editor does not
        // outlast this screen.
        Singleton<ExperimentModule>.Ins.GoBackMainUI = false;
        base.OnEscKeyCalled();
    }
    #endregion

    void Awake()
    {
        m_txt_Section = GetGO("Text_Section");
        m_txt_Progress = GetGO("Text_Progress");
        m_txt_Count = GetGO("Text_Count");
        m_btn_Challenge = GetGO("Btn_Challenge");
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
    }

    void Start()
    {
        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Experiment);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);

        m_btn_Challenge.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Challenge;

        ShowInfo();
        UIInitEnd();
    }

    private void ShowInfo()
    {
        ExperimentModule _experiment = Singleton<ExperimentModule>.Ins;
        ExperimentSectionData _section = _experiment.GetExperimentSectionData(_experiment.GetNowExperimentSection());
        // A current section ID with no table row hides the challenge button.
        if (_section == null)
        {
            // 沒有下一關時，今日的研究已全部完成
            ExtendFunction.SetText(m_txt_Section, eGameText.UIPhrase.Experiment.TODAYCOMPLETE);
            m_btn_Challenge.SetActive(false);
        }
        else
        {
            ExtendFunction.SetText(m_txt_Section, string.Format(GetGameText(eGameText.UIPhrase.Experiment.SECTIONPROGRESS), _section.sectionName));
            m_btn_Challenge.SetActive(true);
        }

        // 敵方五個站位的平均剩餘血量
        float _hpSum = 0f;
        // Positions 1 to 5 are averaged, and missing ones count as full. Rates 1, 1, 0.5, 0 and 1
        // sum to 3.5, which is shown as 70.
        for (int i = 1; i <= 5; i++)
        {
            _hpSum += _experiment.GetOneEnemyTeamHpRate(i);
        }
        ExtendFunction.SetText(m_txt_Progress, string.Format(GetGameText(eGameText.UIPhrase.Experiment.PERCENTAGE), Mathf.RoundToInt(_hpSum / 5f * 100f)));
        // The remaining count is shown over the restore count from the other settings table.
        ExtendFunction.SetText(m_txt_Count, string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), _experiment.GetAllReset(),
            GetOtherSettingValue(eOtherSettings.Experiment_RestoreCount)));
    }

    private void OnClick_Challenge()
    {
        PlaySE("01_ClickInto");
        // With zero remaining, the editor stays closed even when a section is open.
        if (Singleton<ExperimentModule>.Ins.GetAllReset() <= 0)
        {
            HintViewMessge(eGameText.UIPhrase.Experiment.TODAYCOMPLETE);
            return;
        }

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Experiment_Editor_UIView>("Experiment_Editor",
            (Experiment_Editor_UIView iUIView) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }, eEditTeamType.Experiment);
    }
}
