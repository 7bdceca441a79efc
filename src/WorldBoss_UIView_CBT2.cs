/*
 * Syncs the world boss's name, description, remaining challenge count and top score from
 * WorldBossModule and shows them, and opens the world boss team-edit view from the challenge
 * button. Awake caches the text and button objects. Start wires the return button and the
 * challenge click, then runs the first sync with UIInitEnd as its follow-up. OnUpdateUI reruns the
 * sync without a follow-up. Each sync shows the loading view until WorldBossModule answers, and a
 * failed sync shows an error dialog whose OK destroys the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 世界王主畫面：顯示目前魔王、剩餘挑戰次數與最高分，挑戰按鈕進入世界王編隊。
/// </summary>
public class WorldBoss_UIView_CBT2 : MainUIBase
{
    private GameObject m_txt_BossName;
    private GameObject m_txt_BossDesc;
    private GameObject m_txt_Count;
    private GameObject m_txt_TopScore;
    private GameObject m_btn_Challenge;

    /// <summary>
    /// Optional action run by OnEscKeyCalled before the view dismisses itself; when null, nothing
    /// extra runs.
    /// </summary>
    private Action m_returnBtnCommand;

    #region MainUIBase
    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
        // A null follow-up here, because UIInitEnd is only passed on the first sync from Start.
        SyncAndShowInfo(null);
    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        if (m_returnBtnCommand != null)
        {
            // Runs before the dismiss, so the opener can react while this view still exists.
            m_returnBtnCommand();
        }
        OnUIDismiss(() => DesrtoyUIView_MySelf());
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }
    #endregion

    /// <summary>按下返回鍵離開時要執行的事(例如讓開啟者重新整理紅點)</summary>
    public void SetReturnBtnCommand(Action iCommand)
    {
        m_returnBtnCommand = iCommand;
    }

    void Awake()
    {
        m_txt_BossName = GetGO("Text_BossName");
        m_txt_BossDesc = GetGO("Text_BossDesc");
        m_txt_Count = GetGO("Text_Count");
        m_txt_TopScore = GetGO("Text_TopScore");
        m_btn_Challenge = GetGO("Btn_Challenge");
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
    }

    void Start()
    {
        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.WorldBoss);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled);

        m_btn_Challenge.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Challenge;

        // UIInitEnd runs once the first sync answers, whether the sync succeeded or failed.
        SyncAndShowInfo(UIInitEnd);
    }

    private void SyncAndShowInfo(Action iAfterShow)
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<WorldBossModule>.Ins.SyncWorldBossInfo((bool iResult) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
            if (iResult)
            {
                ShowInfo();
            }
            else
            {
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                    GetGameText(eGameText.DialogSentence.title_system),
                    GetGameText(eGameText.DialogSentence.message_data_error),
                    OnDirectlyCloseThisUI);
            }
            // Reached on success and on failure alike, after the error dialog has been requested.
            if (iAfterShow != null)
            {
                iAfterShow();
            }
        });
    }

    private void ShowInfo()
    {
        WorldBossModule _worldBoss = Singleton<WorldBossModule>.Ins;
        WorldBossData _boss = _worldBoss.WorldBossData;
        // With no boss data, the name and description keep their previous text, while the count
        // and score below are still written.
        if (_boss != null)
        {
            ExtendFunction.SetText(m_txt_BossName, _boss.bossDesc1);
            ExtendFunction.SetText(m_txt_BossDesc, _boss.description);
        }
        // The count line puts the count label and the fraction phrase into the Branches phrase;
        // the fraction phrase is filled with nowTimes and maxTimes, for example 2 and 3.
        ExtendFunction.SetText(m_txt_Count, string.Format(GetGameText(eGameText.UIPhrase.Global.Branches),
            GetGameText(eGameText.UIPhrase.WorldBoss.CanBattleCount),
            string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), _worldBoss.nowTimes, _worldBoss.maxTimes)));
        ExtendFunction.SetText(m_txt_TopScore, _worldBoss.TopScore.ToString());
    }

    private void OnClick_Challenge()
    {
        PlaySE("01_ClickInto");
        // When the global fight isn't open, only a hint is shown and no view is created.
        if (!Singleton<WorldBossModule>.Ins.IsOpenGlobalFight)
        {
            HintViewMessge(eGameText.DialogSentence.message_data_error);
            return;
        }

        Singleton<LoadingViewModule>.Ins.Loading(true, false);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WorldBoss_EditTeamUIView_CBT2>("Role0_team_WorldBoss",
            (WorldBoss_EditTeamUIView_CBT2 iUIView) =>
            {
                // Closes the loading view opened above, once the team-edit view has been created.
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
            }, eEditTeamType.WorldBoss);
    }
}
