/*
 * Resolves skill targets through one chain of branches on select.TargetType, each reading
 * select.Candidate after select.RemoveDead() has run. Some branches pick candidates directly by
 * requester, current target, random draw, actor state, active effect or sex. Others score
 * candidates into ActorSortData lists and pass them to SortDataList. Fallback paths write a new
 * TargetSort, and sometimes a new TargetType, onto the shared ActorSelect before calling
 * GetTargets again, so those changes stay on the select object. Most filter branches keep
 * candidate order and stop once NeedCount actors are collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class SortByNormalType : ActorSort
{
    public SortByNormalType()
    {
    }

    public override Actor[] GetActors(ActorSelect select)
    {
        // Holds the picks for the branches that select directly; the scoring branches build their
        // own ActorSortData lists instead.
        List<Actor> gSortByNormalTypeActors = new List<Actor>();
        select.RemoveDead();

        // Requester returns the whole pruned Candidate array without applying NeedCount.
        if (select.TargetType == SkillEnum.eTargetType.Requester)
        {
            return select.Candidate;
        }
        else if (select.TargetType == SkillEnum.eTargetType.Current)
        {
            // When TargetTema is Them, the requester's live attack target is chosen. For any other
            // team, the requester itself is chosen while it is alive.
            if (select.TargetTema == eTargetTeam.Them)
            {
                if (select.Requester != null && select.Requester.AtkTagetActor != null && false == select.Requester.AtkTagetActor.IsDead)
                {
                    return new Actor[] { select.Requester.AtkTagetActor };
                }
                else
                {
                    // With no live attack target, select is switched to SortByDistance and Nearest
                    // and run again, so the closest candidates are used. These assignments remain
                    // on select after this call returns.
                    select.TargetSort = new SortByDistance();
                    select.TargetType = SkillEnum.eTargetType.Nearest;
                    return select.GetTargets();
                }
            }

            if (select.Requester != null && false == select.Requester.IsDead)
            {
                return new Actor[] { select.Requester };
            }
            else
            {
                // This is the same Nearest fallback, used when the requester is missing or dead.
                select.TargetSort = new SortByDistance();
                select.TargetType = SkillEnum.eTargetType.Nearest;
                return select.GetTargets();
            }
        }
        else if (select.TargetType == SkillEnum.eTargetType.Random)
        {
            // When NeedCount covers every candidate, the pruned array is returned as it is; for
            // example, NeedCount 3 with 2 candidates returns both.
            if (select.NeedCount >= select.Candidate.Length)
            {
                return select.Candidate;
            }

            // Every candidate index is shuffled, and the first NeedCount shuffled indices are
            // taken.
            List<int> gActorIndexs = new List<int>();
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                gActorIndexs.Add(i);
            }

            for (int i = 0; i < gActorIndexs.Count; i++)
            {
                int index2 = UnityEngine.Random.Range(0, gActorIndexs.Count - 1);

                // Swapping an index with itself would not change the order, so that step is
                // skipped.
                if (i == index2)
                {
                    continue;
                }

                int temp = gActorIndexs[i];
                gActorIndexs[i] = gActorIndexs[index2];
                gActorIndexs[index2] = temp;
            }

            for (int i = 0; i < gActorIndexs.Count; i++)
            {
                // Candidates are taken through the shuffled index values until NeedCount is reached.
                if (i < select.NeedCount)
                {
                    gSortByNormalTypeActors.Add(select.Candidate[gActorIndexs[i]]);
                }
                else
                {
                    break;
                }
            }

            return gSortByNormalTypeActors.ToArray();
        }
        else if (select.TargetType == SkillEnum.eTargetType.Spelling)
        {
            // Candidates are checked in array order, so earlier entries win when more than
            // NeedCount qualify.
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                //애니메이션이 일어난경우
                if (select.Candidate[i].GetActorState() == eActorState.Spell)
                {
                    if (gSortByNormalTypeActors.Count < select.NeedCount)
                    {
                        gSortByNormalTypeActors.Add(select.Candidate[i]);
                        if (gSortByNormalTypeActors.Count >= select.NeedCount)
                        {
                            break;
                        }
                    }
                }
                //스킬을 쓰고있는 경우
                else if (select.Candidate[i].GetNowUseSkillType() != SkillEnum.eSkillType.none)
                {
                    // A candidate using a skill counts only while SkillKeepTime is above zero; the
                    // count check keeps the list from growing past NeedCount.
                    if (select.Candidate[i].SkillKeepTime > 0.0f && gSortByNormalTypeActors.Count < select.NeedCount)
                    {
                        gSortByNormalTypeActors.Add(select.Candidate[i]);
                        if (gSortByNormalTypeActors.Count >= select.NeedCount)
                        {
                            break;
                        }
                    }
                }
            }

            return gSortByNormalTypeActors.ToArray();
        }
        else if (select.TargetType == SkillEnum.eTargetType.HightAtk)
        {
            List<ActorSortData<float>> sortDatas = new List<ActorSortData<float>>();
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                // The attack value from Get_Final_BaseValue with auto_Atk is stored as a float
                // score, and value2 is left at 0.
                int atk = BattleFormula.Get_Final_BaseValue(ePropertyTypeData.auto_Atk, select.Candidate[i], 0);
                sortDatas.Add(new ActorSortData<float>(select.Candidate[i], atk, 0f));
            }

            // This passes SortType.High with NeedCount, the same direction that Farthest uses in
            // SortByDistance.
            return SortDataList(sortDatas, SortType.High, select.NeedCount);
        }
        else if (select.TargetType == SkillEnum.eTargetType.HighDef)
        {
            List<ActorSortData<float>> sortDatas = new List<ActorSortData<float>>();
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                // The defence score adds mDef and pDef, so mDef 30 and pDef 50 give 80.
                int def = BattleFormula.Get_Final_BaseValue(ePropertyTypeData.mDef, select.Candidate[i], 0);
                def += BattleFormula.Get_Final_BaseValue(ePropertyTypeData.pDef, select.Candidate[i], 0);
                sortDatas.Add(new ActorSortData<float>(select.Candidate[i], def, 0f));
            }

            return SortDataList(sortDatas, SortType.High, select.NeedCount);
        }
        else if (select.TargetType == SkillEnum.eTargetType.TankFirst || select.TargetType == SkillEnum.eTargetType.FrontRangeFirst || select.TargetType == SkillEnum.eTargetType.TargetFirst || select.TargetType == SkillEnum.eTargetType.SupFirst || select.TargetType == SkillEnum.eTargetType.RangeFirst)
        {
            // Each of the five target types maps to one job, and the enclosing condition admits
            // only those five, so jobType is always reassigned from -1.
            int jobType = -1;
            if (select.TargetType == SkillEnum.eTargetType.TankFirst)
            {
                // jobType holds the GetHashCode of the chosen eJobData member and is compared with
                // jobType.enumNum below.
                jobType = eJobData.solidier.GetHashCode();
            }
            else if (select.TargetType == SkillEnum.eTargetType.FrontRangeFirst)
            {
                jobType = eJobData.rogue.GetHashCode();
            }
            else if (select.TargetType == SkillEnum.eTargetType.TargetFirst)
            {
                jobType = eJobData.archer.GetHashCode();
            }
            else if (select.TargetType == SkillEnum.eTargetType.SupFirst)
            {
                jobType = eJobData.cleric.GetHashCode();
            }
            else if (select.TargetType == SkillEnum.eTargetType.RangeFirst)
            {
                jobType = eJobData.mage.GetHashCode();
            }

            List<ActorSortData<float>> sortDatasJobs = new List<ActorSortData<float>>();
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                // Only candidates of the chosen job are scored; if none match, an empty list goes
                // to SortDataList.
                if (select.Candidate[i].memberData.RoleMain.InfoSetting.jobType.enumNum == jobType)
                {
                    // A MaxHP of zero or less gives a health share of 0. Otherwise, for example,
                    // Hp 30 of MaxHP 120 gives 0.25, with raw Hp 30 as value2.
                    float norHp = 1.0f;
                    if (select.Candidate[i].actorData.MaxHP > 0) norHp = (float)select.Candidate[i].actorData.Hp / (float)select.Candidate[i].actorData.MaxHP;
                    else norHp = 0;
                    sortDatasJobs.Add(new ActorSortData<float>(select.Candidate[i], norHp, (float)select.Candidate[i].actorData.Hp));
                }
            }

            // Like Hp_Lowest in SortByHp, this passes SortType.Low, so within the chosen job the
            // ranking uses health share and then raw Hp.
            return SortDataList(sortDatasJobs, SortType.Low, select.NeedCount);
        }
        else if (select.TargetType == SkillEnum.eTargetType.Burn)
        {
            // Burn matches any of the four BURN effect levels.
            List<eSkillEffectTypeData> burnEfs = new List<eSkillEffectTypeData>();
            burnEfs = new List<eSkillEffectTypeData>() { eSkillEffectTypeData.BURN_S, eSkillEffectTypeData.BURN_M, eSkillEffectTypeData.BURN_L, eSkillEffectTypeData.BURN_EL };
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                // A candidate qualifies when GetTargetEffect returns a non-null dictionary with at
                // least one entry for the listed effects. Candidate order is kept, and the loop
                // ends at NeedCount.
                Dictionary<eSkillEffectTypeData, List<TimeToEffect>> efs = BattleFormula.GetTargetEffect(select.Candidate[i], burnEfs);
                if (efs != null && efs.Count > 0 && gSortByNormalTypeActors.Count < select.NeedCount)
                {
                    gSortByNormalTypeActors.Add(select.Candidate[i]);
                    if (gSortByNormalTypeActors.Count >= select.NeedCount)
                    {
                        break;
                    }
                }

            }
            return gSortByNormalTypeActors.ToArray();
        }
        else if (select.TargetType == SkillEnum.eTargetType.Froze)
        {
            List<eSkillEffectTypeData> Efs = new List<eSkillEffectTypeData>();
            // Froze uses the same effect filter with the four Freeze levels.
            Efs = new List<eSkillEffectTypeData>() { eSkillEffectTypeData.Freeze, eSkillEffectTypeData.Freeze_M, eSkillEffectTypeData.Freeze_L, eSkillEffectTypeData.Freeze_EL };
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                Dictionary<eSkillEffectTypeData, List<TimeToEffect>> efs = BattleFormula.GetTargetEffect(select.Candidate[i], Efs);
                if (efs != null && efs.Count > 0 && gSortByNormalTypeActors.Count < select.NeedCount)
                {
                    gSortByNormalTypeActors.Add(select.Candidate[i]);
                    if (gSortByNormalTypeActors.Count >= select.NeedCount)
                    {
                        break;
                    }
                }

            }
            return gSortByNormalTypeActors.ToArray();
        }
        else if (select.TargetType == SkillEnum.eTargetType.Stone)
        {
            List<eSkillEffectTypeData> Efs = new List<eSkillEffectTypeData>();
            // Stone uses the same effect filter with the four STONE levels.
            Efs = new List<eSkillEffectTypeData>() { eSkillEffectTypeData.STONE, eSkillEffectTypeData.STONE_M, eSkillEffectTypeData.STONE_L, eSkillEffectTypeData.STONE_EL };
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                Dictionary<eSkillEffectTypeData, List<TimeToEffect>> efs = BattleFormula.GetTargetEffect(select.Candidate[i], Efs);
                if (efs != null && efs.Count > 0 && gSortByNormalTypeActors.Count < select.NeedCount)
                {
                    gSortByNormalTypeActors.Add(select.Candidate[i]);
                    if (gSortByNormalTypeActors.Count >= select.NeedCount)
                    {
                        break;
                    }
                }

            }
            return gSortByNormalTypeActors.ToArray();
        }
        else if (select.TargetType == SkillEnum.eTargetType.Shock)
        {
            List<eSkillEffectTypeData> Efs = new List<eSkillEffectTypeData>();
            // Shock uses the same effect filter with the four SHOCK levels.
            Efs = new List<eSkillEffectTypeData>() { eSkillEffectTypeData.SHOCK_S, eSkillEffectTypeData.SHOCK_M, eSkillEffectTypeData.SHOCK_L, eSkillEffectTypeData.SHOCK_EL };
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                Dictionary<eSkillEffectTypeData, List<TimeToEffect>> efs = BattleFormula.GetTargetEffect(select.Candidate[i], Efs);
                if (efs != null && efs.Count > 0 && gSortByNormalTypeActors.Count < select.NeedCount)
                {
                    gSortByNormalTypeActors.Add(select.Candidate[i]);
                    if (gSortByNormalTypeActors.Count >= select.NeedCount)
                    {
                        break;
                    }
                }

            }
            return gSortByNormalTypeActors.ToArray();
        }
        else if (select.TargetType == SkillEnum.eTargetType.Blooding)
        {
            List<eSkillEffectTypeData> Efs = new List<eSkillEffectTypeData>();
            // Blooding checks a single effect type with the same filter.
            Efs = new List<eSkillEffectTypeData>() { eSkillEffectTypeData.Blooding };
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                Dictionary<eSkillEffectTypeData, List<TimeToEffect>> efs = BattleFormula.GetTargetEffect(select.Candidate[i], Efs);
                if (efs != null && efs.Count > 0 && gSortByNormalTypeActors.Count < select.NeedCount)
                {
                    gSortByNormalTypeActors.Add(select.Candidate[i]);
                    if (gSortByNormalTypeActors.Count >= select.NeedCount)
                    {
                        break;
                    }
                }

            }
            return gSortByNormalTypeActors.ToArray();
        }
        else if (select.TargetType == SkillEnum.eTargetType.FemaleFirst || select.TargetType == SkillEnum.eTargetType.MaleFirst)
        {
            // MaleFirst compares InfoSetting.sex with 1, and FemaleFirst compares it with 2.
            int sex = (select.TargetType == SkillEnum.eTargetType.MaleFirst) ? 1 : 2;
            // Every matching candidate is returned in array order. NeedCount is not applied here,
            // and candidates of the other sex are left out.
            for (int i = 0; i < select.Candidate.Length; i++)
            {
                if (select.Candidate[i].memberData.RoleMain.InfoSetting.sex == sex)
                {
                    gSortByNormalTypeActors.Add(select.Candidate[i]);
                }
            }
            return gSortByNormalTypeActors.ToArray();
        }
        else
        {
            // Unhandled types fall back to SortByDistance with TargetType left unchanged, and the
            // new sorter stays on select.
            select.TargetSort = new SortByDistance();
            return select.GetTargets();
        }
    }
}
/// <summary>
/// Carries one actor with a primary score in value and a secondary score in value2. The sorters
/// above fill value with distance, health share, attack or defence, and fill value2 with raw Hp or
/// 0.
/// </summary>
public class ActorSortData<T>
{
    public Actor actor;
    public T value;
	public T value2;

    public ActorSortData(Actor a, T v, T v2)
    {
        actor = a;
        value = v;
		value2 = v2;
	}
}
