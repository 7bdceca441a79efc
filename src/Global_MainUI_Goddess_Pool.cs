/*
 * All shown values are read from the wish pool module. Awake caches the labels, and Start wires
 * the buttons and draws once. Update refreshes only the time left each frame, while OnUpdateUI
 * redraws everything. A wish first checks the activity and the owned items, shows a loading view
 * while the server call runs, then applies the costs, shows the rewards and redraws.
 */
using System;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 女神許願池視窗：顯示下一次許願的花費、持有量、剩餘次數與活動剩餘時間，按下許願向伺服器購買獎勵。
/// </summary>
public class Global_MainUI_Goddess_Pool : ClosableMainUIBase
{
    private GameObject m_txt_Cost;
    private GameObject m_txt_Have;
    private GameObject m_txt_LastAmount;
    private GameObject m_txt_LastTime;
    private GameObject m_btn_Wish;

    #region MainUIBase
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        ShowWishInfo();
    }
    #endregion

    void Awake()
    {
        m_txt_Cost = GetGO("Text_Cost");
        m_txt_Have = GetGO("Text_Have");
        m_txt_LastAmount = GetGO("Text_LastAmount");
        m_txt_LastTime = GetGO("Text_LastTime");
        m_btn_Wish = GetGO("Btn_Wish");
    }

    void Start()
    {
        GetGO("Btn_Close").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        m_btn_Wish.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Wish;
        ShowWishInfo();
        UIInitEnd();
    }

    void Update()
    {
        ShowLastTime();
    }

    private void ShowWishInfo()
    {
        GoddessWishPoolModule _pool = Singleton<GoddessWishPoolModule>.Ins;
        ExtendFunction.SetText(m_txt_Cost, _pool.GetUsedItemCost().ToString());
        ExtendFunction.SetText(m_txt_Have, _pool.GetUsedItemHasAmount().ToString());
        ExtendFunction.SetText(m_txt_LastAmount, _pool.GetLastAmount().ToString());
        m_btn_Wish.SetActive(_pool.HasWishActivity());
        ShowLastTime();
    }

    /// <summary>超過一天只顯示天數，不到一天顯示時分秒</summary>
    private void ShowLastTime()
    {
        // Time left is the pool's end time minus server time, and at or past the end the label is
        // cleared. Example: 1 day 3 hours shows only the day count 1, while 3h 4m 5s shows hours,
        // minutes and seconds.
        TimeSpan _diff = Singleton<GoddessWishPoolModule>.Ins.endTime - Singleton<TimeModule>.Ins.ServerTime;
        if (_diff.TotalSeconds <= 0)
        {
            ExtendFunction.SetText(m_txt_LastTime, string.Empty);
        }
        else if (_diff.Days >= 1)
        {
            ExtendFunction.SetText(m_txt_LastTime, GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_last_day_only, _diff.Days));
        }
        else
        {
            ExtendFunction.SetText(m_txt_LastTime, GetGameText(eGameText.UIPhrase.GoddessWishPool.wish_last_time, _diff.Hours, _diff.Minutes, _diff.Seconds));
        }
    }

    private void OnClick_Wish()
    {
        GoddessWishPoolModule _pool = Singleton<GoddessWishPoolModule>.Ins;
        // Without an active wish the click does nothing; ShowWishInfo also hides the wish button
        // in that case.
        if (!_pool.HasWishActivity())
        {
            return;
        }
        // 道具不足時不送出
        if (_pool.GetUsedItemHasAmount() < _pool.GetUsedItemCost())
        {
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty,
                string.Format(GetGameText(eGameText.DialogSentence.message_something_not_enought), _pool.GetUsedItem().name), null);
            return;
        }

        PlaySE("04_ClickToUse1");
        // The loading view stays up until the server reply arrives, and it is closed whatever the
        // error code.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        _pool.MakeAWish((BuyGoddessWishRewardRes iRes) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            if (iRes.errorCode == 0)
            {
                // Only a zero error code applies the costs and shows the rewards; the reward frame
                // also gets ShowWishInfo as its callback.
                RPSUtility.Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iRes.costList));
                Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(iRes.rewardList), true, ShowWishInfo);
            }
            // Redraws in every case, including errors, so the labels match whatever the module now
            // holds.
            ShowWishInfo();
        });
    }
}
