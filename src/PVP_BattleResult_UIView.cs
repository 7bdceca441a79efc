using UnityEngine;

/// <summary>
/// The result of an arena or Wu Dou battle: the score won or lost, the new rank and its change or
/// the reward of an NPC challenge; the back button returns to the arena.
/// </summary>
public class PVP_BattleResult_UIView : BattleResult_BaseUIView
{
    public void OpenPVPResult(long iScore)
    {
        SetText("Text_Score", iScore.ToString());
        SetText("Text_Time", Singleton<BattleResultModule>.Ins.Time);
        SetButton("Btn_Back", OnBackClick);
    }

    /// <summary>A Wu Dou fight against a player: the rank now and how far it moved.</summary>
    public void OpenWuDouPvPResult(long iRank, long iRankDiff)
    {
        SetText("Text_Rank", iRank.ToString());
        SetText("Text_RankDiff", (iRankDiff > 0 ? "+" : string.Empty) + iRankDiff);
        SetButton("Btn_Back", OnBackClick);
    }

    /// <summary>A Wu Dou fight against an NPC: its reward.</summary>
    public void OpenWuDouPvPResult(object iReward)
    {
        GameObject _reward = GetGO("Reward_Root");
        if (_reward != null) _reward.SetActive(iReward != null);
        SetButton("Btn_Back", OnBackClick);
    }
}
