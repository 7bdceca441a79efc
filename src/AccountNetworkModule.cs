/*
 * Wraps the account requests the game sends to the server: reading the account profile, choosing a
 * representative role, naming the player, customer-service questions and code redemption. Each
 * public method builds one protobuf packet from its arguments and hands it to
 * NetWorkModule.SendPacket with a callback. The callback reads the matching field of the
 * RootPacket response, copies data into PlayerModule or other singletons, and either runs the
 * caller's continuation or shows a localized dialog. Most methods turn on the LoadingViewModule
 * overlay before sending and clear it in the callback, so the overlay and the network call form a
 * pair.
 */
using System;
using System.Collections.Generic;

using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// Holds no fields of its own; all state it reads or writes lives in other Singleton modules.
/// </summary>
public class AccountNetworkModule : DataModuleBase
{
    public AccountNetworkModule()
    {
    }

    /// <summary>
    /// Fetches nickname, invitation code and representative role for the current account, then runs
    /// _afterPacket once PlayerModule has been updated.
    /// </summary>
    public void GetAccountData(Action _afterPacket)
    {
        GetAccountDataPacket getAccountDataPacket = new GetAccountDataPacket();
        // Loading is turned on here, but this callback never turns it off.
        Singleton<LoadingViewModule>.Ins.Loading(iShow: true, iIsAllBalck: false);
        Singleton<NetWorkModule>.Ins.SendPacket(getAccountDataPacket, (RootPacket Res) =>
        {
            Singleton<PlayerModule>.Ins.Name = Res.GetAccountDataRes.nickname;
            Singleton<PlayerModule>.Ins.invitationCode = Res.GetAccountDataRes.invitationCode;

            // A representative id of zero or less is treated as "none", so the previously stored
            // iconID is kept rather than overwritten with 0.
            if (Res.GetAccountDataRes.roleRepresentativeSid > 0)
                Singleton<PlayerModule>.Ins.iconID = Res.GetAccountDataRes.roleRepresentativeSid;
            _afterPacket();
        }
        );
    }

    /// <summary>
    /// Asks the server to make the role with iroleSID the player's representative; _afterPacket
    /// runs only when the server accepts it.
    /// </summary>
    public void SetRepresentative(int iroleSID, Action _afterPacket)
    {
        SetRepresentativePacket setRepresentativePacket = new SetRepresentativePacket();
        Singleton<LoadingViewModule>.Ins.Loading(iShow: true, iIsAllBalck: false);
        setRepresentativePacket.roleRepresentativeSid = iroleSID;
        Singleton<NetWorkModule>.Ins.SendPacket(setRepresentativePacket, (RootPacket Res) =>
            {
                // Only codes 0 and -1 have a reaction; any other code closes the overlay without
                // running the callback or showing a dialog.
                switch (Res.SetRepresentativeRes.errorCode)
                {
                    case 0:
                        // The continuation runs before the overlay is hidden on the next lines, so
                        // any loading it starts itself will be cleared by that step.
                        _afterPacket();                        
                        break;
                    case -1:
                        Debug.LogWarning("ErrorCode = -1, 欲設成代表的角色不存在");
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_not_have_role), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_not_have_role), null);
                        break;
                }
                Singleton<LoadingViewModule>.Ins.Loading(iShow: false, iIsAllBalck: false);
            }
        );
    }

    /// <summary>
    /// Submits a new nickname; _afterPacket runs only on success, while _afterPacketForTeaching, if
    /// given, is the continuation used after each failure dialog, so a guided flow can resume.
    /// </summary>
    public void SetNickname(string inickname, Action _afterPacket, Action _afterPacketForTeaching = null)
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading(iShow: true);
        SetNicknamePacket setNicknamePacket = new SetNicknamePacket();
        setNicknamePacket.nickname = inickname;
        Singleton<NetWorkModule>.Ins.SendPacket(setNicknamePacket, (RootPacket Res) =>
            {
                // The translucent overlay is cleared before the result is examined, so it is gone
                // for every error code, including ones no case handles.
                Singleton<LoadingViewModule>.Ins.AlphaLoading(iShow: false);
                switch (Res.SetNicknameRes.errorCode)
                {
                    case 0:
                        // The response's costList is folded into one object and applied to the
                        // data modules, so the currency spent on renaming is deducted locally.
                        RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(Res.SetNicknameRes.costList));
                        _afterPacket();                        
                        // isNamed is set only after _afterPacket returns, so code inside the
                        // callback still sees the old value of isNamed.
                        Singleton<PlayerModule>.Ins.isNamed = true;
                        Singleton<TrackingModule>.Ins.TrackNormalEvent(TrackingModule.EnumPartyTrack.Nickname);
                        var parameters = new Dictionary<string, System.Object>();
                        // The registration method sent to Facebook is the name of the eAccountType
                        // enum value cast from the social account type of the last login packet.
                        var type = (eAccountType)Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType;
                        parameters.Add("fb_registration_method", type.ToString());
                        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_COMPLETED_REGISTRATION, parameters);

                        break;
                    case -1:

                        // The same text is used for both the dialog title and its message.
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_text_too_short_or_long), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_text_too_short_or_long), delegate ()
                        {
                            if (_afterPacketForTeaching != null)
                                _afterPacketForTeaching();

                        });
                        break;
                    // Without a teaching continuation the player is sent straight to the diamond
                    // shop; with one, a notice is shown and the guided flow resumes once it is
                    // dismissed.
                    case -2:
                        if (_afterPacketForTeaching == null)
                        {
                            Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);

                        }
                        else
                        {
                            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_dimand_not_enough), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_dimand_not_enough), delegate ()
                            {
                                _afterPacketForTeaching();
                            });
                        }
                        break;
                    case -3:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_bad_words_warning), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_bad_words_warning), delegate ()
                        {
                            if (_afterPacketForTeaching != null)
                                _afterPacketForTeaching();
                        });
                        break;
                }
            }
        );
    }

    /// <summary>
    /// Requests the player's stored customer-service questions and passes the list to _afterPacket.
    /// </summary>
    public void GetQuestion(Action<List<ServiceQuestionClass>> _afterPacket)
    {
        GetQuestionPacket getQuestionPacket = new GetQuestionPacket();
        Singleton<LoadingViewModule>.Ins.Loading(iShow: true, iIsAllBalck: false);
        Singleton<NetWorkModule>.Ins.SendPacket(getQuestionPacket, delegate (RootPacket Res)
        {
            // If the server sends no list, _afterPacket is never called, but the overlay is still
            // cleared.
            if (Res.GetQuestionRes.serviceQuestion != null)
                _afterPacket(Res.GetQuestionRes.serviceQuestion);
            Singleton<LoadingViewModule>.Ins.Loading(iShow: false, iIsAllBalck: false);
        }
        );
    }

    /// <summary>
    /// Sends a question typed by the player; this method never shows the loading overlay itself, it
    /// only hides one opened elsewhere.
    /// </summary>
    public void PutQuestion(string iQuestion, Action _afterPacket)
    {
        PutQuestionPacket putQuestionPacket = new PutQuestionPacket();
        putQuestionPacket.question = iQuestion;
        Singleton<NetWorkModule>.Ins.SendPacket(putQuestionPacket, (RootPacket Res) =>
            {
                switch (Res.PutQuestionRes.errorCode)
                {
                    case 0:
                        _afterPacket();
                        break;
                    case -1:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_text_too_short_or_long));
                        break;
                    case -2:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_qanda_tip), null);
                        break;
                }
                // The overlay is closed only for negative codes; on success it stays up, and the
                // caller's _afterPacket is left to clear it.
                if (Res.PutQuestionRes.errorCode < 0)
                {
                    Singleton<LoadingViewModule>.Ins.Loading(iShow: false, iIsAllBalck: false);
                }
            }
        );
    }

    /// <summary>
    /// Redeems a serial code via SnExchangePacket; _afterPacket runs only after the player
    /// dismisses the success dialog for code 1, or the reward frame for code 0 when addList has
    /// items.
    /// </summary>
    public void GiftCode(string iGiftCode, Action _afterPacket)
    {
        SnExchangePacket snExchangePacket = new SnExchangePacket();
        snExchangePacket.SnNumber = iGiftCode;
        Singleton<NetWorkModule>.Ins.SendPacket(snExchangePacket, (RootPacket Res) =>
            {
                switch (Res.SnExchangeRes.errorCode)
                {
                    // Code 1 counts as success with no item to show, so only a reward tip dialog
                    // appears before the continuation.
                    case 1:
						Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.GuideSentence.reward_tip), delegate ()
                        {
                            _afterPacket();
                        });
                        break;
                    case 0:
						// Only the first entry of addList is shown in the reward frame; for
						// example with three rewards, only addList[0] appears. An empty list is
						// shown as a wrong-number error and the continuation never runs.
						if (Res.SnExchangeRes.addList.Count > 0)
						{
							Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(Res.SnExchangeRes.addList[0], Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_loginreward), true, delegate ()
                                {
                                    _afterPacket();
                                });
						}
						else
						{
							Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_fail_number_error));
						}
                        break;
                    case -1:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_fail_no_number));
                        break;
					case -2:
						Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_fail_have_exchange));
						break;
					case -3:
						Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_fail_number_expired));
						break;
					// Codes -4 and the empty-reward case of code 0 show the same number-error
					// message.
					case -4:
						Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_fail_number_error));
						break;
					case -5:
						Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_fail_have_receive));
						break;
					case -6:
						Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_fail_not_receive), delegate ()
                        {
                        });
						break;
					// Unlisted codes show nothing to the player; they are only logged, and the
					// overlay below is still closed.
					default:
						Debug.LogError("沒有被處理的error code：" + Res.SnExchangeRes.errorCode);
						break;
                }
                // Runs after every branch, so the overlay closes even when the reward dialog is
                // still open and _afterPacket has not yet run.
                Singleton<LoadingViewModule>.Ins.Loading(iShow: false, iIsAllBalck: false);
            }
        );
    }

    /// <summary>
    /// Redeems a gift code through GiftCodePacket and the GiftCodeRes response; its error codes
    /// differ from the serial-code path above, and _afterPacket runs only on code 0.
    /// </summary>
    public void GiftCode_org(string iGiftCode, Action _afterPacket)
    {
        GiftCodePacket giftCodePacket = new GiftCodePacket();
        giftCodePacket.GiftCode = iGiftCode;
        Singleton<NetWorkModule>.Ins.SendPacket(giftCodePacket, (RootPacket Res) =>
            {
                switch (Res.GiftCodeRes.errorCode)
                {
                    case 0:
                        _afterPacket();
                        break;
                    // Codes -1 and -4 show the same wrong-code dialog; any code not listed here
                    // shows nothing before the overlay is cleared.
                    case -1:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_gift_code_error), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_wrong_gift_code));
                        break;
                    case -2:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_gift_has_exchanged), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_gift_has_exchanged));
                        break;
                    // For -3, the bad-words warning text is used as the dialog title, and a
                    // gift-code-specific message is shown as the body.
                    case -3:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_bad_words_warning), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_gift_code_has_bad_word));
                        break;
                    case -4:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_gift_code_error), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_wrong_gift_code));
                        break;
                    case -5:
                        Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_gifts_empty), Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_gifts_empty));
                        break;
                }
                Singleton<LoadingViewModule>.Ins.Loading(iShow: false, iIsAllBalck: false);
            }
        );
    }
}
