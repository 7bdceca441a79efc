/*
 * Offers a button to skip the current tutorial step. Clicking it hides the tutorial finger, opens
 * a confirm dialog and closes this view at once. The dialog callbacks then either restore the
 * finger or send a skip request to the server. When the reply arrives, the skip is recorded
 * locally and carried out.
 */
using UnityEngine;

public class Global_TeachSkip : MainUIBase
{
    /// <summary>
    /// Tutorial ID whose skip also forces the current battle to end.
    /// </summary>
    private const int BattleTutorialTeachingID = 890000101;

    private GameObject m_btn;

    public override void OnCreateUISend(params object[] iObject)
    {
        
    }

    public override void OnDirectlyCloseThisUI()
    {
        OnEscKeyCalled();
    }

    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }

    public override void OnUIMessage(params object[] iObject)
    {
        
    }

    public override void OnUpdateUI(System.Type iDestroyUIClassTyps, params object[] iObject)
    {
        
    }

    private void Awake()
    {
        m_btn = GetGO("Btn_confirm");
        m_btn.AddComponent<BtnClickEvent>().OnBtnClickCall = OnSkipClick;
        m_btn.GetComponent<BtnClickEvent>().InputID = "1";
    }

    private void Start()
    {
        UIInitEnd();
    }

    void OnSkipClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        TeachingModule _teachingModule = Singleton<TeachingModule>.Ins;
        // Hides the finger while the dialog is open; the first dialog callback shows it again.
        _teachingModule.SetOnSkipFingerRoot(false);

        Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(
            false,
            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_teaching_title),
            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_teaching_skip_process),
            () =>
            {
                _teachingModule.ReSetTempSkipTime();
                _teachingModule.SetOnSkipFingerRoot(true);
            },
            () =>
            {
                Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
                // The loading overlay stays on until the server reply callback runs.
                Singleton<TeachingNetWorkModule>.Ins.SendTriggerTeachingCheckIDSkipPacket(_teachingModule.GetCurrentTeachingID(), () =>
                {
                    if (Singleton<TeachingModule>.Ins.GetCurrentTeachingID() == BattleTutorialTeachingID)
                    {
                        //只有戰鬥教學要強行結束戰鬥
                        Singleton<BattleCenter>.Ins.ForceEndBattle();
                    }

                    _teachingModule.SetTempSkipListTeachingID(_teachingModule.GetCurrentTeachingID());
                    // Saves the temporary skip list to PlayerPrefs under this key after the
                    // current ID has been added.
                    Singleton<PlayerPrefsModule>.Ins.SetIntArray("m_skipTriggerTeachingCheckIDList_Temp", _teachingModule.GetTempSkipTriggerTeachingCheckIDList.ToArray());

                    _teachingModule.SkipTeachingProcess(_teachingModule.GetCurrentTeachingID());
                    Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                });
            });

        // Runs right after the dialog is requested. The callbacks use only the captured module and
        // singletons, so they still work after this view is gone.
        OnDirectlyCloseThisUI();
    }
}
