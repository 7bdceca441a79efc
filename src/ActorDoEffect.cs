/*
 * Applies, ticks, ends and cancels timed skill effects (TimeToEffect entries) on battle actors,
 * and recomputes the actor stats those effects touch. CheckEffect runs DoEffect at most once per
 * second per entry and returns the entry when it is due for removal. EndEffect closes the visuals,
 * flags linked effects and schedules a stat recompute when an entry ends. Shared state lives in
 * singletons: the per-target lists in SkillEffectManager.ActorEffects, the clock from GetNowTime,
 * and the BeOtherSkillCancle flag. The cancel and dispel methods set that flag so CheckEffect
 * returns those entries for removal whenever their effect time is not negative. Every stat update
 * flows through CheckActorValue into ChangeActorValue, which rewrites the affected actorData
 * fields from BattleFormula.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Has no abstract members; DoEffect and EndEffect are virtual, so subclasses can extend a tick or
/// a teardown and still reach the shared logic here.
/// </summary>
public abstract class ActorDoEffect
{
    protected ActorDoEffect()
    {
    }

    /// <summary>
    /// Returns iEffect when it should be removed and null when it should stay. Application is
    /// throttled: it runs only when LastTime is 0 (never ticked) or more than one second has passed
    /// since the last tick. Example: with LastTime 5.0, a check at 5.8 skips; a check at 6.1
    /// applies the effect and sets LastTime to 6.1.
    /// </summary>
    public TimeToEffect CheckEffect(TimeToEffect iEffect)
    {
        if (iEffect.LastTime == 0 || Singleton<SkillEffectManager>.Ins.GetNowTime() - iEffect.LastTime > 1f)
        {
            // A cancelled entry is never applied again; it only falls through to the removal test
            // below.
            if (!iEffect.BeOtherSkillCancle)
            {
                // LastTime is stamped before the death check, so a dead target still uses up the
                // tick and the entry is not tried again for another second.
                iEffect.LastTime = Singleton<SkillEffectManager>.Ins.GetNowTime();
                if (!iEffect.TargetActor.IsDead)
                {
                    // Weaker entries are cleared only for Recover-stack effects that share a skill
                    // group with another live entry on the target. CancelSameEffect itself then
                    // matches by effect value and level, not by group.
                    if (HaveSameGroupSKill(iEffect) && iEffect.skillEffect.effectType.GetSkillStackType() == SkillEffectTypeData.eSkillStackType.Recover)
                    {
                        CancelSameEffect(iEffect);
                    }

                    DoEffect(iEffect);
                }
            }
        }

        // A negative effect time marks a permanent record; such entries are never returned here,
        // even when cancelled or past EndTime.
        float effectTime = iEffect.skillEffect.GetEffectTime();

        if (effectTime < 0)
        {
            // 無Buff紀錄
            return null;
        }

        // A zero effect time is an instant effect, so it is returned right after its first check.
        // Other entries are returned once the clock passes EndTime or a cancel flag is set.
        // Example: EndTime 10.0 and a check at 10.2 returns the entry.
        if (Singleton<SkillEffectManager>.Ins.GetNowTime() > iEffect.EndTime || effectTime == 0 || iEffect.BeOtherSkillCancle)
        {
            // 時間到了將自己移除
            return iEffect;
        }
        return null;
    }

    public virtual void DoEffect(TimeToEffect iEffect)
    {
        // A positive effect value is shown as a buff in the floating text; zero or a negative
        // value is shown as a debuff.
        bool isBuff = (iEffect.skillEffect.effectType.effect > 0);
        // 顯示在頭上
        ShowWordOnUI(iEffect, isBuff);
        // 顯示特效
        if (!string.IsNullOrEmpty(iEffect.skillEffect.effectType.effectVfx) && iEffect.skillEffect.effectType.effectVfx != "-1") //可以用在 暈眩 鎖血條
        {
            // Skipped when effectVfx is empty or "-1"; EndEffect uses the same test to close it,
            // so opening and closing stay paired.
            MyBuffVfxCtrl(iEffect, true);
        }

        // 計算數值
        if (iEffect.skillEffect.GetEffectTime() == 0)
        {
            // Instant effects recompute stats immediately. Any non-zero effect time, including a
            // negative one, defers the recompute by one frame through DelayCheckActorValue.
            CheckActorValue(iEffect);
        }
        else
        {
            TeldatiaThread.Start(DelayCheckActorValue(iEffect));
        }
        // 檢查是否 要中斷
        if (iEffect.skillEffect.effectType.actionBreak == 1 && !iEffect.TargetActor.actorData.IsInvincible)// 中斷
        {
            // Interruption requires actionBreak 1 and a target that is not invincible. A target
            // using an awake, awakeSub or step2 skill is neither cancelled nor shown as
            // interrupted, but the battle log below is still written.
            SkillEnum.eSkillType targetSKillType = iEffect.TargetActor.GetNowUseSkillType();

            if (targetSKillType != SkillEnum.eSkillType.awake && targetSKillType != SkillEnum.eSkillType.awakeSub)
            {
                if(targetSKillType != SkillEnum.eSkillType.step2)
                {
                    // CheckNeedShowInterup also shows the break bar as a side effect, so it runs
                    // before the action is cancelled, while the target's state and skill still
                    // describe the action being broken.
                    if (CheckNeedShowInterup(iEffect))
                    {
                        // 顯示中斷
                        Singleton<ActorController>.Ins.AddBattleCount_Interup(iEffect, iEffect.FromActor);
                        // The interrupt count is added whatever the source's team is; the extra UI
                        // effect is sent only when the source is on the player team.
                        if (iEffect.FromActor.actorData.TeamType == eBattleTeam.T_Player)
                        {
                            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.ShowInterupUIEffect);
                        }
                    }

                    // The freeze and stone variants cancel the action with false; every other
                    // breaking effect passes true. What the flag does is decided inside
                    // CancelActorAction.
                    if (iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Freeze ||
                        iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Freeze_M ||
                        iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Freeze_L ||
                        iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Freeze_EL ||
                        iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.STONE ||
                        iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.STONE_M ||
                        iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.STONE_L ||
                        iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.STONE_EL)
                        iEffect.TargetActor.CancelActorAction(false);
                    else
                        iEffect.TargetActor.CancelActorAction(true);
                }
            }
            // Written whenever an interrupt applies and both logging switches are on, even when
            // the target's skill type blocked the cancel above.
            if (Singleton<BattleCenter>.Ins.IsNeedSendLog && iEffect.GetIsNeedSetLog())
            {
                // 技能中斷文字
                string skillTypeText;
                string iFromName;
                string iTargetName;

                string interruptString;
                skillTypeText = iEffect.skillType.ToString();
                iFromName = iEffect.FromActor.memberData.RoleName;
                iTargetName = iEffect.TargetActor.memberData.RoleName;

                // The message order is source name, skill type, then target name.
                interruptString = iFromName + " 使用 " + skillTypeText + " 中斷了 " + iTargetName +" 的狀態";

                Singleton<BattleCenter>.Ins.AddBattleLog(interruptString);
            }
        }
    }

    /// <summary>
    /// Undoes an entry's visuals and effects on others. The manager's end VFX handling is skipped
    /// once the battle state is AfterBattle.
    /// </summary>
    public virtual void EndEffect(TimeToEffect iEffect)
    {
        if (Singleton<BattleCenter>.Ins.GetBattleState() != BattleState.AfterBattle)
        {
            Singleton<SkillEffectManager>.Ins.EndVfxCtrl(iEffect);
        }

        // Closes the buff VFX that DoEffect opened, under the same empty / "-1" test.
        if (!string.IsNullOrEmpty(iEffect.skillEffect.effectType.effectVfx) && iEffect.skillEffect.effectType.effectVfx != "-1")
        {
            MyBuffVfxCtrl(iEffect, false);
        }

        // Linked effects are only flagged here; each one is removed at its own next CheckEffect.
        RemoveTargetNeedRemoveEffect(iEffect);

        // Always waits one frame before recomputing, even for instant effects, so the stat is
        // rebuilt from BattleFormula a frame after the entry ends.
        TeldatiaThread.Start(DelayCheckActorValue(iEffect));
    }

    /// <summary>
    /// Sends the floating buff text over the target. Nothing is sent when the battle UI is not
    /// loaded or when the entry's ShowedBuffTextAndEffectDone flag is already set.
    /// </summary>
    public void ShowWordOnUI(TimeToEffect iEffect, bool iIsBuff)
    {
        if (!Singleton<BattleCenter>.Ins.IsLoadBattleUI)
        {
            return;
        }
        // 在這邊控制要不要 顯示文字
        if (iEffect.ShowedBuffTextAndEffectDone)
        {
            return;
        }

        var tWord = string.Empty;

        // A skill word of "-1" means no text, "0" means fall back to effectType.showWord, and any
        // other value is sent as it is. Example: skill "0" with type "-1" shows nothing, while
        // skill "0" with any other type word shows that type word.
        tWord = iEffect.skillEffect.showWord;
        if (tWord != "-1")
        {
            if (tWord == "0")
            {
                tWord = iEffect.skillEffect.effectType.showWord;
                if (tWord != "-1")
                {
                    Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.BuffText, iEffect.TargetActor, tWord, iIsBuff);
                }
            }
            else
            {
                Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.BuffText, iEffect.TargetActor, tWord, iIsBuff);
            }
        }
    }

    /// <summary>
    /// Single path for buff VFX: DoEffect passes true to open it and EndEffect passes false to
    /// close it.
    /// </summary>
    public void MyBuffVfxCtrl(TimeToEffect iEffect, bool iOpen)
    {
        Singleton<SkillEffectManager>.Ins.BuffVfxCtrl(iEffect, iOpen);
    }

    /// <summary>
    /// 合法性檢核及 效果類型檢核
    /// </summary>
    /// <returns></returns>
    public bool HaveSameTypeEffect(TimeToEffect iEffect)
    {
        // True when another entry on the same target has the same effect value, an EndTime still
        // in the future and no cancel flag; iEffect itself is skipped. Indexing ActorEffects by
        // target requires that the target already has a list there.
        var tHave = false;
        foreach (var tEffect in Singleton<SkillEffectManager>.Ins.ActorEffects[iEffect.TargetActor])
        {
            if (tEffect == iEffect)
            {
                continue;
            }
            if (tEffect.skillEffect.effectType.effect == iEffect.skillEffect.effectType.effect && tEffect.EndTime > Singleton<SkillEffectManager>.Ins.GetNowTime() && !tEffect.BeOtherSkillCancle)
            {
                tHave = true;
                break;
            }
        }
        return tHave;
    }

    /// <summary>
    /// Same test as HaveSameTypeEffect, but it matches on effectType.skillGroup. Example: a new
    /// entry in group 4 finds a live, uncancelled group 4 entry whose EndTime is later than now,
    /// and returns true.
    /// </summary>
    public bool HaveSameGroupSKill(TimeToEffect iEffect)
    {
        bool tHave = false;
        int tSkillGroup = iEffect.skillEffect.effectType.skillGroup;

        foreach (var tEffect in Singleton<SkillEffectManager>.Ins.ActorEffects[iEffect.TargetActor])
        {
            if (tEffect == iEffect)
            {
                continue;
            }

            if (tEffect.skillEffect.effectType.skillGroup == tSkillGroup &&
                tEffect.EndTime > Singleton<SkillEffectManager>.Ins.GetNowTime() && !tEffect.BeOtherSkillCancle)
            {
                tHave = true;
                break;
            }
        }
        return tHave;
    }

    /// <summary>
    /// Flags entries on the target that have the same effect value and a strictly lower effectLv.
    /// Example: a new level 3 entry flags levels 1 and 2 but leaves another level 3 or a level 4
    /// alone. EndTime is not checked, so already expired entries can be flagged too.
    /// </summary>
    public void CancelSameEffect(TimeToEffect iEffect)
    {
        int tEffectLv = iEffect.skillEffect.effectLv;
        int tType = iEffect.skillEffect.effectType.effect;

        foreach (TimeToEffect tEffect in Singleton<SkillEffectManager>.Ins.ActorEffects[iEffect.TargetActor])
        {
            // Permanent entries (negative effect time) are never cancelled by stacking; they would
            // never be returned by CheckEffect anyway.
            if (tEffect == iEffect || tEffect.skillEffect.GetEffectTime() < 0)
            {
                continue;
            }

            if (tEffect.skillEffect.effectType.effect == tType && tEffect.skillEffect.effectLv < tEffectLv)
            {
                tEffect.BeOtherSkillCancle = true;
            }
        }
    }

    /// <summary>
    /// 驅散指定增益／減益效果
    /// </summary>
    /// <param name='iType'>
    /// 所要驅散的增益／減益效果
    /// </param>
    /// <param name='iTarget'>
    /// 所要被驅散的目標
    /// </param>
    public void RemoveTargetSkillEffect(eSkillEffectTypeData iType, Actor iTarget)
    {
        // Flags every entry of the target whose type enum matches, permanent ones included, and
        // then calls CheckEffects on the manager at once rather than waiting for the next
        // per-entry check.
        foreach (var tEffect in Singleton<SkillEffectManager>.Ins.ActorEffects[iTarget])
        {
            if(tEffect != null && 
               tEffect.skillEffect.effectType.GetSkillEffectByEnum() == iType)
            {
                tEffect.BeOtherSkillCancle = true;
            }
        }

        Singleton<SkillEffectManager>.Ins.CheckEffects();
    }

    /// <summary>
    /// List form of the dispel: an entry is flagged when its type is anywhere in iTypes. An empty
    /// list flags nothing, but CheckEffects is still called.
    /// </summary>
    public void RemoveTargetSkillEffect(List<eSkillEffectTypeData> iTypes, Actor iTarget)
    {
        foreach (var tEffect in Singleton<SkillEffectManager>.Ins.ActorEffects[iTarget])
        {
            if(tEffect != null && iTypes.Contains(tEffect.skillEffect.effectType.GetSkillEffectByEnum()))
            {
                tEffect.BeOtherSkillCancle = true;
            }
        }

        Singleton<SkillEffectManager>.Ins.CheckEffects();
    }

    /// <summary>
    /// Flags the entries on the target whose effect IDs are listed in this entry's
    /// needRemoveEffect. A null list does nothing. CheckEffects is not called here, so flagged
    /// entries leave at their next check.
    /// </summary>
    public void RemoveTargetNeedRemoveEffect(TimeToEffect iEffect)
    {
        if (iEffect.skillEffect.needRemoveEffect != null)
        {
            var tCancelEffectInfoDic = new Dictionary<int, TimeToEffect>();
            // The whole list is ignored unless its first entry is positive. Example: [0, 5]
            // removes nothing, while [12, 0, 12, 7] yields IDs 12 and 7, with the zero and the
            // duplicate skipped.
            if(iEffect.skillEffect.needRemoveEffect.Length > 0 && iEffect.skillEffect.needRemoveEffect[0] > 0)
            {
                for (int i = 0; i < iEffect.skillEffect.needRemoveEffect.Length; i++)
                {
                    if (iEffect.skillEffect.needRemoveEffect[i] > 0 && !tCancelEffectInfoDic.ContainsKey(iEffect.skillEffect.needRemoveEffect[i]))
                    {
                        // The dictionary is used as a set of IDs; only its keys are looked up and
                        // the stored value is never read.
                        tCancelEffectInfoDic.Add(iEffect.skillEffect.needRemoveEffect[i], iEffect);
                    }
                }
            }
            if (tCancelEffectInfoDic.Count > 0)
            {
                foreach (var tEffect in Singleton<SkillEffectManager>.Ins.ActorEffects[iEffect.TargetActor])
                {
                    // Matching is by SkillEffectDataSetting.effectID, so iEffect itself is flagged
                    // if its own ID appears in the list.
                    if (tCancelEffectInfoDic.ContainsKey(tEffect.skillEffect.SkillEffectDataSetting.effectID))
                    {
                        tEffect.BeOtherSkillCancle = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Decides whether an interrupt should be shown, and shows the target's break bar when it
    /// should. It returns false when the battle UI is not loaded. It returns true when the target
    /// is in the Spell state, or is using a skill whose keep time is greater than 0.
    /// </summary>
    public bool CheckNeedShowInterup(TimeToEffect iEffect)
    {
        if (!Singleton<BattleCenter>.Ins.IsLoadBattleUI)
        {
            return false;
        }

        if (iEffect.TargetActor.GetActorState() == eActorState.Spell)
        {
            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.ShowBreakBar, iEffect.TargetActor);
            return true;
        }
        else if (iEffect.TargetActor.GetNowUseSkillType() != SkillEnum.eSkillType.none && iEffect.TargetActor.GetNowUseSkillData().GetKeepTime() > 0)
        {
            Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.ShowBreakBar, iEffect.TargetActor);
            return true;
        }

        return false;
    }

    #region Actor數值計算

    /// <summary>
    /// Yields exactly one frame with yield return null and then runs the same recompute as an
    /// instant effect. TeldatiaThread.Start drives it.
    /// </summary>
    IEnumerator DelayCheckActorValue(TimeToEffect iEffect)
    {
        yield return null;
        if (iEffect != null)
        {
            CheckActorValue(iEffect);
        }
    }

    /// <summary>
    /// Stops silently for a null entry or skillEffect. A null target logs a warning with the target
    /// team and effect ID, which the message puts down to a target that may have died, and then
    /// stops.
    /// </summary>
    public void CheckActorValue(TimeToEffect iEffect)
    {
        if (iEffect == null)
        {
            return;
        }

        if (iEffect.skillEffect == null)
        {
            return;
        }
       
        eSkillEffectTypeData tType = iEffect.skillEffect.effectType.GetSkillEffectByEnum();

        if (iEffect.TargetActor == null)
        {
            Debug.LogWarning("作用目標為NULL~!! 找阿傑 : " + iEffect.skillEffect.GetTargetTeam()
                             + " skill ID = > " + iEffect.skillEffect.SkillEffectDataSetting.effectID + "人物可能死亡消失了~!!");
            return;
        }
        // The target is passed both as iActor and inside iEffect, so on this path iActor and
        // iEffect.TargetActor are the same actor.
        ChangeActorValue(tType, iEffect.TargetActor, iEffect);
    }

    /// <summary>
    /// Each case assigns the stat's full value from BattleFormula instead of adding a delta. That
    /// lets Up and Down share one case and lets the same call serve both application and expiry.
    /// Types with no case change nothing. iEffect defaults to null, but the barrier cases read its
    /// source and target, so an entry must be passed for them.
    /// </summary>
    private void ChangeActorValue(eSkillEffectTypeData _type, Actor iActor, TimeToEffect iEffect = null)
    {
        switch (_type)
        {
            #region 覺醒力量相關
            // Awake combo damage is recomputed one element at a time, and each result goes to that
            // element's own AwakeAddDmg field.
            case eSkillEffectTypeData.comboAddDmg_Dark_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_Dark_Per_Down:
                float finalDarkDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.Dark);
                iActor.actorData.AwakeAddDmg_Dark = finalDarkDmg;
                break;

            case eSkillEffectTypeData.comboAddDmg_Earth_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_Earth_Per_Down:
                float finalEarthDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.Earth);
                iActor.actorData.AwakeAddDmg_Earth = finalEarthDmg;
                break;

            case eSkillEffectTypeData.comboAddDmg_Fire_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_Fire_Per_Down:
                float finalFireDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.Fire);
                iActor.actorData.AwakeAddDmg_Fire = finalFireDmg;
                break;

            case eSkillEffectTypeData.comboAddDmg_Light_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_Light_Per_Down:
                float finalLightDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.Light);
                iActor.actorData.AwakeAddDmg_Light = finalLightDmg;
                break;

            case eSkillEffectTypeData.comboAddDmg_None_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_None_Per_Down:
                float finalNoneDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.None);
                iActor.actorData.AwakeAddDmg_None = finalNoneDmg;
                break;

            case eSkillEffectTypeData.comboAddDmg_Water_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_Water_Per_Down:
                float finalWaterDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.Water);
                iActor.actorData.AwakeAddDmg_Water = finalWaterDmg;
                break;

            case eSkillEffectTypeData.comboAddDmg_Wind_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_Wind_Per_Down:
                float finalWindDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.Wind);
                iActor.actorData.AwakeAddDmg_Wind = finalWindDmg;
                break;

            case eSkillEffectTypeData.comboAddDmg_Per_Up:
            case eSkillEffectTypeData.comboAddDmg_Per_Down:
                // eAttributes.MAX selects the all-element value, which is stored in
                // AwakeAddDmg_All rather than in a single element's field.
                float finalAllDmg = BattleFormula.Get_All_EleComboDmg(iActor, eAttributes.MAX);
                iActor.actorData.AwakeAddDmg_All = finalAllDmg;
                break;

            case eSkillEffectTypeData.Awakemana_Up:
            case eSkillEffectTypeData.Awakemana_Down:
                // Awake mana is an integer value, unlike the float combo damage fields above.
                int FinalAwakeMana = BattleFormula.Get_Final_awakeMana(iActor);
                iActor.actorData.AwakeAddMana = FinalAwakeMana;
                break;
            #endregion

            // Mana maximum and mana are team-wide: the results go to ActorController for the
            // actor's TeamType instead of onto actorData.
            case eSkillEffectTypeData.manaMax_Up:
            case eSkillEffectTypeData.manaMax_Down:
                var finalManaMax = BattleFormula.Get_ManaExMax(iActor);
                Singleton<ActorController>.Ins.SetManaExMax(finalManaMax, iActor.actorData.TeamType);
                break;
            case eSkillEffectTypeData.mana_Up:
            case eSkillEffectTypeData.mana_Down:
                var finalMana = BattleFormula.Get_ManaValue(iActor);
                // AddMana receives the formula's value, while almost every other case here assigns
                // its result to a field.
                Singleton<ActorController>.Ins.AddMana(finalMana, iActor.actorData.TeamType);
                break;
            case eSkillEffectTypeData.wbAddScore_Per_Up:
            case eSkillEffectTypeData.wbAddScore_Per_Down:
                // The bonus rate is stored globally on BattleCenter, not per actor. A zero rate
                // hides the bonus UI; any other rate is shown as a percent through FloatToInt,
                // e.g. 0.25 becomes 25.
                Singleton<BattleCenter>.Ins.mGlobal_ExtraBonusRate = BattleFormula.Get_Final_Global_BonusRate(iActor);
                // Send Msg to UI to show WBBonus
                if (Singleton<BattleCenter>.Ins.mGlobal_ExtraBonusRate == 0)
                {
                    Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.WB_BonusTime, false, 0);
                }
                else
                {
                    Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.WB_BonusTime, true, BattleFormula.FloatToInt(Singleton<BattleCenter>.Ins.mGlobal_ExtraBonusRate*100));
                }
                break;
            case eSkillEffectTypeData.Mana:
                iActor.actorData.ManaQcr = BattleFormula.Get_Final_manaQcr(iActor);
                break;
            // The barrier cases set the current and maximum values to the same freshly computed
            // amount, so each recompute leaves the barrier full. These variants use
            // iEffect.FromActor as the source.
            case eSkillEffectTypeData.Barrier:
                iActor.actorData.Barrier = BattleFormula.Get_Final_Barrier(iEffect.FromActor, iEffect.TargetActor);
                iActor.actorData.MaxBarrier = iActor.actorData.Barrier;
                break;
            case eSkillEffectTypeData.HpBarrier:
                iActor.actorData.HpBarrier = BattleFormula.Get_Final_HpBarrier(iEffect.FromActor, iEffect.TargetActor);
                iActor.actorData.MaxHpBarrier = iActor.actorData.HpBarrier;
                break;
            case eSkillEffectTypeData.PhyBarrier:
                iActor.actorData.PhyBarrier = BattleFormula.Get_Final_PhyBarrier(iEffect.FromActor, iEffect.TargetActor);
                iActor.actorData.MaxPhyBarrier = iActor.actorData.PhyBarrier;
                break;
            case eSkillEffectTypeData.PhyHpBarrier:
                iActor.actorData.PhyHpBarrier = BattleFormula.Get_Final_PhyHpBarrier(iEffect.FromActor, iEffect.TargetActor);
                iActor.actorData.MaxPhyHpBarrier = iActor.actorData.PhyHpBarrier;
                break;
            case eSkillEffectTypeData.MagicBarrier:
                iActor.actorData.MagicBarrier = BattleFormula.Get_Final_MagicBarrier(iEffect.FromActor, iEffect.TargetActor);
                iActor.actorData.MaxMagicBarrier = iActor.actorData.MagicBarrier;
                break;
            case eSkillEffectTypeData.MagicHpBarrier:
                iActor.actorData.MagicHpBarrier = BattleFormula.Get_Final_MagicHpBarrier(iEffect.FromActor, iEffect.TargetActor);
                iActor.actorData.MaxMagicHpBarrier = iActor.actorData.MagicHpBarrier;
                break;
            // The Op variants pass iActor as the source. On the CheckActorValue path iActor is the
            // target, so the target is both source and target for the formula.
            case eSkillEffectTypeData.BarrierOp:
                iActor.actorData.Barrier = BattleFormula.Get_Final_Barrier(iActor, iEffect.TargetActor);
                iActor.actorData.MaxBarrier = iActor.actorData.Barrier;
                break;
            case eSkillEffectTypeData.HpBarrierOp:
                iActor.actorData.HpBarrier = BattleFormula.Get_Final_HpBarrier(iActor, iEffect.TargetActor);
                iActor.actorData.MaxHpBarrier = iActor.actorData.HpBarrier;
                break;
            case eSkillEffectTypeData.PhyBarrierOp:
                iActor.actorData.PhyBarrier = BattleFormula.Get_Final_PhyBarrier(iActor, iEffect.TargetActor);
                iActor.actorData.MaxPhyBarrier = iActor.actorData.PhyBarrier;
                break;
            case eSkillEffectTypeData.PhyHpBarrierOp:
                iActor.actorData.PhyHpBarrier = BattleFormula.Get_Final_PhyHpBarrier(iActor, iEffect.TargetActor);
                iActor.actorData.MaxPhyHpBarrier = iActor.actorData.PhyHpBarrier;
                break;
            case eSkillEffectTypeData.MagicBarrierOp:
                iActor.actorData.MagicBarrier = BattleFormula.Get_Final_MagicBarrier(iActor, iEffect.TargetActor);
                iActor.actorData.MaxMagicBarrier = iActor.actorData.MagicBarrier;
                break;
            case eSkillEffectTypeData.MagicHpBarrierOp:
                iActor.actorData.MagicHpBarrier = BattleFormula.Get_Final_MagicHpBarrier(iActor, iEffect.TargetActor);
                iActor.actorData.MaxMagicHpBarrier = iActor.actorData.MagicHpBarrier;
                break;

            // Only growth in MaxHP is added to current Hp; a drop leaves Hp unchanged. This relies
            // on MaxHP reflecting the new HP_Amp once it is assigned. Example: MaxHP 1000 becomes
            // 1200, so Hp 800 becomes 1000; if MaxHP then goes back to 1000, Hp stays at 1000.
            case eSkillEffectTypeData.hp_Up:
            case eSkillEffectTypeData.hp_Down:
                {
                    // expected hp adjustment = max_hp_new - max_hp_old
                    int oldMaxHP = iActor.actorData.MaxHP;
                    iActor.actorData.HP_Amp = BattleFormula.Get_Final_HPAmp(iActor);
                    int adjustment = iActor.actorData.MaxHP - oldMaxHP;
                    if (adjustment > 0)
                    {
                        iActor.actorData.Hp += adjustment;
                    }
                    break;
                }

            // Same growth-only adjustment as the flat case, driven by the percent amp HP_AmpPer.
            case eSkillEffectTypeData.hp_Per_Up:
            case eSkillEffectTypeData.hp_Per_Down:
                {
                    // expected hp adjustment = max_hp_new - max_hp_old
                    int currentMaxHP = iActor.actorData.MaxHP;
                    iActor.actorData.HP_AmpPer = BattleFormula.Get_Final_HPAmp_Per(iActor);
                    int adjustment = iActor.actorData.MaxHP - currentMaxHP;
                    if (adjustment > 0)
                    {
                        iActor.actorData.Hp += adjustment;
                    }

                    break;
                }
            // An attack change also refreshes the matching damage amp, since both come from the
            // attack property. The percent damage amp cases below refresh only the amp.
            case eSkillEffectTypeData.pAtk_Up:
            case eSkillEffectTypeData.pAtk_Down:
                iActor.actorData.pAtk = BattleFormula.Get_Final_pAtk(iActor);
                iActor.actorData.pDmgAmp = BattleFormula.Get_Final_pNm_DmgAmp(ePropertyTypeData.pAtk, iActor);
                break;
            case eSkillEffectTypeData.mAtk_Up:
            case eSkillEffectTypeData.mAtk_Down:
                iActor.actorData.mAtk = BattleFormula.Get_Final_mAtk(iActor);
                iActor.actorData.mDmgAmp = BattleFormula.Get_Final_pNm_DmgAmp(ePropertyTypeData.mAtk, iActor);
                break;
            // A defense change also refreshes the matching damage reduction, in the same way
            // attack refreshes the amp.
            case eSkillEffectTypeData.pDef_Up:
            case eSkillEffectTypeData.pDef_Down:
                iActor.actorData.pDef = BattleFormula.Get_Final_pDef(iActor);
                iActor.actorData.pDmgRdc = BattleFormula.Get_Final_pNm_DmgRdc(ePropertyTypeData.pDef, iActor);
                break;
            case eSkillEffectTypeData.mDef_Up:
            case eSkillEffectTypeData.mDef_Down:
                iActor.actorData.mDef = BattleFormula.Get_Final_mDef(iActor);
                iActor.actorData.mDmgRdc = BattleFormula.Get_Final_pNm_DmgRdc(ePropertyTypeData.mDef, iActor);
                break;
            // Flat and percent variants all refresh the single DmgAmp value; the DmgRdc case below
            // works the same way.
            case eSkillEffectTypeData.dmgAmp_Up:
            case eSkillEffectTypeData.dmgAmp_Down:
            case eSkillEffectTypeData.dmgAmp_Per_Up:
            case eSkillEffectTypeData.dmgAmp_Per_Down:
                iActor.actorData.DmgAmp = BattleFormula.Get_Final_DmgAmp(iActor);
                break;
            case eSkillEffectTypeData.dmgRdc_Up:
            case eSkillEffectTypeData.dmgRdc_Down:
            case eSkillEffectTypeData.dmgRdc_Per_Up:
            case eSkillEffectTypeData.dmgRdc_Per_Down:
                iActor.actorData.DmgRdc = BattleFormula.Get_Final_DmgRdc(iActor);
                break;

            // From here through blkRdc, fixed and percent variants are stored in separate fields,
            // such as Hit and Hit_Pre.
            case eSkillEffectTypeData.hit_Up:
            case eSkillEffectTypeData.hit_Down:
                iActor.actorData.Hit = BattleFormula.Get_Hit_Fixed(iActor);
                break;
            case eSkillEffectTypeData.hit_Per_Up:
            case eSkillEffectTypeData.hit_Per_Down:
                iActor.actorData.Hit_Pre = BattleFormula.Get_Hit_Per(iActor);
                break;
            case eSkillEffectTypeData.ddg_Up:
            case eSkillEffectTypeData.ddg_Down:
                iActor.actorData.Dodge = BattleFormula.Get_Final_ddg_Fixed(iActor);
                break;
            case eSkillEffectTypeData.ddg_Per_Up:
            case eSkillEffectTypeData.ddg_Per_Down:
                iActor.actorData.Dodge_Pre = BattleFormula.Get_Final_ddg_Per(iActor);
                break;
            case eSkillEffectTypeData.crit_Up:
            case eSkillEffectTypeData.crit_Down:
                iActor.actorData.Critcal = BattleFormula.Get_Final_crit_Fixed(iActor);
                break;
            case eSkillEffectTypeData.crit_Per_Up:
            case eSkillEffectTypeData.crit_Per_Down:
                iActor.actorData.Critcal_Pre = BattleFormula.Get_Final_crit_Per(iActor);
                break;
            case eSkillEffectTypeData.critAmp_Up:
            case eSkillEffectTypeData.critAmp_Down:
                iActor.actorData.CritAmp = BattleFormula.Get_Final_critAmp_Fixed(iActor);
                break;
            case eSkillEffectTypeData.critAmp_Per_Up:
            case eSkillEffectTypeData.critAmp_Per_Down:
                iActor.actorData.CritAmp_Pre = BattleFormula.Get_Final_critAmp_Per(iActor);
                break;
            case eSkillEffectTypeData.blk_Up:
            case eSkillEffectTypeData.blk_Down:
                iActor.actorData.Blk = BattleFormula.Get_Final_blk_Fixed(iActor);
                break;
            case eSkillEffectTypeData.blk_Per_Up:
            case eSkillEffectTypeData.blk_Per_Down:
                iActor.actorData.Blk_Pre = BattleFormula.Get_Final_blk_Per(iActor);
                break;
            case eSkillEffectTypeData.blkRdc_Up:
            case eSkillEffectTypeData.blkRdc_Down:
                iActor.actorData.BlkRdc = BattleFormula.Get_Final_blkRdc_Fixed(iActor);
                break;
            case eSkillEffectTypeData.blkRdc_Per_Up:
            case eSkillEffectTypeData.blkRdc_Per_Down:
                iActor.actorData.BlkRdc_Pre = BattleFormula.Get_Final_blkRdc_Per(iActor);
                break;

            // These percent-only cases reuse the attack and defense formulas but leave pAtk and
            // pDef untouched.
            case eSkillEffectTypeData.pDmgAmp_Per_Up:
            case eSkillEffectTypeData.pDmgAmp_Per_Down:
                iActor.actorData.pDmgAmp = BattleFormula.Get_Final_pNm_DmgAmp(ePropertyTypeData.pAtk, iActor);
                break;
            case eSkillEffectTypeData.pDmgRdc_Per_Up:
            case eSkillEffectTypeData.pDmgRdc_Per_Down:
                iActor.actorData.pDmgRdc = BattleFormula.Get_Final_pNm_DmgRdc(ePropertyTypeData.pDef, iActor);
                break;
            // Flat and percent penetration variants all feed the single pDefPen field; the mDefPen
            // case below matches this.
            case eSkillEffectTypeData.pDefPen_Per_Up:
            case eSkillEffectTypeData.pDefPen_Per_Down:
            case eSkillEffectTypeData.pDefPen_Down:
            case eSkillEffectTypeData.pDefPen_Up:

                iActor.actorData.pDefPen = BattleFormula.Get_Final_pNm_DefPen(ePropertyTypeData.pDefPen, iActor);
                break;
            case eSkillEffectTypeData.mDmgAmp_Per_Up:
            case eSkillEffectTypeData.mDmgAmp_Per_Down:
                iActor.actorData.mDmgAmp = BattleFormula.Get_Final_pNm_DmgAmp(ePropertyTypeData.mAtk, iActor);
                break;
            case eSkillEffectTypeData.mDmgRdc_Per_Up:
            case eSkillEffectTypeData.mDmgRdc_Per_Down:
                iActor.actorData.mDmgRdc = BattleFormula.Get_Final_pNm_DmgRdc(ePropertyTypeData.mDef, iActor);
                break;
            case eSkillEffectTypeData.mDefPen_Per_Up:
            case eSkillEffectTypeData.mDefPen_Per_Down:
            case eSkillEffectTypeData.mDefPen_Down:
            case eSkillEffectTypeData.mDefPen_Up:
                iActor.actorData.mDefPen = BattleFormula.Get_Final_pNm_DefPen(ePropertyTypeData.mDefPen, iActor);
                break;

            // Heal and mana amplification keep fixed and percent values in separate fields.
            case eSkillEffectTypeData.healAmp_Up:
            case eSkillEffectTypeData.healAmp_Down:
                iActor.actorData.HealAmp = BattleFormula.Get_Final_healAmp_Fixed(iActor);
                break;
            case eSkillEffectTypeData.healAmp_Per_Up:
            case eSkillEffectTypeData.healAmp_Per_Down:
                iActor.actorData.HealAmp_Pre = BattleFormula.Get_Final_healAmp_Per(iActor);
                break;
            case eSkillEffectTypeData.manaAmp_Up:
            case eSkillEffectTypeData.manaAmp_Down:
                iActor.actorData.ManaAmp = BattleFormula.Get_Final_manaAmp_Fixed(iActor);
                break;
            case eSkillEffectTypeData.manaAmp_Per_Up:
            case eSkillEffectTypeData.manaAmp_Per_Down:
                iActor.actorData.ManaAmp_Pre = BattleFormula.Get_Final_manaAmp_Per(iActor);
                break;

            // Recovery values come from the ChangeWave formulas, again split into fixed and
            // percent fields.
            case eSkillEffectTypeData.hpRcv_Up:
            case eSkillEffectTypeData.hpRcv_Down:
                iActor.actorData.HPRcv = BattleFormula.Get_Final_ChangeWave_RestoreHP_Fixed(iActor);
                break;
            case eSkillEffectTypeData.hpRcv_Per_Up:
            case eSkillEffectTypeData.hpRcv_Per_Down:
                iActor.actorData.HPRcv_Pre = BattleFormula.Get_Final_ChangeWave_RestoreHP_Per(iActor);
                break;
            case eSkillEffectTypeData.mpRcv_Up:
            case eSkillEffectTypeData.mpRcv_Down:
                iActor.actorData.MPRcv = BattleFormula.Get_Final_ChangeWave_RestoreMP_Fixed(iActor);
                break;
            case eSkillEffectTypeData.mpRcv_Per_Up:
            case eSkillEffectTypeData.mpRcv_Per_Down:
                iActor.actorData.MPRcv_Pre = BattleFormula.Get_Final_ChangeWave_RestoreMP_Per(iActor);
                break;

            // Crowd-control resistance is stored as fixed CC_Rdc and percent CC_Rdc_Pre.
            case eSkillEffectTypeData.ccRes_Up:
            case eSkillEffectTypeData.ccRes_Down:
                iActor.actorData.CC_Rdc = BattleFormula.Get_Final_CCRes_Fixed(iActor);
                break;
            case eSkillEffectTypeData.ccRes_Per_Up:
            case eSkillEffectTypeData.ccRes_Per_Down:
                iActor.actorData.CC_Rdc_Pre = BattleFormula.Get_Final_CCRes_Per(iActor);
                break;

            // Each attack speed case stores its value first and then calls SetActorAtkSpd on the
            // actor.
            case eSkillEffectTypeData.atkSpd_Per_Up:
            case eSkillEffectTypeData.atkSpd_Per_Down:
                iActor.actorData.AtkSpeed_Pre = BattleFormula.Get_Final_AttackCount_Per(iActor);
                iActor.SetActorAtkSpd();
                break;
            case eSkillEffectTypeData.atkSpd_Up:
            case eSkillEffectTypeData.atkSpd_Down:
                iActor.actorData.AtkSpeed_Fixed = BattleFormula.Get_Final_AttackCount_Fixed(iActor);
                iActor.SetActorAtkSpd();
                break;
            // Element attack amplification is recomputed per element, and each element has its own
            // field.
            case eSkillEffectTypeData.waterAtk_Per_Up:
            case eSkillEffectTypeData.waterAtk_Per_Down:
                iActor.actorData.WaterElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Water, iActor);
                break;

            case eSkillEffectTypeData.earthAtk_Per_Up:
            case eSkillEffectTypeData.earthAtk_Per_Down:
                iActor.actorData.EarthElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Earth, iActor);
                break;

            case eSkillEffectTypeData.fireAtk_Per_Up:
            case eSkillEffectTypeData.fireAtk_Per_Down:
                iActor.actorData.FireElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Fire, iActor);
                break;

            case eSkillEffectTypeData.windAtk_Per_Up:
            case eSkillEffectTypeData.windAtk_Per_Down:
                iActor.actorData.WindElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Wind, iActor);
                break;

            case eSkillEffectTypeData.lightAtk_Per_Up:
            case eSkillEffectTypeData.lightAtk_Per_Down:
                iActor.actorData.LightElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Light, iActor);
                break;

            case eSkillEffectTypeData.darkAtk_Per_Up:
            case eSkillEffectTypeData.darkAtk_Per_Down:
                iActor.actorData.DarkElemAmp = BattleFormula.Get_Final_elemAtkPer(eAttributes.Dark, iActor);
                break;
            // Element resistance is recomputed per element into its own field, in the same way as
            // the attack amps above.
            case eSkillEffectTypeData.waterRes_Per_Up:
            case eSkillEffectTypeData.waterRes_Per_Down:
                iActor.actorData.WaterElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Water, iActor);
                break;

            case eSkillEffectTypeData.earthRes_Per_Up:
            case eSkillEffectTypeData.earthRes_Per_Down:
                iActor.actorData.EarthElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Earth, iActor);
                break;

            case eSkillEffectTypeData.fireRes_Per_Up:
            case eSkillEffectTypeData.fireRes_Per_Down:
                iActor.actorData.FireElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Fire, iActor);
                break;

            case eSkillEffectTypeData.windRes_Per_Up:
            case eSkillEffectTypeData.windRes_Per_Down:
                iActor.actorData.WindElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Wind, iActor);
                break;

            case eSkillEffectTypeData.lightRes_Per_Up:
            case eSkillEffectTypeData.lightRes_Per_Down:
                iActor.actorData.LightElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Light, iActor);
                break;

            case eSkillEffectTypeData.darkRes_Per_Up:
            case eSkillEffectTypeData.darkRes_Per_Down:
                iActor.actorData.DarkElemRes = BattleFormula.Get_Final_elemRes_Per(eAttributes.Dark, iActor);
                break;

            // Cooldown haste keeps percent and fixed values in separate fields.
            case eSkillEffectTypeData.cdHaste_Per_Up:
            case eSkillEffectTypeData.cdHaste_Per_Down:
                iActor.actorData.CD_Haste_Per = BattleFormula.Get_Final_CDHaste_Per(iActor);
                break;
            case eSkillEffectTypeData.cdHaste_Up:
            case eSkillEffectTypeData.cdHaste_Down:
                iActor.actorData.CD_Haste = BattleFormula.Get_Final_CDHaste_Fixed(iActor);
                break;

            // The all-element attack and resistance values are recomputed as single totals,
            // separate from the per-element fields.
            case eSkillEffectTypeData.allElemAtk_Per_Up:
            case eSkillEffectTypeData.allElemAtk_Per_Down:
                iActor.actorData.AllElemAmp = BattleFormula.Get_All_EleDmgPer(iActor);
                break;

            case eSkillEffectTypeData.allElemRes_Per_Up:
            case eSkillEffectTypeData.allElemRes_Per_Down:
                iActor.actorData.AllElemRes = BattleFormula.Get_All_EleDmgRes(iActor);
                break;
        }
    }
    #endregion
}
