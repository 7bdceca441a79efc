/*
 * Fills a Unity UI panel from the YimoBattleModule singleton: an activity banner with its
 * countdown, the player's rank, score and kill-count chest track, and the remaining-attempt count
 * with store, ranking and buy-attempt buttons. InitOtherUI maps child objects by enum name, then
 * the three Set_ methods fill each group. UpdateOtherUI repeats the fill without remapping. Update
 * runs two one-second timers: one refreshes both countdown texts, the other rotates the rank icon
 * and name through at most the first ten ranking entries. Chest claims and attempt purchases are
 * sent through the module, and their callbacks hide the loading view and refresh state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using RPSUtility;
using com.teldatia.game.protobuf;

public class YimoOtherInfo_SubUI : SubUIBase {

    /// <summary>
    /// eActiveGos列舉
    /// </summary>
    public enum eActiveGos {
        /// <summary>
        /// None and Max are dropped by EnumToStringArray, so each remaining value must equal its
        /// child object's position in ActivityGos.
        /// </summary>
        None = -1,
        /// <summary>
        /// 活動Go
        /// </summary>
        Go_Activity = 0,
        /// <summary>
        /// 活動時間Text
        /// </summary>
        Text_ActivityTime = 1,
        /// <summary>
        /// 活動Banner
        /// </summary>
        Root_Banner = 2,
        /// <summary>
        /// 活動標題
        /// </summary>
        ActivtyTitle_Text = 3,
        Max
    }
    /// <summary>
    /// eOtherGos列舉
    /// </summary>
    public enum eOtherGos {
        None = -1,
        /// <summary>
        /// 剩餘次數
        /// </summary>
        Text_RemainCount = 0,
        /// <summary>
        /// 倒數計時時間Go
        /// </summary>
        Text_CountDownTime = 1,
        /// <summary>
        /// 增加次數
        /// </summary>
        Btn_AddCount = 2,
        /// <summary>
        /// 商店按鈕
        /// </summary>
        Btn_Store = 3,
        /// <summary>
        /// 排行榜按鈕
        /// </summary>
        Btn_Rank = 4,
        AttackNumName_Text = 5,
        TimeName_Text = 6,
        StoreText = 7,
        RankingText = 8,
        Max
    }
    /// <summary>
    /// eMenberGos列舉
    /// </summary>
    public enum eRankGos {
        /// <summary>
        /// Go_Box1 to Go_Box3 must stay consecutive, because SetChestGo reaches chest i's object as
        /// Go_Box1 + i.
        /// </summary>
        None = -1,
        Img_ChestBar = 0,
        Go_Box1 = 1,
        Go_Box2 = 2,
        Go_Box3 = 3,
        Text_MyRank = 4,
        MyRank_Text = 5,
        Text_MyScore = 6,
        MyScore_Text = 7,
        /// <summary>
        /// 名次
        /// </summary>
        Root_RankIcon = 8,
        Text_MyName = 9,
        Attack_Text = 10,
        Max
    }

    #region 參數
    /// <summary>
    /// Init fills these from child objects named after the enum members. Each array is indexed by
    /// the int value of eActiveGos, eRankGos and eOtherGos respectively.
    /// </summary>
    public GameObject[] ActivityGos;
    public GameObject[] RankGos;
    public GameObject[] OtherGos;
    /// <summary>
    /// Cached by Init; Update checks it as the sign that the time texts can be refreshed.
    /// </summary>
    Text mCountDowNText;
    /// <summary>
    /// Position in the ranking list shown by the rotating rank display. It starts at -1 so the
    /// first UpdateRankUI call advances to entry 0.
    /// </summary>
    private int mRankIndex = -1;
    /// <summary>
    /// Refresh intervals in seconds. The next-time fields start at -1, so the first eligible Update
    /// refreshes at once.
    /// </summary>
    float mGapTime = 1f;
    float mNextTime = -1;
    float mGapRankTime = 1f;
    float mNextRankTime = -1;
    /// <summary>
    /// Minimum number of chest entries Set_RankGo requires before drawing the chest track.
    /// </summary>
    const int mDefChestCount = 3;
    bool mIsinit;
    YimoBattleModule mYimoMd;
    YimoBossMember mNowBossM;
    SimpleIcon mRankIcon;
    RoleMainIcon mRankRoleIcon;
    #endregion
    #region MonoBehaviour
    void Awake() {
        mIsinit = false;
    }

    void Update() {

        if(mNextTime <= 0 || Time.time >= mNextTime) {
            if(mCountDowNText != null) {
                // The deadline is set only once the text exists, so before Init this check repeats
                // every frame.
                mNextTime = Time.time + mGapTime;
                UpdateOther_CountDownText();
                UpdateActivity_TimeText();
            }
        }

        if(mNextRankTime <= 0 || Time.time >= mNextRankTime) {
            // With an empty ranking list the timer is not rearmed, and the check repeats every
            // frame until data arrives.
            if(Singleton<YimoBattleModule>.Ins.YimoRankDatas.Count > 0) {
                mNextRankTime = Time.time + mGapRankTime;
                UpdateRankUI();
            }
        }
    }
    #endregion

    #region 初始
    /// <summary>
    /// Enum.GetNames returns names sorted by value. After None and Max are removed (compared
    /// case-insensitively), each name's position equals its value: for eActiveGos, Go_Activity,
    /// Text_ActivityTime, Root_Banner and ActivtyTitle_Text sit at 0 to 3.
    /// </summary>
    private string[] EnumToStringArray<T>() {
        List<string> iNames = new List<string>();
        foreach(string iName in Enum.GetNames(typeof(T))) {
            if(iName == null) continue;
            string iLower = iName.ToLower();
            if(iLower != "none" && iLower != "max")
                iNames.Add(iName);
        }
        return iNames.ToArray();
    }

    /// <summary>
    /// Resolves the three object arrays, caches the countdown text, writes the fixed localized
    /// labels and hides both red-point markers. The Set_ methods and the timers index these arrays,
    /// so this has to run first.
    /// </summary>
    private void Init(){
        if (mIsinit) return;
        mYimoMd = Singleton<YimoBattleModule>.Ins;

        ActivityGos = GetGOs(transform, EnumToStringArray<eActiveGos>());
        RankGos = GetGOs(transform, EnumToStringArray<eRankGos>());
        OtherGos = GetGOs(transform, EnumToStringArray<eOtherGos>());

        mCountDowNText = OtherGos[(int)YimoOtherInfo_SubUI.eOtherGos.Text_CountDownTime].GetComponent<Text>();

        #region SetText UIPhrase
        ExtendFunction.SetText(ActivityGos[(int)eActiveGos.ActivtyTitle_Text], GetGameText(eGameText.UIPhrase.Yimo.activity_now));
        ExtendFunction.SetText(RankGos[(int)eRankGos.Attack_Text], GetGameText(eGameText.UIPhrase.Yimo.kill_all_server_today));
        ExtendFunction.SetText(RankGos[(int)eRankGos.MyRank_Text], GetGameText(eGameText.UIPhrase.Yimo.my_rank));
        ExtendFunction.SetText(RankGos[(int)eRankGos.MyScore_Text], GetGameText(eGameText.UIPhrase.Yimo.count_point));
        ExtendFunction.SetText(OtherGos[(int)eOtherGos.AttackNumName_Text], GetGameText(eGameText.UIPhrase.Yimo.attack_count));
        ExtendFunction.SetText(OtherGos[(int)eOtherGos.TimeName_Text], GetGameText(eGameText.UIPhrase.Yimo.end_count_down));
        ExtendFunction.SetText(OtherGos[(int)eOtherGos.StoreText], GetGameText(eGameText.UIPhrase.Yimo.yimo_store));
        ExtendFunction.SetText(OtherGos[(int)eOtherGos.RankingText], GetGameText(eGameText.UIPhrase.Yimo.yimo_rank));
        #endregion

        #region 紅點
        // A red-point child may be absent; it is then skipped.
        var SpotGo = GetGO(OtherGos[(int)eOtherGos.Btn_Store].transform, "RedPoint");
        if(SpotGo != null) SpotGo.SetActive(false);

        SpotGo = GetGO(OtherGos[(int)eOtherGos.Btn_Rank].transform, "RedPoint");
        if(SpotGo != null) SpotGo.SetActive(false);
        #endregion
    }

    
    #endregion

    /// <summary>
    /// mYimoMd and the object arrays come from Init, so this must be called before UpdateOtherUI.
    /// </summary>
    public void InitOtherUI()
    {
        Init();
        mNowBossM = mYimoMd.NowBossData;
        Set_ActivityGo();
        Set_RankGo();
        Set_OtherGo();
    }

    /// <summary>
    /// Re-reads the current boss data and redraws all three groups without remapping children.
    /// </summary>
    public void UpdateOtherUI()
    {
        mNowBossM = mYimoMd.NowBossData;
        Set_ActivityGo();
        Set_RankGo();
        Set_OtherGo();
    }

    /// <summary>
    /// Cycles over at most the first ten entries and wraps to 0. With 3 entries the sequence is 0,
    /// 1, 2, 0; with 15 it is 0 to 9, then 0. The name written here replaces the player name that
    /// Set_RankGo put in Text_MyName.
    /// </summary>
    private void UpdateRankUI() {

        List<YimoRankInfoMember> iRankInfos = Singleton<YimoBattleModule>.Ins.YimoRankDatas;

        mRankIndex++;

        if(mRankIndex >= iRankInfos.Count || mRankIndex >= 10)
            mRankIndex = 0;

        var iRankInfo = iRankInfos[mRankIndex];


        #region ICON RankNum
        ///ICON
        mRankIcon = RankGos[(int)eRankGos.Root_RankIcon].GetorAddComponent<SimpleIcon>();
        mRankIcon.SetRankIcon(iRankInfo.Ranking);
        #endregion
        ExtendFunction.SetText(RankGos[(int)eRankGos.Text_MyName], iRankInfo.Name);
    }

    #region Activity
    /// <summary>
    /// 活動Go設定初始化
    /// </summary>
    private void Set_ActivityGo() {
        if(mNowBossM == null || mNowBossM.BossData == null) {
            SetActivityStatus(false);
        }
        SetActivityStatus(mYimoMd.YimoActivity.IsOpen);
        UpdateActivity_TimeText();
        // The banner is fetched asynchronously. The Image is shown when the callback arrives even
        // if the download failed, and in that case it keeps its previous sprite.
        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(mYimoMd.YimoActivity.BannerStr, (Sprite iSpri) => {
            var img = ActivityGos[(int)eActiveGos.Root_Banner].GetComponent<Image>();
            if(img != null) {
                if(iSpri != null) 
                    img.sprite = iSpri;
                else
                    Debug.LogError("檔案下載錯誤~!!請檢察");

                img.gameObject.SetActive(true);
            }
        });

    }

    
    /// <summary>
    /// Runs on the one-second timer as well as at setup, so the activity root's visibility keeps
    /// following IsOpen. The time text is written only while the activity is open.
    /// </summary>
    private void UpdateActivity_TimeText()
    {
        if(mYimoMd == null)
            return;
        TimeSpan iTimeSpan = mYimoMd.YimoActivity.GetCountDownTime();
		SetActivityStatus(mYimoMd.YimoActivity.IsOpen);
		// Hours use the floored total so spans over a day keep counting in hours: 1 day 2 h 5 m 9
		// s fills the three format slots with 26, 5 and 9.
		if(mYimoMd.YimoActivity.IsOpen)
        {
			//						                                  h m s
			ActivityGos[(int)eActiveGos.Text_ActivityTime].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.TrainingUI.form_countdown_time),Math.Floor(iTimeSpan.TotalHours), iTimeSpan.Minutes, iTimeSpan.Seconds);
        }
    }


    /// <summary>
    /// Ignores calls made before Init has filled ActivityGos.
    /// </summary>
    void SetActivityStatus(bool iStatus)
    {
        if(ActivityGos == null) return;
        if(ActivityGos[(int)eActiveGos.Go_Activity] == null)return;
        ActivityGos[(int)eActiveGos.Go_Activity].SetActive(iStatus);
    }
    #endregion

    #region 正義鎮魂歌
    /// <summary>
    /// 正義鎮魂歌設定初始化
    /// </summary>
    private void Set_RankGo() {
        // Without current boss data, the whole rank group, chest track included, is left as it
        // was.
        if(mNowBossM == null || mNowBossM.BossData == null) {
            return;
        }
        // Name, rank and score come from PlayerModule and the module. A negative NowRank is shown
        // as the no-ranking phrase instead of a number.
        RankGos[(int)eRankGos.Text_MyName].GetComponent<Text>().text = Singleton<PlayerModule>.Ins.Name;
        //--宣告-----------------------------------------
        int iRank = mYimoMd.NowRank;
        //-----------------------------------------------
        RankGos[(int)eRankGos.Text_MyRank].GetComponent<Text>().text = (iRank < 0) ? GetGameText(eGameText.UIPhrase.Global.no_ranking) : iRank.ToString();
        RankGos[(int)eRankGos.Text_MyScore].GetComponent<Text>().text = mYimoMd.NowScore.ToString();


        #region 寶箱
        // A missing list or fewer than mDefChestCount entries logs an error and skips the chest
        // track.
        if(mYimoMd.ChestData==null || mYimoMd.ChestData.Count <mDefChestCount) {
            Debug.LogError("寶箱數量設定錯誤");
            return;
        }

        SetChestGo();
        #endregion
    }

    /// <summary>
    /// Draws every chest, then sets the progress bar to the share of drawn chests that are
    /// claimable or already claimed, capped at 1. Example: three drawn chests with statuses None,
    /// CanGetNotOpen and Get give 2 / 3 ≈ 0.67. The cap matters because the status count also
    /// includes entries that SetChestGo rejected.
    /// </summary>
    private void SetChestGo() {
        //--宣告-----------------------------------------
        int nowHaveChestCount = 0;
        int btnActivityChestCount=0;
        //-----------------------------------------------

        for(var i = 0; i < mYimoMd.ChestData.Count; i++) {
            // Entries 0, 1 and 2 land on Go_Box1 to Go_Box3. A true return means the chest was
            // drawn and counts toward the bar's denominator.
            if(SetChestGo(i,RankGos[(int)eRankGos.Go_Box1+i], mYimoMd.ChestData[i]))
                ++nowHaveChestCount;

            if(mYimoMd.ChestData[i].Status == YimoChestMember.eStatus.CanGetNotOpen || mYimoMd.ChestData[i].Status == YimoChestMember.eStatus.Get)
                btnActivityChestCount++;
        }

        var iFill = 0f;
        if(nowHaveChestCount > 0 && btnActivityChestCount > 0) iFill = Mathf.Min(btnActivityChestCount / (float)nowHaveChestCount , 1);

        SetImageFillment(RankGos[(int)eRankGos.Img_ChestBar].GetComponent<Image>(), iFill);
    }


    /// <summary>
    /// Returns false and draws nothing when the chest, its reward or the target object is missing.
    /// For statuses None, CanGetNotOpen and Get, exactly one of the three state children is shown.
    /// The caption shows the reward's kill count.
    /// </summary>
    private bool SetChestGo(int iNum,GameObject iGo, YimoChestMember iChest) {
        if(iChest == null || iChest.Reward == null || iGo == null) return false;

        #region 宣告物件
        GameObject Chest_lock = GetGO(iGo.transform, "Chest_lock");//可開啟寶箱
        GameObject Chest_open_all = GetGO(iGo.transform, "Chest_open_all");//可領獎
        GameObject Chest_empty = GetGO(iGo.transform, "Chest_empty");//已結束
        Text iText = GetGO(iGo.transform, "Step_Chest_Text").GetComponent<Text>();//步驟文字
        #endregion

        Chest_lock.SetActive(iChest.Status == YimoChestMember.eStatus.None);
        Chest_open_all.SetActive(iChest.Status == YimoChestMember.eStatus.CanGetNotOpen);
        Chest_empty.SetActive(iChest.Status == YimoChestMember.eStatus.Get);
        iText.text = iChest.Reward.killCount.ToString();


        #region 寶箱
        // Handlers are assigned with =, so each redraw replaces the previous one instead of
        // stacking. The lambda reads iChest.Status at click time. A claimable chest asks for
        // confirmation and then claims by index iNum; locked or claimed chests only show the
        // reward list.
        Chest_lock.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => {
            // The reward list is every OtherRewardData row whose otherRewardID matches the chest's
            // kill reward.
            var iAllItem = Singleton<SettingsModule>.Ins.GetSettingsData<OtherRewardData>().FindAll(x => x.otherRewardID == iChest.Reward.killReward.otherRewardID);
            var iReward = RPSUtility.Convert.ToGetObjClass(iAllItem);
            string iTitle = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_box);
            string iMsg = GetGameText(eGameText.UIPhrase.Yimo.kill_can_reward, iChest.Reward.killCount);

            if(iChest.Status == YimoChestMember.eStatus.CanGetNotOpen)
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialogWithIconList(iTitle, iMsg, iReward, () => {
                    OnClickGetReward(iNum);
                });
            else if(iChest.Status == YimoChestMember.eStatus.Get || iChest.Status == YimoChestMember.eStatus.None)
                Singleton<GlobalUIModule>.Ins.OneBtnOK_TextDialogWithIconList(iTitle, iMsg, iReward);
            else
                Debug.Log("已經領取了喔~!!");


        };
        #endregion

        #region 開啟寶箱
        // The open button inside the claimable state always asks for confirmation and then claims
        // by the chest's index.
        GetGO(Chest_open_all.transform, "Chest_open").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => {
            string iTitle = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_box);
            string iMsg = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_open);

            var iAllItem = Singleton<SettingsModule>.Ins.GetSettingsData<OtherRewardData>().FindAll(x => x.otherRewardID == iChest.Reward.killReward.otherRewardID);
            var iReward = RPSUtility.Convert.ToGetObjClass(iAllItem);
            Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialogWithIconList(iTitle, iMsg, iReward, () => {
                OnClickGetReward(iNum);
            });
        };
        #endregion

        return true;
    }

    /// <summary>
    /// Sends the claim for chest index iNum with the loading view up. Both outcomes hide the
    /// loading view and set isNeedUpdateStatePacket; only success shows rewards.
    /// </summary>
    void OnClickGetReward(int iNum)
    {

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Action<OpenYimoRewardRes> iCallback = (iRes) => {

            if(iRes.errorCode == (int)eErrorCode.YIMO_MASTER_SUCCESS) {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                Singleton<YimoBattleModule>.Ins.isNeedUpdateStatePacket = true;

               
                var _mergeGetObjToOne = RPSUtility.Convert.GetObjClassMany_to_One(iRes.getList);
                // If the merged reward holds roles or there are repeated roles, broadcasts are
                // paused and the new-role sequence plays first. It then opens the item frame with
                // its highlight flags, and the frame's callback resumes broadcasts. Otherwise only
                // the item frame is shown.
                if((_mergeGetObjToOne.roleList != null && _mergeGetObjToOne.roleList.Count > 0) || iRes.repeatRoleID.Count > 0) {
                    Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;
                    Singleton<GlobalUIModule>.Ins.Congradulate_GetNewRole(iRes.getList, iRes.repeatRoleID, (List<bool> iLzt_ItemFrameHighlight) => {
                        Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_mergeGetObjToOne, false, () => {
                            Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();
                        }, iLzt_ItemFrameHighlight, GlobalUIModule.eCongratutualType.StageBox);
                    });
                 } else
                    Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(iRes.getList), true, null, null, GlobalUIModule.eCongratutualType.StageBox);


            } else {
                Singleton<LoadingViewModule>.Ins.Loading(false);
                Singleton<YimoBattleModule>.Ins.isNeedUpdateStatePacket = true;
            }



        };

        Singleton<YimoBattleModule>.Ins.Send_OpenYimoRewardPacket(iNum, iCallback);
    }

    #endregion

    #region 其他
    /// <summary>
    /// Assigns the text only when it differs, so the once-per-second call does not rewrite an
    /// unchanged string. Outside open time the text is cleared.
    /// </summary>
    private void UpdateOther_CountDownText()
    {
        if(mYimoMd == null)
            return;

        if(mCountDowNText != null) {
            if(mYimoMd.IsOpenTime()) {
                string iTime = mYimoMd.GetNowCountDownTime();
                if(mCountDowNText.text != iTime)
                    mCountDowNText.text = iTime;
            } else {
                if(mCountDowNText.text != string.Empty)
                    mCountDowNText.text = string.Empty;
            }
        } else {
            return;
        }
    }

    /// <summary>
    /// Shows remaining attempts against the daily maximum setting through the shared fraction
    /// format, then binds the three buttons. Binding with = means a rerun adds no duplicate
    /// handlers, which lets OnClick_AddCount call this again after a purchase.
    /// </summary>
    private void Set_OtherGo() {
        string iFormat = GetGameText(eGameText.UIPhrase.Global.fraction); //剩餘幾場
        var iMax = GetOtherSettingValue(eOtherSettings.YimoDailyCountMax).ToString();
        OtherGos[(int)eOtherGos.Text_RemainCount].GetComponent<Text>().text = string.Format(iFormat, mYimoMd.RemainCount, iMax);

        #region 商店
        OtherGos[(int)eOtherGos.Btn_Store].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Store;
        #endregion

        #region 排名
        OtherGos[(int)eOtherGos.Btn_Rank].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Rank;
        #endregion

        #region  Btn_AddCount
        OtherGos[(int)eOtherGos.Btn_AddCount].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_AddCount;
        #endregion

    }

    /// <summary>
    /// Shows the blocking loading view, opens the store view on the UI stack with the Yimo store
    /// type, and hides loading once the view is created.
    /// </summary>
    void OnClick_Store() {

        const eStoreSettingsData mStoreType = eStoreSettingsData.YimoStore;




        Singleton<LoadingViewModule>.Ins.Loading(true, true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Store_UIView>("Store_Main",(Store_UIView sw)=> {
            Singleton<LoadingViewModule>.Ins.Loading(false);
        }, mStoreType);
             
    }


    /// <summary>
    /// Same loading pattern as OnClick_Store, opening the ranking view instead.
    /// </summary>
    void OnClick_Rank() {
        Singleton<LoadingViewModule>.Ins.Loading(true, true);
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Yimo_RankUI>("Yimo_MainUI_Rank" ,(Yimo_RankUI sw) => {
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
    }

    /// <summary>
    /// Asks for confirmation, showing the extra-attempt item's amount and name. On confirm it buys,
    /// then reloads the module state, and only if both succeed redraws the remaining count. Every
    /// path that ends the chain hides the loading view; cancelling does nothing.
    /// </summary>
    public void OnClick_AddCount()
    {
        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_MessageWithDiamond_TextDialog(GetGameText(eGameText.UIPhrase.Yimo.buy_count_title),
                                                                                  GetGameText(eGameText.UIPhrase.Yimo.buy_count, Singleton<YimoBattleModule>.Ins.ExtraCountItem.amount, Singleton<YimoBattleModule>.Ins.ExtraCountItem.Name),
                                                                                  Singleton<YimoBattleModule>.Ins.ExtraCountItem.amount, () => 
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, true);
            Singleton<YimoBattleModule>.Ins.Send_BuyYimoCount((bool bSuccess) =>
            {
                if (bSuccess)
                {
                    Singleton<YimoBattleModule>.Ins.Send_GetYimoState((bool result) =>
                    {
                        if (result)
                        {
                            Set_OtherGo();
                            Singleton<LoadingViewModule>.Ins.Loading(false, true);
                        }
                        else
                            Singleton<LoadingViewModule>.Ins.Loading(false, true);
                    });
                }
                else
                    Singleton<LoadingViewModule>.Ins.Loading(false, true);
            });
            
        }, () => { }, null);
        
    }
    #endregion
}
