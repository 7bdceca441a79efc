/*
 * Drives the home screen: it keeps a per-system "new" button state list in step between the
 * SystemIDData table, saved player prefs and the red-dot module, and it runs the flow that follows
 * the tutorial. That flow chains the login reward page, the daily teaching dialogue, a recommended
 * gift package, a web page for a first new role and month card info, then hands control back
 * through the caller's callback. It also maps home buttons to system IDs and to button objects by
 * fixed array index, and it groups and sorts right-side icons by bar section and sequence number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExcelEnum;
using UnityEngine;

public class HomeModule : DataModuleBase
{
    /// <summary>
    /// Values run from None (-1) through MAX; MAX follows Two, so it equals 3.
    /// </summary>
    private enum eSystemIDDataType
    {
        None = -1,
        Zero = 0,

        /// <summary>
        /// 本類型的第1個ID,需要執行特別事件的ID
        /// </summary>
        One = 1,

        /// <summary>
        /// 本類型的第2個ID,需要執行特別事件的ID
        /// </summary>
        Two = 2,

        MAX
    }

    #region HomeSystemBtn更新

    /// <summary>
    /// Seeds the red-dot module's button state list with one entry per SystemIDData row, in table
    /// order, which UpdateHomeSysBtnNew later relies on by index. Saved states are reused only when
    /// their count still matches the table; otherwise a fresh list is computed, saved and used
    /// instead.
    /// </summary>
    public void SetHomeSysBtnNewInit()
    {
        //從檢查等級&System開關
        List<SystemIDData> mTable = Singleton<SettingsModule>.Ins.GetSettingsData<SystemIDData>();
        // Entry i belongs to table row i, so this list and the saved array share the table's row
        // order.
        List<int> mShowBtnNew_FristStateList = new List<int>();

        for (int i = 0; i < mTable.Count; i++)
        {
            eHaveState mShowBtnNewState = eHaveState.No;

            // A row whose unlock level is -1 is never marked Yes, even when its system reports
            // open.
            if (mTable[i].systemUnlockPlayerLv != -1 &&
                Singleton<SystemOpenModule>.Ins.IsSystemOpen((eSystemIDData)mTable[i].systemID, false))
            {
                mShowBtnNewState = eHaveState.Yes;
            }

            mShowBtnNew_FristStateList.Add((int)mShowBtnNewState);
        }

        int[] mPlayerPrefsShowBtnNewList = Singleton<PlayerPrefsModule>.Ins.GetIntArray("isSystemBtnNewStates");

        // A length mismatch, e.g. a saved array of 20 against a table of 21 rows, throws away
        // every saved state, because indices would no longer line up with rows.
        if (mPlayerPrefsShowBtnNewList == null ||
            mPlayerPrefsShowBtnNewList.Length != mTable.Count)
        {
            Singleton<PlayerPrefsModule>.Ins.SetIntArray("isSystemBtnNewStates", mShowBtnNew_FristStateList.ToArray());
            // AddRange appends to whatever the red-dot list already holds, rather than replacing
            // it.
            Singleton<RedDotModule>.Ins.GetSystemBtnNewStateList().AddRange(mShowBtnNew_FristStateList);
        }
        else
        {
            // Saved values are taken as they are, so states written earlier by
            // UpdateHomeSysBtnNew, including 2, carry over into this session.
            Singleton<RedDotModule>.Ins.GetSystemBtnNewStateList().AddRange(mPlayerPrefsShowBtnNewList);
        }
    }

    /// <summary>
    /// 等級提升後,檢查功能開啟&刷新New
    /// 需要初始化執行,因為資料是從PlayPref來的
    /// </summary>
    public void UpdateHomeSysBtnNew()
    {
        // Reads the red-dot list by row index i, so it needs at least one entry per table row, as
        // SetHomeSysBtnNewInit provides; with fewer entries the indexer throws
        // ArgumentOutOfRangeException.
        List<SystemIDData> mTable = Singleton<SettingsModule>.Ins.GetSettingsData<SystemIDData>();

        for (int i = 0; i < mTable.Count; i++)
        {
            eHaveState mShowBtnNewState = eHaveState.No;

            // Same open test as in SetHomeSysBtnNewInit, so a fresh state here matches what a
            // first run would compute.
            if (mTable[i].systemUnlockPlayerLv != -1 &&
                Singleton<SystemOpenModule>.Ins.IsSystemOpen((eSystemIDData)mTable[i].systemID, false))
            {
                mShowBtnNewState = eHaveState.Yes;
            }

            //不是new標記就會改變new的狀態
            if (Singleton<RedDotModule>.Ins.GetSystemBtnNewStateList()[i] != 2)
            {
                // Entries holding 2 are skipped, so only the other entries are overwritten; the
                // write goes by system ID rather than by index.
                Singleton<RedDotModule>.Ins.SetSystemBtnNewState((eSystemIDData)mTable[i].systemID,
                    mShowBtnNewState);
            }
        }

        // The whole list is saved back under the same key, so the next SetHomeSysBtnNewInit finds
        // an array of matching length and reuses it.
        Singleton<PlayerPrefsModule>.Ins.SetIntArray("isSystemBtnNewStates",
            Singleton<RedDotModule>.Ins.GetSystemBtnNewStateList().ToArray());
    }

    #endregion

    #region 教學完成 → 檢查發送收到的獎勵相關 封包

    /// <summary>
    /// Continues only when the current teaching action ID is at or above 892000001, or when
    /// teaching 890000001 can no longer be triggered. It then triggers teaching with
    /// iSetHomeLeftBtnPage. If no teaching is running after that, exactly one branch runs, checked
    /// in this order: new day, login reward not opened today, daily teaching 890000014 triggerable,
    /// and finally RewardPush, which is the only branch that passes iReceivePacketCallBack on.
    /// </summary>
    public void SetAfterTeachingFlow(Action iReceivePacketCallBack, Action iSetHomeLeftBtnPage)
    {
        TeachingModule mTeachingModule = Singleton<TeachingModule>.Ins;

        if (mTeachingModule.GetNowTeachingActionID() >= 892000001 ||
            !mTeachingModule.isTeachingID_CanBeTrigger(890000001))
        {
            Singleton<TeachingModule>.Ins.TriggerTeachingID(iSetHomeLeftBtnPage);

            // While teaching is running, none of the reward branches below run during this call.
            if (!Singleton<TeachingModule>.Ins.GetTeachingStatus())
            {
                if (Singleton<LoginReWardModule>.Ins.isNewDay)
                {
                    Debug.Log("===登入獎勵頁面(若玩家已跨越隔天,未重登,回首頁再開啟登入獎勵頁面)===");
                    // Resets the daily first-open prefs before the requests, so pages that read
                    // these keys treat the new day as a first open.
                    Singleton<PlayerModule>.Ins.isServerTodayFristLogin = 0; //設定為false
                    // The newbie flag is reset only while loginDays is below the row count of
                    // LoginReWardNewPlayerData; for example 3 days against 7 rows resets it, while
                    // 7 days does not.
                    if (Singleton<PlayerModule>.Ins.loginDays <
                        Singleton<SettingsModule>.Ins.GetSettingsData<LoginReWardNewPlayerData>().Count) //表示有新手
                    {
                        Singleton<PlayerPrefsModule>.Ins.SetInt(
                            "isLoginReWardNewPlayerFristOpen",
                            0);
                    }

                    Singleton<PlayerPrefsModule>.Ins.SetInt(
                        "isLoginReWardLoopFristOpen",
                        0);
                    Singleton<PlayerPrefsModule>.Ins.SetInt(
                        "isLoginIapBannerFristOpen", 0);
                    Singleton<PlayerPrefsModule>.Ins.SetInt(
                        "isLoginGroupUpBannerFristOpen", 0);
                    // Clears the in-memory list and then saves it, so the prefs entry and the list
                    // both end up empty.
                    Singleton<LoginReWardModule>.Ins.m_noShowInGameBannerIDList.Clear();
                    Singleton<PlayerPrefsModule>.Ins.SetIntArray(
                        "isNoShowInGameBannerID",
                        Singleton<LoginReWardModule>.Ins.m_noShowInGameBannerIDList.ToArray());
                    // The loading count raised here is lowered only inside the innermost callback,
                    // after the activity reward request and then the login reward request have
                    // both answered, in that order.
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                    Singleton<LoginReWardModule>.Ins.RequestGetActivityLoginRewardsPacket(
                        () =>
                        {
                            Singleton<LoginReWardModule>.Ins.RequestGetLoginRewardPacket(() =>
                            {
                                //登入獎勵頁面
                                Singleton<LoginReWardModule>.Ins.ShowLoginReWard();
                                Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                            });
                        });
                    // Cleared as soon as the requests are sent, without waiting for replies, so a
                    // repeated call takes a later branch instead of sending them again.
                    Singleton<LoginReWardModule>.Ins.isNewDay = false;
                }
                else if (Singleton<LoginReWardModule>.Ins.isTodayFristOpen == 0)
                {
                    //登入獎勵頁面
                    Singleton<LoginReWardModule>.Ins.ShowLoginReWard();
                }
                else if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(
                             890000014)) //每天對話演出,且讀教學對話模組
                {
                    AfterDayRewardTeaching();
                }
                else
                {
                    RewardPush(iReceivePacketCallBack);
                }
            }
        }
    }

    /// <summary>
    /// Each check starts the next teaching point once the previous ID can no longer be triggered:
    /// after 890000013 comes 890000015, after 890000015 comes 890000016, and after 890000016 comes
    /// 890000014. All three checks run in one pass, so several can fire in the same call when
    /// earlier IDs are already done.
    /// </summary>
    private void AfterDayRewardTeaching()
    {
        if (!Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000013))
        {
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000015);
        }

        if (!Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(
                890000015))
        {
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000016);
        }

        if (!Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(
                890000016))
        {
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000014);
        }
    }

    /// <summary>
    /// Runs three steps in a fixed order: the gift package check, then the first-new-role page,
    /// then month card info. Each step starts the next through its callback, and every branch of
    /// the month card step ends by invoking iReceivePacketCallBack.
    /// </summary>
    private void RewardPush(Action iReceivePacketCallBack)
    {
        //檢查推薦禮包
        CheckRecommendGigftPackage(() =>
        {
            FirstGetNewRole(() =>
            {
                if (RPS_ProjectSettings.Get_OldMonthCardState)
                {
                    Debug.Log("=====取月卡資訊=========");

                    // Month info is requested only when none is cached; otherwise the callback
                    // runs at once, with no network call.
                    if (Singleton<MonthCardModule>.Ins.GetMonthInfoClassList().Count <= 0)
                    {
                        //補貓卡用
                        bool mspecialHome = false;

                        // The alpha loading overlay stays on until the month info reply arrives,
                        // and it is turned off after the caller's callback has run.
                        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
                        Singleton<MonthCardNetWorkModule>.Ins.RequestGetMonthInfoListPacket(() =>
                        {
                            iReceivePacketCallBack.Invoke();
                            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                        }, mspecialHome);
                    }
                    else
                    {
                        iReceivePacketCallBack.Invoke();
                    }
                }
                else
                {
                    iReceivePacketCallBack.Invoke();
                }
            });
        });
    }

    #endregion

    /// <summary>
    /// Asks RecommendModule about a first new role, using the value of OtherSettingsData row 157.
    /// When that returns true, it opens Placard_MainUI with the URL stored in the str of row 158;
    /// otherwise it continues the chain.
    /// </summary>
    private void FirstGetNewRole(Action iReceivePacketCallBack)
    {
        Debug.Log("=====獲得新角色的營運相關推薦網頁=========");

        if (Singleton<RecommendModule>.Ins.IsFirstGetNewRole(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
                ExcelEnum.OtherSettingsData.otherSettingsID, 157).value))
        {
            string url = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
                ExcelEnum.OtherSettingsData.otherSettingsID, 158).str;

            // Turned off in the creation callback, so the overlay covers the time it takes to
            // build the placard UI.
            Singleton<LoadingViewModule>.Ins.AlphaLoading_Betty(true);

            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WebPlacard_MainUI>("Placard_MainUI", (placardUI) =>
            {
                Singleton<LoadingViewModule>.Ins.AlphaLoading_Betty(false);
            }, url);
        }
        else
        {
            iReceivePacketCallBack.Invoke();
        }
    }

    #region 推播廣告

    /// <summary>
    /// With the gift package feature off, or with no recommendation, the chain moves on at once.
    /// Otherwise it fetches the gift list under a forced loading overlay and keeps only the
    /// recommendation's gift IDs that can still be bought. If any remain, it opens
    /// Activity_Gift_window with them; if none remain, it drops the overlay and continues.
    /// </summary>
    private void CheckRecommendGigftPackage(Action iReceivePacketCallBack)
    {
        if (RPS_ProjectSettings.Get_GiftPackageState)
        {
            Debug.Log("=====禮包======");

            RecommendProgram mRecommend;
            if (Singleton<RecommendModule>.Ins.OnRecommendEvent(out mRecommend))
            {
                Singleton<LoadingViewModule>.Ins.AlphaLoading_Force(true);

                Singleton<GiftPackageNetModule>.Ins.Request_GetGiftListPacket(() =>
                {
                    // Filtering happens after the list request returns, so the buy check uses the
                    // fresh gift list.
                    var canBuyList = Singleton<GiftPackageNetModule>.Ins.GetLzt_CanBuyGiftPackageBy(mRecommend.GiftPackageIDs);
                    if (canBuyList.Count > 0)
                    {
                        // The filtered list is stored on the recommendation object itself, which
                        // is then passed to the window as its data.
                        mRecommend.Lzt_GiftPackage = canBuyList;

                        Singleton<RecommendModule>.Ins.SetBuyState(mRecommend.ID, false); //開啟設定為可購買狀態

                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Recommend_UIView>(
                            "Activity_Gift_window", (iUIView) =>
                            {
                                // Only the first-IAP, countdown and mix frame types send a
                                // follow-up packet; other frame types just drop the overlay.
                                if (mRecommend.eGiftPackageFrameType == RecommendModule.eFrameType.ReceiveFirstIAPGift)
                                {
                                    Singleton<RecommendModule>.Ins.OnSendClientFirstIAPGiftPacket();
                                }
                                else if (
                                    mRecommend.eGiftPackageFrameType == RecommendModule.eFrameType.CountdownTime ||
                                    mRecommend.eGiftPackageFrameType == RecommendModule.eFrameType.Mix)
                                {
                                    Singleton<RecommendModule>.Ins.OnCountDownGiftPacket(
                                        mRecommend.ID);
                                }

                                Singleton<LoadingViewModule>.Ins.AlphaLoading_Force(false);
                            }, mRecommend);
                    }
                    else
                    {
                        // The overlay must be turned off here as well, because it was forced on
                        // before the request.
                        Singleton<LoadingViewModule>.Ins.AlphaLoading_Force(false);
                        iReceivePacketCallBack.Invoke();
                    }
                });
            }
            else
            {
                iReceivePacketCallBack.Invoke();
            }
        }
        else
        {
            // The callback runs before the log line, so anything it starts comes ahead of this
            // message.
            iReceivePacketCallBack.Invoke();
            Debug.Log("=====禮包:暫不開放======");
        }
    }

    #endregion

    #region 所有系統入口分類

    /// <summary>
    /// Maps each home button to its system ID. A button with no case here, like Btn_Stage itself,
    /// yields Stage, because that is the starting value.
    /// </summary>
    public eSystemIDData GetESystemIDData(eHomeSystemBtn iEnumOnClick)
    {
        eSystemIDData getSystemIDDataType = eSystemIDData.Stage;

        switch (iEnumOnClick)
        {
            case eHomeSystemBtn.Btn_Goddess:
                //女神
                getSystemIDDataType = eSystemIDData.Goddess;
                break;
            case eHomeSystemBtn.Btn_IAPStore:
                //儲值商店
                getSystemIDDataType = eSystemIDData.IAPStore;
                break;
            case eHomeSystemBtn.Btn_Vip:
                //貴賓會
                getSystemIDDataType = eSystemIDData.Vip;
                break;
            case eHomeSystemBtn.Btn_Activity:
                //活動[儲值送鑽](首頁入口)
                getSystemIDDataType = eSystemIDData.Activity;
                break;
            case eHomeSystemBtn.Btn_Ranking:
                //排行榜
                getSystemIDDataType = eSystemIDData.Ranking;
                break;
            case eHomeSystemBtn.Btn_GoddessWishPool:
                //女神
                getSystemIDDataType = eSystemIDData.GoddessWishPool;
                break;
            case eHomeSystemBtn.Btn_Mail:
                //郵件
                getSystemIDDataType = eSystemIDData.Mail;
                break;
            case eHomeSystemBtn.Btn_Friend:
                //好友
                getSystemIDDataType = eSystemIDData.Friend;
                break;
            case eHomeSystemBtn.Btn_FB:
                //分享
                getSystemIDDataType = eSystemIDData.SocialShare;
                break;
            case eHomeSystemBtn.Btn_Role:
                //人物
                getSystemIDDataType = eSystemIDData.RoleMain;
                break;
            case eHomeSystemBtn.Btn_DrawCard:
                //女神招喚
                getSystemIDDataType = eSystemIDData.DrawCard;
                break;
            case eHomeSystemBtn.Btn_Store:
                //商店
                getSystemIDDataType = eSystemIDData.Store;
                break;
            case eHomeSystemBtn.Btn_Costumes:
                //昇華
                getSystemIDDataType = eSystemIDData.Costumes;
                break;
            case eHomeSystemBtn.Btn_Mission:
                //每日任務
                getSystemIDDataType = eSystemIDData.DailyMission;
                break;
            case eHomeSystemBtn.Btn_Achievement:
                //成就
                getSystemIDDataType = eSystemIDData.Achievement;
                break;
            case eHomeSystemBtn.Btn_Backpack:
                //背包
                getSystemIDDataType = eSystemIDData.Backpack;
                break;
            case eHomeSystemBtn.Btn_Alliance:
                //公會
                getSystemIDDataType = eSystemIDData.Alliance;
                break;
            case eHomeSystemBtn.Btn_Coliseum:
                //競技場
                getSystemIDDataType = eSystemIDData.Coliseum;
                break;
            case eHomeSystemBtn.Btn_Stage:
                //關卡
                getSystemIDDataType = eSystemIDData.Stage;
                break;
            case eHomeSystemBtn.Btn_NewbieCeremony:
                //新手儀式
                getSystemIDDataType = eSystemIDData.NewbieCeremony;
                break;
            case eHomeSystemBtn.Btn_Ceremony:
                //每日儀式
                getSystemIDDataType = eSystemIDData.Ceremony;
                break;
            case eHomeSystemBtn.Btn_Training:
                //課題入口
                getSystemIDDataType = eSystemIDData.Traning;
                break;
            case eHomeSystemBtn.Btn_DragonTreasure:
                //寶物入口
                getSystemIDDataType = eSystemIDData.Treasure;
                break;
            case eHomeSystemBtn.Btn_IAPGiftPackage:
                //儲值禮包
                getSystemIDDataType = eSystemIDData.IAPGiftPackage;
                break;
            case eHomeSystemBtn.Btn_RoleLibrary:
                // 圖鑑
                getSystemIDDataType = eSystemIDData.RoleLibrary;
                break;
            case eHomeSystemBtn.Btn_BaHaWeb:
                // 巴哈
                getSystemIDDataType = eSystemIDData.BaHaWeb;
                break;
            case eHomeSystemBtn.Btn_Compose:
                // 女神封印
                getSystemIDDataType = eSystemIDData.Compose;
                break;
            case eHomeSystemBtn.Btn_Rule:
                // 傳說規則
                getSystemIDDataType = eSystemIDData.Rule;
                break;
            default:
                break;
        }

        return getSystemIDDataType;
    }

    /// <summary>
    /// Returns the button at a fixed index of iSysBtn, so the array has to follow that layout and
    /// hold at least 29 entries for Rule, which reads index 28. Several IDs share one button:
    /// Coliseum, WorldBoss, PVP and WuDouPVP all use index 16, and the seven activity and purchase
    /// IDs all use index 3. Goddess, MysteryShop and any unlisted ID return null.
    /// </summary>
    public GameObject GetSystemEntrance(eSystemIDData iType, GameObject[] iSysBtn)
    {
        GameObject iSystemEntrance = null;

        switch (iType)
        {
            case eSystemIDData.RoleMain: //  1.人物 (9號Btn邏輯有變)
                // 9號Btn必開,修改劇情用(劇情修改等於開啟女神召喚一樣)
                iSystemEntrance = iSysBtn[8];
                break;
            case eSystemIDData.Backpack: //  3.背包
                iSystemEntrance = iSysBtn[14];
                break;
            case eSystemIDData.DailyMission: //  4.每日任務
                iSystemEntrance = iSysBtn[12];
                break;
            case eSystemIDData.Achievement: //  4.成就
                iSystemEntrance = iSysBtn[13];
                break;
            case eSystemIDData.DrawCard: //  5.女神召喚
                iSystemEntrance = iSysBtn[9];
                break;
            case eSystemIDData.Costumes: //  6.時裝/背景
                iSystemEntrance = iSysBtn[11];
                break;
            case eSystemIDData.Store: //  7.商店
                iSystemEntrance = iSysBtn[10];
                break;
            case eSystemIDData.Alliance: //  10.工會
                iSystemEntrance = iSysBtn[15];
                break;
            case eSystemIDData.Coliseum: //  11.競技場
            case eSystemIDData.WorldBoss: //  12.世界之王
            case eSystemIDData.PVP: //  13.對戰--- 客戶端址一個 選單 而已在遊戲裡正之開一個
            case eSystemIDData.WuDouPVP: //  武鬥-
                iSystemEntrance = iSysBtn[16];
                break;
            case eSystemIDData.Stage: //  14.關卡
                iSystemEntrance = iSysBtn[17];
                break;
            case eSystemIDData.Goddess:
                //目前沒有這個系統
                break;
            case eSystemIDData.MysteryShop:
                //目前沒有這個系統 祕密商店無用
                break;
            case eSystemIDData.IAPStore: //  IAP內購
                iSystemEntrance = iSysBtn[1];
                break;
            case eSystemIDData.Vip:
                iSystemEntrance = iSysBtn[2];
                break;
            case eSystemIDData.Activity: //  活動的系統(為開啟所有活動時需要的:在Excel ActivityDropTable才有且符合名字)
            case eSystemIDData.ExtraEnergy:
            case eSystemIDData.Deposit:
            case eSystemIDData.MonthCard:
            case eSystemIDData.GiftPackage:
            case eSystemIDData.NewIAP:
            case eSystemIDData.IAPGiftPackage:
                iSystemEntrance = iSysBtn[3];
                break;
            case eSystemIDData.Ranking: //  1.排行榜
                iSystemEntrance = iSysBtn[4];
                break;
            case eSystemIDData.Mail: //  2.郵件
                iSystemEntrance = iSysBtn[5];
                break;
            case eSystemIDData.Friend: //  5.好友
                iSystemEntrance = iSysBtn[6];
                break;
            case eSystemIDData.SocialShare: //  8.社群分享
                iSystemEntrance = iSysBtn[7];
                break;
            case eSystemIDData.NewbieCeremony: //  9.新手儀式
                iSystemEntrance = iSysBtn[18];
                break;
            case eSystemIDData.Ceremony: //  9.每日儀式
                iSystemEntrance = iSysBtn[19];
                break;
            case eSystemIDData.Traning: //  課題入口
                iSystemEntrance = iSysBtn[20];
                break;
            case eSystemIDData.Treasure: //  9.寶物入口
                iSystemEntrance = iSysBtn[21];
                break;
            case eSystemIDData.RoleLibrary: // 圖鑑
                iSystemEntrance = iSysBtn[23];
                break;
            case eSystemIDData.BaHaWeb: //  15.巴哈
                iSystemEntrance = iSysBtn[24];
                break;
            case eSystemIDData.GoddessWishPool: // 召喚女神池
                iSystemEntrance = iSysBtn[26];
                break;
            case eSystemIDData.Compose:
                iSystemEntrance = iSysBtn[27];
                break;
            case eSystemIDData.Rule:
                iSystemEntrance = iSysBtn[28];
                break;
            default:
                break;
        }

        return iSystemEntrance;
    }

    #region 舊版系統入口分類

    /// <summary>
    /// 判斷,若Active則加入List
    /// </summary>
    /// <param name="iAllIconGroup"></param>
    /// <param name="iActivityType"></param>
    /// <param name="iAllBtn"></param>
    /// <param name="iSysBtn"></param>
    public void CheckShowInHomeBtn(List<HomeRightIconGroup> iAllIconGroup,
        eActivityType iActivityType, eHomeSystemBtn iAllBtn, GameObject[] iSysBtn)
    {
        // The button index is the integer value of iAllBtn, so eHomeSystemBtn order must match
        // iSysBtn. Only buttons that are switched on are added to iAllIconGroup, with their group
        // data.
        if (Singleton<ActivityModule>.Ins.getActivityOpenOrClose((int)iActivityType))
        {
            iSysBtn[(int)iAllBtn].SetActive(true);
            iAllIconGroup.Add(GetIconGroupData(iAllBtn, iSysBtn[(int)iAllBtn]));
        }
        else
        {
            iSysBtn[(int)iAllBtn].SetActive(false);
        }
    }

    /// <summary>
    /// Finds the table row through GetESystemIDData, so an unmapped button reads the Stage row.
    /// When no row is found, an error is logged and IconGroupID and IconSequenceID stay 0, which
    /// places the icon in group 0 when GetOnSortIconGroup sorts.
    /// </summary>
    public HomeRightIconGroup GetIconGroupData(eHomeSystemBtn iAllBtn, GameObject iGO)
    {
        HomeRightIconGroup mIconGroup = new HomeRightIconGroup();
        mIconGroup.IconGO = iGO;

        SystemIDData mSystemIDData = null;
        eSystemIDData mESystemIDData = GetESystemIDData(iAllBtn);
        mSystemIDData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SystemIDData>(
            ExcelEnum.SystemIDData.systemID, (int)mESystemIDData);

        if (mSystemIDData != null)
        {
            mIconGroup.IconGroupID = mSystemIDData.barSectionNumber;
            mIconGroup.IconSequenceID = mSystemIDData.sequenceNumber;
        }
        else
        {
            Debug.LogError("找不到該系統ID : " + mESystemIDData);
        }

        return mIconGroup;
    }

    /// <summary>
    /// Puts each icon into group 0, 1 or 2, sorts each group by IconSequenceID and joins the groups
    /// in that order. For example (group 1, seq 2), (group 0, seq 5), (group 1, seq 1) comes out as
    /// (0,5), (1,1), (1,2). Icons with any other group ID are logged and left out of the result.
    /// </summary>
    public List<HomeRightIconGroup> GetOnSortIconGroup(List<HomeRightIconGroup> iIconGroup)
    {
        List<HomeRightIconGroup> mLzt_IconGroup = new List<HomeRightIconGroup>();

        List<HomeRightIconGroup> mLzt_temp0 = new List<HomeRightIconGroup>();
        List<HomeRightIconGroup> mLzt_temp1 = new List<HomeRightIconGroup>();
        List<HomeRightIconGroup> mLzt_temp2 = new List<HomeRightIconGroup>();

        //1._木箱子排序 Start!
        foreach (var item in iIconGroup)
        {
            if (item.IconGroupID == 0)
                mLzt_temp0.Add(item);
            else if (item.IconGroupID == 1)
                mLzt_temp1.Add(item);
            else if (item.IconGroupID == 2)
                mLzt_temp2.Add(item);
            else
                Debug.LogError("企劃表填了新的群組代號");
        }

        //2._木箱子 內部物件排序
        mLzt_temp0.Sort((x, y) => x.IconSequenceID.CompareTo(y.IconSequenceID));
        // List.Sort is not stable, so two icons in one group with the same sequence number may
        // come out in either order.
        mLzt_temp1.Sort((x, y) => x.IconSequenceID.CompareTo(y.IconSequenceID));
        mLzt_temp2.Sort((x, y) => x.IconSequenceID.CompareTo(y.IconSequenceID));

        //3._木箱子 裝載運送Start!
        mLzt_IconGroup.AddRange(mLzt_temp0);
        mLzt_IconGroup.AddRange(mLzt_temp1);
        mLzt_IconGroup.AddRange(mLzt_temp2);

        return mLzt_IconGroup;
    }

    #endregion

    #endregion
}
