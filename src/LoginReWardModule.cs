/*
 * Builds and plays back a queue of login-time popups: activity check-in, new-player check-in,
 * 15-day check-in, in-game banners, a first-purchase banner and a growth banner.
 * RequestGetActivityLoginRewardsPacket stores the server's activity list and then calls
 * AddLoginReWardPopUpView, which rebuilds the queue from that list, settings data and PlayerPrefs
 * flags. ShowLoginReWard runs one queued popup per call, in list order. isTodayFristOpen reports 1
 * once the queue is empty and the player module's first-login flag is 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using com.teldatia.game.protobuf;

public class LoginReWardModule : DataModuleBase
{
    /// <summary>
    /// Server activity check-in records, replaced wholesale by each activity response; only entries
    /// with getStatus 1 become popups.
    /// </summary>
    public List<ActivityLoginRewardsData> m_ActivityLoginRewardsDataList = new List<ActivityLoginRewardsData>();
    /// <summary>
    /// Pending popups in display order; AddLoginReWardPopUpView clears and refills it, and
    /// ShowLoginReWard removes one entry per call.
    /// </summary>
    public List<LoginReWardPopUpView> m_LoginReWardPopUpViewList = new List<LoginReWardPopUpView>();
    /// <summary>
    /// Banner IDs reloaded from PlayerPrefs on each rebuild; a banner whose ID is listed here is
    /// not queued.
    /// </summary>
    public List<int> m_noShowInGameBannerIDList = new List<int>();

    #region 功能實作
    public bool isNewDay { get; set; }



    /// <summary>
    /// Returns 1 only when the player module's first-login flag is 1 and no popups remain queued.
    /// For example, flag 1 with two pending popups still gives 0.
    /// </summary>
    public int isTodayFristOpen
    {
        get
        {
            if (Singleton<PlayerModule>.Ins.isServerTodayFristLogin == 1 && m_LoginReWardPopUpViewList.Count <= 0)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }

    public int m_SelectGiftPackageTypeId { get; set; }
    /// <summary>
    /// 顯示LoginReWard
    /// </summary>
    public void ShowLoginReWard()
    {
        // Picks the earliest entry with showState true, so popups appear in the order
        // AddLoginReWardPopUpView added them.
        LoginReWardPopUpView _popUpView = m_LoginReWardPopUpViewList.FirstOrDefault(_d => _d.showState == true);
        if (_popUpView != null)
        {
            _popUpView.popUpAction();

            _popUpView.showState = false;

            m_LoginReWardPopUpViewList.Remove(_popUpView);
        }
        // Set on every call, even when nothing was shown, so once the queue is empty
        // isTodayFristOpen returns 1.
        Singleton<PlayerModule>.Ins.isServerTodayFristLogin = 1;
    }
    /// <summary>
    /// 設定LoginReWard
    /// </summary>
    public void AddLoginReWardPopUpView()
    {
        #region activity
        // Clearing first makes this a full rebuild, so calling it twice does not duplicate popups.
        m_LoginReWardPopUpViewList.Clear();
        var _activityLoginRewardsDataList = Singleton<LoginReWardModule>.Ins.m_ActivityLoginRewardsDataList;
        for (int _length = 0; _length < _activityLoginRewardsDataList.Count; _length++)
        {
            // 可領取
            if (_activityLoginRewardsDataList[_length].getStatus == 1)
            {
                var _rewardData = _activityLoginRewardsDataList[_length];
                m_LoginReWardPopUpViewList.Add(new LoginReWardPopUpView(() =>
                {
                    // Every popup action increments the loading count before requesting its view
                    // and decrements it in the creation callback; the two steps must stay paired
                    // or the count drifts.
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                    //打開簽到活動UI
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<LoginReWardActivity_Main_UIView>("ActivityLogin_Main", (iActivityMainView) =>
                    {
                        // Status 2 is written once the view is created, so a later rebuild from
                        // this list skips the record, because only status 1 is queued.
                        _rewardData.getStatus = 2;
                        Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                    }, _rewardData);

                }, true));
            }
        }
        #endregion

        #region NewPlayer
        var _loginReward = Singleton<SettingsModule>.Ins.GetSettingsData<LoginReWardNewPlayerData>();
        // Queued only while loginDays is at most the number of configured new-player entries; with
        // seven entries, day 7 qualifies and day 8 does not. loginDays comes from
        // RequestGetLoginRewardPacket, so that response must arrive before this rebuild.
        if (Singleton<PlayerModule>.Ins.loginDays <= _loginReward.Count)
        {
            // The unbraced if governs only the Add. The flag is set to 1 when the view opens, so
            // after that this popup is no longer queued.
            if (Singleton<PlayerPrefsModule>.Ins.GetInt("isLoginReWardNewPlayerFristOpen", 0) == 0)
                m_LoginReWardPopUpViewList.Add(new LoginReWardPopUpView(() =>
                {
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<LoginReWardNewPlayer_Main_UIview>("CheckIn_7day_Main", (iActivityMainView) =>
                    {
                        // 打開登入說明後, 關閉玩家資訊, 等icon, 打開的時候再開回來
                        Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginReWardNewPlayerFristOpen", 1);
                        Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                        // 關閉home背景跟跑馬燈
                        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
                        {
                            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                        }

                        Singleton<UIViewMessage>.Ins.SendUIMessageToActiveUI_AsyncOneToOne<Home_UIView>(Home_UIView.eHomeUIMessage.CloseHomeInfoObjs);
                        EditTeamUIView_Base.CloseRTCamera();
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseInfoAndChat);
                        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetChatBounceFalse);

                    });
                }, true));
        }
        #endregion

        #region 15day
        if (Singleton<PlayerPrefsModule>.Ins.GetInt("isLoginReWardLoopFristOpen", 0) == 0)
            m_LoginReWardPopUpViewList.Add(new LoginReWardPopUpView(() =>
            {
                Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<LoginReWardLoop_Main_UIview>("CheckIn_15day_Main", (iActivityMainView) =>
                {
                    Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginReWardLoopFristOpen", 1);
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                });
            }, true));
        #endregion

        #region InGameBanner
        int[] noshw =
            Singleton<PlayerPrefsModule>.Ins.GetIntArray("isNoShowInGameBannerID", 0, 0);
        m_noShowInGameBannerIDList.Clear();

        if (noshw.Length > 0)
        {
            m_noShowInGameBannerIDList.AddRange(noshw);
        }

        // Sorting by order ascending makes banners with order 3, 1, 2 queue as 1, 2, 3; the sort
        // is applied in place to the list the settings module returned.
        var bannerList = Singleton<SettingsModule>.Ins.GetSettingsData<InGameBannerData>();
        if (null != bannerList && bannerList.Count > 0)
        {

            // order 從小到大
            bannerList.Sort((InGameBannerData x, InGameBannerData y) => { return x.order.CompareTo(y.order); });


            foreach (var _data in bannerList)
            {
                // Find returns 0 when no ID matches, so this test means the banner is switched on
                // and not in the hidden list.
                if (_data.bannerSwitch == 1 && m_noShowInGameBannerIDList.Find((int x) => { return x == _data.id; }) == 0)
                {
                    InGameBannerData _d = _data;
                    m_LoginReWardPopUpViewList.Add(new LoginReWardPopUpView(() =>
                    {
                        Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_InGame_Banner>("Global_InGame_Banner", (iInGameBannerMainView) =>
                        {
                            Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                        }, _d);

                    }, true));
                }
            }
        }
        #endregion

        #region FirstIAP
        if (RPS_ProjectSettings.Get_IAPState)
        {
            // For a player who has already made a first purchase, the banner flag is set here, so
            // the check below never queues the banner again.
            if (Singleton<PlayerPrefsModule>.Ins.GetInt("isFirstIAP", 0) == 1)
            {
                Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginIapBannerFristOpen", 1);
            }

            // Queued only when neither flag is set; this method does not set the banner flag when
            // the banner is shown.
            if (Singleton<PlayerPrefsModule>.Ins.GetInt("isFirstIAP", 0) == 0 &&
                Singleton<PlayerPrefsModule>.Ins.GetInt("isLoginIapBannerFristOpen", 0) == 0)
            {
                m_LoginReWardPopUpViewList.Add(new LoginReWardPopUpView(() =>
                {
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_FirstIAP_Banner>("Global_MainUI_FirstIAP_Banner", (dm) =>
                    {
                        // Any global alpha-loading dialog is closed before the count drops, in
                        // both this callback and the growth banner callback.
                        if (Singleton<LoadingViewModule>.Ins.isSystemGlobalDialog_AlphaLoading)
                        {
                            Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(false);
                        }

                        Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                    });
                }, true));
            }
        }
        #endregion

        #region GroupUp
        if (RPS_ProjectSettings.Get_GroupUpState)
        {
            // Gated by the project setting and by a PlayerPrefs flag that this method only reads;
            // opening the banner is left to GrownUpModule.
            if (Singleton<PlayerPrefsModule>.Ins.GetInt("isLoginGroupUpBannerFristOpen", 0) == 0)
            {
                m_LoginReWardPopUpViewList.Add(new LoginReWardPopUpView(() =>
                {
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
                    Singleton<GrownUpModule>.Ins.OpenGrownUpBanner((open) =>
                    {
                        if (Singleton<LoadingViewModule>.Ins.isSystemGlobalDialog_AlphaLoading)
                        {
                            Singleton<LoadingViewModule>.Ins.SystemGlobalDialogAlphaLoading(false);
                        }

                        Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                    });
                }, true));
            }
        }
        #endregion
    }

    #endregion
    #region packet

    /// <summary>
    /// 登入獎勵
    /// </summary>
    /// <param name="iCallBack"></param>
    public void RequestGetLoginRewardPacket(Action iCallBack)
    {
        // The response's day count is stored in PlayerModule.loginDays before the callback runs;
        // the new-player check compares against that value.
        Singleton<NetWorkModule>.Ins.SendPacket(new GetLoginRewardPacket(), (iResPackt) =>
        {

            Singleton<PlayerModule>.Ins.loginDays = iResPackt.GetLoginRewardRes.days;
            iCallBack();
        }, false);
    }
    /// <summary>
    /// 活動-登入獎勵
    /// </summary>
    /// <param name="iCallBack"></param>
    public void RequestGetActivityLoginRewardsPacket(Action iCallBack)
    {
        Singleton<NetWorkModule>.Ins.SendPacket(new GetActivityLoginRewards(), (iResPackt) =>
        {
            // Replacing rather than appending keeps one copy of each record, and the queue is
            // rebuilt before the caller's callback runs.
            m_ActivityLoginRewardsDataList.Clear();
            m_ActivityLoginRewardsDataList.AddRange(iResPackt.GetActivityLoginRewardsRes.activityData);
            AddLoginReWardPopUpView();
            iCallBack();
        }, false);
    }

    #endregion
}


/// <summary>
/// Pairs a popup action with a flag. ShowLoginReWard runs only entries whose flag is true, and
/// every entry built in this module starts true.
/// </summary>
public class LoginReWardPopUpView
{
    public LoginReWardPopUpView(Action iPopUpAction, bool iShowState)
    {
        this.popUpAction = iPopUpAction;
        this.showState = iShowState;
    }

    public Action popUpAction { get; set; }
    public bool showState { get; set; }
}
