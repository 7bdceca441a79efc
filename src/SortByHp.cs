/*
 * Ranks candidates by their share of remaining health, passing Hp_Lowest as SortType.Low and
 * Hp_Highest as SortType.High, limited to NeedCount; any other target type gives an empty array.
 */
using System.Collections.Generic;

internal class SortByHp : ActorSort
{
    public SortByHp()
    {
    }

    public override Actor[] GetActors(ActorSelect select)
    {
        List<ActorSortData<float>> sortData = new List<ActorSortData<float>>();
        select.RemoveDead();
        for (int i = 0; i < select.Candidate.Length; i++)
        {
            // value is Hp/MaxHP and value2 is raw Hp, so Hp 50 of MaxHP 200 gives 0.25 and 50.
            sortData.Add(new ActorSortData<float>(select.Candidate[i], (float)select.Candidate[i].actorData.Hp / (float)select.Candidate[i].actorData.MaxHP, (float)select.Candidate[i].actorData.Hp));
        }
        if (select.TargetType == SkillEnum.eTargetType.Hp_Lowest)
        {
            return SortDataList(sortData, SortType.Low, select.NeedCount);
        }
        else if (select.TargetType == SkillEnum.eTargetType.Hp_Highest)
        {
            return SortDataList(sortData, SortType.High, select.NeedCount);
        }

        return new Actor[0];
    }
}
