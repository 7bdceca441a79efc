/*
 * Copies the server's login response into the client's singleton modules and resets per-player
 * local flags when the login packet arrives. InitPlayerProperty does all of the work in one fixed
 * sequence. It first sets player identity, then items, roles, teams, equipment, events, activities
 * and timers, then recommendation countdowns. Later steps read values that earlier steps stored,
 * such as the player ID, the icon and the recovery time, so the order matters. The two message
 * overrides have empty bodies.
 */
using System;
using com.teldatia.game.protobuf;

public class LoginModule : DataModuleBase
{
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    private ServerListClass GetDefaultServiceData(AccountClientInfoLoginRes iAccountClientInfoLoginRes)
    {
        // Returns the server the response names as suggested, unchanged.
        return iAccountClientInfoLoginRes.suggestedServer;
    }

    public void InitPlayerProperty(RootPacket iRootPacket)
    {
        //PlayerID.
        Singleton<PlayerModule>.Ins.playerID = iRootPacket.LoginRes.playerInitClass.playerID;
        // playerID is assigned just above, before any PlayerPrefsModule call. Those calls build
        // their keys from it, so saved flags land under this player only if it comes first.
        Singleton<PlayerModule>.Ins.RankExp = iRootPacket.LoginRes.playerInitClass.rankExp;
        Singleton<PlayerModule>.Ins.lastLoginTime = Utility.ServerLongToDateTime(iRootPacket.LoginRes.playerInitClass.lastLoginTime);
        //Icon.
        Singleton<PlayerModule>.Ins.iconClass = iRootPacket.LoginRes.myIconInfo;
        //已登入天數.
        Singleton<PlayerModule>.Ins.loginDays = iRootPacket.LoginRes.playerInitClass.loginDays;
        Singleton<PlayerModule>.Ins.isNamed = iRootPacket.LoginRes.playerInitClass.named;
        //是否為每日首次登入遊戲.
        Singleton<PlayerModule>.Ins.isServerTodayFristLogin = iRootPacket.LoginRes.playerInitClass.isTodayFristLogin;
        // When the server's flag is 0, the four banner and reward "first open" flags are reset to
        // 0. The no-show banner list is also cleared and saved as an empty array under the current
        // player's key.
        if (Singleton<PlayerModule>.Ins.isServerTodayFristLogin == 0)
        {
            Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginReWardNewPlayerFristOpen", 0);
            Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginReWardLoopFristOpen", 0);
            Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginIapBannerFristOpen", 0);
            Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginGroupUpBannerFristOpen", 0);
            Singleton<LoginReWardModule>.Ins.m_noShowInGameBannerIDList.Clear();
            Singleton<PlayerPrefsModule>.Ins.SetIntArray("isNoShowInGameBannerID", Singleton<LoginReWardModule>.Ins.m_noShowInGameBannerIDList.ToArray());
        }

        //新手送珍奇
        if (Singleton<PlayerModule>.Ins.loginDays > Singleton<SettingsModule>.Ins.GetSettingsData<LoginReWardNewPlayerData>().Count)
        {
            // This runs after the reset above, so it overrides the 0 written there. For example,
            // with 8 login days and 7 new-player reward entries, the flag becomes 1.
            Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginReWardNewPlayerFristOpen", 1);
        }
        // Items.
        for (int i = 0; i < iRootPacket.LoginRes.itemInitClass.Count; i++)
        {
            // Each item is added one at a time, in packet order.
            Singleton<ItemModule>.Ins.AddItemInLogin(iRootPacket.LoginRes.itemInitClass[i]);
        }
        // Roles.
        Singleton<RoleMainModule>.Ins.InitialAllRole(iRootPacket.LoginRes.roleInitClass);
        // Team.
        for (int i = 0; i < iRootPacket.LoginRes.teamInitClass.Count; i++)
        {
            TeamClass teamClass = iRootPacket.LoginRes.teamInitClass[i];
            // Registers each PVE team with its role IDs copied into an array, along with its use
            // value from the packet.
            Singleton<TeamModule>.Ins.AddPVETeam(teamClass.teamID, teamClass.rolesSid.ToArray(), teamClass.teamUse);
        }
        // Uses the leader role of the icon assigned earlier in this method, so this call depends
        // on myIconInfo having been stored first.
        Singleton<WorldBossModule>.Ins.AddMyTeam(Singleton<PlayerModule>.Ins.iconClass.leaderRole.roleSid);
        // Equips.
        Singleton<EquipModule>.Ins.InitialAllEquip(iRootPacket.LoginRes.equipInitClass);
        //初始化角色技能描述內是否有資料.
        Singleton<RoleMainModule>.Ins.CheckAllRoleDesSkill();
        //吃烤肉防暫停的開始時間點.
        Singleton<UIPreferecneModule>.Ins.BBQStatic = iRootPacket.LoginRes.eventDeadlineID;
        //是否可以吃烤肉.
        Singleton<UIPreferecneModule>.Ins.SetNowIsEatBBQTime();
        // Relies on SetNowIsEatBBQTime having just recomputed IsEatBBQ from the BBQStatic value
        // set above. The Eat red dot is turned on exactly when eating is allowed.
        Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.Eat, Singleton<UIPreferecneModule>.Ins.IsEatBBQ ? eRedDotState.On : eRedDotState.Off);
      
        // SystemActivities.
        Singleton<ActivityModule>.Ins.setSystemActivitiesList(iRootPacket.LoginRes.sysActClass);

        //Goddess.
        Singleton<GoddessModule>.Ins.SetGoddessFromServer(iRootPacket.LoginRes.goddessInitClass);

        //Astrolabe.
        Singleton<AstrolabeModule>.Ins.Add_AstrolabeBy(iRootPacket.LoginRes);
        //是否已加入Alliance.
        Singleton<AllianceModule>.Ins.SetAllianceState(iRootPacket.LoginRes.isJoined);

        //CosumeClass
        Singleton<CostumeModule>.Ins.SetCostumesState(iRootPacket.LoginRes.costumeClass);

        Singleton<PlayerModule>.Ins.MedalID = iRootPacket.LoginRes.usingMedal;

        Singleton<TrainingModule>.Ins.Add_StakeDataFromServer(iRootPacket.LoginRes.stakeData);

        //設定最近一次回復體力為登入時間
        Singleton<TimeModule>.Ins.LastEnergyRecoverTime = iRootPacket.LoginRes.energyRecoverTime;
        // Must follow the LastEnergyRecoverTime assignment above.
        Singleton<AutoRecoverModule>.Ins.SetLastServerEnergyRecoverTime();
        // 技能點回滿的推播由它的下一次恢復時間算起
        Singleton<PlayerModule>.Ins.TriggerSkillRecover_IfNotFull();

        RPS_ProjectSettings.HomeActivityWebViewURL = iRootPacket.LoginRes.homePageActivityWebURL;

        Singleton<IAPModule>.Ins.m_haveSubscriptionIDList.AddRange(iRootPacket.LoginRes.subscribeID);

        //記錄新手任務【在關卡上面活動按鈕，已被關閉】.
        Singleton<PlayerModule>.Ins.SetNewPlayerActivityHomePageBtnCloseIdList(iRootPacket.LoginRes.noob_CloseId);

        // NotificationModule
        Singleton<PlayerModule>.Ins.InitialNotification();
        Singleton<Role_NewDestinyModule>.Ins.InitAllDestiny_Status();
        Singleton<RecommendModule>.Ins.Initial();
        Singleton<RecommendModule>.Ins.OnLastLoginCheck(); //這行只在這個位置呼叫.
        //角色圖鑑領獎
        Singleton<RoleLibraryNetWorkModule>.Ins.SetLoginInitial(iRootPacket.LoginRes.roleLibReceiveID);
        #region 建議商品折扣倒數時間.
        // -1代表找不到即時商品折扣倒數的時間.
        Singleton<RecommendModule>.Ins.IsCountDownEndTime = -1;
        if (Singleton<PlayerPrefsModule>.Ins.GetString("isCountDownEndTime") != string.Empty)
        {
            // A non-empty saved string is parsed as a 64-bit number. If the text is not numeric,
            // Convert.ToInt64 throws.
            Singleton<RecommendModule>.Ins.IsCountDownEndTime = System.Convert.ToInt64(Singleton<PlayerPrefsModule>.Ins.GetString("isCountDownEndTime"));
        }
        Singleton<RecommendModule>.Ins.IsSecondPromoteEndTime = -1;
        // The second promotion end time is read only when the recommendation module is not in its
        // normal countdown state. Otherwise it stays -1.
        if (!Singleton<RecommendModule>.Ins.IsNormalCountDownState())
        {
            if (iRootPacket.LoginRes.giftBuyEndTime != null && iRootPacket.LoginRes.giftBuyEndTime.Count > 0)
            {
                // Only the first entry is used. A null or empty list leaves the value at -1.
                Singleton<RecommendModule>.Ins.IsSecondPromoteEndTime = iRootPacket.LoginRes.giftBuyEndTime[0];
            }
        }
        #endregion
    }
}
