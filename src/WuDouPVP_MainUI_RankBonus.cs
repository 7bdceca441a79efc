/*
 * Lists the top players a caller hands in, and one reward row for each rank band in the
 * WuDouRankRewardData settings, cloning a hidden template row for every entry. Awake caches the
 * list roots and the templates and hides the templates. Start builds the reward rows.
 * OnSettingRankBoard adds player rows whenever a caller supplies them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武鬥大會排行獎勵：目前的前幾名玩家，以及各名次區間的獎勵。
/// </summary>
public class WuDouPVP_MainUI_RankBonus : ClosableMainUIBase
{
    private GameObject m_root_TopPlayer;
    private GameObject m_elmt_TopPlayer;
    private GameObject m_root_Reward;
    private GameObject m_elmt_Reward;

    void Awake()
    {
        m_root_TopPlayer = GetGO("TopPlayer_List");
        m_elmt_TopPlayer = GetGO("TopPlayer_copy");
        m_root_Reward = GetGO("Reward_List");
        m_elmt_Reward = GetGO("Reward_copy");
        // The templates stay hidden, so only the clones made below are visible.
        m_elmt_TopPlayer.SetActive(false);
        m_elmt_Reward.SetActive(false);
        GetGO("Close_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    void Start()
    {
        SetRewardList();
        UIInitEnd();
    }

    /// <summary>
    /// Appends rows without clearing the list, so each call adds to any rows already there.
    /// </summary>
    public void OnSettingRankBoard(List<WuDouPvPNetWorkModule.ChallengePlayer> iLzt_TopPlayer)
    {
        foreach (WuDouPvPNetWorkModule.ChallengePlayer _player in iLzt_TopPlayer)
        {
            GameObject _row = Instantiate(m_elmt_TopPlayer);
            Utility.AddChild(_row, m_root_TopPlayer);
            _row.SetActive(true);
            GetGO(_row.transform, "Rank_lv_Root").GetorAddComponent<SimpleIcon>().SetRankIcon(_player.Rank);
            ExtendFunction.SetText(GetGO(_row.transform, "PlayerName_Text"), _player.Name);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_FightPower"), _player.FightingPower.ToString());
        }
    }

    /// <summary>每個名次區間一列，起訖名次相同時只顯示一個名次</summary>
    private void SetRewardList()
    {
        foreach (WuDouRankRewardData _reward in Singleton<SettingsModule>.Ins.GetSettingsData<WuDouRankRewardData>())
        {
            GameObject _row = Instantiate(m_elmt_Reward);
            Utility.AddChild(_row, m_root_Reward);
            _row.SetActive(true);
            // A band from 4 to 10 shows as 4~10, and a band from 1 to 1 shows as just 1.
            string _rankText = _reward.startRanking == _reward.endRanking
                ? _reward.startRanking.ToString()
                : string.Format("{0}~{1}", _reward.startRanking, _reward.endRanking);
            ExtendFunction.SetText(GetGO(_row.transform, "Text_Rank"), _rankText);
            // Without an attached reward, the row keeps the template's reward text.
            if (_reward.attachReward != null)
            {
                ExtendFunction.SetText(GetGO(_row.transform, "Text_Reward"), _reward.attachReward.maxAmount.ToString());
            }
        }
    }
}
