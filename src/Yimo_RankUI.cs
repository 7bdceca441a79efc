/*
 * Shows the Yimo ranking screen with two tabs, this week's rank list and the weekly rank rewards.
 * Start resolves its child objects by the eRankGo names, sets their texts, wires the tab buttons
 * and opens the rank tab. The rank tab requests this week's rank list on each click and signals
 * that the UI is ready after the first response. Update redraws the countdown to the rank end date
 * about once per mGapTime seconds.
 */
using UnityEngine;
using System; 
using System.Collections.Generic;

using UnityEngine.UI;


public class Yimo_RankUI : MainUIBase
{
    /// <summary>
    /// Entries between None and Max are child object names; since None is -1, Btn_Rank is 0 and
    /// Time_Num is 10, matching each name's position in the array from EnumToStringArray.
    /// </summary>
    public enum eRankGo
    {
        None = -1,

        Btn_Rank,
        Btn_RankReward,
        Go_Rank,
        Go_MainRankReward,
        Text_CountDownTime,
        Mail_Text,
        Text_1,
        Text_2,
        Text_3,
        Text_5,
        Time_Num,

        Max,
    }
    public GameObject[] RankGos;
    private Toggle mTogRank;
    private Toggle mTogRankReward;
    private YimoRankInfo_SubUI mYimoRank;
    private YimoRankRewardInfo_SubUI mYimoRankReward;
    private bool isInitFinished;

    /// <summary>
    /// mNextTime starts at -1, so the first Update redraws at once.
    /// </summary>
    private float mGapTime = 1f;
    private float mNextTime = -1f;

    #region Create UI Method
    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(this.gameObject);
    }

    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
    }

    private string[] EnumToStringArray<T>()
    {
        List<string> tNameList = new List<string>();
        foreach (string tName in Enum.GetNames(typeof(T)))
        {
            if (tName == null)
                continue;

            string tNewName = tName.ToString().ToLower();
            if (tNewName == "none" || tNewName == "max")
                continue;

            tNameList.Add(tName.ToString());
        }
        return tNameList.ToArray();
    }
    #endregion

    #region UI Body
    /// <summary>
    /// The return button goes through OnClick_Back, which plays the click sound before closing.
    /// </summary>
    void Awake()
    {
        ReturnBtnScript rtReturnBtn = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        rtReturnBtn.AddReturnBtnCloseEvent(OnClick_Back);
        rtReturnBtn.SetReturnBtnTitleName(eSystemIDData.YimoBattle);
        CreateHomeButton_AndAutoAddParent();
    }

	void Start () 
    {
        RankGos = this.GetGOs(this.transform, EnumToStringArray<eRankGo>());
        // GetHashCode on these enum values yields their int value, used as the index into RankGos.
        mTogRank = RankGos[eRankGo.Btn_Rank.GetHashCode()].GetComponent<Toggle>();
        mTogRankReward = RankGos[eRankGo.Btn_RankReward.GetHashCode()].GetComponent<Toggle>();

        RankGos[eRankGo.Btn_Rank.GetHashCode()].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_Rank;
        RankGos[eRankGo.Btn_RankReward.GetHashCode()].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_RankReward;

        mYimoRank = RankGos[eRankGo.Go_Rank.GetHashCode()].GetorAddComponent<YimoRankInfo_SubUI>();
        mYimoRankReward = RankGos[eRankGo.Go_MainRankReward.GetHashCode()].GetorAddComponent<YimoRankRewardInfo_SubUI>();
        RankGos[eRankGo.Mail_Text.GetHashCode()].SetText(eGameText.UIPhrase.Yimo.reward_pass_by_mail_every_week);
        RankGos[eRankGo.Text_1.GetHashCode()].SetText(eGameText.UIPhrase.Yimo.rank);
        RankGos[eRankGo.Text_2.GetHashCode()].SetText(eGameText.UIPhrase.Yimo.player_icon);
        RankGos[eRankGo.Text_3.GetHashCode()].SetText(eGameText.UIPhrase.Yimo.player_name);
        RankGos[eRankGo.Text_5.GetHashCode()].SetText(eGameText.UIPhrase.Yimo.power);
        RankGos[eRankGo.Text_CountDownTime.GetHashCode()].SetText(eGameText.UIPhrase.Yimo.end_count_down);
        GetGO(RankGos[eRankGo.Btn_Rank.GetHashCode()].transform, "Cm_Text").SetText(eGameText.UIPhrase.Yimo.yimo_rank);
        GetGO(RankGos[eRankGo.Btn_RankReward.GetHashCode()].transform, "Cm_Text").SetText(eGameText.UIPhrase.Yimo.week_rank_reward);

        // Opens the rank tab by default; UIInitEnd follows once its rank list arrives.
        OnClick_Rank();
	}

    private void OnClick_Rank()
    {
        mTogRank.isOn = true;
        RankGos[eRankGo.Go_Rank.GetHashCode()].SetActive(true);
        RankGos[eRankGo.Go_MainRankReward.GetHashCode()].SetActive(false);

        Singleton<YimoBattleModule>.Ins.Send_GetYimoRankListPacket(
            YimoBattleModule.eRankDate.ThisWeek,
            delegate()
            {
                mYimoRank.InitRankInfo();
                // Later tab clicks rebuild the rank list but do not call UIInitEnd again.
                if (!isInitFinished)
                {
                    isInitFinished = true;
                    UIInitEnd();
                }
            });
    }

    private void OnClick_RankReward()
    {
        mTogRankReward.isOn = true;
        RankGos[eRankGo.Go_Rank.GetHashCode()].SetActive(false);
        RankGos[eRankGo.Go_MainRankReward.GetHashCode()].SetActive(true);

        // Unlike the rank tab, this sends no packet before initializing the reward view.
        mYimoRankReward.InitRewardInfo();
    }

    private void OnClick_Back()
    {
        PlaySE("02_ClickBack");
        OnEscKeyCalled();
    }

    /// <summary>
    /// With mGapTime 1, a redraw at time 5.0 sets mNextTime to 6.0, and frames before 6.0 return
    /// early.
    /// </summary>
    void Update()
    {
        if (mNextTime > 0 &&
            Time.time < mNextTime)
        {
            return;
        }

        // mNextTime advances only when Time_Num exists; otherwise this check repeats each frame.
        if (RankGos[eRankGo.Time_Num.GetHashCode()] != null)
        {
            mNextTime = Time.time + mGapTime;
            System.TimeSpan tRemainDate = Utility.ServerLongToDateTime(Singleton<YimoBattleModule>.Ins.RankEndDate) - Singleton<TimeModule>.Ins.ServerTime;
            // The remaining time is the rank end date minus server time; zero or negative shows
            // "--:--".
            if (tRemainDate.Ticks > 0)
            {
                RankGos[eRankGo.Time_Num.GetHashCode()].SetText(Singleton<YimoBattleModule>.Ins.GetCountDownString_Format2(tRemainDate));
            }
            else
            {
                RankGos[eRankGo.Time_Num.GetHashCode()].SetText("--:--");
            }
        }
    }
    #endregion
 }
