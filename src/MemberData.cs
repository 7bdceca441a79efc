/*
 * Holds the battle copy of one actor's data. This covers identity, placement and job fields, three
 * nine-slot skill arrays with their visual effect data, and combat stats copied from a
 * RoleDataBase. SetUseP2Skill switches the live ActorSkills between the default and awake sets,
 * and every non-null assignment to ActorSkills recomputes AtkCount from slot 3. CopyRoleBaseData
 * takes a snapshot of another role's totals, with element values optionally taken from a
 * RoleElementData in per-ten-thousand units. GCD is read lazily from the battle settings and then
 * cached.
 */
using JsonFx.Json;

public class MemberData : RoleDataBase
{
    public RoleMain RoleMain;
    public int RoleMainID;
    public int Level;
    public int Star;
    public string Model_ID;
    public string RoleIcon_ID;
    public string RoleName;
    public int Dir;
    public int Pos;
    private bool mIsUseP2Skill;

    /// <summary>
    /// A value below zero means the global cooldown has not been loaded yet.
    /// </summary>
    private float mGCD = -1;
    public int JobType;
    public float AtkRange = 4.5f;//預設被打到的角色之攻擊距離
    public int AtkCount = 3;//怪物一次攻擊幾下
    public eP2TriggerType P2Trigger = eP2TriggerType.None;
    public int P2TriggerValue = -1;

    public bool IsUseP2Skill
    {
        get
        {
            return mIsUseP2Skill;
        }
    }

    /// <summary>
    /// Slot use in the shown code: slot 2 supplies the name shown on the close-up canvas, slot 3
    /// sets AtkCount, and slots 4 and 5 hold the passives cast when the awake skills are first
    /// used.
    /// </summary>
    private Skill[] mActorSkills = new Skill[9];
    public Skill[] ActorSkills
    {
        set
        {
            // The array is stored by reference. After SetUseP2Skill, this field points to the same
            // array as ActorDefSkills or ActorAwakeSkills. A null value skips the recount and
            // leaves AtkCount as it was.
            mActorSkills = value;
            if (mActorSkills != null)
            {
                SetAtkCount(mActorSkills);
            }
        }
        get
        {
            return mActorSkills;
        }
    }

    private Skill[] mActorDefSkills = new Skill[9];
    public Skill[] ActorDefSkills
    {
        get
        {
            return mActorDefSkills;
        }
        set
        {
            mActorDefSkills = value;
        }
    }

    private Skill[] mActorAwakeSkills = new Skill[9];
    public Skill[] ActorAwakeSkills
    {
        get
        {
            return mActorAwakeSkills;
        }
        set
        {
            mActorAwakeSkills = value;
        }
    }

    public SkillVFXData[] SkillVfxs = new SkillVFXData[9];
    public SkillVFXData[] AwakeSkillVfxs = new SkillVFXData[9];

    public float GCD
    {
        get
        {
            // The setting is in milliseconds, so 1500 becomes 1.5 seconds. A negative setting
            // leaves the sentinel in place, so the value is fetched again on every read.
            if (mGCD < 0)
            {
                mGCD = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.GCD) / 1000f;
            }
            return mGCD;
        }
    }

    public eJobData GetJobEnum()
    {
        // The last decimal digit picks the job. For example, 23 gives 3, while 17 gives 7, which
        // is outside 0–5, so NoJob. A negative JobType gives a negative remainder and also returns
        // NoJob.
        int jobNum = JobType % 10;
        if (jobNum >= 0 && jobNum <= 5)
        {
            return (eJobData)jobNum;
        }
        else
        {
            return eJobData.NoJob;
        }
    }

    public EnemyType EliteData;

    /// <summary>
    /// Set on the first call with iState true, whether or not an actor was passed, so the awake
    /// passives are cast at most once per MemberData.
    /// </summary>
    bool IsSetP2PaasiveSkill;

    public void SetUseP2Skill(bool iState, Actor iActor = null)
    {
        mIsUseP2Skill = iState;
        if (mIsUseP2Skill)
        {

            // Without an awake set, the default set stays in use even in P2 mode.
            if (ActorAwakeSkills != null)
            {
                ActorSkills = ActorAwakeSkills;
                if (IsSetP2PaasiveSkill == false && iActor != null)
                {
                    // Slots 4 and 5 are the two passive skills, and each one present is cast
                    // through the battle centre.
                    if (ActorSkills[4] != null)
                    {
                        Singleton<BattleCenter>.Ins.SimpleSkillCast(iActor, SkillEnum.eSkillType.passive1);
                    }
                    if (ActorSkills[5] != null)
                    {
                        Singleton<BattleCenter>.Ins.SimpleSkillCast(iActor, SkillEnum.eSkillType.passive2);
                    }
                }
            }
            else
            {
                ActorSkills = ActorDefSkills;
            }
            IsSetP2PaasiveSkill = true;
        }
        else
        {
            ActorSkills = ActorDefSkills;
        }
    }

    private void SetAtkCount(Skill[] iSkills)
    {
        // -1 means there is no skill in slot 3. Otherwise that slot's cooldown value is used as
        // the attack count.
        AtkCount = -1;
        if (iSkills != null && 3 < iSkills.Length && iSkills[3] != null)
        {
            AtkCount = iSkills[3].SkillData.cooldown;
        }
    }

    //複製資料，用來解放role的BaseData，讓role的data可以被戰鬥隨時做修改
    public void CopyRoleBaseData(RoleDataBase _roleData, RoleElementData _roleEle = null)
    {
        // With null input nothing is copied, and the current stats stay as they were.
        if (_roleData == null)
        {
            UnityEngine.Debug.LogError("人物資料為空 請找Leo~!!");
            return;
        }
        TotalHP = _roleData.TotalHP;

        TotalPhysicalAtk = _roleData.TotalPhysicalAtk;
        TotalMagicAtk = _roleData.TotalMagicAtk;
        TotalPhyDef = _roleData.TotalPhyDef;
        TotalMagDef = _roleData.TotalMagDef;
        TotalDmgAmp = _roleData.TotalDmgAmp;
        TotalDmgRdc = _roleData.TotalDmgRdc;
        TotalPhyDmgRdc = _roleData.TotalPhyDmgRdc;
        TotalMagDmgRdc = _roleData.TotalMagDmgRdc;
        // Element stats come either unchanged from the role data or from element data converted by
        // CopyEleToMemeberData.
        if(_roleEle == null)
        {
            TotalWaterElemRes = _roleData.TotalWaterElemRes;
            TotalEarthElemRes = _roleData.TotalEarthElemRes;
            TotalWindElemRes = _roleData.TotalWindElemRes;
            TotalFireElemRes = _roleData.TotalFireElemRes;
            TotalLightElemRes = _roleData.TotalLightElemRes;
            TotalDarkElemRes = _roleData.TotalDarkElemRes;
            TotalWaterElemAtk = _roleData.TotalWaterElemAtk;
            TotalEarthElemAtk = _roleData.TotalEarthElemAtk;
            TotalWindElemAtk = _roleData.TotalWindElemAtk;
            TotalFireElemAtk = _roleData.TotalFireElemAtk;
            TotalLightElemAtk = _roleData.TotalLightElemAtk;
            TotalDarkElemAtk = _roleData.TotalDarkElemAtk;
        }
        else
        {
            CopyEleToMemeberData(_roleEle);
        }
        TotalHit = _roleData.TotalHit;
        TotalDDg = _roleData.TotalDDg;
        TotalCrit = _roleData.TotalCrit;
        TotalCritAmp = _roleData.TotalCritAmp;
        TotalPhyDefPen = _roleData.TotalPhyDefPen;
        TotalMagDefPen = _roleData.TotalMagDefPen;
        TotalBlk = _roleData.TotalBlk;
        TotalBlkRdc = _roleData.TotalBlkRdc;
        TotalHealAmp = _roleData.TotalHealAmp;
        TotalManaAmp = _roleData.TotalManaAmp;
        TotalAtkSpeed = _roleData.TotalAtkSpeed;
        TotalHPRcv = _roleData.TotalHPRcv;
        TotalMPRcv = _roleData.TotalMPRcv;
        TotalCCRdc = _roleData.TotalCCRdc;
        TotalCDHaste = _roleData.TotalCDHaste;
        TotalBaseDmg = _roleData.TotalBaseDmg;
        TotalccTimeRes = _roleData.TotalccTimeRes;
        TotalStarPlus = _roleData.TotalStarPlus;

    }
    public void CopyEleToMemeberData(RoleElementData _roleEle)
    {
        if(_roleEle == null)
        {
            return;
        }
        // Table values are per ten thousand, so 2500 becomes 0.25.
        TotalWaterElemRes = _roleEle.waterDef_per / 10000f;
        TotalEarthElemRes = _roleEle.earthDef_per / 10000f;
        TotalWindElemRes = _roleEle.windDef_per / 10000f;
        TotalFireElemRes = _roleEle.fireDef_per / 10000f;
        TotalLightElemRes = _roleEle.lightDef_per / 10000f;
        TotalDarkElemRes = _roleEle.darkDef_per / 10000f;
        TotalWaterElemAtk = _roleEle.waterAtk_per / 10000f;
        TotalEarthElemAtk = _roleEle.earthAtk_per / 10000f;
        TotalWindElemAtk = _roleEle.windAtk_per / 10000f;
        TotalFireElemAtk = _roleEle.fireAtk_per / 10000f;
        TotalLightElemAtk = _roleEle.lightAtk_per / 10000f;
        TotalDarkElemAtk = _roleEle.darkAtk_per / 10000f;
    }
}
