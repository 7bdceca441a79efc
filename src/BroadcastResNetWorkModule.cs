/*
 * Routes server broadcast packets to the client modules and views they affect, one switch case per
 * packet ID. Most cases update a singleton module and then either refresh a view found in the
 * scene or on the UI stack, or set a home-page, Coliseum or activity red dot when that view is
 * absent. Achievement, level-up and system-open popups are shown at once when IsShowBroadcast is
 * true and otherwise queued in ActionList until ShowBroadcast runs them. After the switch, each
 * packet that was not stopped by an early return is also handed to CobattleBC.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Battle.CoBattle.Controller;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// Data module holding the broadcast gates, the queue of deferred popups and the handler that the
/// network layer calls with each broadcast RootPacket.
/// </summary>
public class BroadcastResNetWorkModule : DataModuleBase
{
    /// <summary>
    /// Master gate for OnReceiveServerBroadcast: while false every packet is dropped at the top,
    /// including the co-battle hand-off at the end.
    /// </summary>
    public bool isEnableBroadcast;
    /// <summary>
    /// While false, achievement, level-up and system-open popups go into ActionList instead of
    /// showing; ShowBroadcast sets it true.
    /// </summary>
    public bool IsShowBroadcast;

    //functions
    private List<Action> ActionList = new List<Action>();

    /// <summary>
    /// Casts packetID to ePacketFormat_RPS and reads only the payload field that matches that ID,
    /// so each case assumes the server filled that field.
    /// </summary>
    public void OnReceiveServerBroadcast(RootPacket iRootPacket)
    {
        if (isEnableBroadcast == false)
        {
            // Returning here skips CobattleBC as well, not just the switch.
            return;
        }

        switch ((ePacketFormat_RPS) iRootPacket.packetID)
        {
            case ePacketFormat_RPS.BC_Marquee:
                // Only priorities 0, 1 and 2 are handled; any other value shows nothing but still
                // reaches CobattleBC.
                switch (iRootPacket.MarqueesBC.priority)
                {
                    case 0: //浮動訊息
                        // Priority 0 only shows the marquee, with the localized message and the
                        // server's repeat count.
                        Singleton<UIViewMessage>.Ins
                            .SendUIMessageToActiveUI_AsyncOneToOne<Global_Marquee_UIView>(
                                new object[]
                                {
                                    Global_Marquee_UIView.eMarqueeType.ShowMsg,
                                    Utility.JsonConvert2Language(iRootPacket.MarqueesBC.message),
                                    iRootPacket.MarqueesBC.times
                                });
                        break;
                    case 1: //系統訊息
                        // Priority 1 shows the same marquee as priority 0 and also writes the
                        // message into the System chat channel.
                        Singleton<UIViewMessage>.Ins
                            .SendUIMessageToActiveUI_AsyncOneToOne<Global_Marquee_UIView>(
                                new object[]
                                {
                                    Global_Marquee_UIView.eMarqueeType.ShowMsg,
                                    Utility.JsonConvert2Language(iRootPacket.MarqueesBC.message),
                                    iRootPacket.MarqueesBC.times
                                });

                        // The chat entry has no sending player: it is stamped with the current
                        // server time and given fixed icon values (level 9, type 0, VIP 5), empty
                        // names and playerID -1.
                        ChatMessageClass chatMessageClass = new ChatMessageClass();
                        chatMessageClass.message = Utility.JsonConvert2Language(iRootPacket.MarqueesBC.message);
                        chatMessageClass.messageTime =
                            Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime);
                        IconClass iconClass = new IconClass();
                        iconClass.accLV = 9;
                        iconClass.accName = string.Empty;
                        iconClass.accNickName = string.Empty;
                        iconClass.accType = 0;
                        iconClass.accVip = 5;
                        chatMessageClass.allianceName = string.Empty;
                        chatMessageClass.playerID = -1;
                        chatMessageClass.iconClass = iconClass;


                        //聊天室沒有開才要加紅點
                        if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Chatroom_UIView)))
                        {
                            // If a Chatroom_UIView is on the UI stack it is told a system message
                            // arrived; otherwise the chat module's system red-mode flag is set and
                            // the global UI shows the private-chat red dot.
                            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Chatroom_UIView>(
                                new object[]
                                {
                                    Chatroom_UIView.eChatroomUIMessage.SystemMsg
                                });
                        }
                        else
                        {
                            Singleton<ChatroomModule>.Ins.SystemChat_RedMode_Status = true;
                            Singleton<Global_NoneStackUI_All_UIView>.Ins
                                .SingletonUIMessage(
                                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.PrivateChat_RedDot
                                );
                        }

                        // The entry is added to the System channel in both branches, and the chat
                        // bounce is reset afterward.
                        Singleton<ChatroomModule>.Ins.AddNewMessage(ChatroomModule.eChatChannelType.System,
                            chatMessageClass);
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ResetChatBounce
                        );
                        break;
                    case 2: //魔王戰訊息
                        // World-boss marquees are shown only while the global fight is open, and
                        // unlike priorities 0 and 1 they pass no repeat count.
                        if (Singleton<WorldBossModule>.Ins.IsOpenGlobalFight)
                        {
                            Singleton<UIViewMessage>.Ins
                                .SendUIMessageToActiveUI_AsyncOneToOne<Global_Marquee_UIView>(
                                    new object[]
                                    {
                                        Global_Marquee_UIView.eMarqueeType.ShowMsgWorldBoss,
                                        Utility.JsonConvert2Language(iRootPacket.MarqueesBC.message)
                                    });
                        }

                        break;
                }

                break;
            case ePacketFormat_RPS.BC_NewStoreProductBC:
                // The cached product list for the broadcast store ID is cleared so it is fetched
                // again, and the home red dot trigger count is set to 1.
                StoreModule sm = Singleton<StoreModule>.Ins;
                sm.ClearStoreList(iRootPacket.StoreNewProductBC.storeID);
                sm.IsHomeRedDotTriggerTimes = 1;

                // Stays -1 unless the broadcast targets every store, in which case it becomes the
                // store currently selected, so the check below always matches.
                int latestIsStoreID = -1;
                if (iRootPacket.StoreNewProductBC.storeID == -1)
                {
                    // 刷新所有商店廣播
                    Singleton<StoreModule>.Ins.IsHomeRedDotExpireTimes = 1;
                    // A full refresh also resets the saved ad cooldown preference to "0".
                    Singleton<PlayerPrefsModule>.Ins.SetString("isAdCdTime", "0");
                    latestIsStoreID = sm.IsStoreID;
                }

                if (GameObject.FindObjectOfType<Store_UIView>() != null)
                {
                    // Example: with store 3 selected, a broadcast for store 3 or for -1 reloads
                    // the open view, while one for store 5 leaves it unchanged.
                    if (iRootPacket.StoreNewProductBC.storeID == sm.IsStoreID ||
                        latestIsStoreID == sm.IsStoreID)
                    {
                        GameObject.FindObjectOfType<Store_UIView>()
                            .SetStoreTypeData(sm.GetStoreTypeData(sm.IsStoreID));
                    }
                }
                else
                {
                    // With no store view in the scene, the Store home red dot uses the trigger
                    // count set above and the expire count, which is set to 1 only on a full
                    // refresh and otherwise keeps its earlier value.
                    Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Store, sm.IsHomeRedDotTriggerTimes, sm.IsHomeRedDotExpireTimes);
                    Singleton<UIViewMessage>.Ins
                        .SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(new object[]
                            { Home_UIView.eHomeUIMessage.SetRedDot });
                }

                break;
            case ePacketFormat_RPS.BC_Chat:
                // The packet's channel number is cast straight to eChatChannelType, so it must
                // match that enum's values.
                Singleton<ChatroomModule>.Ins.AddNewMessage((ChatroomModule.eChatChannelType)
                    iRootPacket.ChatBC.chatChannel, iRootPacket.ChatBC.message);
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ResetChatBounce
                );
                break;
            case ePacketFormat_RPS.BC_BBQ_FriendCount:
                // Stores the event deadline ID, runs SetNowIsEatBBQTime, and then sets the Eat
                // activity red dot on or off from IsEatBBQ as read after those two calls.
                Singleton<UIPreferecneModule>.Ins.BBQStatic = iRootPacket.BBQGetEventListBC.eventDeadlineID;
                Singleton<UIPreferecneModule>.Ins.SetNowIsEatBBQTime();
                Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.Eat,
                    Singleton<UIPreferecneModule>.Ins.IsEatBBQ ? eRedDotState.On : eRedDotState.Off);
                break;
            case ePacketFormat_RPS.BC_NewMail:
                // All cached mail is discarded; an open mail view is reloaded through the mail
                // network module, otherwise a Mail red dot is added to the home page.
                Singleton<MailModule>.Ins.DeletAllMail();
                if (GameObject.FindObjectOfType<Mail_UIView>() != null)
                {
                    Singleton<MailNetWorkModule>.Ins.OpenMailUI();
                }
                else
                {
                    Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Mail);
                    Singleton<UIViewMessage>.Ins
                        .SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(new object[]
                            { Home_UIView.eHomeUIMessage.SetRedDot });
                }

                break;
            case ePacketFormat_RPS.BC_BuyDragonCoinSucceed:
                // The exchange list is requested again only when the dragon view is in the scene
                // and its icons are not loading; the alpha loading overlay stays up until the
                // request's callback redraws the content and turns it off.
                if (GameObject.FindObjectOfType<DragonMain_UIView>() != null &&
                    Singleton<DragonModule>.Ins.iconIsLoading == false)
                {
                    Singleton<LoadingViewModule>.Ins.AlphaLoading();
                    Singleton<DragonNetWorkModule>.Ins.RequestGetExchangeList(0,
                        delegate
                        {
                            GameObject.FindObjectOfType<DragonMain_UIView>().UpdateExchangeContent();
                            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                        });
                }
                else
                {
                    // Without a usable dragon view only the local normal exchange list is reset,
                    // presumably to be rebuilt when the view next opens.
                    Singleton<DragonModule>.Ins.RestNormalExchangeItemList();
                }

                // The next refresh time from the packet is stored in both branches.
                Singleton<DragonModule>.Ins.SetRefreshTime(
                    Utility.ServerLongToDateTime(iRootPacket.TreasuerRefreshList.nextRefrshTime));
                // The refresh tip is added only when the Treasure system is open and the home page
                // does not already need a Treasure red dot.
                if (Singleton<SystemOpenModule>.Ins.IsSystemOpen(eSystemIDData.Treasure) &&
                    Singleton<RedDotModule>.Ins.IsNeedRedDot_HomePage(eSystemIDData.Treasure) == false)
                {
                    Singleton<RedDotModule>.Ins.AddHomePageShowRefreshTip(eSystemIDData.Treasure);
                    Singleton<UIViewMessage>.Ins
                        .SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(new object[]
                            { Home_UIView.eHomeUIMessage.SetRedDot });
                }

                break;
            case ePacketFormat_RPS.BC_BuyDragonCoinSucceed2:
                // Replaces the system activity list first, so both view checks below read the new
                // data.
                Singleton<ActivityModule>.Ins.setBCSystemActivitiesList(iRootPacket.SystemActivitiesBC.sysActClass);

                {
                    ActivityMain_UIView _activityMain = GameObject.FindObjectOfType<ActivityMain_UIView>();
                    if (_activityMain != null)
                    {
                        // An open activity view rechecks whether its own activity type is still
                        // open; the callback does nothing.
                        _activityMain.checkActivityOpenOrClose((int) _activityMain.ActivityType,
                            delegate
                            {
                            });
                    }
                }
                {
                    DragonMain_UIView _DragonMainUI = GameObject.FindObjectOfType<DragonMain_UIView>();
                    // An open dragon view shows its time-up dialog when activity 7 is reported
                    // closed.
                    if (_DragonMainUI != null && !Singleton<ActivityModule>.Ins.getActivityOpenOrClose(7))
                        _DragonMainUI.TimeUpDialog();
                }
                break;
            case ePacketFormat_RPS.BC_AchievementSystemDoneBC:
                // The tracking event is sent with the achievement subID as its description, before
                // the teaching check, so it is sent even during teaching.
                var Replace = new Dictionary<string, object>();
                var value = iRootPacket.AchievementSysDoneBC.subID;
                Replace.Add("fb_description", value.ToString());
                Singleton<TrackingModule>.Ins.TrackNormalFbEvent(
                    TrackingModule.EnumFacebookEvent.EVENT_NAME_UNLOCKED_ACHIEVEMENT, Replace);

                if (Singleton<TeachingModule>.isSingletonExist() && Singleton<TeachingModule>.Ins.GetTeachingStatus())
                {
                    // During teaching the popup is neither shown nor queued, and CobattleBC is
                    // skipped.
                    return;
                }

                // Looks up the achievement settings row whose primary key subID equals the
                // broadcast subID.
                AchievementData _achieveSettingData =
                    Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<AchievementData>(
                        ExcelEnum.AchievementData.subID, value);
                if (IsShowBroadcast)
                {
                    Singleton<PlayerModule>.Ins.ShowBroadcastAchievement(_achieveSettingData);
                }
                else
                {
                    // The lambda captures the looked-up settings row, so the deferred popup shows
                    // the same data.
                    AddAction(() => { Singleton<PlayerModule>.Ins.ShowBroadcastAchievement(_achieveSettingData); });
                }

                break;
            case ePacketFormat_RPS.BC_DailyMissionDoneBC:
                // Daily mission completion only adds the DailyMission home red dot.
                Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.DailyMission);
                break;
            case ePacketFormat_RPS.BC_DailyMissionGetGiftSucceedBC:
                Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.DailyMission);
                if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(DailyMission_UIView)))
                {
                    // When the daily mission view is on the UI stack it is sent the mmID from
                    // MainMissionDoneBC.
                    Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<DailyMission_UIView>(
                        iRootPacket.MainMissionDoneBC.mmID);
                }

                break;
            case ePacketFormat_RPS.BC_TwoDaysCanBuyMsgBC:
                Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.DailyMission);
                break;
            case ePacketFormat_RPS.BC_PVP_MarQuee:
                // The first count is 1 when PvP challenges remain and 0 when none do; for example
                // 3 remaining gives 1.
                Singleton<RedDotModule>.Ins.AddColiseumPageRedDot(eSystemIDData.PVP,
                    Singleton<PvPNetWorkModule>.Ins.PvP_RemainChallengeCount > 0 ? 1 : 0, 1);
                // Coliseum_UIView is messaged here without checking the UI stack, unlike the PvP
                // rank case below.
                Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Coliseum_UIView>(eSystemIDData.PVP);
                break;
            case ePacketFormat_RPS.BC_PlayerEnergyChangeBC:
                // Example: at level 10, an afterLevel of 12 or 10 sets the energy amount and
                // resets both last-section flags, while an afterLevel of 9 only logs an error.
                if (iRootPacket.LvUpReturnEnergyBC.afterLevel >= Singleton<PlayerModule>.Ins.lv)
                {
                    Singleton<ItemModule>.Ins.SetItemAmmount(iRootPacket.LvUpReturnEnergyBC.energy);

                    Singleton<StageModule>.Ins.ReSetIsGetLastSection();
                    Singleton<StageModule>.Ins.ReSetIsGetLastDialySection();
                }
                else
                {
                    Debug.LogError("冒險團等級只能增加，不可以被消耗");
                }

                // Tracking and the popup below run whatever the level comparison above returned.
                Singleton<TrackingModule>.Ins.TapDBSetUpLevel();

                if (Singleton<TeachingModule>.isSingletonExist() && Singleton<TeachingModule>.Ins.GetTeachingStatus())
                {
                    return;
                }

                if (IsShowBroadcast)
                {
                    Singleton<PlayerModule>.Ins.ShowBroadcastLvUP(iRootPacket.LvUpReturnEnergyBC);
                }
                else
                {
                    // A new LvUpReturnEnergyBC holding the before level, after level and energy is
                    // what the queued lambda captures, rather than the packet.
                    LvUpReturnEnergyBC _LvUpReturnEnergyBC = new LvUpReturnEnergyBC();
                    _LvUpReturnEnergyBC.beforeLevel = iRootPacket.LvUpReturnEnergyBC.beforeLevel;
                    _LvUpReturnEnergyBC.afterLevel = iRootPacket.LvUpReturnEnergyBC.afterLevel;
                    _LvUpReturnEnergyBC.energy = iRootPacket.LvUpReturnEnergyBC.energy;
                    AddAction(() => { Singleton<PlayerModule>.Ins.ShowBroadcastLvUP(_LvUpReturnEnergyBC); });
                }

                break;
            case ePacketFormat_RPS.BC_SystemOpenBC:
                List<int> _SystemIDList = iRootPacket.SystemOpenBC.SystemID;
                // Opened systems are recorded before the teaching check, so they are added even
                // when no dialog is shown.
                Singleton<SystemOpenModule>.Ins.AddOpenSystem(_SystemIDList);
                if (Singleton<TeachingModule>.Ins.GetTeachingStatus())
                {
                    return;
                }

                if (IsShowBroadcast)
                {
                    Singleton<GlobalUIModule>.Ins.NewSystemOpen_Dialog(_SystemIDList);
                }
                else
                {
                    AddAction(delegate { Singleton<GlobalUIModule>.Ins.NewSystemOpen_Dialog(_SystemIDList); });
                }

                break;
            case ePacketFormat_RPS.BC_twoMidnightUpdateActivity:
                // Only marks a new day on the login reward module.
                Singleton<LoginReWardModule>.Ins.isNewDay = true;
                break;
            case ePacketFormat_RPS.BC_SendWorldBossBuffDoneBC:
                if (iRootPacket.WorldBossBuffNoticeBC != null)
                {
                    // Only a packet carrying WorldBossBuffNoticeBC is handled; without it nothing
                    // is stored.
                    Debug.LogWarning(iRootPacket.WorldBossBuffNoticeBC.battlePlayerID + " : " +
                                     iRootPacket.WorldBossBuffNoticeBC.battlePlayerName + " 對你發出了BUFF 申請~!!");

                    WorldBossBuffBroadcast _WorldBossBuffBroadcast = new WorldBossBuffBroadcast()
                    {
                        battlePlayerID = iRootPacket.WorldBossBuffNoticeBC.battlePlayerID,
                        battlePlayerName = iRootPacket.WorldBossBuffNoticeBC.battlePlayerName,
                        buffGroup = iRootPacket.WorldBossBuffNoticeBC.buffGroup,
                        token = iRootPacket.WorldBossBuffNoticeBC.token
                    };
                    // The request is always stored, but its view opens at once only outside
                    // battle.
                    Singleton<WorldBossModule>.Ins.AddWorldBossBuffBroadcast(_WorldBossBuffBroadcast);
                    if (Singleton<BattleCenter>.Ins.GetIsInBattle() == false)
                    {
                        Singleton<WorldBossModule>.Ins.ShowBuffBroadcastView();
                    }
                }

                break;
            case ePacketFormat_RPS.BC_WorldBossBuffByFriendBC:
                Debug.LogWarning("收到好友給的BUFF~!!");
                Debug.Log(iRootPacket.GetWorldBossBuffBC.iconClass.accNickName + " 送來的" +
                          iRootPacket.GetWorldBossBuffBC.buffID);
                // Outside a global fight the friend buff is only logged and dropped.
                if (Singleton<BattleCenter>.Ins.IsGlobalFight)
                {
                    FriendsBuffMember _member = new FriendsBuffMember();
                    _member.FriendIcon = iRootPacket.GetWorldBossBuffBC.iconClass;

                    // Reads the friend buff rows for the friendBuffID of the current world boss
                    // group.
                    List<WorldBossFriendBuffData> _friendBuffGroup =
                        Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<WorldBossFriendBuffData>>(
                            ExcelEnum.WorldBossFriendBuffData.friendBuffID,
                            Singleton<WorldBossModule>.Ins.WorldBossGroupData.friendBuff.friendBuffID);

                    // The first row whose skill ID equals the broadcast buffID supplies the skill
                    // and effect; with no match the member is still added, without either.
                    for (int i = 0; i < _friendBuffGroup.Count; i++)
                    {
                        if (_friendBuffGroup[i].buff.skillID == iRootPacket.GetWorldBossBuffBC.buffID)
                        {
                            _member.BuffSkill = _friendBuffGroup[i].buff;
                            _member.BuffSkillVfx = _friendBuffGroup[i].buffVfx;
                            break;
                        }
                    }

                    Singleton<BattleCenter>.Ins.AddFriendBuff(_member);
                }

                break;
            // Explicitly handled so it reaches CobattleBC without the error log in default.
            case ePacketFormat_RPS.BC_ReciveWorldBossCoinBC:
                break;
            case ePacketFormat_RPS.BC_kickPlayerGame_Maintenance:
                // Shows a one-button dialog with the system title and the localized server
                // message; pressing OK quits the application.
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog_CloseClient(
                    Singleton<SettingsModule>.Ins
                        .GetGameText(eGameText.DialogSentence.title_system),
                    Utility.JsonConvert2Language(iRootPacket.ServerCloseBC.serverMsg), delegate { Application.Quit(); }
                );
                break;
            case ePacketFormat_RPS.BC_daily_or_cumuCeremony:
                Singleton<RedDotModule>.Ins.AddHomePageRedDot(iRootPacket.CeremonyDoneBC.type == 0
                    ? eSystemIDData.NewbieCeremony
                    : eSystemIDData.Ceremony);
                break;
            // 未開放系統廣播資料 - 儲值
            case ePacketFormat_RPS.BC_canGetDepositDeposit:
                // Deposit, old month card and new player deposit broadcasts act only when their
                // project setting is on: clear the module's cached data, reset an open view, and
                // turn the activity red dot on.
                if (RPS_ProjectSettings.Get_DepositState)
                {
                    Singleton<DepositModule>.Ins.SetDepositDataListClear();
                    if (GameObject.FindObjectOfType<DepositMain_UIView>() != null)
                    {
                        GameObject.FindObjectOfType<DepositMain_UIView>().ResetData();
                    }

                    Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.EveryDayDeposit, eRedDotState.On);
                }

                break;
            // 未開放系統廣播資料 - 月卡
            case ePacketFormat_RPS.BC_canGetPMonthlyCard:
                if (RPS_ProjectSettings.Get_OldMonthCardState)
                {
                    Singleton<MonthCardModule>.Ins.RestMonthInfoClassList();
                    if (GameObject.FindObjectOfType<MonthCardMain_UIView>() != null)
                    {
                        GameObject.FindObjectOfType<MonthCardMain_UIView>().ResetData();
                    }

                    Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.MonthCard, eRedDotState.On);
                }

                break;
            // 未開放系統廣播資料 - 儲值重置
            case ePacketFormat_RPS.BC_twoMidnightBonusRefresher_TrChallengePointGold:
                // Clears the VIP module's point gold purchase list in place.
                Singleton<VipModule>.Ins.BuyPointGoldDataList.Clear();
                break;
            case ePacketFormat_RPS.BC_CoFightAllStatusBC:
                // Syncs all actor status into the co-battle center.
                Singleton<Co_BattleCenter>.Ins.ClientSet_SyncAllStatus(iRootPacket.CoFightAllStatusBC.allActorStatus);
                break;
            case ePacketFormat_RPS.BC_CoFightUseSkillBC:
                // Passes the requested skill use to the host-side check.
                Singleton<Co_BattleCenter>.Ins.HostCheck_CanUseSkill(iRootPacket.CoFightUseSkillBC.useSkill);
                break;
            case ePacketFormat_RPS.BC_CoFightCanUseSkillBC:
                // Passes the permitted skill use to the client-side handler.
                Singleton<Co_BattleCenter>.Ins.ClientCall_CanUseSkill(iRootPacket.CoFightCanUseSkillBC.useSkill);
                break;
            // 未開放系統廣播資料
            case ePacketFormat_RPS.BC_UpdateFriendRedDot:
            // Both friend red dot packets share this handler, which sets the Friend red dot date
            // to expire.
            case ePacketFormat_RPS.BC_FriendRedDotExpire:
                Singleton<RedDotModule>.Ins.SetRedDotDateToExpire(eSystemIDData.Friend,
                    eHaveState.Yes);
                break;
            // 未開放系統廣播資料
            case ePacketFormat_RPS.BC_CumuMonRifreshMsgBC:
                // Sets the Friend red dot date to trigger.
                Singleton<RedDotModule>.Ins.SetRedDotDateToTrigger(eSystemIDData.Friend,
                    eHaveState.Yes);
                break;
            // 未開放系統廣播資料 - 新玩家儲值
            case ePacketFormat_RPS.BC_canGetNewPlayerDeposit:
                if (RPS_ProjectSettings.Get_NewPlayerDeposit)
                {
                    Singleton<NewIAPModule>.Ins.SetNewIAPDepositDataListClear();
                    if (GameObject.FindObjectOfType<NewIAP_UIView>() != null)
                    {
                        GameObject.FindObjectOfType<NewIAP_UIView>().ResetData();
                    }

                    Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.NewIAP, eRedDotState.On);
                    Singleton<UIViewMessage>.Ins
                        .SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(new object[]
                            { Home_UIView.eHomeUIMessage.SetRedDot });
                }

                break;
            case ePacketFormat_RPS.BC_PVP_NewRankMarquee:
                // The PvP module handles the broadcast first; the Coliseum red dot is added only
                // if PvP does not already need one, and the Coliseum view is messaged only when it
                // is on the UI stack.
                Singleton<PvPNetWorkModule>.Ins.OnReceiveBroadcast();
                if (!Singleton<RedDotModule>.Ins.GetIsNeedRedDot(eSystemIDData.PVP))
                    Singleton<RedDotModule>.Ins.AddColiseumPageRedDot(eSystemIDData.PVP);
                if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Coliseum_UIView)))
                    Singleton<UIViewMessage>.Ins
                        .SendUIMessageToActiveUI_AsyncOneToOne<Coliseum_UIView>(eSystemIDData.PVP);
                break;
            case ePacketFormat_RPS.BC_PVPWD_MarQuee: // 紅點
                // Same steps as the PvP rank case, for WuDouPVP, except the red dot is set before
                // the module handles the broadcast.
                if (!Singleton<RedDotModule>.Ins.GetIsNeedRedDot(eSystemIDData.WuDouPVP))
                    Singleton<RedDotModule>.Ins.AddColiseumPageRedDot(eSystemIDData.WuDouPVP);
                Singleton<WuDouPvPNetWorkModule>.Ins
                    .OnReceiveBroadcast();
                if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Coliseum_UIView)))
                {
                    Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Coliseum_UIView>(
                        eSystemIDData.WuDouPVP);
                }

                break;
            case ePacketFormat_RPS.BC_NowStoreBigType:
                // The first IAP gift check runs only when the recommend module is not in its
                // normal countdown state.
                if (!Singleton<RecommendModule>.Ins.IsNormalCountDownState())
                {
                    Singleton<RecommendModule>.Ins.OnReceiveFirstIAPGiftCheck();
                }
                break;
            case ePacketFormat_RPS.BC_Alliance:
                // The alliance module maps the broadcast type to a state, which is forwarded to
                // Alliance_MainUI only when it is on the UI stack.
                AllianceModule.eState _eState= Singleton<AllianceNetWorkModule>.Ins.OnReceiveAllianceBC(iRootPacket.AllianceBC.type);
                if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Alliance_MainUI)))
                    Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Alliance_MainUI>(_eState);
                break;

            // No work in the switch; the packet is handled by CobattleBC after the switch.
            case ePacketFormat_RPS.CobattleDataBC:
                // Handed on to the co-battle below.
                break;
            default:
                // Unhandled packet IDs are logged as errors with their number and still fall
                // through to CobattleBC.
                Debug.LogError("廣播封包  尚未處理!!，封包號：" + iRootPacket.packetID);
                break;
        }

        // Every packet that gets past the enable check and avoids an early return in the switch
        // reaches here, whatever its type.
        CobattleBC(iRootPacket); //CoBattle
    }

    /// <summary>
    /// Appends without checking for duplicates, so adding the same action twice runs it twice.
    /// </summary>
    public void AddAction(Action iAction)
    {
        ActionList.Add(iAction);
    }

    /// <summary> 開啟廣播功能 </summary>
    public void ShowBroadcast()
    {
        // During teaching the queued actions are not run, but they are still cleared below, so
        // those popups are dropped.
        if (Singleton<TeachingModule>.Ins.GetTeachingStatus() == false)
        {
            foreach (var action in ActionList)
            {
                action();
            }
        }

        // Clearing before setting the flag keeps one action from running twice; from then on
        // popups show at once instead of queuing.
        ActionList.Clear();
        IsShowBroadcast = true;
    }


    #region Cobattle

    /// <summary>
    /// Forwards the packet to the co-battle network controller singleton.
    /// </summary>
    public void CobattleBC(RootPacket iRootPacket)
    {
        NetController.Ins.OnBoardRecive(iRootPacket);
    }

    #endregion
}
