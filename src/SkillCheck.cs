/*
 * Runs one skill's visual object in battle. It holds copied skill effects, works out which actors
 * each effect may touch, and applies the effects when animation events fire or when a projectile
 * reaches its target. Init and one of the Init-style entry points set up targets and the
 * DMG_Collider check child. Update drives a lifetime timer that fires a completion callback once,
 * and it moves the projectile when a fly-destroy time is set. Animation events call the private
 * point methods by name, and each event uses the next effect slot through the shared
 * m_effectIndex, so event order in the clip must match effect array order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Init must run before the other Init methods, since they read m_holder and m_SkillEffectsData,
/// which Init fills.
/// </summary>
public class SkillCheck : MonoBehaviour
{
    /// <summary>
    /// Selection modes come from the hundreds digit of an effect's effectTargetType; for example
    /// 205 gives 2, LessHp.
    /// </summary>
    public enum eSelectTargetType
    {
        Null = -1,
        Normal = 0,
        Random = 1,
        LessHp = 2,
    }
    private Actor m_holder = null;
    /// <summary>
    /// Only zero matters here: Update returns early at 0, and other values do not scale time.
    /// </summary>
    public float ScriptRunSpeed = 1f;
    /// <summary>
    /// Passing false removes the per-effect target cap in SkillEffectCheckPoint's ShareDmg count
    /// and hit loop; CheckIsHasHitEffect sets it false on the object it spawns.
    /// </summary>
    public void SetIsNeedCheckRange(bool iStatue)
    {
        mIsNeesCheckRange = iStatue;
    }

    private SkillEffect[] m_SkillEffectsData = null;
    private SkillCheckChildObj m_CheckObj = null;
    /// <summary>
    /// Holds the original effectValuePercent and effectValue of ShareDmg effects, keyed by effect
    /// index, so the divided values can be restored after each check point.
    /// </summary>
    private Dictionary<int, List<int>> m_ShareDmgCache = new Dictionary<int, List<int>>();
    /// <summary>
    /// Index of the effect that the next animation event or projectile hit will use; all the point
    /// methods share it, and it wraps to 0 when it reaches the array length.
    /// </summary>
    private int m_effectIndex = 0;
    /// <summary>
    /// Update invokes this once, when the lifetime timer reaches m_keepTime.
    /// </summary>
    private Action m_CompleteSkillEvent = null;
    private float m_keepTime = 0;
    private float m_totleTime = 0;
    private bool m_InitDone = false;
    private bool Completed = false;
    /// <summary>
    /// Candidate actors per effect index, filled by InitEffectTarget; an actor found in range is
    /// affected only if it is in this list.
    /// </summary>
    private Dictionary<int, List<Actor>> effectTartget = new Dictionary<int, List<Actor>>();
    /// <summary>
    /// Selection mode per effect, appended in the same order as the keys of effectTartget.
    /// </summary>
    private List<eSelectTargetType> effectTargetType = new List<eSelectTargetType>();
    private Actor FlyingVfxTarget = null;
    private float m_flyingSpeed = 20f;
    private string m_AfterHitEffect = string.Empty;
    private SkillEnum.eSkillType m_SkillType = SkillEnum.eSkillType.STEP1;
    private string m_hurtVfxName = "Debuff_Hurt";
    private SkillVFXData mVfxData = null;
    /// <summary>
    /// Limits the MP gain for a successful attack to once per instance, however many targets or
    /// damage effects land.
    /// </summary>
    private bool AddedMp = false;
    private bool mSureHit = false;
    private bool mSureDodge = false;
    private bool mSureCrit = false;
    private bool mSureBlk = false;
    private bool mIsNeesCheckRange = true;
    /// <summary>
    /// Last hit roll per actor. Damage effects reroll it and other effects reuse it, so a target
    /// that dodged the last damage roll also skips the non-damage effects that follow.
    /// </summary>
    private Dictionary<Actor, bool> mLastHitRecord = new Dictionary<Actor, bool>();
    private SkillEnum.eDecideTarget mDecideTarget = SkillEnum.eDecideTarget.flying;
    /// <summary>
    /// Actors a through-projectile has already rolled against, with the result; each actor is
    /// handled once per projectile.
    /// </summary>
    private Dictionary<Actor, bool> mIsDoThrough = new Dictionary<Actor, bool>();
    /// <summary>
    /// Set once a homing projectile has resolved its hit or miss, so DoFlyObj does not run
    /// DoFlyingEffects again.
    /// </summary>
    private bool mIsDoFly = false;
    private bool mIsSetForward = false;
    private float mFlyTimer = 0f;
    /// <summary>
    /// Seconds a projectile may live. It stays 0 unless a flying init sets it, and at 0 Update does
    /// no projectile work.
    /// </summary>
    private float mDestroyFlyTime = 0f;
    /// <summary>
    /// True when InitTargetVfx was given a single target; targets then come straight from
    /// effectTartget and no DMG_Collider is needed.
    /// </summary>
    private bool mIsOneActor = false;
    /// <summary>
    /// 主技能始化抵入點
    /// </summary>
    /// <param name="iHolder"></param>
    /// <param name="iSkillType"></param>
    /// <param name="iSkillEffects"></param>
    /// <param name="iVfxData"></param>
    /// <param name="iSureHit"></param>
    /// <param name="iSureDodge"></param>
    /// <param name="iSureCrit"></param>
    /// <param name="iSureBlk"></param>
    /// <param name="iCallBack"></param>
    public void Init(Actor iHolder, SkillEnum.eSkillType iSkillType, SkillEffect[] iSkillEffects, SkillVFXData iVfxData, bool iSureHit = false, bool iSureDodge = false, bool iSureCrit = false, bool iSureBlk = false, Action iCallBack = null)
    {
        m_holder = iHolder;
        // iSkillEffects must not be null. Each entry goes through CopyEffect, and the ShareDmg
        // pass later writes divided values into these stored entries.
        m_SkillEffectsData = new SkillEffect[iSkillEffects.Length];
        for (int i = 0; i < m_SkillEffectsData.Length; i++)
        {
            m_SkillEffectsData[i] = iSkillEffects[i].CopyEffect();
        }

        mIsOneActor = false;
        mVfxData = iVfxData;
        m_CompleteSkillEvent = iCallBack;
        mSureHit = iSureHit;
        mSureDodge = iSureDodge;
        mSureCrit = iSureCrit;
        mSureBlk = iSureBlk;

        // Makes sure a BattlePlaySound component exists; repeated Init calls do not add a second
        // one.
        if (this.gameObject.GetComponent<BattlePlaySound>() == null)
        {
            this.gameObject.AddComponent<BattlePlaySound>();
        }

        if (mVfxData != null)
        {
            // '-1' and '-2' select the two built-in hurt effects, normal and critical, and any
            // other string is used as the asset name. Without VFX data the default Debuff_Hurt
            // stays.
            if (mVfxData.vfxSkillHurt == "-1")
            {
                m_hurtVfxName = "Debuff_Hurt";
            }
            else if (mVfxData.vfxSkillHurt == "-2")
            {
                m_hurtVfxName = "Debuff_Hurt_Critical";
            }
            else
            {
                m_hurtVfxName = mVfxData.vfxSkillHurt;
            }
        }

        m_SkillType = iSkillType;
    }

    /// <summary>
    /// 子系統偵查器（預防有些 _action_4 會把元件放別處，所以多一道手耑)
    /// </summary>
    /// <param name="iTargetObj"></param>
    /// <returns></returns>
    private Transform Find_DMG_Collider(GameObject iTargetObj = null)
    {
        Transform tmpReturn = null;
        // Transform.Find looks for a child named DMG_Collider. The result may be null, and callers
        // check for that.
        if (iTargetObj == null)
        {
            tmpReturn = this.gameObject.transform.Find("DMG_Collider");
        }
        else
        {
            tmpReturn = iTargetObj.transform.Find("DMG_Collider");
        }

        if (tmpReturn == null)
        {
            Debug.LogError(this.gameObject + " : => DMG_Collider == NULL~!!");
        }
        return tmpReturn;
    }

    /// <summary>
    /// 自己施放的初始化
    /// </summary>
    /// <param name="iKeepTime"></param>
    public void InitMySelfVfx(float iKeepTime)
    {
        // Order matters here. Targets are built first, then the check child, then the event count
        // check. Only after that does the lifetime timer start, through m_InitDone.
        InitEffectTarget();
        AddSkillCheckChild();
        CheckEventCount();
        m_keepTime = iKeepTime;
        m_InitDone = true;
    }

    /// <summary>
    /// 系統特效用的初始化方法
    /// </summary>
    /// <param name="iKeepTime"></param>
    public void InitMySelfVfxForOther(float iKeepTime)
    {
        // Sets only the timer and builds no targets or check child, so with no check child
        // SkillEffectCheckPoint logs a warning and returns.
        m_keepTime = iKeepTime;
        m_InitDone = true;
    }

    /// <summary>
    /// 對目標施放的初始化方法
    /// </summary>
    /// <param name="iTarget"></param>
    /// <param name="iIsNeedCheck"></param>
    /// <param name="iHisEffect"></param>
    public void InitTargetVfx(Actor iTarget = null, bool iIsNeedCheck = true, string iHisEffect = "-1")
    {
        // The default '-1' means no after-hit object is spawned.
        m_AfterHitEffect = iHisEffect;
        InitEffectTarget(iTarget);
        // Without a single target, actors are found through the DMG_Collider check child. With
        // one, that actor is the only candidate for every effect and no collider is needed.
        if (iTarget == null)
        {
            AddSkillCheckChild();
            mIsOneActor = false;
        }
        else
        {
            mIsOneActor = true;
        }

        // CommandUseCallTarget passes false here and runs the count check itself five frames
        // later.
        if (iIsNeedCheck)
        {
            CheckEventCount();
        }
    }

    /// <summary>
    /// 初始化副技能受到攻擊的反彈攻撃初始化
    /// </summary>
    public void InitTargetVfxForHitEffect()
    {
        // Used on an object spawned by CheckIsHasHitEffect. Clearing the after-hit name stops it
        // from spawning yet another object, and iIsAll makes every actor of each effect's target
        // team a candidate.
        m_AfterHitEffect = "-1";
        InitEffectTarget(null, true);
        AddSkillCheckChild();
        CheckEventCount();
    }

    /// <summary>
    /// 子系統集體初始化
    /// </summary>
    /// <param name="iIsFlying"></param>
    /// <param name="iActor"></param>
    private void AddSkillCheckChild(bool iIsFlying = false, Actor iActor = null)
    {
        // If DMG_Collider is missing nothing is set up, and m_CheckObj stays null.
        Transform tmpBoin = Find_DMG_Collider();

        if (tmpBoin != null)
        {
            // The child component is created once and reused; later calls only initialize it
            // again.
            if (m_CheckObj == null)
            {
                m_CheckObj = tmpBoin.gameObject.GetorAddComponent<SkillCheckChildObj>();
            }

            // Flying mode relies on the caller having set mDecideTarget already. Homing passes the
            // target and DoFlyingEffects; through passes no target and DoFlyingThroughEffects.
            if (iIsFlying)
            {
                if (mDecideTarget == SkillEnum.eDecideTarget.flying)
                {
                    m_CheckObj.InitFlying(iActor, DoFlyingEffects, mDecideTarget);
                }
                else if (mDecideTarget == SkillEnum.eDecideTarget.through)
                {
                    m_CheckObj.InitFlying(null, DoFlyingThroughEffects, mDecideTarget);
                }
                else
                {
                    Debug.LogError("擅未理道的飛行道具類型~!! ");
                }
            }
            else
            {
                m_CheckObj.Init();
            }
        }
    }

    #region 初始化飛行道具
    /// <summary>
    /// 單體
    /// </summary>
    /// <param name="iTarget"></param>
    /// <param name="iFlyingSpeed"></param>
    /// <param name="iFlyingHit"></param>
    public void InitFlyingVfx(Actor iTarget, int iFlyingSpeed, string iFlyingHit = "-1")
    {
        // The setting is divided by 1000 and used as seconds; for example 3000 gives a 3 second
        // lifetime.
        mDestroyFlyTime = BattleCenter.Ins.GetBattleSettingValue(eBattleSettingsData.FlyTimeToDestroy) / 1000f;
        // mDecideTarget must be set before AddSkillCheckChild, which chooses the callback from it.
        mDecideTarget = SkillEnum.eDecideTarget.flying;
        mIsDoFly = false;
        InitEffectTarget(iTarget);
        AddSkillCheckChild(true, iTarget);
        FlyingVfxTarget = iTarget;
        m_flyingSpeed = iFlyingSpeed;
        m_AfterHitEffect = iFlyingHit;
    }

    /// <summary>
    /// 貫穿特效
    /// </summary>
    /// <param name="iTarget"></param>
    /// <param name="iFlyingSpeed"></param>
    /// <param name="iFlyingHit"></param>
    public void InitFlyingVfxThrough(Actor iTarget, int iFlyingSpeed, string iFlyingHit = "-1")
    {
        mDestroyFlyTime = BattleCenter.Ins.GetBattleSettingValue(eBattleSettingsData.FlyTimeToDestroy) / 1000f;
        mDecideTarget = SkillEnum.eDecideTarget.through;
        // Each projectile gets a fresh dictionary, so rolls from an earlier flight do not block
        // actors on this one.
        mIsDoThrough = new Dictionary<Actor, bool>();
        InitEffectTarget(iTarget);
        AddSkillCheckChild(true, iTarget);
        FlyingVfxTarget = iTarget;
        m_flyingSpeed = iFlyingSpeed;
        m_AfterHitEffect = iFlyingHit;
    }

    #endregion   
    /// <summary>
    /// 每幀偵查狀態
    /// </summary>
    private void Update()
    {
        // At zero the whole object pauses, including the timers and projectile motion.
        if (ScriptRunSpeed == 0f)
        {
            return;
        }
        // The timer only advances after an init sets m_InitDone. While m_keepTime is still 0, the
        // check below passes on the first frame anyway.
        if (m_InitDone)
        {
            m_totleTime += Time.deltaTime;
        }
        // Completed makes the callback fire only once.
        if (m_totleTime >= m_keepTime && !Completed)
        {
            Completed = true;

            if (m_CompleteSkillEvent != null)
            {
                m_CompleteSkillEvent();
            }
        }

        // Only the flying inits set mDestroyFlyTime above 0, so other skills skip projectile work.
        if (mDestroyFlyTime > 0f)
        {
            if (mDecideTarget == SkillEnum.eDecideTarget.flying || mDecideTarget == SkillEnum.eDecideTarget.through)
            {
                DoFlyObj();
            }
        }
    }
    private void DoFlyObj()
    {
        // Object.Destroy takes effect at the end of the frame, so the movement below still runs on
        // the frame the timeout is reached.
        mFlyTimer += Time.deltaTime;
        if (mFlyTimer > mDestroyFlyTime && this != null)
        {
            GameObject.Destroy(this.gameObject);
        }

        if (mDecideTarget == SkillEnum.eDecideTarget.flying)
        {
            // Homing turns to face the target's Target_Root each frame and moves m_flyingSpeed
            // units per second; at speed 20 and 0.05 s per frame it moves 1 unit.
            if (FlyingVfxTarget)
            {
                transform.forward = FlyingVfxTarget.myRoots.Target_Root.position - transform.position;
                transform.position += transform.forward * Time.deltaTime * m_flyingSpeed;
                float tmpFlyDiss = Vector3.Distance(FlyingVfxTarget.myRoots.Target_Root.position, transform.position);
                // The projectile counts as arrived within half the target's collider radius.
                // mIsDoFly keeps DoFlyingEffects from running a second time if it already ran, for
                // example through the callback given to the check child.
                if (tmpFlyDiss < FlyingVfxTarget.GetActorColliderRadius() / 2f)
                {
                    if (!mIsDoFly)
                    {
                        DoFlyingEffects();
                    }
                    GameObject.Destroy(this.gameObject);
                }
            }
        }
        else if (mDecideTarget == SkillEnum.eDecideTarget.through)
        {
            // In through mode the direction is fixed once, from the holder (or this object when
            // there is no holder) toward the target's Main_Root, and flattened to the ground plane
            // by zeroing y.
            if (!mIsSetForward)
            {
                if (FlyingVfxTarget != null)
                {
                    Vector3 tmpNowForward = Vector3.zero;
                    if (m_holder != null)
                    {
                        tmpNowForward = FlyingVfxTarget.myRoots.Main_Root.position - m_holder.transform.position;
                    }
                    else
                    {
                        tmpNowForward = FlyingVfxTarget.myRoots.Main_Root.position - this.transform.position;
                    }
                    this.transform.forward = new Vector3(tmpNowForward.x, 0f, tmpNowForward.z);
                    mIsSetForward = true;
                }
            }
            else
            {
                // After that it flies straight and checks the actors in the collider every frame.
                transform.position += transform.forward * Time.deltaTime * m_flyingSpeed;
                DoFlyingThroughEffects();
            }

        }
    }

    /// <summary>
    /// initialize 前 ， 先確定有沒有人檢查Event的數量有沒有與SkillEffectCheckPoint一致
    /// </summary>
    private void CheckEventCount()
    {        
        // Counts the animation events in the first clip that use an effect slot and compares that
        // count with the effect array length.
        Animator tmpAni = this.GetComponent<Animator>();
        if (tmpAni == null)
        {            
            Debug.LogError(this.gameObject + " 為什麼沒有 ANIMATOR 請找阿德~!!");
            return;
        }
        if (tmpAni.runtimeAnimatorController == null)
        {
            Debug.LogError(this.gameObject + " 為什麼沒有 runtimeAnimatorController 請找阿德~!!");
            return;
        }
        AnimationEvent[] tmpEvents = tmpAni.runtimeAnimatorController.animationClips[0].events;
        int tmpCount = 0;
        for (int i = 0; i < tmpEvents.Length; i++)
        {
            if (tmpEvents[i].functionName == "SkillEffectCheckPoint"
                || tmpEvents[i].functionName == "NoEffectPoint"
                || tmpEvents[i].functionName == "CallTargetVfx"
                || tmpEvents[i].functionName == "CallTargetForEffect"
                || tmpEvents[i].functionName == "CallTargetVfxOnGo"
                || tmpEvents[i].functionName == "CallTargetVfxOnGoForEffect"
                )
            {
                tmpCount++;
            }
        }
        // A mismatch is only reported when the holder's skill data for this skill type has
        // keepTime 0.
        if (tmpCount != m_SkillEffectsData.Length)
        {
            if (m_holder != null && m_holder.GetActorTargetSkillData(m_SkillType) != null && m_holder.GetActorTargetSkillData(m_SkillType).keepTime == 0)
            {
                Debug.LogError("技能 : " + this.gameObject.name + "  Event數量與實際效果不符，請檢查是否有誤 !"
               + "\nCheckPoint : " + tmpCount + "\nm_SkillEffectsData : " + m_SkillEffectsData.Length);
            }
        }
    }
    /// <summary>
    /// 初始化效果目標
    /// </summary>
    /// <param name="iTarget"></param>
    /// <param name="iIsAll"></param>
    private void InitEffectTarget(Actor iTarget = null, bool iIsAll = false)
    {
        // Each call appends to the effectTartget lists and to effectTargetType, so entries build
        // up across repeated calls instead of being replaced.
        Actor[] tmpTargets;
        for (int i = 0; i < m_SkillEffectsData.Length; i++)
        {
            if (!iIsAll)
            {
                // effectTargetType packs two values: the hundreds digit is the eSelectTargetType
                // and the last two digits are a target count. For example 203 gives mode 2
                // (LessHp) and up to 3 targets.
                int tmpTarType = Mathf.FloorToInt(m_SkillEffectsData[i].effectTargetType / 100.0f);
                int moreThanTarget = m_SkillEffectsData[i].effectTargetType % 100;

                // An explicit target takes priority. A count of 0 uses the holder's SkillTarget.
                // Any other count takes every actor of the effect's target team, and the point
                // methods apply the cap later.
                if (iTarget != null)
                {
                    tmpTargets = new Actor[1] { iTarget };
                }
                else if (moreThanTarget == 0)
                {
                    tmpTargets = m_holder.SkillTarget;
                }
                else
                {
                    tmpTargets = SkillTargetSelectManager.Ins.SelectTargets(m_holder, m_SkillEffectsData[i].GetTargetTeam(), SkillEnum.eTargetType.All, 0);
                }

                if (!effectTartget.ContainsKey(i))
                {
                    effectTartget.Add(i, new List<Actor>());
                }

                if (tmpTargets != null)
                {
                    effectTartget[i].AddRange(tmpTargets);
                }

                effectTargetType.Add((eSelectTargetType)tmpTarType);
            }
            else
            {
                // In all mode, used by after-hit spawns, every actor of the effect's team is a
                // candidate and selection is Normal.
                tmpTargets = SkillTargetSelectManager.Ins.SelectTargets(m_holder, m_SkillEffectsData[i].GetTargetTeam(), SkillEnum.eTargetType.All, 0);

                if (!effectTartget.ContainsKey(i))
                {
                    effectTartget.Add(i, new List<Actor>());
                }

                if (tmpTargets != null)
                {
                    effectTartget[i].AddRange(tmpTargets);
                }

                effectTargetType.Add(eSelectTargetType.Normal);
            }
        }
    }

    /// <summary>
    /// 檢查是否第 N 個效果有存在於這隻Actor
    /// </summary>
    /// <param name="iHit"></param>
    /// <returns></returns>
    private bool ContainsTarget(Actor iHit)
    {
        bool tmpHasTarget = false;
        // Returns false when the index is past the target map; a missing key is logged as an error
        // instead.
        if (m_effectIndex > effectTartget.Count)
        {
            Debug.Log("m_effectIndex : " + m_effectIndex + "   Count : " + effectTartget.Count);
            return false;
        }

        if (!effectTartget.ContainsKey(m_effectIndex))
        {
            Debug.LogError("該效果 沒有作用目標請檢察 ~!!");
            return false;
        }

        // Searches this effect's candidate list one entry at a time.
        for (int i = 0; i < effectTartget[m_effectIndex].Count; i++)
        {
            if (effectTartget[m_effectIndex][i] == iHit)
            {
                tmpHasTarget = true;
                break;
            }
        }
        return tmpHasTarget;
    }
    #region 飛行道具有關的方法



    /// <summary>
    /// 飛行道特效方法
    /// </summary>
    private void DoFlyingEffects()
    {
        // A homing projectile makes one hit roll, and it covers the whole effect array.
        bool hit = GetBase_HitAndDDdg(m_holder, FlyingVfxTarget);
        if (!hit)
        {
            // On a miss, the Miss number is shown if the battle UI is loaded and miss effects are
            // checked. The projectile is then destroyed without applying any effect.
            mIsDoFly = true;
            if (BattleCenter.Ins.IsLoadBattleUI)
            {
                BattleCenter.Ins.SendMsgToUI(eBattleShowEventType.Number, FlyingVfxTarget, BattleNumberType.Miss, string.Empty);
            }
            ActorController.Ins.CheckHasMissEffect(m_holder, FlyingVfxTarget);

            if (this.gameObject != null)
            {
                GameObject.Destroy(this.gameObject);
            }
            return;
        }

        // If an after-hit object was spawned, it carries the effects. Otherwise every effect is
        // applied in turn, with m_effectIndex advancing and wrapping, so a run that starts at 0
        // ends back at 0.
        if (!CheckIsHasHitEffect(FlyingVfxTarget))
        {
            for (int i = 0; i < m_SkillEffectsData.Length; i++)
            {
                DoEffectForTarget(FlyingVfxTarget);
                m_effectIndex++;
                if (m_effectIndex >= m_SkillEffectsData.Length)
                {
                    m_effectIndex = 0;
                }
            }
        }

        mIsDoFly = true;
        if (this.gameObject != null)
        {
            GameObject.Destroy(this.gameObject);
        }
    }

    private void DoFlyingThroughEffects()
    {
        if (m_CheckObj == null)
        {
            Debug.LogWarning(this.gameObject + "的 m_CheckObj == NULL~!! 請檢查~!!");
            return;
        }

        // Actors are read from the collider each frame. The holder, its own team and any actor
        // already rolled are skipped.
        Actor[] tmpActors = m_CheckObj.GetInRangeActors(m_holder);
        for (int i = 0; i < tmpActors.Length; i++)
        {
            if (mIsDoThrough.ContainsKey(tmpActors[i]) || tmpActors[i] == m_holder)
            {
                continue;
            }
            if (tmpActors[i].actorData.TeamType == m_holder.actorData.TeamType)
            {
                continue;
            }
            bool hit = GetBase_HitAndDDdg(m_holder, tmpActors[i]);
            // The roll is recorded before acting, so no actor is rolled twice, even after a miss.
            mIsDoThrough.Add(tmpActors[i], hit);

            if (!hit)
            {
                if (BattleCenter.Ins.IsLoadBattleUI)
                {
                    BattleCenter.Ins.SendMsgToUI(eBattleShowEventType.Number, tmpActors[i], BattleNumberType.Miss, string.Empty);
                }
                ActorController.Ins.CheckHasMissEffect(m_holder, tmpActors[i]);
                // A miss returns at once. Actors later in this frame's list are not recorded yet,
                // so they are checked on a following frame.
                return;
            }
            if (!CheckIsHasHitEffect(tmpActors[i]))
            {
                // As in the homing case, a hit applies every effect in order, cycling
                // m_effectIndex.
                for (int j = 0; j < m_SkillEffectsData.Length; j++)
                {
                    DoEffectForTarget(tmpActors[i]);
                    m_effectIndex++;
                    if (m_effectIndex >= m_SkillEffectsData.Length)
                    {
                        m_effectIndex = 0;
                    }
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// 介接 Animation的地方
    /// </summary>
    private void NoEffectPoint()
    {
        // Skips an effect slot: it wraps first, then advances, so an event with no effect still
        // keeps the later events lined up.
        if (m_effectIndex >= m_SkillEffectsData.Length)
        {
            m_effectIndex = 0;
        }
        m_effectIndex++;
    }
    /// <summary>
    /// 作用點
    /// </summary>
    private void SkillEffectCheckPoint()
    {
        // Runs from an animation event of this name. The index wraps so that extra events cycle
        // back to the first effect.
        if (m_effectIndex >= m_SkillEffectsData.Length)
        {
            m_effectIndex = 0;
        }
        // Single-actor mode needs no check child. Otherwise a missing child stops the point
        // without advancing the index.
        if (m_CheckObj == null && !mIsOneActor)
        {
            Debug.LogWarning(this.gameObject + "的 m_CheckObj == NULL~!! 請檢查~!!");
            return;
        }

        // Null entries and null types are logged unless the skill type is step2, and they also
        // return without advancing m_effectIndex.
        if (m_SkillEffectsData[m_effectIndex] == null)
        {
            if (m_SkillType != SkillEnum.eSkillType.step2)
            {
                Debug.LogError(m_holder.name + " 的 " + m_SkillType + " 的 第 " + m_effectIndex + " 技能效果為空~!! 請檢察");
            }
            return;
        }
        if (m_SkillEffectsData[m_effectIndex].effectType == null)
        {
            if (m_SkillType != SkillEnum.eSkillType.step2)
            {
                Debug.LogError(m_holder.name + " 的 " + m_SkillType + " 的 第 " + m_effectIndex + " 技能 Type 為空~!! 請檢察");
            }
            return;
        }
        int tmpCount = 0;
        Actor[] tmpTargets = GetRealDoEffectTarget();

        // ShareDmg counts the candidate targets in range, capped like the hit loop, and divides
        // the effect's base values by that count for this point. For example, value 300 and
        // percent 50 over 3 targets become 100 and 16.
        if (m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.ShareDmg)
        {
            float tmpTargetCount = 0;
            for (int i = 0; i < tmpTargets.Length; i++)
            {
                if (ContainsTarget(tmpTargets[i]))
                {
                    tmpTargetCount++;
                    if (mIsNeesCheckRange && m_SkillEffectsData[m_effectIndex].effectTargetType != 0 && tmpTargetCount >= m_SkillEffectsData[m_effectIndex].effectTargetType % 100)
                    {
                        break;
                    }
                }
            }
            if (tmpTargetCount != 0f)
            {
                // The originals are cached on first use, so repeated points divide from the base
                // values and not from values already divided.
                if (!m_ShareDmgCache.ContainsKey(m_effectIndex))
                {
                    m_ShareDmgCache.Add(m_effectIndex, new List<int>() { m_SkillEffectsData[m_effectIndex].effectValuePercent, m_SkillEffectsData[m_effectIndex].effectValue });
                }
                m_SkillEffectsData[m_effectIndex].effectValuePercent = Mathf.FloorToInt(m_ShareDmgCache[m_effectIndex][0] / tmpTargetCount);
                m_SkillEffectsData[m_effectIndex].effectValue = Mathf.FloorToInt(m_ShareDmgCache[m_effectIndex][1] / tmpTargetCount);
            }
        }


        // Candidates are tried in the order GetRealDoEffectTarget produced until the cap is
        // reached. Null and non-candidate actors are skipped and do not count.
        for (int i = 0; i < tmpTargets.Length; i++)
        {
            if (tmpTargets[i] == null)
            {
                continue;
            }
            if (ContainsTarget(tmpTargets[i]))
            {
                tmpCount++;
                //傷害才要判斷是否反擊
                if (m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Dmg
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.ShareDmg
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Dmg_Op
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.ComboDmg

                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_S
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_S
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_M
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_M
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_L
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_L
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.BURN_EL
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.SHOCK_EL
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Blooding

                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_S
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_S
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_M
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_M
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_L
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_L
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Poison_EL
                    || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.poisonhurt_EL
                    )
                {
                    // Damage-type effects roll hit or dodge every time and overwrite the record. A
                    // miss shows Miss and skips the target, but the target still counts toward the
                    // cap.
                    if (!mLastHitRecord.ContainsKey(tmpTargets[i]))
                    {
                        mLastHitRecord.Add(tmpTargets[i], GetBase_HitAndDDdg(m_holder, tmpTargets[i]));
                    }
                    else
                    {
                        mLastHitRecord[tmpTargets[i]] = GetBase_HitAndDDdg(m_holder, tmpTargets[i]);
                    }

                    if (!mLastHitRecord[tmpTargets[i]])
                    {
                        if (BattleCenter.Ins.IsLoadBattleUI)
                        {
                            BattleCenter.Ins.SendMsgToUI(eBattleShowEventType.Number, tmpTargets[i], BattleNumberType.Miss, string.Empty);
                        }
                        ActorController.Ins.CheckHasMissEffect(m_holder, tmpTargets[i]);
                        continue;
                    }
                }
                else
                {
                    // Other effects keep an existing record, so a target whose last damage roll
                    // missed is skipped here too. A target seen for the first time is recorded as
                    // a hit.
                    if (!mLastHitRecord.ContainsKey(tmpTargets[i]))
                    {
                        mLastHitRecord.Add(tmpTargets[i], true);
                    }
                }

                //一定是打得到的時候才會觸發
                if (mLastHitRecord[tmpTargets[i]] && !CheckIsHasHitEffect(tmpTargets[i]))
                {
                    // When an after-hit object is spawned, it handles this target instead. The
                    // spawned copy receives the effect values as they are at this moment, which
                    // are the divided ones for ShareDmg.
                    DoEffectForTarget(tmpTargets[i]);
                }
                //值相等的時候就會停住
                if (mIsNeesCheckRange && m_SkillEffectsData[m_effectIndex].effectTargetType != 0)
                {
                    // With the range check on and a non-zero effectTargetType, the loop stops once
                    // the count reaches the last two digits: 203 stops after 3 targets, and 200
                    // stops after the first.
                    if (tmpCount >= m_SkillEffectsData[m_effectIndex].effectTargetType % 100)
                    {
                        break;
                    }
                }
            }

        }
        // Restores the cached ShareDmg base values before moving on.
        if (m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.ShareDmg)
        {
            if (m_ShareDmgCache.ContainsKey(m_effectIndex))
            {
                m_SkillEffectsData[m_effectIndex].effectValuePercent = m_ShareDmgCache[m_effectIndex][0];
                m_SkillEffectsData[m_effectIndex].effectValue = m_ShareDmgCache[m_effectIndex][1];
            }
        }
        // Advances only after a full pass; the early returns above leave the index unchanged.
        m_effectIndex++;
    }

    /// <summary>
    /// 是否有反彈被攻擊時特效
    /// </summary>
    /// <param name="iActor"></param>
    /// <returns></returns>
    private bool CheckIsHasHitEffect(Actor iActor)
    {
        // A null, empty or '-1' name means no after-hit object, so the caller applies the effects
        // itself.
        if ((string.IsNullOrEmpty(m_AfterHitEffect) || m_AfterHitEffect == "-1"))
        {
            return false;
        }
        Vector3 tmpPos = Vector3.zero;
        // The object is spawned at the target's Target_Root, or at the actor's own position when
        // it has none.
        if (iActor.myRoots.Target_Root != null)
        {
            tmpPos = iActor.myRoots.Target_Root.transform.position;
        }
        else
        {
            tmpPos = iActor.gameObject.transform.position;
        }
        UnityEngine.Object tmpObj = BattleCenter.Ins.InstantiateObj(AssetCreatorModule.Ins.LoadForBattle(m_AfterHitEffect), tmpPos, Quaternion.identity);

        if (tmpObj == null)
        {
            Debug.LogError(m_AfterHitEffect + "不存在 請找 阿德~!!");
            return false;
        }
        GameObject tmpSkillObj = null;
        tmpSkillObj = tmpObj as GameObject;
        // Parented under the battle resource root when there is one, otherwise under the target.
        if (BattleCenter.Ins.BattleResRoot != null)
        {
            tmpSkillObj.transform.parent = BattleCenter.Ins.BattleResRoot;
        }
        else
        {
            tmpSkillObj.transform.parent = iActor.gameObject.transform;
        }
        // The spawned object gets its own SkillCheck with the range cap off. Sure hit is forced
        // when the holder is on the hidden NPC team, and sure crit when the holder is using a
        // critical attack skill.
        SkillCheck tmpSkill = tmpSkillObj.AddComponent<SkillCheck>();
        tmpSkill.SetIsNeedCheckRange(false);
        tmpSkill.Init(
            m_holder,
            m_SkillType,
            m_SkillEffectsData,
            mVfxData,
            m_holder.actorData.TeamType == eBattleTeam.T_HidenNpc,
            false,
            m_holder.GetNowUseSkillType() == SkillEnum.eSkillType.CriticalAtk,
            false,
            null);
        tmpSkill.InitTargetVfxForHitEffect();
        // True tells the caller not to apply the effects directly.
        return true;
    }

    /// <summary>
    /// 取得真正效果
    /// </summary>
    /// <returns></returns>
    private Actor[] GetRealDoEffectTarget()
    {
        // Single-actor mode returns the stored candidates for the current effect directly.
        if (mIsOneActor)
        {
            return effectTartget[m_effectIndex].ToArray();
        }
        if (m_CheckObj == null)
        {
            Debug.LogWarning(this.gameObject + "的 m_CheckObj == NULL~!! 請檢查~!!");
            return null;
        }
        Actor[] tmpTargets = null;
        // Random shuffles the in-range actors by swapping each slot with a randomly chosen one.
        // Lists with one actor or none are left as they are.
        if (effectTargetType[m_effectIndex] == eSelectTargetType.Random)
        {
            tmpTargets = m_CheckObj.GetInRangeActors(m_holder, false);
            if (tmpTargets.Length > 1)
            {
                for (int i = 0; i < tmpTargets.Length; i++)
                {
                    int tmpPos = UnityEngine.Random.Range(0, tmpTargets.Length);
                    if (tmpPos == i)
                    {
                        continue;
                    }
                    Actor tmpActor = tmpTargets[i];
                    tmpTargets[i] = tmpTargets[tmpPos];
                    tmpTargets[tmpPos] = tmpActor;
                }
            }
        }
        else if (effectTargetType[m_effectIndex] == eSelectTargetType.LessHp)
        {
            // LessHp sorts the in-range actors with ActorCompareWithLessHp, lowest HP ratio first,
            // so a capped effect reaches the weakest actors.
            tmpTargets = m_CheckObj.GetInRangeActors(m_holder);
            List<Actor> tmpActors = new List<Actor>();
            tmpActors.AddRange(tmpTargets);
            tmpActors.Sort(ActorCompareWithLessHp);
            tmpTargets = tmpActors.ToArray();
        }
        else
        {
            // Normal keeps the order the collider returns.
            tmpTargets = m_CheckObj.GetInRangeActors(m_holder);
        }

        return tmpTargets;
    }

    /// <summary>
    /// 血少比較用
    /// </summary>
    /// <param name="iX_Actor"></param>
    /// <param name="iY_Actor"></param>
    /// <returns></returns>
    private int ActorCompareWithLessHp(Actor iX_Actor, Actor iY_Actor)
    {
        // Sorts in ascending order of Hp / MaxHP, and a MaxHP of 0 or less counts as full (1). For
        // example 30/100 = 0.3 against 80/200 = 0.4 returns -1, which puts the first actor
        // earlier. A null actor keeps the value -1, and a null X returns 1.
        float X_Value = -1f;
        float Y_Value = -1f;

        if (iX_Actor != null)
        {
            if (iX_Actor.actorData.MaxHP <= 0)
            {
                X_Value = 1;
            }
            else
            {
                X_Value = (float)iX_Actor.actorData.Hp / (float)iX_Actor.actorData.MaxHP;
            }
        }
        if (iY_Actor != null)
        {
            if (iY_Actor.actorData.MaxHP <= 0)
            {
                Y_Value = 1;
            }
            else
            {
                Y_Value = (float)iY_Actor.actorData.Hp / (float)iY_Actor.actorData.MaxHP;
            }
        }
        if (X_Value < 0 && Y_Value < 0)
        {
            return 0;
        }
        else if (X_Value < 0)
        {
            return 1;
        }
        else if (X_Value > Y_Value)
        {
            return 1;
        }
        else if (X_Value == Y_Value)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// 是否攻擊到玩家
    /// </summary>
    /// <param name="iFrom"></param>
    /// <param name="iTarget"></param>
    /// <returns></returns>
    private bool GetBase_HitAndDDdg(Actor iFrom, Actor iTarget)
    {
        // Precedence runs as follows: a tutorial special holder always hits, then mSureHit
        // applies, then mSureDodge forces a miss. Only after all of these is the normal hit and
        // dodge roll made.
        if (BattleCenter.Ins.IsSpecialActorForTutorial(iFrom))
        {
            return true;
        }
        else if (mSureHit)
        {
            return mSureHit;
        }
        else if (mSureDodge)
        {
            return false;
        }
        return ActorController.Ins.GetBase_HitAndDDdg(iFrom, iTarget);
    }
    /// <summary>
    /// 效果執行前觸發
    /// </summary>
    /// <param name="iTarget"></param>
    private void DoEffectForTarget(Actor iTarget)
    {
        // Effects apply only while the battle is Fighting or ChangeArea, except for a hidden-NPC
        // holder, which applies them in any state.
        if (iTarget == null)
        {
            return;
        }
        if ((BattleCenter.Ins.GetBattleState() != BattleState.Fighting
         && BattleCenter.Ins.GetBattleState() != BattleState.ChangeArea) && m_holder.actorData.TeamType != eBattleTeam.T_HidenNpc)
        {
            return;
        }

        bool tmpIsIn = false;
        // A tutorial special holder skips the chance roll and also sets mSureHit, which then stays
        // set for the SetEffect call and for later calls.
        if (BattleCenter.Ins.IsSpecialActorForTutorial(m_holder))
        {
            tmpIsIn = true;
            mSureHit = true;
        }
        else
        {
            tmpIsIn = SkillEffectManager.Ins.GetIsInChance(m_SkillEffectsData[m_effectIndex], iTarget);
        }

        if (tmpIsIn)
        {
            // Only direct damage types gain MP and show the hurt effect; damage-over-time types go
            // straight to SetEffect.
            if (m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Dmg
            || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.ShareDmg
            || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Dmg_Op
            || m_SkillEffectsData[m_effectIndex].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.ComboDmg
             )
            {
                if (!AddedMp)
                {
                    m_holder.AddMp(eAddMpType.SuccessfulAtk, 0);
                    AddedMp = true;
                }

                // The hurt effect is anchored at Target_Root when it exists, otherwise at the
                // actor's transform.
                Transform tmpBoin = null;
                if (iTarget.myRoots == null)
                {
                    tmpBoin = iTarget.transform;
                }
                else
                {
                    tmpBoin = iTarget.myRoots.Target_Root;
                }
                if (tmpBoin == null)
                {
                    tmpBoin = iTarget.transform;
                }

                GameObject tmpVfx_Hurt = null;

                if (m_hurtVfxName == "-1")
                {
                    if (m_holder != null && m_holder.memberData != null)
                    {
                        Debug.LogError("該效果將受傷特效 特定為  - 1 : " + m_holder.memberData.RoleName + " : " + m_SkillType);
                    }
                }
                else
                {
                    tmpVfx_Hurt = BattleCenter.Ins.InstantiateObj(AssetCreatorModule.Ins.LoadForBattle(m_hurtVfxName), tmpBoin.position, tmpBoin.rotation) as GameObject;
                }


                if (tmpVfx_Hurt != null)
                {
                    // The hurt effect and its direct children take the target's layer; deeper
                    // descendants keep their own.
                    var lay = iTarget.gameObject.layer;
                    tmpVfx_Hurt.gameObject.layer = lay;
                    for (int i = 0; i < tmpVfx_Hurt.transform.childCount; i++)
                    {
                        tmpVfx_Hurt.transform.GetChild(i).gameObject.layer = lay;
                    }

                    tmpVfx_Hurt.transform.SetParent(tmpBoin);
                    tmpVfx_Hurt.transform.localScale = Vector3.one;

                    iTarget.GetSkillScale(tmpVfx_Hurt);
                    iTarget.BeHitChangeColor();
                    // Destroyed after the effect type's vfxDelTime seconds when that value is
                    // positive; otherwise no timed destroy is scheduled here.
                    if (m_SkillEffectsData[m_effectIndex].effectType.vfxDelTime > 0)
                    {
                        Destroy(tmpVfx_Hurt, m_SkillEffectsData[m_effectIndex].effectType.vfxDelTime);
                    }
                }
            }

            // Passes this instance's hash code along with the four sure flags.
            SkillEffectManager.Ins.SetEffect(m_holder, iTarget, m_SkillEffectsData[m_effectIndex], m_SkillType, mSureHit, mSureDodge, mSureCrit, mSureBlk, this.GetHashCode());
        }
    }

    /// <summary>
    /// The animation events below are called by name from the clip. OnThrow and OnThrowNone hand
    /// projectile creation to the holder.
    /// </summary>
    private void OnThrow()
    {
        m_holder.CallFlyingVfx();
    }
    private void OnThrowNone()
    {
        m_holder.CallFlyingVfx(true);
    }

    /// <summary>
    /// The OnGo variants pass true for iNeedParent, and the ForEffect variants pass the event's int
    /// as the effect number. The plain ones pass 0.
    /// </summary>
    private void CallTargetVfxOnGo()
    {
        CommandUseCallTarget(0, true);
    }

    private void CallTargetVfxOnGoForEffect(int iEffectNum)
    {
        CommandUseCallTarget(iEffectNum, true);
    }

    private void CallTargetVfx()
    {
        CommandUseCallTarget(0, false);
    }

    private void CallTargetForEffect(int iEffectNum)
    {
        CommandUseCallTarget(iEffectNum, false);
    }
    /// <summary>
    /// 作用目標方法
    /// </summary>
    /// <param name="iEffectNum"></param>
    /// <param name="iNeedParent"></param>
    private void CommandUseCallTarget(int iEffectNum, bool iNeedParent)
    {

        // Wraps the index before use, as the other points do.
        if (m_effectIndex >= m_SkillEffectsData.Length)
        {
            m_effectIndex = 0;
        }
        // On the first call there is no check child yet, so targets and the child are built (which
        // also resets m_AfterHitEffect to '-1'), and the count check and the call run five frames
        // later. Later calls run at once.
        if (m_CheckObj == null)
        {
            InitTargetVfx(null, false);
            StartCoroutine(DelayCallTarget(iEffectNum, iNeedParent));
        }
        else
        {
            NoDelayCallTarget(iEffectNum, iNeedParent);
        }
    }

    private void NoDelayCallTarget(int iEffectNum, bool iNeedParent = false)
    {

        if (m_effectIndex >= m_SkillEffectsData.Length)
        {
            m_effectIndex = 0;
        }
        int tmpCount = 0;
        Actor[] tmpTargets = GetRealDoEffectTarget();

        List<Actor> tmpActors = new List<Actor>();
        // With null targets nothing is called and the index does not advance.
        if (tmpTargets != null)
        {
            // Collects candidates up to the count in the last two digits. A count of 0 stops after
            // the first candidate, because tmpCount > 0 is then true.
            int moreThanTarget = m_SkillEffectsData[m_effectIndex].effectTargetType % 100;
            for (int i = 0; i < tmpTargets.Length; i++)
            {
                if (ContainsTarget(tmpTargets[i]))
                {
                    tmpCount++;
                    tmpActors.Add(tmpTargets[i]);
                }
                if (moreThanTarget == 0)
                {
                    if (tmpCount > moreThanTarget)
                    {
                        break;
                    }
                }
                else
                {
                    if (tmpCount >= moreThanTarget)
                    {
                        break;
                    }
                }
            }
            // The holder creates the effect VFX for the chosen actors; the array may be empty when
            // no candidate was in range.
            m_holder.CallTargetEffectVfx(m_SkillEffectsData[m_effectIndex], tmpActors.ToArray(), iEffectNum, iNeedParent);
            m_effectIndex++;
        }
    }

    private IEnumerator DelayCallTarget(int iEffectNum, bool iNeedParent = false)
    {
        // Five yields wait five frames before the count check and the call.
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        CheckEventCount();
        NoDelayCallTarget(iEffectNum, iNeedParent);
    }
}
