/*
 * Scores each candidate by straight-line distance from the requester. Nearest is passed to
 * SortDataList with SortType.Low and Farthest with SortType.High, both capped at NeedCount. Any
 * other target type switches the selection to SortByHp and runs GetTargets again.
 */
using System.Collections.Generic;

using UnityEngine;

internal class SortByDistance : ActorSort
{
    public SortByDistance()
    {
    }

    public override Actor[] GetActors(ActorSelect select)
    {
        List<ActorSortData<float>> sortData = new List<ActorSortData<float>>();
        select.RemoveDead();
        for (int i = 0; i < select.Candidate.Length; i++)
        {
            // Unlike the other sorters, this one skips null candidates and candidates without a
            // gameObject instead of scoring them; value2 is unused and set to 0.
            if (select.Candidate[i] != null && select.Candidate[i].gameObject != null)
            {
				sortData.Add(new ActorSortData<float>(select.Candidate[i], Vector3.Distance(select.Requester.GetPos(), select.Candidate[i].GetPos()), 0f));
            }
        }

        if (select.TargetType == SkillEnum.eTargetType.Nearest)
        {
            return SortDataList(sortData, SortType.Low, select.NeedCount);
        }
        else if (select.TargetType == SkillEnum.eTargetType.Farthest)
        {
            return SortDataList(sortData, SortType.High, select.NeedCount);
        }
        else
        {
            select.TargetSort = new SortByHp();
            return select.GetTargets();
        }
    }
}
