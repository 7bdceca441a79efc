/*
 * Applies per-screen global presentation whenever a main UI is created, updated or closed: the
 * active render-texture camera, whether the home background scene and its child objects show, the
 * lighting settings and the currencies in the shared upper bar. SetAllGlobalSetting is one long
 * if/else chain keyed on the concrete UI object. Some branches test with is, which also matches
 * subclasses; others compare the runtime type's full name, which matches only that exact class, so
 * branch order decides where a subclass ends up. Many branches read iObjects[0] as an
 * eSettingState, so one screen can call in on start, update and destroy.
 */
using UnityEngine;
using System;

public class GlobalSettingModule : DataModuleBase
{

    /// <summary>
    /// Both overrides are empty; everything this module does happens in SetAllGlobalSetting.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// 當生成UI時 統一設定UI背景
    /// </summary>
    /// <param name="iUIType"></param>
    public void SetAllGlobalSetting(MainUIBase iUIType , params object[] iObjects)
    {
        // Full name of the runtime class. A subclass of Home_UIView produces its own name, so it
        // fails the string tests below while the is-tests would still match it.
        string type = iUIType.GetType().ToString();

        // 關卡選擇頁面
        if(iUIType is SectionReady_OB)
        {
            // The optional iObjects[0] is where the stage screen was opened from. Main shows the
            // home backdrop and hero under the backdrop's lighting; any other source, or no
            // argument, switches to the stage RT camera with Login lighting.
            if(iObjects.Length > 0)
            {
                // Unboxing cast, so the first argument has to be a boxed eStage_OpenFrom value.
                SectionReady_UIView.eStage_OpenFrom stage_open_from = (SectionReady_UIView.eStage_OpenFrom)iObjects[0];
                if(stage_open_from == SectionReady_UIView.eStage_OpenFrom.Main)
                {
                    // Lighting is chosen by the backdrop GameObject's name. This path needs
                    // CurrentHomeBGScene to be set, because it is used without a null check.
                    Singleton<SceneModule>.Ins.ChangeLighttingSettings(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
					// Transform.Find with a plain name searches only direct children, so the
					// backdrop needs a direct child named home_hero; otherwise reading gameObject
					// from the null result throws.
					Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("home_hero").gameObject.SetActive(true);
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                        Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                        eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
                        );
                }
                else
                {
                    // The stage RT camera is switched on before the backdrop and lighting are
                    // adjusted.
                    Singleton<UIViewRTCameraModule>.Ins.SetRTCameraByName("RTCamera_Stage", true);
                    if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
                    {
                        // On Daily difficulty the home backdrop and hero stay visible behind the
                        // stage camera. On other difficulties the backdrop keeps whatever active
                        // state it already had.
                        if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily)
                        {
                            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("home_hero").gameObject.SetActive(true);
                        }
                    }
                    // Login lighting is applied whatever the difficulty.
                    Singleton<SceneModule>.Ins.ChangeLighttingSettings("Login");
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                        Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                        eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
                        );
                }
            }
            else
            {
                // Same steps as the non-Main path above, used when the caller passes no open-from
                // argument.
                Singleton<UIViewRTCameraModule>.Ins.SetRTCameraByName("RTCamera_Stage", true);
                if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null &&
                    Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily)
                {
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("home_hero").gameObject.SetActive(true);
                }
                Singleton<SceneModule>.Ins.ChangeLighttingSettings("Login");
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
                    );
            }
        }
        // 充能系統
        else if (type == typeof(Area_UIView_OB).ToString())
        {
            // Switches to the stage RT camera and hides the backdrop, then closes the upper bar
            // before asking it for Energy alone.
            Singleton<UIViewRTCameraModule>.Ins.SetRTCameraByName("RTCamera_Stage", true);
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetUpperAllClose);
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency, eCurrencyType.Energy);
        }
        else if(type == typeof(CharacterGrowth_Steam_UIView).ToString())
        {
            // The lighting switch runs first. iObjects[0], when present, is an item ID that must
            // be a boxed int.
            Singleton<SceneModule>.Ins.ChangeLighttingSettings(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
            if (iObjects.Length > 0 && (int)iObjects[0] > 0)
            {
                int itemid = (int)iObjects[0];
                // A positive ID that is none of the three base currency IDs is an activity coin:
                // it is stored in PlayerModule.activityCoinItemID and the bar shows Coin_Activity
                // in place of Coin. A zero or negative value, a missing argument, or COINS_ID all
                // fall back to Coin, Diamond and Energy.
                if (itemid != RPS_Const.COINS_ID &&
                    itemid != RPS_Const.DIAMOND_ID &&
                    itemid != RPS_Const.ENERGY_ID)
                {
                    Singleton<PlayerModule>.Ins.activityCoinItemID = (int)iObjects[0];
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Diamond, eCurrencyType.Energy, eCurrencyType.Coin_Activity
                    );
                }
                else
                {
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
                    );
                }
            }
            else
            {
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
                );
            }
			// Runs on every path of this branch, after the currency choice.
			EditTeamUIView_Base.OpenRTCamera();
		}
        else if(iUIType is Coliseum_UIView)
        {
            // The argument is compared through ToString, so either a Type or a string holding the
            // full type name matches.
            if(iObjects.Length > 0)
            {
                //如果是第一次入場
                if(iObjects[0].ToString() == typeof(PvP_MainUI).ToString() || iObjects[0].ToString() == typeof(WuDouPvP_MainUI).ToString())
                {
                    // Only entry from PvP_MainUI or WuDouPvP_MainUI reactivates the backdrop; on
                    // any other entry it keeps its current active state, while home_hero below is
                    // enabled every time.
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                }
            }

			//切換到邀請界面時，場景會殘留下玩家角色，需要這邊手動處理
			Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("home_hero").gameObject.SetActive(true);

			// Needs CurrentHomeBGScene, which is dereferenced here and just above without a null
			// check.
			Singleton<SceneModule>.Ins.ChangeLighttingSettings(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
            eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
            );
        }
        // 進入首頁
        else if (type == typeof(Home_UIView).ToString())
        {
            // The home hero RT camera is switched on before the backdrop is checked.
            Singleton<UIViewRTCameraModule>.Ins.SetRTCameraByName("home_hero_root", true);
            if(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
            {
                // Each child is null-checked, so a backdrop without team_hero, goddess_hero or
                // challenge_main still loads.
                Transform team = Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("team_hero");
                if(team != null)
                {
                    team.gameObject.SetActive(false);
                }
                Transform goddess = Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("goddess_hero");
                if(goddess != null)
                {
                    goddess.gameObject.SetActive(false);
                }
                Transform challenge = Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("challenge_main");
                if(challenge != null)
                {
                    challenge.gameObject.SetActive(false);
                }

                // The backdrop is activated after its children are hidden, and its lighting is
                // applied only when a backdrop exists.
                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                Singleton<SceneModule>.Ins.ChangeLighttingSettings(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
            }
            // These upper-bar messages are sent even when there is no backdrop.
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetUpperAllOpen);

            // 通知Global 顯示的貨幣
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
                );
            // 設定玩家資料顯示的內容
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ResetPlayerInfo
                );
            // 走馬光燈
            Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Global_Marquee_UIView>(
               Global_Marquee_UIView.eMarqueeType.Open);
            // The equipment collection and recommendation checks run on every entry to the home
            // screen.
            Singleton<EquipModule>.Ins.CheckAndUpdate_forEqCollection();
            Singleton<RecommendModule>.Ins.OnPlayerLvCheck();
            // iObjects[0] must be a Type, the screen being returned from. The cast throws for
            // anything else, and indexing throws if no argument is passed.
            Singleton<RecommendModule>.Ins.OnReturnHomeCheck((Type)iObjects[0]);
        }
        // 頭貼
        else if (type == typeof(AccountInfo_UIView).ToString())
        {
            // The profile screen only closes the upper bar; camera, backdrop and lighting are left
            // as they were.
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
              Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetUpperAllClose);
        }
        // 實驗
        else if (type == typeof(Experiment_Main_UIView).ToString() || type == typeof(Experiment_Editor_UIView).ToString())
        {
            // An exact Experiment_Editor_UIView stops here by name match, so only a subclass of it
            // reaches the edit-team branch further down.
            Singleton<UIViewRTCameraModule>.Ins.SetRTCameraByName("RTCamera_Level", true);            
            Singleton<SceneModule>.Ins.ChangeLighttingSettings(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
		}
        //競技場背景切換
        else if(iUIType is PvP_MainUI)
        {
            // In this and the later state-driven branches, iObjects[0] must be a boxed
            // eSettingState; if no argument is passed, indexing throws.
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                // OnStart and OnUpdate share one body: hide the backdrop, show PVP coins, then let
                // the screen switch on its own RT camera. OnDestroy changes nothing in this
                // branch.
                case eSettingState.OnStart:
                case eSettingState.OnUpdate:
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Coin_PVP);
                    (iUIType as PvP_MainUI).OnActivityRTCamera();
                    break;
                case eSettingState.OnDestroy:
                    break;
            }
        }
        //三日簽到背景切换
        else if(iUIType is DailyMission_UIView)
        {
            eSettingState status = (eSettingState)iObjects[0];
            // OnStart hides the upper bar, home info and backdrop before the NPC camera opens.
            // OnDestroy restores home info and the backdrop but does not reopen the upper bar.
            switch (status)
            {
                case eSettingState.OnStart:
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetUpperAllClose);
                    Singleton<Home_UIView>.Ins.CloseHomeInfoObjs();
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                    (iUIType as DailyMission_UIView).OpenNpcCamera();
                    break;
                case eSettingState.OnUpdate:
                    // Each update may show a pending VIP level-up.
                    Singleton<VipModule>.Ins.ShowVipLevelUp();
                    break;
                case eSettingState.OnDestroy:
                    Singleton<Home_UIView>.Ins.OpenHomeInfoObjs();
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                    break;
            }
        }
        //抽卡系統切換
        else if(iUIType is DrawCard_New2UIView)
        {
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                // OnStart records which main UI opened the draw screen (iObjects[1], or null if it
                // is not a MainUIBase), hides home info and backdrop, then jumps to OnUpdate so
                // both states set the draw-card currencies.
                case eSettingState.OnStart:
                    (iUIType as DrawCard_New2UIView).BeCalledByMainUI = iObjects[1] as MainUIBase;
                    Singleton<Home_UIView>.Ins.CloseHomeInfoObjs();
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                    goto case eSettingState.OnUpdate;
                case eSettingState.OnUpdate:
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin_drawCard, eCurrencyType.Diamond, eCurrencyType.Coin);
                    break;
                case eSettingState.OnDestroy:
                    // On close, the backdrop comes back only if the draw screen was opened from
                    // home or a RoleGrowth_UIView is still on the UI stack. Home info objects come
                    // back only in the first case.
                    if ((iUIType as DrawCard_New2UIView).BeCalledByMainUI is Home_UIView)
                    {
                        Singleton<Home_UIView>.Ins.OpenHomeInfoObjs();
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                    }
                    else if(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(RoleGrowth_UIView)))
                    {
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                    }
                    break;
            }
        }
        else if (iUIType is DrawCard_New2UIView)
        {
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                case eSettingState.OnStart:
                    (iUIType as DrawCard_New2UIView).BeCalledByMainUI = iObjects[1] as MainUIBase;
                    Singleton<Home_UIView>.Ins.CloseHomeInfoObjs();
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                    goto case eSettingState.OnUpdate;
                case eSettingState.OnUpdate:
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin_drawCard, eCurrencyType.Diamond, eCurrencyType.Coin);
                    break;
                case eSettingState.OnDestroy:
                    if ((iUIType as DrawCard_New2UIView).BeCalledByMainUI is Home_UIView)
                    {
                        Singleton<Home_UIView>.Ins.OpenHomeInfoObjs();
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                    }
                    else if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(RoleGrowth_UIView)))
                    {
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                    }
                    break;
            }
        }
        //角色成長頁面背景切換
        else if(iUIType is RoleGrowth_UIView)
        {
            // OnStart turns off the backdrop camera through a Home_UIView message instead of
            // hiding the backdrop, then shares OnUpdate's currency setup.
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                case eSettingState.OnStart:
                    Singleton<Home_UIView>.Ins.OnUIMessage(Home_UIView.eHomeUIMessage.OnCloseHomeBGSceneCamera);
                    goto case eSettingState.OnUpdate;
                case eSettingState.OnUpdate:
                    // In iPhone X mode only Coin is shown; otherwise Energy, Coin and Diamond.
                    if (TeldatiaDefineStatic.IsiPhoneXMode)
                    {
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency, eCurrencyType.Coin
                        );
                    }
                    else
                    {
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                            Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                            eCurrencyType.Energy, eCurrencyType.Coin, eCurrencyType.Diamond
                        );
                    }
                    break;
                case eSettingState.OnDestroy:
                    // OnDestroy refreshes the skill-point notification and restores home info
                    // objects. The backdrop camera is not turned back on in this branch.
                    Singleton<PlayerModule>.Ins.OnSettingSkillPointNotification();
                    Singleton<Home_UIView>.Ins.OpenHomeInfoObjs();
                    break;
            }            
        }
        //據點訓練系統背景切換
        else if(iUIType is TrainingMain_UIView)
        {
            // OnStart opens the training camera, then jumps to OnUpdate.
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                case eSettingState.OnStart:
                    (iUIType as TrainingMain_UIView).OpenTrainingCamera();
                    goto case eSettingState.OnUpdate;
                case eSettingState.OnUpdate:
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);      //OpenCurrencyInfo 有錯誤會造成坍縮

                    // Home info and the backdrop are hidden only while the backdrop is still
                    // active, so later updates do not repeat the work. OnDestroy restores both
                    // without any check.
                    if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.activeSelf)
                    {
                        Singleton<Home_UIView>.Ins.CloseHomeInfoObjs();
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                    }
                    break;
                case eSettingState.OnDestroy:
                    Singleton<Home_UIView>.Ins.OpenHomeInfoObjs();
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                    break;
            }
        }
        // 編輯隊伍介面 頭像 
        else if(iUIType is EditTeamUIView_Base || iUIType is WorldBoss_EditTeamUIView_CBT2 || iUIType is Experiment_Editor_UIView)
        {
            // Matches EditTeamUIView_Base and its subclasses plus the two other listed types.
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy
                );

            // Static call, so the shared edit-team RT camera opens without going through the
            // screen instance.
            EditTeamUIView_Base.OpenRTCamera();
        }
        //國戰服 世界王頁面
        else if(iUIType is WorldBoss_UIView_CBT2)
        {
            // Switches background music each time this branch runs; camera and backdrop are
            // untouched.
            Singleton<SoundModule>.Ins.PlayBGM("Boss-Fight1");

            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
               Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);
        }
        // 獲得物品介面
        else if(iUIType is Global_MainUI_GetMaterial)
        {
            // Needs iObjects[0], because calling ToString on a missing or null first argument
            // throws.
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
              Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetUpperAllClose);

            // iObjects[0] is compared by its ToString, so a Type or its name both work; only these
            // two callers restore the home backdrop.
            if(iObjects[0].ToString() == typeof(SectionReady_UIView).ToString() ||
                iObjects[0].ToString() == typeof(DrawCard_New2UIView).ToString())
            {
                // Restores the lighting, backdrop and hero in the same way as the stage screen's
                // Main path.
                Singleton<SceneModule>.Ins.ChangeLighttingSettings(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("home_hero").gameObject.SetActive(true);
            }
        }
        else if (iUIType is DailyMissionArea_OB)
        {
            // Uses the same RT camera as the stage screens, and sets the currencies before
            // touching the backdrop.
            Singleton<UIViewRTCameraModule>.Ins.SetRTCameraByName("RTCamera_Stage", true);
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
               Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);
            if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
            {
                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);

                // Scans the children instead of using Find, so a backdrop without home_hero does
                // not throw, and every direct child with that name is enabled.
                for (int i = 0; i < Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.childCount; i++)
                {
                    if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.GetChild(i).name == "home_hero")
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }

        else if(iUIType is Ceremony_MainUI)
        {
            // Sends OpenCurrencyInfo as it is, rather than choosing a SetCurrency list.
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetPlayerInfoActiveTrue);
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.OpenCurrencyInfo);
        }
        else if(type == typeof(AdventureSystem_UIView).ToString())
        {
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);
        }
        else if(type == typeof(ActivityArea_UIVIew_New).ToString())
        {
            // The backdrop is hidden first, if present. The optional iObjects[0] then picks the
            // currencies by the same activity-coin rule as the CharacterGrowth branch.
            if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
            {
                Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
            }
            if(iObjects.Length > 0)
            {
                // 不需要被順到
                if((int)iObjects[0] > 0)
                {
                    var act_id = (int)iObjects[0];

                    if (act_id != RPS_Const.COINS_ID &&
                        act_id != RPS_Const.DIAMOND_ID &&
                        act_id != RPS_Const.ENERGY_ID)
                    {

                        // The activity coin ID is stored before the bar is told to show
                        // Coin_Activity.
                        Singleton<PlayerModule>.Ins.activityCoinItemID = (int)iObjects[0];
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                       Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                        eCurrencyType.Diamond, eCurrencyType.Energy, eCurrencyType.Coin_Activity);
                    }
                    else
                    {
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                       Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                        eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);
                    }
                }
                else
                {
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                      Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                       eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);
                }
            }
            else
            {
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                      Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                       eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);
            }
        }
        else if(iUIType is RoleLibrary_Main)
        {
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                // OnStart closes home info through Home_UIView's message handler, while OnDestroy
                // calls OpenHomeInfoObjs directly.
                case eSettingState.OnStart:
                    Singleton<Home_UIView>.Ins.OnUIMessage(Home_UIView.eHomeUIMessage.CloseHomeInfoObjs);
                    break;
                case eSettingState.OnUpdate:
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
               Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Energy);     //OpenCurrencyInfo 有錯誤會造成坍縮
                    break;
                case eSettingState.OnDestroy:
                    Singleton<Home_UIView>.Ins.OpenHomeInfoObjs();
                    break;
            }
        }
        //武鬥大會背景切換
        else if(iUIType is WuDouPvP_MainUI)
        {
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                case eSettingState.OnStart:
                    (iUIType as WuDouPvP_MainUI).OnActiveCamera();
                    goto case eSettingState.OnUpdate;
                case eSettingState.OnUpdate:
                    // On every start or update, a fixed item ID is stored as the activity coin
                    // before Coin_Activity is requested in the bar.
                    Singleton<PlayerModule>.Ins.activityCoinItemID = 200000042;
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Coin_Activity);
                    // The backdrop is hidden after the currency message, on every update too;
                    // OnDestroy does not restore it.
                    Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                    break;
                case eSettingState.OnDestroy:
                    break;
            }
        }

        //仙盟背景切换
        else if(iUIType is Alliance_MainUI)
        {
            eSettingState status = (eSettingState)iObjects[0];
            switch (status)
            {
                case eSettingState.OnStart:
                    // When IsOwendAlliance returns true, the backdrop is hidden and the alliance
                    // RT camera switched on. Otherwise OnStart does only the OnUpdate work.
                    if ((iUIType as Alliance_MainUI).IsOwendAlliance())
                    {
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                        (iUIType as Alliance_MainUI).OnActiveRTCamera();
                    }
                    goto case eSettingState.OnUpdate;
                case eSettingState.OnUpdate:
                    Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(
                    Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency,
                    eCurrencyType.Coin, eCurrencyType.Diamond, eCurrencyType.Coin_Alliance);

                    // The chat bounce is switched on only while AllianceModule reports a joined
                    // alliance, and nothing in this branch switches it off.
                    if (Singleton<AllianceModule>.Ins.IsJoinAlliance)
                    {
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceTrue);
                    }
                    break;
                case eSettingState.OnDestroy:
                    break;
            }
        }

        else
        {            
            // Any UI type with no branch ends here, and its runtime type name is logged as an
            // error.
            Debug.LogError(type + ",找不到對應的 typeofClass");
        }
    }
}
