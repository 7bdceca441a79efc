/*
 * Builds two scrolling lists from YimoBattleModule data: one of ranking entries plus a fixed row
 * for the player's own entry, and one of rank reward brackets. Each list class gives a
 * LoopVerticalScrollRect a template row and a fill callback. The callback attaches a content
 * component to the row, which maps its children by enum name on first use, then writes one data
 * entry into it. Each list's row count is read once, when it initializes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using RPSUtility;

public class YimoRankInfo_SubUI : SubUIBase {

    private GameObject mGo_MyRank;
    private GameObject mGo_RankCopy;

    private GameObject mRoot_RankContent;
    private LoopVerticalScrollRect mLoopScroll;

    bool mIsInit;

    private string[] EnumToStringArray<T>()
    {
        List<string> iNames = new List<string>();
        foreach (string iName in Enum.GetNames(typeof(T)))
        {
            if (iName == null)
                continue;
            string iLower = iName.ToLower();
            if (iLower != "none" && iLower != "max")
                iNames.Add(iName);
        }
        return iNames.ToArray();
    }

    public void InitRankInfo()
    {
        Init();
    }

    /// <summary>
    /// Runs once: hides the row template, hands it and UpdateScrollGo to the loop scroll, and takes
    /// the row count from the rank data at this moment, so later list changes are not reflected.
    /// The fixed own-rank row is then filled with index -1.
    /// </summary>
    private void Init()
    {
        if (mIsInit)
            return;

        mGo_MyRank = GetGO(transform, "Go_MyRank");
        mGo_RankCopy = GetGO(transform, "Go_RankCopy");
        mGo_RankCopy.SetActive(false);
        mRoot_RankContent = GetGO(transform, "Go_MainRank");

        mLoopScroll = mRoot_RankContent.GetorAddComponent<LoopVerticalScrollRect>();
        mLoopScroll.InitLoopScrollRect(mGo_RankCopy, UpdateScrollGo);
        mLoopScroll.totalCount = Singleton<YimoBattleModule>.Ins.YimoRankDatas.Count;

        ///自己的排名MyRank
        UpdateScrollGo(mGo_MyRank.transform, -1);
        mIsInit = true;
    }

    /// <summary>
    /// Fill callback for scrolled rows and the fixed own-rank row. A negative index selects
    /// MyRankData; any other index goes through GetRankInfoByNum. Missing data logs an error and
    /// leaves the row showing what it last held.
    /// </summary>
    public void UpdateScrollGo(Transform iTrans, int iNum)
    {
        YimoRankInfoContent_SubUI iContent = iTrans.gameObject.GetorAddComponent<YimoRankInfoContent_SubUI>();
        iContent.Init();

        YimoRankInfoMember iRankInfo = null;

        if (iNum < 0)//自己的名次
        {
            iRankInfo = Singleton<YimoBattleModule>.Ins.MyRankData;
            if (iRankInfo != null)
            {
                iContent.SetContentInfo(iRankInfo);
            }
            else
            {
                Debug.LogError("我方資料顯示錯誤請檢察 ~!!");
            }

        }
        else
        {
            iRankInfo = Singleton<YimoBattleModule>.Ins.GetRankInfoByNum(iNum);
            if(iRankInfo != null)
            {
                iContent.SetContentInfo(iRankInfo);
            }
            else
            {
                Debug.LogError("刷新資料顯示錯誤請檢察 : " + iNum);
            }
        }

    }
}

/// <summary>
/// One ranking row. Its children are mapped by eRankInfoGo name on the first Init and then indexed
/// by enum value.
/// </summary>
public class YimoRankInfoContent_SubUI : SubUIBase {


    /// <summary>
    /// eMenberGos
    /// </summary>
    public enum eRankInfoGo
    {
        None = -1,

        /// <summary>
        /// 排名
        /// </summary>
        Root_RankIcon = 0,
        /// <summary>
        /// 英雄ICON
        /// </summary>
        Root_HeroIcon = 1,
        /// <summary>
        /// 玩家稱號
        /// </summary>
        Text_Name = 2,
        /// <summary>
        /// 戰鬥力
        /// </summary>
        Text_BattlePower = 3,
        /// <summary>
        /// 排名分數
        /// </summary>
        Text_Score = 4,
         
        Max
    }

    bool mIsInit;

    public GameObject[] Gos;

    private string[] EnumToStringArray<T>()
    {
        List<string> iNames = new List<string>();
        foreach (string iName in Enum.GetNames(typeof(T)))
        {
            if (iName == null)
                continue;
            string iLower = iName.ToLower();
            if (iLower != "none" && iLower != "max")
                iNames.Add(iName);
        }
        return iNames.ToArray();
    }

    public void Init()
    {
        if (mIsInit)
            return;

        Gos = GetGOs(transform,EnumToStringArray<eRankInfoGo>());
        mIsInit = true;
    }

    /// <summary>
    /// Activates the row, writes name, score and battle power, sets the rank icon, and requests a
    /// hero icon for the entry's leader role.
    /// </summary>
    public void SetContentInfo(YimoRankInfoMember iRankInfo)
    {
        this.gameObject.SetActive(true);
        //----------------單圍共用----------------
        Gos[(int)eRankInfoGo.Text_Name].GetComponent<Text>().text = iRankInfo.Name;
        Gos[(int)eRankInfoGo.Text_Score].GetComponent<Text>().text = iRankInfo.Score.ToString();
        Gos[(int)eRankInfoGo.Text_BattlePower].GetComponent<Text>().text = iRankInfo.BattlePower.ToString();

        SimpleIcon iRank = Gos[(int)eRankInfoGo.Root_RankIcon].GetorAddComponent<SimpleIcon>();
        iRank.SetRankIcon(iRankInfo.Ranking);

        var iMainleaderRole = new RoleMain(iRankInfo.Icon.leaderRole);
        AddHeroIcon(iMainleaderRole);
    }

    #region 英雄ICON
    /// <summary>
    /// 創立英雄ICON
    /// </summary>
    void AddHeroIcon(RoleMain iDefRoleMain)
    {
        // The icon arrives through a callback. A null icon leaves Root_HeroIcon unchanged;
        // otherwise the icon is attached there.
        Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(iDefRoleMain, (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
        {
            if (iRoleMainIcon == null)
                return;

            //預設給rolekind 
            iRoleMainIcon.SetIconType_Role(false);

            Utility.AddChild_OnlyMe(iRoleMainIcon.gameObject, Gos[(int)eRankInfoGo.Root_HeroIcon]);
        }, false, true);
    }
    #endregion
}

public class YimoRankRewardInfo_SubUI : SubUIBase {

    private GameObject mGo_RewardCopy;

    private GameObject mRoot_RewardContent;
    private LoopVerticalScrollRect mLoopScroll;

    bool mIsInit;
    
    public void InitRewardInfo()
    {
        Init();
    }

    /// <summary>
    /// Runs once. The scroll lives on this object itself with Go_RewardCopy as template, and the
    /// row count is taken from the reward data at this moment.
    /// </summary>
    private void Init()
    {
        if (mIsInit)
            return;
        
        mGo_RewardCopy = GetGO(transform, "Go_RewardCopy");
        mRoot_RewardContent = this.gameObject;

        mLoopScroll = mRoot_RewardContent.GetorAddComponent<LoopVerticalScrollRect>();
        mLoopScroll.InitLoopScrollRect(mGo_RewardCopy, UpdateScrollGo);
        mLoopScroll.totalCount = Singleton<YimoBattleModule>.Ins.YimoRankRewardDatas.Count;
        mIsInit = true;
    }


    /// <summary>
    /// The row's children are mapped before the index is checked. A row past the end of a shorter
    /// or missing list returns keeping its previous content.
    /// </summary>
    public void UpdateScrollGo(Transform iTrans, int iNum)
    {
        YimoRankRewardInfoContent_SubUI iContent = iTrans.gameObject.GetorAddComponent<YimoRankRewardInfoContent_SubUI>();
        iContent.Init();

        if (Singleton<YimoBattleModule>.Ins.YimoRankRewardDatas == null || Singleton<YimoBattleModule>.Ins.YimoRankRewardDatas.Count <= iNum)
            return;

        YimoRankRewardData iRankRewardInfo = Singleton<YimoBattleModule>.Ins.YimoRankRewardDatas[iNum];

        iContent.SetContentInfo(iRankRewardInfo);
        
    }
}

public class YimoRankRewardInfoContent_SubUI : SubUIBase {

    /// <summary>
    /// eMenberGos
    /// </summary>
    public enum eRankContenGos {
        None = -1,

        /// <summary>
        /// 排名
        /// </summary>
        Root_RankIcon = 0,
        /// <summary>
        /// Root_ItemSet
        /// </summary>
        Root_ItemSet = 1,
        /// <summary>
        /// 排名條件
        /// </summary>
        Text_RankCount = 2,


        Max
    }

    #region 變數
    YimoRankRewardData mContent;
    RoleMainIcon mHeroIcon;
    bool mIsInit;
    public GameObject[] Gos;

    #endregion

    private string[] EnumToStringArray<T>() {
        List<string> iNames = new List<string>();
        foreach (string iName in Enum.GetNames(typeof(T))) {
            if (iName == null)
                continue;
            string iLower = iName.ToLower();
            if (iLower != "none" && iLower != "max")
                iNames.Add(iName);
        }
        return iNames.ToArray();
    }

    public void Init() {
        if (mIsInit)
            return;

        Gos = GetGOs(transform,EnumToStringArray<eRankContenGos>());
        mIsInit = true;
    }

    /// <summary>
    /// The rank icon uses the bracket's start ranking and the caption formats its end ranking.
    /// Reward items are drawn into Root_ItemSet from yimoRankRewardID.
    /// </summary>
    public void SetContentInfo(YimoRankRewardData iRankReward) {
        mContent = iRankReward;


        SimpleIcon iRank = Gos[(int)eRankContenGos.Root_RankIcon].GetorAddComponent<SimpleIcon>();
        iRank.SetRankIcon(iRankReward.startRanking);

        ///獎勵
        ExtendFunction.ShowItemOrRole(mContent.yimoRankRewardID, Gos[(int)eRankContenGos.Root_ItemSet], false, true, false, false, null);

        Gos[(int)eRankContenGos.Text_RankCount].GetComponent<Text>().text = RPSUtility.Utility.GetFormatText(eGameText.UIPhrase.Yimo.battle_count, iRankReward.endRanking);


    }
}
