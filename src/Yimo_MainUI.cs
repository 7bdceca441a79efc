/*
 * Drives the Yimo boss screen: on start it shows a loading view and requests the Yimo state, then
 * this week's rank list, then activity data, and only then builds the boss and other sub-UIs and
 * signals that the UI is ready. Later refreshes go through OnUpdateUI, which resets the currency
 * bar and either re-requests state and activity under the loading counter or just refreshes the
 * two sub-UIs. Both close paths send the leave packet and hide the boss sub-UI's 3D scene camera
 * first. Clicking a boss part either opens team editing for that part or, with no attempts left,
 * runs the add-count action.
 */
using UnityEngine;
using System; 
using System.Collections;
using System.Collections.Generic;

using DarkTonic.MasterAudio;


public class Yimo_MainUI : MainUIBase
{
    /// <summary>
    /// Null until GetYimoStateCallBack runs, so the close paths check it before touching its
    /// camera.
    /// </summary>
    private YimoBossInfo_SubUI mBossInfo_SubUI;
    private YimoOtherInfo_SubUI mOther_SubUI;

    /// <summary>
    /// Makes UIInitEnd run only on the first completed GetYimoStateCallBack.
    /// </summary>
    private bool IsInitFinished;

    #region Create UI Method

    public override void OnCreateUISend(params object[] iObject)
    {
    }

    /// <summary>
    /// Closes at once without the dismiss step; the null checks cover closing before the sub-UIs
    /// exist, such as from the failure dialog in Start.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);

        Singleton<YimoBattleModule>.Ins.Send_LeaveSystemPacket();
        if (mBossInfo_SubUI != null && mBossInfo_SubUI.ThreeDSceneCamera != null)
        {
            mBossInfo_SubUI.ThreeDSceneCamera.SetActive(false);
        }
        Destroy(this.gameObject);
    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);

        Singleton<YimoBattleModule>.Ins.Send_LeaveSystemPacket();
        if (mBossInfo_SubUI != null && mBossInfo_SubUI.ThreeDSceneCamera != null)
        {
            mBossInfo_SubUI.ThreeDSceneCamera.SetActive(false);
        }

        // The view is destroyed only after OnUIDismiss completes and calls back.
        this.OnUIDismiss(delegate
        {
            DesrtoyUIView_MySelf();
        });
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
            eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);

        // Each LoadingCount_Add here is matched by one LoadingCount_Sub, either in the activity
        // callback or inside DelayGoBack on failure.
        if (Singleton<YimoBattleModule>.Ins.isNeedUpdateStatePacket)
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();

            Singleton<YimoBattleModule>.Ins.Send_GetYimoState(
                delegate(bool result)
                {
                    if (result == true)
                    {
                        Singleton<YimoBattleModule>.Ins.Send_GetYimoActivityPacket(
                            delegate()
                            {
                                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                                GetYimoStateUpdate();
                            });
                    }
                    else
                    {
                        this.StartCoroutine(DelayGoBack());
                    }
                }
            );
        }
        else
        {
            // Relies on GetYimoStateCallBack having already set both sub-UI fields.
            GetYimoStateUpdate();
        }
    }

    /// <summary>
    /// Waits one frame, shows the date error dialog whose OK button leaves through OnEscKeyCalled,
    /// then releases the loading count taken in OnUpdateUI.
    /// </summary>
    private IEnumerator DelayGoBack()
    {
        yield return null;

        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
            this.GetGameText(eGameText.DialogSentence.title_system),
            this.GetGameText(eGameText.DialogSentence.message_yimo_date_error),
            delegate
            {
                OnEscKeyCalled();
            });

        Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
    }

    /// <summary>
    /// Returns enum names in declaration order, dropping any whose lowercase form is "none" or
    /// "max".
    /// </summary>
    private string[] EnumToStringArray<T>()
    {
        List<string> tNameList = new List<string>();

        foreach (string tName in Enum.GetNames(typeof(T)))
        {
            if(tName == null)
                continue;

            string tNewName = tName.ToString().ToLower();
            if(tNewName == "none" || tNewName == "max")
                continue;

            tNameList.Add(tName.ToString());
        }

        return tNameList.ToArray();
    }
    #endregion

    #region UI Body
	private void Start()
	{
        // This loading view is cleared in the failure branch; on success the chain ends in
        // GetYimoStateCallBack.
        Singleton<LoadingViewModule>.Ins.Loading(true);

        Singleton<YimoBattleModule>.Ins.Send_GetYimoState(
			delegate(bool result)
			{
				if (result == true)
				{
					Singleton<YimoBattleModule>.Ins.Send_GetYimoRankListPacket(
							YimoBattleModule.eRankDate.ThisWeek,
							delegate()
							{
								Singleton<YimoBattleModule>.Ins.Send_GetYimoActivityPacket(GetYimoStateCallBack);
							});
				}
				else
				{
                    // On failure the dialog closes the whole screen directly, so the sub-UIs are
                    // never built.
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        this.GetGameText(eGameText.DialogSentence.title_system),
                        this.GetGameText(eGameText.DialogSentence.message_yimo_date_error),
                        delegate
                        {
                            OnDirectlyCloseThisUI();
                        });
					Singleton<LoadingViewModule>.Ins.Loading(false);
				}
			});

        /* Return Btn*/
        GameObject tReturnBtn = CreateReturnButton_AndAutoAddParent();
        tReturnBtn.AddComponent<ReturnBtnScript>();
        tReturnBtn.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.YimoBattle);
        tReturnBtn.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(this.OnEscKeyCalled);
        // The info button shows the Yimo rules in a stacked rule view, keeping the loading view up
        // until it is created.
        tReturnBtn.GetComponent<ReturnBtnScript>().AddInfoBtnEvent(delegate
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>(
                "Global_MainUI_Rule",
                delegate(Global_MainUI_Rule iUIView)
                {
                    iUIView.ShowRuleView(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.PvPUI.rule_introduction), 
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.GuideSentence.rule_Yimo));
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
        });

        /* Home Btn*/
        GameObject tHomeBtn = CreateHomeButton_AndAutoAddParent();
		
	}

	/// <summary>
	/// Finds both roots by child name, attaches or reuses the sub-UI components, and passes
	/// OnClickAtkPart to the boss sub-UI as its part click handler.
	/// </summary>
	private void GetYimoStateCallBack()
	{
		GameObject tBossInfoUIRoot = GetGO(this.transform, "Root_BossInfoUI");
		GameObject tOtherUIRoot = GetGO(this.transform, "Root_OtherUI");

		mBossInfo_SubUI = tBossInfoUIRoot.GetorAddComponent<YimoBossInfo_SubUI>();
		mOther_SubUI = tOtherUIRoot.GetorAddComponent<YimoOtherInfo_SubUI>();

		mBossInfo_SubUI.InitBossInfo(OnClickAtkPart);
		mOther_SubUI.InitOtherUI();

		if (IsInitFinished == false) {
			IsInitFinished = true;
			UIInitEnd (); 
		}
	}

	private void GetYimoStateUpdate()
	{
		mBossInfo_SubUI.UpdateBossInfo();
		mOther_SubUI.UpdateOtherUI();
	}

	/// <summary>
	/// With RemainCount 2, the part ID is stored, the 3D camera is hidden and the team edit UI
	/// opens in Yimo mode; with RemainCount 0 the other sub-UI's add-count action runs instead.
	/// </summary>
	private void OnClickAtkPart(YimoBossPartMember iPart)
	{
		if (iPart == null)
			return;

		if (Singleton<YimoBattleModule>.Ins.RemainCount > 0)
		{
			Singleton<YimoBattleModule>.Ins.SetNowPartData(iPart.PartData.partID);
			Singleton<LoadingViewModule>.Ins.Loading(true);
			mBossInfo_SubUI.ThreeDSceneCamera.SetActive(false);
			Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Yimo_EditTeam_MainUI>(
				"Role0_team_Yimo", 
				delegate(Yimo_EditTeam_MainUI iUIView)
				{
					Singleton<LoadingViewModule>.Ins.Loading(false);
				}, eEditTeamType.Yimo);
		}
		else
		{
			mOther_SubUI.OnClick_AddCount();
		}
	}
	#endregion
}
