/*
 * Builds the current boss's parts from the settings table and pairs each configured part with the
 * HP rate the server sent.
 */
using System.Collections.Generic;

/// <summary>
/// 目前的逸魔魔王：設定資料與各部位的剩餘血量
/// </summary>
public class YimoBossMember
{
    public YimoBossData BossData { get; private set; }
    public List<YimoBossPartMember> Parts { get; private set; }

    /// <summary>
    /// 部位依魔王的部位群組從設定表取得，伺服器沒有給的部位視為滿血
    /// </summary>
    public YimoBossMember(YimoBossData iBossData, List<int> iPartIDs, List<int> iPartHpRates)
    {
        BossData = iBossData;
        Parts = new List<YimoBossPartMember>();

        // With no part group, Parts stays empty and the boss has no part buttons.
        if (iBossData.partGroup == null)
        {
            return;
        }

        List<YimoPartData> _partDatas = Singleton<SettingsModule>.Ins.GetSettingsData<YimoPartData>()
            .FindAll(x => x.partGroup == iBossData.partGroup.partGroup);
        foreach (YimoPartData _partData in _partDatas)
        {
            // IDs and rates are parallel lists matched by index. With IDs [5, 7] and rates [3000],
            // part 5 gets 3000, and part 7 falls past the end of the rates list and gets 10000. If
            // an ID repeats, its first match wins.
            int _index = iPartIDs.IndexOf(_partData.partID);
            int _hpRate = (_index >= 0 && _index < iPartHpRates.Count) ? iPartHpRates[_index] : YimoBossPartMember.FullHpRate;
            Parts.Add(new YimoBossPartMember(_partData, _hpRate));
        }
    }
}
