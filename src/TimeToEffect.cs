/*
 * Records one scheduled or running skill effect. It holds who cast it on whom, its skill, type and
 * timing fields, and the ActorDoEffect object that carries out the work. Assigning skillEffect
 * builds that object by reflection and, for effect codes below -100, turns the effect's values
 * negative. CheckMyEffect and EndEffect pass this record to the built effect. The Sure flags and
 * GetIsNeedSetLog decide what goes into the battle log.
 */
using System;

public class TimeToEffect
{
    public int SkillSid;
    public ActorDoEffect MyEffect;
    public Actor FromActor;
    public Actor TargetActor;
    public float StartTime;
    public float LastTime;
    public float EndTime;
    public int LastValue;
    public int TriggerID = -1;
    public float NextCastSkillTime = -1;

    private SkillEffect mSkillEffect;
    public SkillEnum.eSkillType skillType;

    public bool ShowedBuffTextAndEffectDone = false;
    private bool mBeOtherSkillCancle = false;

    //用來拿來存 Log 見血/必掉血/必打中/必閃/暴擊/格檔 的判斷
	public bool SureHit = false;
	public bool SureDodge = false;
	public bool SureCrit = false;
	public bool SureBlk = false;

    public bool BeOtherSkillCancle
    {
        get
        {
            return mBeOtherSkillCancle;
        }
        set
        {
            // A cancel is accepted only for effects with a non-negative effect time. For a
            // negative time the flag is forced to false. Without a skill effect, the cancel is
            // accepted after an error is logged.
            if (value == true)
            {
                if (skillEffect != null)
                {
                    if (skillEffect.GetEffectTime() < 0)
                    {
                        mBeOtherSkillCancle = false;
                    }
                    else
                    {
                        mBeOtherSkillCancle = value;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError("skillEffect == NULL~!! 找阿Kai");
                    mBeOtherSkillCancle = value;
                }
            }
            else
            {
                mBeOtherSkillCancle = value;
            }
        }
    }

    public SkillEffect skillEffect
    {
        get
        {
            return mSkillEffect;
        }
        set
        {
            mSkillEffect = value;
            // Each assignment rebuilds MyEffect and may change the assigned SkillEffect's values
            // in place.
            CreatorNewTimeToEffect();
        }
    }

    public bool GetIsNeedSetLog()
    {
        //找不到投擲者 投擲者是 NPC 不是玩家群
        if (FromActor == null || FromActor.actorData.TeamType != eBattleTeam.T_Player)
        {
            return false;
        }

        // Only casts of these four skill types are logged. Passives and all other types return
        // false.
        if (skillType == SkillEnum.eSkillType.active
            || skillType == SkillEnum.eSkillType.loop
            || skillType == SkillEnum.eSkillType.awake
            || skillType == SkillEnum.eSkillType.awakeSub)
        {
            return true;
        }
        
        return false;
    }

    private void CreatorNewTimeToEffect()
    {
        // The class name is the effect enum's name plus "Effect". Type.GetType finds a bare name
        // like this only in the calling assembly or the core library. Activator.CreateInstance
        // then needs a public parameterless constructor on that class.
        Type tmpType = Type.GetType(mSkillEffect.effectType.GetSkillEffectByEnum().ToString() + "Effect");
        object newObject = null;
        if(tmpType != null)
        {
            newObject = Activator.CreateInstance(tmpType);
        }
        else
        {
            UnityEngine.Debug.LogError(mSkillEffect.effectType.GetSkillEffectByEnum().ToString() + "Effect.Type => 不存在 請找阿Kai");
        }
        if (newObject != null)
        {
            // A created class that does not derive from ActorDoEffect throws an exception here.
            MyEffect = (ActorDoEffect)newObject;
            if (mIsDownValue() == true)
            {
                // Only positive values are flipped, so assigning the same SkillEffect again keeps
                // them negative instead of flipping them back. The change is made on the
                // SkillEffect object itself, so every holder of that object sees it.
                if (skillEffect.effectValue > 0)
                {
                    skillEffect.effectValue *= -1;
                }
                if (skillEffect.effectValuePercent > 0)
                {
                    skillEffect.effectValuePercent *= -1;
                }
            }
        }
        else
        {
            UnityEngine.Debug.LogError(tmpType + "Class => 無法建立 請找阿Kai");
        }
    }

    bool mIsDownValue()
    {
        // Example: code -150 counts as a lowering effect, while -50 and 20 do not.
        if (mSkillEffect.effectType.effect < 0 && mSkillEffect.effectType.effect < -100)
        {
            return true;
        }
        return false;
    }

    public TimeToEffect CheckMyEffect()
    {
        if (MyEffect != null)
        {
            // Returns whatever the effect's check returns. With no effect built, it returns null.
            return MyEffect.CheckEffect(this);
        }
        return null;
    }

    public void EndEffect()
    {
        if (MyEffect != null)
        {
            MyEffect.EndEffect(this);
        }
    }
}
