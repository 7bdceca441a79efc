/*
 * Runs one combatant through a battle frame by frame. Update first checks pause and time scale,
 * battle state and wave, and refreshes crowd control from SkillEffectManager. NormalControl then
 * picks a target, walks to it and, once in range, triggers team auto skills or a normal attack on
 * the attack cooldown. A skill request passes through UseActiveOrAwakeSkill,
 * RealUseActiveOrAwakeSkill and BeforeUseSkill, which fix m_NowUseSkill, pay mana and HP, pick
 * targets and start one coroutine chosen by start type: UseSkill, SpellSkill, CounterAtk or
 * Thorns. UseSkill plays animations, spawns effects whose SkillCheck later calls CompleteSkill,
 * and pauses other time groups for close-ups. CompleteSkill is the main reset point: it clears the
 * m_use* flags, returns the skill effect to mVfxObjPool and fires any pending AI callback.
 */
using UnityEngine;
using System;
using System.Collections;

using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Battle actor built on ActorBase. actorData, memberData, myRoots, nowState, IsDead and Silence
/// are not declared here and are read from the base. Init, called from Start, must finish before
/// Update does any work.
/// </summary>
public class Actor : ActorBase {

    /// <summary>
    /// Filled with the formation seat point in Init and MoveToNextArea, or with the nearest living
    /// enemy's position after the current target dies.
    /// </summary>
    public Vector3 MoveTargetPoint; //前往目的待命點座標

    /// <summary> 普攻目標的Actor -> 在 SearchAtkTarget 時找到攻擊對象 </summary>
    public Actor AtkTagetActor;

    /// <summary> 在 Init(); 之後為 True 代表初始化完成 </summary>
    public bool InitIsDone = false;

    /// <summary> 最後一次的普攻時間 </summary>
    private float lastAtkTime;

    /// <summary> 代表現在有沒有在使用其他的技能 --> 在 CompleteSkill 以後會自動設為 false </summary>
    public bool m_useingSkill;
    /// <summary> 代表使用主動技能中~!! 在 CompleteSkill 以後會自動設為 false </summary>
    public bool m_useActiveSkill;
    /// <summary> 代表使用大招中~!! 在 CompleteSkill 以後會自動設為 false </summary>
    public bool m_useAwakeSkill;
    /// <summary> 代表使用大招副技能中~!! 在 CompleteSkill 以後會自動設為 false </summary>
    public bool m_useAwakeSubSkill;
    /// <summary> 代表使用ai超必殺技能中~!! 在 CompleteSkill 以後會自動設為 false </summary>
    public bool m_useStep2Skill;

    /// <summary> 代表現在角色可否被控制 -> 預設是可以控制 </summary>
    private bool m_CanControlActor;

    // <summary> 被控制的剩餘時間 大於 fCurBattleTime 代表不可控制 小於等於代表可以被控制 </summary>
    private float m_CanControlTime;

    /// <summary> 施法時/反彈施放 的特效暫存 : 施法/反彈 vfx </summary>
    public GameObject m_spellEffect = null;

    /// <summary> 說也奇怪吐個主動技能的 vfx 暫存</summary>
    public GameObject m_nowUseSkillVfx;

    // <summary> 放技能時使用的目標 </summary>
    private Actor[] mSkillTarget;

    // 最後一次的戰鬥時間
    public float ActorCtrlTime;

    /// <summary> 電腦ai吐超必殺時的能量 </summary>
    private int mAI_Step1_Mana;
    /// <summary> 電腦ai吐改變攻擊套路的能量 </summary>
    private int mAI_Step2_Mana;

    /// <summary> 是否可被人為操控 </summary>
    public bool mIsCanFight;

    /// <summary> 是否為道具召喚(會影響大招特寫結束後攝影機的表現) </summary>
    public bool mIsTool;

    #region 預載BuffVfx

    /// <summary> 施法/反彈 buff vfx名稱 </summary>
    private const string mBuffSKill_Str = "Buff_Skill";
    /// <summary> 施法/反彈 buff vfx : mBuffSKill_Str </summary>
    public GameObject mBuffSkill_Go;

    /// <summary> 是否被教學模組停止(停止不能放普攻與一般技能) </summary>
    public bool IsTurtoriseStop = false;

    #endregion

    #region AI

    /// <summary>
    /// Set by UseActiveOrAwakeSkillForAi and fired at most once by CallAiFinish, which clears it
    /// before invoking it.
    /// </summary>
    private Action mAICallBack;

    /// <summary> 在吐出單純的普攻次數(使用圈圈技需要) </summary>
    public int normalAtkCount = 0;

    #endregion

    #region skilleffect

    /// <summary>
    /// Result of the visual crit roll in SetNormalAttack. It only decides between the CriticalAtk
    /// and normalAtk skill slots.
    /// </summary>
    private bool mCriticalAtk;
    /// <summary> 詠唱經過的時間 </summary>
    public float SpellTime = 0;

    /// <summary> 詠唱技能需要耗費的時間 </summary>
    public float NeedToSpellTime;

    /// <summary> 是否詠唱中 </summary>
    public bool spellingSkill;

    /// <summary> 目前反擊可持續的時間  </summary>
    public float CounterCanHoldTime = 0;

    /// <summary> 反擊持續釐程 </summary>
    public float CounterHoldTime = 0;

    /// <summary> 是否在反擊可以被打中的釐程裡 </summary>
    public bool needHoldCounter;

    /// <summary> 尚可反彈的次數 </summary>
    public int ThornsSkillKeepCount = 0;

    /// <summary>
    /// True while the Thorns coroutine holds the reflect stance. Together with SkillCanKeepTime it
    /// lets the Update keep-time block count SkillKeepTime down.
    /// </summary>
    public bool mThornsSkill = false;
    /// <summary>
    /// True while a reflected skill is playing. It blocks another reflect until CompleteSkill or
    /// StopThorns clears it, and Thorns waits for it before finishing.
    /// </summary>
    public bool mIsUseThornsSkill = false;
    /// <summary>
    /// Skill type that started the reflect stance. CallThornsAtk copies it back into m_NowUseSkill
    /// because each finished reflect resets that field to none.
    /// </summary>
    public SkillEnum.eSkillType m_TempThornSkill = SkillEnum.eSkillType.none;

    /// <summary> 持續技能剩餘時間 </summary>
    public float SkillKeepTime;

    /// <summary> 持續技能可以使用的時間 </summary>
    public float SkillCanKeepTime;

    /// <summary> 現在角色身上的技能Vfx -> 大招狀況用 </summary>
    public GameObject mBeforeVfxGo;

    #endregion

    /// <summary> 上一次使用的技能 </summary>
    public SkillEnum.eSkillType m_LastUseSkill = SkillEnum.eSkillType.none;
    /// <summary> 現在正在使用的技能 </summary>
    public SkillEnum.eSkillType m_NowUseSkill = SkillEnum.eSkillType.none;
    /// <summary>
    /// A value of 0 acts as a pause: Update returns, spell and counter timers stop, and UseSkill
    /// waits before playing the skill animation.
    /// </summary>
    private float mScriptRunSpeed = 100;

    /// <summary> 現在使用技能的特效物件 </summary>
    public Dictionary<string, GameObject> mVfxObjPool = new Dictionary<string, GameObject>();

    /// <summary> AI 現在需要撥放的 State </summary>
    public string mAIAnimaState = string.Empty;

    /// <summary> AI 現在需要撥放的 Trigger 觸發 </summary>
    public string mAITriggerStr = string.Empty;

    /// <summary> 角色被操控的剩餘時間 </summary>
    public void SetCanControlTime( float iTime, float iEffect ) {
        if ( m_CanControlTime < 0 ) return;
        if ( iEffect > 0 ) {
            if ( m_CanControlTime < iTime ) {
                m_CanControlTime = iTime;
            }
        } else {
            m_CanControlTime = -1;
        }
    }

    /// <summary> 回傳到戰鬥結束控制剩餘時間的字串 : 有可能為無限大喔! </summary>
    public string GetCanControlTimeStr() {
        // A negative value shows the localized infinity text. Otherwise the text is the remaining
        // seconds to the stored end time, floored at zero: end 12.4 at battle time 10 leaves 2.4,
        // passed through BattleFormula.FloatToInt.
        if ( m_CanControlTime < 0 ) return Singleton<SettingsModule>.Ins.GetGameText(
            eGameText.UIPhrase.Global.infinity_format );

        var t = m_CanControlTime - Singleton<BattleCenter>.Ins.GetBattleTime();
        t = Mathf.Max( 0.0f, t );

        return BattleFormula.FloatToInt( t ).ToString();
    }

    #region Get Actor Var Method

    /// <summary> 是否可以使用技能 </summary>
    public bool CanCastSkill {
        // Always true while loading or at battle start, so opening skills pass. Later it needs
        // control plus no silence and no active-skill silence.
        get {
            if ( BC.GetBattleState() == BattleState.Loading || BC.GetBattleState() == BattleState.StartBattle )
                return true;

            return m_CanControlActor && !Silence && !actorData.IsSilentActive;
        }
    }

    /// <summary> 放技能時使用的目標 </summary>
    public Actor[] SkillTarget {
        get { return mSkillTarget; }
        set { mSkillTarget = value; }
    }

    /// <summary> 戰鬥中心類的 Get </summary>
    public BattleCenter BC {
        get {
            return Singleton<BattleCenter>.Ins;
        }
    }

    /// <summary> 控制類的 Get </summary>
    public ActorController AC {
        get {
            return Singleton<ActorController>.Ins;
        }
    }

    /// <summary> 角色速度 </summary>
    public float ScriptRunSpeed {
        get {
            return mScriptRunSpeed;
        }
        set {
            mScriptRunSpeed = value;
        }
    }

    /// <summary>
    /// Reports whether a pooled object exists for the name. An unknown name is added with a null
    /// slot, so the dictionary learns every name it is asked about. The dictionary is created
    /// lazily if it was null.
    /// </summary>
    public bool IsContainVfxObj( string iName ) {
        if ( mVfxObjPool == null ) mVfxObjPool = new Dictionary<string, GameObject>();

        if ( mVfxObjPool.ContainsKey( iName ) ) {
            if ( mVfxObjPool[iName] == null )
                return false;
            return true;
        } else {
            mVfxObjPool.Add( iName, null );
            return false;
        }
    }

    /// <summary> 把遊戲物件回收到vfx物件池 </summary>
    public void SetToVfxPool( GameObject iGameObj ) {
        // Fills an empty slot after removing SWP_TimedGameObject and SkillCheck, so the parked
        // object neither times out nor applies effects again. It is then moved far off, parented
        // under BattleResRoot and deactivated. If the slot is already full the object is
        // destroyed, so each name keeps at most one idle copy.
        if ( !IsContainVfxObj( iGameObj.name ) ) {
            SWP_TimedGameObject time = iGameObj.GetComponent<SWP_TimedGameObject>();
            if ( time != null ) {
                Destroy( time );
            }
            SkillCheck check = iGameObj.GetComponent<SkillCheck>();
            if ( check != null ) {
                Destroy( check );
            }
            iGameObj.transform.position = new Vector3( -9000, -9000, -9000 );
            if ( Singleton<BattleCenter>.Ins.BattleResRoot != null ) {
                iGameObj.transform.SetParent( Singleton<BattleCenter>.Ins.BattleResRoot );
            }
            iGameObj.SetActive( false );

            mVfxObjPool[iGameObj.name] = iGameObj;
        } else {
            Destroy( iGameObj );
        }
    }

    #endregion

    /// <summary>
    /// Clears InitIsDone so that Init runs its full setup once on the first Start.
    /// </summary>
    private void Start() {
        InitIsDone = false;
        Init();
    }

    /// <summary>
    /// Runs once: the guard below returns after the first completed run, and InitIsDone is set near
    /// the end.
    /// </summary>
    public override void Init() {
        // 测试是否初始化
        if ( InitIsDone ) return;

        base.Init();

        // 幫每個模型加上碰撞 --初始化位置
        if ( myRoots == null ) {
            Debug.LogError( gameObject.name + "的 ActorRoots 為空~!!" );
        } else {
            if ( myRoots.Head_Root == null ) {
                Debug.LogError( gameObject.name + "的 myRoots.Head_Root 為空~!!" );
            }
            if ( myRoots.Main_Root == null ) {
                Debug.LogError( gameObject.name + "的 myRoots.Main_Root 為空~!!" );
            }
            if ( myRoots.UI_Root == null ) {
                Debug.LogError( gameObject.name + "的 myRoots.UI_Root 為空~!!" );
            }

            if ( myRoots.Target_Root != null ) {
                // The ActorDMGTrigger on Target_Root is also passed to the move controller and
                // read by GetActorColliderRadius.
                mCollider = myRoots.Target_Root.gameObject.AddComponent<ActorDMGTrigger>();
                mCollider.Init( this );
            } else {
                Debug.LogError( gameObject.name + "的 myRoots.Target_Root 為空~!!" );
            }
        }

        // Pushes the attack speed into the animator and caches animator states. Both need
        // actorData, so they are skipped with an error when it is null.
        if ( myAnimator != null ) {
            if ( actorData != null ) {
                SetActorAtkSpd();
                GetAllAnimatorState();
            } else {
                Debug.LogError( "actorData == NULL~!! 找阿德~!!" );
            }
        }

        // 角色初始位置
        if ( actorData.TeamType != eBattleTeam.T_HidenNpc ) {
            if ( mMove_Ctrl == null ) {
                mMove_Ctrl = gameObject.AddComponent<NewActorMoveController>();
            }

            // 讓背包中的角色可以走到預測區~!!
            mMove_Ctrl.Init( this, mCollider, actorData.TimeGroupID );

            // SeatNumber indexes the change-area formation points and gives the first walking
            // target.
            MoveTargetPoint = AC.ChangeAreaFormation.Points[actorData.SeatNumber].position;

            // 當波數換過時會呼叫的function
            BC.AddChangeWaveEvent( ChangeAreaEvent );
            BC.AddEndBattleEvent( EndBattleWantToDo );
            // 初始化狀態
            ChangeGameObjToLayer( m_NowUseSkill, "Actor", this, true );

            // The shared buff effect is spawned once, parented to Main_Root and hidden. UseSkill
            // restarts it for active skills that have a pre-skill effect.
            var oAsset = Singleton<AssetCreatorModule>.Ins.LoadForBattle( mBuffSKill_Str );
            if ( oAsset != null ) {
                mBuffSkill_Go = BC.InstantiateObj( oAsset, myRoots.Main_Root.position, myRoots.Main_Root.rotation );
                mBuffSkill_Go.SetActive( false );

                mBuffSkill_Go.transform.SetParent( myRoots.Main_Root );
            }

            // Player actors use the player AI thresholds. Enemies in global or YiMo battles use
            // the global enemy values, and all other enemies use the normal enemy values.
            if ( actorData.TeamType == eBattleTeam.T_Player ) {
                mAI_Step1_Mana = BC.GetBattleSettingValue( eBattleSettingsData.BattleAI_Step1_Mana );
                mAI_Step2_Mana = BC.GetBattleSettingValue( eBattleSettingsData.BattleAI_Step2_Mana );
            } else if ( BC.IsGlobalFight || BC.thisBattleType == eBattleType.YiMoBattle ) {
                mAI_Step1_Mana = BC.GetBattleSettingValue( eBattleSettingsData.Battle_Global_E_Step1_Mana );
                mAI_Step2_Mana = BC.GetBattleSettingValue( eBattleSettingsData.Battle_Global_E_Step2_Mana );
            } else {
                mAI_Step1_Mana = BC.GetBattleSettingValue( eBattleSettingsData.Battle_E_Step1_Mana );
                mAI_Step2_Mana = BC.GetBattleSettingValue( eBattleSettingsData.Battle_E_Step2_Mana );
            }
        }

        // These flags are reset after setup. The pool dictionary is replaced here, so any entries
        // added during setup are dropped.
        mIsCanFight = false;
        mIsTool = false;

        InitIsDone = true;

        IsTurtoriseStop = false;

        m_NowUseSkill = SkillEnum.eSkillType.none;
        m_LastUseSkill = SkillEnum.eSkillType.none;

        mVfxObjPool = new Dictionary<string, GameObject>();
    }
    
    /// <summary> 當波數切換時會進行的Actor重置 </summary>
    void ChangeAreaEvent() {
        if ( nowState == eActorState.Spell ) {
            CancleSpellByMyself();
        } else if ( nowState == eActorState.Thorn ) {
            CancleThornsByMyself();
        } else {
            // 把上一波時間尚未結算的技能強制結算
            CompleteSkill();
        }

        // 把上一波打人的目標與被打的目標清空
        SkillTarget = null;
        AtkTagetActor = null;

        // 非玩家隊伍的怒氣清空
        if ( actorData.TeamType != eBattleTeam.T_Player ) {
            // Adding the negative of the team maximum drains the team's mana fully, whatever its
            // current value.
            AC.AddMana( -AC.GetMaxMana( actorData.TeamType ), actorData.TeamType );
        }

        // 清除角色身上的效果
        if ( !IsDead ) {
            // The second argument to ClearActorEffect is -1 here, while the battle-end and death
            // paths pass 0.
            Singleton<SkillEffectManager>.Ins.ClearActorEffect( this, -1 );
        }

        // 回復血量跟怒氣
        if ( actorData.TeamType != eBattleTeam.T_Enemy ) {
            // Players and NPC sides heal by Total_HPRcv on each wave change. Enemies do not heal.
            AC.HealToActor( this,
                            actorData.Total_HPRcv );
        }

        AC.AddMana( actorData.Total_MPRcv, actorData.TeamType );
    }

    /// <summary>
    /// Shuts the actor down at battle end: it ends a leftover awake state, hides the root objects,
    /// hides enemies in ordinary battles and clears effects.
    /// </summary>
    void EndBattleWantToDo() {
        // 把大招狀態補回 -> 主要看大招時死亡到. 這項是補救動作
        if ( !IsStep2 ) {
            SetAwakeingState( false );
        }

        // 戰鬥結束後 角色資料不 Handle 的動作
        // 關掉元件物件
        if ( myRoots != null ) {
            // Every one of the four roots is dereferenced once myRoots exists.
            myRoots.Main_Root.gameObject.SetActive( false );
            myRoots.Target_Root.gameObject.SetActive( false );
            myRoots.Head_Root.gameObject.SetActive( false );
            myRoots.UI_Root.gameObject.SetActive( false );
        }

        // 關掉怪
        if ( actorData.TeamType == eBattleTeam.T_Enemy ) {
            // Global and YiMo battles keep enemy objects active after the battle. All other
            // battles deactivate them.
            if ( !Singleton<BattleCenter>.Ins.IsGlobalFight
                && Singleton<BattleCenter>.Ins.thisBattleType != eBattleType.YiMoBattle ) {
                if ( this != null && gameObject != null && transform != null ) {
                    gameObject.SetActive( false );
                }
            }
        }

        // 清除角色身上的效果
        Singleton<SkillEffectManager>.Ins.ClearActorEffect( this, 0 );
    }

    #region Actor Controll To Battle

    /// <summary> 角色控制大樂透 </summary>
    public virtual void Update() {
        if ( BC == null || AC == null ) return;
        
        // Both a global actor pause and a time group running at 0% or less stop the move
        // controller and skip the frame.
        if ( BC.ActorPasueTime ) {
            if ( mMove_Ctrl != null ) {
                mMove_Ctrl.Stop();
            }
            return;
        } else if ( mTimeObject != null && mTimeObject.fCurrentSpeedPercent <= 0 ) {
            if ( mMove_Ctrl != null ) {
                mMove_Ctrl.Stop();
            }
            return;
        }

        #region 敵人隱藏怪的控制區塊 -- 可依照戰鬥類型 擴充用的hiden npc

        // Hidden NPCs never reach normal control. In global fights they run HidenNpcOnGlobalFight,
        // in experiment battles they do nothing, and other battle types log an error.
        if ( actorData.TeamType == eBattleTeam.T_HidenNpc ) {
            if ( BC.IsGlobalFight ) {
                HidenNpcOnGlobalFight();
            } else if ( BC.thisBattleType == eBattleType.Experiment ) {
                return;
            } else {
                Debug.LogError( "未處理到影藏NPC類型請檢察~!! 目前的戰鬥類型為 : " + BC.thisBattleType );
            }
            return;
        }

        #endregion

        #region Battle Control Begin of Update Method

        // 檢測與戰鬥初始化
        ActorCtrlTime = BC.GetBattleTime();
        // ActorCtrlTime is written before this check, so it stays current even for dead or
        // uninitialised actors.
        if ( !InitIsDone || IsDead ) return;

        // 如果戰鬥狀態不是 ChangeArea 或 Fighting 就可以返回
        if ( BC.GetBattleState() != BattleState.ChangeArea
            && BC.GetBattleState() != BattleState.Fighting )
            return;

        // 如果目前角色的波數大於戰鬥中心目前的波數 跳回 避免不小心跳到後面
        if ( BC.GetCurrentWave() != actorData.wave && actorData.wave != 0 ) return;

        // Must run before GetCanControllActor below, because it recomputes m_CanControlActor for
        // this frame.
        CheckControlDebuff();

        // 如果待命速度 = 0 跳回點
        if ( ScriptRunSpeed == 0 ) return;

        #endregion

        #region 電腦與玩家的共通控制方式

        // During ChangeArea, NormalControl runs even for a controlled actor, so everyone walks to
        // the next area.
        if ( GetCanControllActor() || BC.GetBattleState() == BattleState.ChangeArea ) {
            // IsTurtoriseStop only blocks normal control inside a tutorial battle.
            if ( !Singleton<BattleCenter>.Ins.GetIsTurtorial()
                || !IsTurtoriseStop ) {
                // 一般的a技能 包含電腦與玩家的反擊
                NormalControl();
            }
        }

        #endregion

        #region 特殊技能與特殊狀態的共通控制方式

        // Covers sustained skills and reflect stances. SkillKeepTime counts down with frame time.
        // If every target is dead the skill is completed, otherwise the actor stays stopped facing
        // its target. CheckCounterSkill then lets an enemy in counter stance interrupt an active
        // or loop skill.
        if ( m_NowUseSkill != SkillEnum.eSkillType.none || mThornsSkill ) {
            if ( SkillCanKeepTime > 0 ) {
                if ( ScriptRunSpeed != 0 && SkillCanKeepTime >= 0 ) {
                    SkillKeepTime -= Time.deltaTime;
                    if ( CheckTargetAllDead() ) {
                        CompleteSkill();
                    } else if ( mMove_Ctrl != null && AtkTagetActor != null ) {             
                            mMove_Ctrl.Stop( AtkTagetActor );
                    }
                }

                CheckCounterSkill( m_NowUseSkill );
            }
        }

        #endregion
    }

    /// <summary>
    /// Returns when the battle is not in Fighting and does nothing otherwise.
    /// </summary>
    private void HidenNpcOnGlobalFight() {
        if ( BC.GetBattleState() != BattleState.Fighting ) {
            return;
        }
    }

    public void HidenNpcOnExperiment() {
    }

    /// <summary>
    /// Decides control for this frame. An animator speed of 0 makes the actor uncontrollable
    /// without reading effects. Otherwise each effect not marked BeOtherSkillCancle is checked.
    /// Stone, freeze, stun, knock-down and knock effects remove control and push the control end
    /// time through SetCanControlTime.
    /// </summary>
    public void CheckControlDebuff() {
        // 計算是否有 尚在時間內的控制型debuff
        bool beControll = true;

        // A stopped animator means the actor is frozen in time, so it counts as controlled and the
        // effect list is not read.
        if ( myAnimator.speed == 0 ) {
            beControll = false;
        }

        if ( beControll ) {
            List<TimeToEffect> tTimeToEffect = Singleton<SkillEffectManager>.Ins.GetActorEffectList( this );
            // 如果沒有buff列表 代表角色直接可以被控制
            if ( tTimeToEffect == null ) {
                m_CanControlActor = true;
            } else {
                for ( int i = 0; i < tTimeToEffect.Count; i++ ) {
                    if ( tTimeToEffect[i].BeOtherSkillCancle )
                        continue;

                    switch ( tTimeToEffect[i].skillEffect.effectType.GetSkillEffectByEnum() ) {
                    // All stone and freeze variants remove control without changing animation
                    // state.
                    case eSkillEffectTypeData.STONE_EL:
                    case eSkillEffectTypeData.STONE_L:
                    case eSkillEffectTypeData.STONE_M:
                    case eSkillEffectTypeData.Freeze_EL:
                    case eSkillEffectTypeData.Freeze_L:
                    case eSkillEffectTypeData.Freeze_M:
                    case eSkillEffectTypeData.Freeze:
                    case eSkillEffectTypeData.STONE:
                        if ( beControll ) {
                            beControll = false;
                        }

                        SetCanControlTime( tTimeToEffect[i].EndTime,
                                           tTimeToEffect[i].skillEffect.effectTime );
                        break;

                    // Knock effects make the actor face the caster. Only early in the effect,
                    // while more than 75% of it remains and no KnockAwayRes effect is on the
                    // actor, is BeKnockAway called.
                    case eSkillEffectTypeData.KnockFly:
                    case eSkillEffectTypeData.KnockAway:
                        bool noKnockRes = true;
                        foreach ( var item in tTimeToEffect ) {
                            if ( item.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.KnockAwayRes ) {
                                noKnockRes = false;
                                break;
                            }
                        }

                        // 面向施放者
                        transform.forward = tTimeToEffect[i].FromActor.transform.position - transform.position;

                        float fEffectTime = tTimeToEffect[i].skillEffect.GetEffectTime();
                        float fEndTime = tTimeToEffect[i].StartTime + fEffectTime;

                        // Example: an effect lasting 2 s that started at 10 gives 1.7 s left at
                        // time 10.3, and 1.7 / 2 = 0.85 > 0.75, so the launch happens. At 10.6 the
                        // ratio is 0.7 and the actor is not launched again.
                        float fLeftTime = fEndTime - Singleton<SkillEffectManager>.Ins.GetNowTime();

                        // The KnockAway branch plays StatusKnock and also needs the remaining time
                        // to exceed the KnockAwayDelayTime setting, which is stored in
                        // milliseconds (500 becomes 0.5 s). The KnockFly branch plays
                        // StatusKnockAway.
                        if ( tTimeToEffect[i].skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.KnockAway ) {
                            float fKnockAwayToDelayForStepOneTime =
                                BC.GetBattleSettingValue( eBattleSettingsData.KnockAwayDelayTime ) / 1000f;

                            PlayAnimatorAndChangeState( eActorState.StatusKnock );

                            if ( fLeftTime / fEffectTime > 0.75f &&
                                 fLeftTime > fKnockAwayToDelayForStepOneTime &&
                                 noKnockRes ) {
                                //飛的狀態
                                mMove_Ctrl.BeKnockAway();
                            }
                        } else {
                            PlayAnimatorAndChangeState( eActorState.StatusKnockAway );

                            if ( fLeftTime / fEffectTime > 0.75f && noKnockRes ) {
                                //飛的狀態
                                mMove_Ctrl.BeKnockAway();
                            }
                        }

                        if ( beControll ) {
                            beControll = false;
                        }

                        SetCanControlTime( tTimeToEffect[i].EndTime,
                                           tTimeToEffect[i].skillEffect.effectTime );
                        break;

                    // Stun and knock-down play their status animation every frame they are active,
                    // besides removing control.
                    case eSkillEffectTypeData.Stun:
                        PlayAnimatorAndChangeState( eActorState.StatusStun );

                        if ( beControll ) {
                            beControll = false;
                        }

                        SetCanControlTime( tTimeToEffect[i].EndTime,
                                           tTimeToEffect[i].skillEffect.effectTime );
                        break;

                    case eSkillEffectTypeData.KnockDown:
                        PlayAnimatorAndChangeState( eActorState.StatusKnockDown );

                        if ( beControll ) {
                            beControll = false;
                        }

                        SetCanControlTime( tTimeToEffect[i].EndTime,
                                           tTimeToEffect[i].skillEffect.effectTime );
                        break;
                    }
                }
            }
        }

        // Final value for the frame. Every control effect above only ever sets it to false.
        m_CanControlActor = beControll;

        // 在可以被控制的前題之下 //判斷是否有Force or anti Rush
        if ( m_CanControlActor ) {
            // While the actor is controllable, the move controller resumes any forced movement
            // that is pending.
            mMove_Ctrl.ResumeForceMove();
        }
    }

    /// <summary>
    /// Three cases: no target (walk to the next area during ChangeArea, then search), a dead target
    /// (point at the nearest living enemy; the new target is found on a later frame), and a live
    /// target (approach it or fight it).
    /// </summary>
    public virtual void NormalControl() {
        if ( AtkTagetActor == null || AtkTagetActor.gameObject == null ) {
            mIsCanFight = false;
            if ( BC.GetBattleState() == BattleState.ChangeArea ) {
                // In TrialMain and Experiment, enemies stay in place during area changes while
                // other sides walk to their seats. PVP battle types use the PVP route.
                if ( BC.thisBattleType == eBattleType.TrialMain
                    || BC.thisBattleType == eBattleType.Experiment ) {
                        if ( actorData.TeamType == eBattleTeam.T_Enemy ) {
                        return;
                        } else {
                        MoveToNextArea();
                    }
                } else if ( BC.thisBattleType == eBattleType.PVP || BC.thisBattleType == eBattleType.WuDouPVP ) {
                    PVPMoveArea();
                }
            }

            // 判斷是否有小兵可以打
            SearchAtkTarget();
        } else if ( AtkTagetActor.IsDead ) {
            mIsCanFight = false;

            // 當小兵死亡後 變更目標
            AtkTagetActor = null;

            // Only MoveTargetPoint changes here. AtkTagetActor stays null until SearchAtkTarget
            // picks one on a later frame.
            Actor newActor = SerchMoveTarget();

            if ( newActor != null && newActor.gameObject != null ) {
                MoveTargetPoint = newActor.GetPos();
            }
        } else {
            // 打人 與 移動 的區分
            // 判定打人的目標 (如果沒有目標 就是等著走路上去攻打

            float fDistance = Vector3.Distance( GetPos(), AtkTagetActor.GetPos() );
            // Compares edge-to-edge distance, not centre distance. Example: centres 3.0 apart with
            // radii 0.5 and 0.6 gives 1.1 × 1.025 = 1.1275, so the gap is 1.8725, which is inside
            // an AtkRange of 2.
            float fActorRadius = GetActorColliderRadius() * 1.025f +
                AtkTagetActor.GetActorColliderRadius() * 1.025f;
            fDistance -= fActorRadius;

            // An actor already using a skill never walks toward its target, even when out of
            // range.
            if ( fDistance >= memberData.AtkRange
                && !m_useingSkill ) {
                mIsCanFight = false;
                MoveToEnemy();
            } else {
                mIsCanFight = true;
                mMove_Ctrl.Stop( AtkTagetActor );

                //待機動畫 skill 1.
                if ( nowState == eActorState.MoveFight ) {
                    // Switches the run animation to the fighting idle once the actor stops in
                    // range.
                    PlayAnimatorAndChangeState( eActorState.StandbyFight );
                }

                // Review mode skips all decisions, because ReviewSkill drives skills directly.
                if ( !BC.ReviewMode ) {
                    // Only actors without AI run the team auto-skill picker, which may make any
                    // eligible teammate cast.
                    if ( actorData.AI == null ) {
                        // 玩家主動放技能
                        CheckAutoUseSkill();
                    }

                    // 吐出技能 普攻
                    float gcd = memberData.GCD;
                    // The cooldown shrinks with attack speed: GCD 1.2 with AtkSpeed 1.5 gives 0.8
                    // s. An AtkSpeed of 0 or less sets int.MaxValue, so no further normal attack
                    // starts.
                    if ( actorData.AtkSpeed > 0f ) {
                        gcd = memberData.GCD / actorData.AtkSpeed;
                    } else {
                        gcd = int.MaxValue;
                    }
                    if ( ActorCtrlTime - lastAtkTime > gcd && !m_useingSkill
                        && !mThornsSkill
                   ) {
                        // Actors without AI request a normal attack, which BeforeUseSkill may turn
                        // into the loop skill. AI actors run their AI step in auto fight, and
                        // enemy AI always does. Player-side AI in manual fight still just attacks.
                        if ( actorData.AI == null ) {
                            BeforeUseSkill( SkillEnum.eSkillType.normalAtk );
                        } else {
                            if ( BC.AutoFight ) {
                                actorData.AI.UpdateAIStep();
                            } else {
                                //敵人
                                if ( actorData.TeamType == eBattleTeam.T_Enemy ) {
                                    actorData.AI.UpdateAIStep();
                                } else {
                                    BeforeUseSkill( SkillEnum.eSkillType.normalAtk );
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Team auto-cast run from an in-range actor without AI. It picks a skill tier from team mana,
    /// collects every eligible teammate, chooses one at random, works out the final skill type,
    /// casts it and may clear the team's check-use-skill state. Battles where this side is not
    /// handled return early.
    /// </summary>
    private void CheckAutoUseSkill() {
        if ( BC.thisBattleType == eBattleType.Global_Attack
            && actorData.TeamType == eBattleTeam.T_NPC ) {
            return;
        }

        // 超必殺 不能在放 優先執行
        if ( BC.GetIsUseAwake() ) {
            return;
        }

        // 必殺階段 不能操作 責跳出
        if ( IsNeedChangeToPhase2() ) {
            return;
        }
        
        bool iIsNeed = false;

        // Auto fight casts for any team. Otherwise only the enemy side auto-casts, and in co-op
        // battles only on the host.
        if ( BC.AutoFight ) {
            iIsNeed = true;
        } else {
            if ( BC.thisBattleType == eBattleType.CoBattle ) {
                if ( Singleton<Co_BattleCenter>.Ins.IsHost ) {
                    iIsNeed = actorData.TeamType == eBattleTeam.T_Enemy;
                }
            } else {
                iIsNeed = actorData.TeamType == eBattleTeam.T_Enemy;
            }
        }

        if ( iIsNeed ) {
            int iManaCost = 0;
            // A set check state for the team blocks a new pick until it is cleared again.
            if ( !AC.GetCheckState( actorData.TeamType ) ) {
                SkillEnum.eSkillType iN = SkillEnum.eSkillType.none;

                // Example with thresholds 3000 and 6000: mana 2500 uses Step1, 4500 uses Step2 and
                // 7000 uses Step3. Each comparison uses AC.GetNowManaByCost.
                if ( AC.GetNowManaByCost( actorData.TeamType ) <= mAI_Step1_Mana ) {
                    iN = AC.GetAutoUseSkill( this, ActorController.eBattleAIStep.Step1, actorData.TeamType );
                } else if ( AC.GetNowManaByCost( actorData.TeamType ) <= mAI_Step2_Mana ) {
                    iN = AC.GetAutoUseSkill( this, ActorController.eBattleAIStep.Step2, actorData.TeamType );
                } else {
                    iN = AC.GetAutoUseSkill( this, ActorController.eBattleAIStep.Step3, actorData.TeamType );
                }

                if ( iN == SkillEnum.eSkillType.none ) return;     

                Actor[] teammates = AC.GetActorsByTeamType( actorData.TeamType
                                                                        , eTargetTeam.Our );
                List<Actor> canUseActSkillActors = new List<Actor>();

                if ( teammates == null )
                    return;
                // Eligible teammates are alive, not silenced, in range (mIsCanFight), not frozen
                // or stoned, not busy with a skill, and without AI of their own.
                foreach ( Actor actor in teammates ) {
                    if ( actor != null && !actor.IsDead && !actor.Silence
                        && actor.GetIsCanFight() && !actor.actorData.IsFreeze
                        && !actor.actorData.IsStone && !actor.GetIsUseSkill()
                        && actor.actorData.AI == null
                       ) {
                        // Active needs the skill, an elapsed cooldown and no active silence. Awake
                        // needs an awake or awake sub skill with an elapsed awake cooldown and no
                        // awake silence; a teammate without those can still qualify through its
                        // active skill. Other tiers take anyone who passed the filter.
                        if ( iN == SkillEnum.eSkillType.active ) {
                            if ( actor.GetActorTargetSkillData( SkillEnum.eSkillType.active ) != null
                                && BC.GetBattleTime() >= actor.actorData.NextActiveSkillTime
                                && !actor.actorData.IsSilentActive ) {
                                canUseActSkillActors.Add( actor );
                            }
                        } else if ( iN == SkillEnum.eSkillType.awake ) {
                            if ( actor.GetActorTargetSkillData( SkillEnum.eSkillType.awake ) != null
                                || actor.GetActorTargetSkillData( SkillEnum.eSkillType.awakeSub ) != null ) {
                                if ( !actor.actorData.IsSilentAwake
                                    && BC.GetBattleTime() >= actor.actorData.NextAwakeAtkTime
                                   ) {
                                    canUseActSkillActors.Add( actor );
                                }
                            } else {
                                if ( actor.GetActorTargetSkillData( SkillEnum.eSkillType.active ) != null
                                    && BC.GetBattleTime() >= actor.actorData.NextActiveSkillTime
                                    && !actor.actorData.IsSilentActive ) {
                                    canUseActSkillActors.Add( actor );
                                }
                            }
                        } else {
                            canUseActSkillActors.Add( actor );
                        }
                    }
                }

                if ( canUseActSkillActors == null || canUseActSkillActors.Count == 0 ) {
                    return;
                }

                // The int overload of Random.Range excludes the upper bound, so every candidate
                // index can be drawn.
                int randomValue = UnityEngine.Random.Range( 0, canUseActSkillActors.Count );
                if ( canUseActSkillActors[randomValue] != null ) {
                    // The awake request is resolved per caster using ActorSkills slots 7 (awake),
                    // 8 (awake sub) and 2 (active). Player-side casters and PVP get awake unless
                    // already awakening, in which case they get active. Others get awake sub, else
                    // active, else nothing.
                    if ( iN == SkillEnum.eSkillType.awake ) {
                        if ( canUseActSkillActors[randomValue]
                            .memberData.ActorSkills[7] != null ) {
                            if ( canUseActSkillActors[randomValue].actorData.TeamType == eBattleTeam.T_Player
                                || BC.thisBattleType == eBattleType.PVP
                                 || BC.thisBattleType == eBattleType.WuDouPVP ) {
                                if ( !canUseActSkillActors[randomValue].Awakeing ) {
                                    iN = SkillEnum.eSkillType.awake;
                                } else {
                                    iN = SkillEnum.eSkillType.active;
                                }
                            } else {
                                if ( canUseActSkillActors[randomValue]
                                    .memberData.ActorSkills[8] != null ) {
                                    iN = SkillEnum.eSkillType.awakeSub;
                                } else if ( canUseActSkillActors[randomValue]
                                    .memberData.ActorSkills[2] != null ) {
                                    iN = SkillEnum.eSkillType.active;
                                } else {
                                    iN = SkillEnum.eSkillType.none;
                                }
                            }
                        } else if ( canUseActSkillActors[randomValue]
                            .memberData.ActorSkills[8] != null ) {
                            iN = SkillEnum.eSkillType.awakeSub;
                        } else if ( canUseActSkillActors[randomValue]
                            .memberData.ActorSkills[2] != null ) {
                            iN = SkillEnum.eSkillType.active;
                        } else {
                            iN = SkillEnum.eSkillType.none;
                        }

                        // Checks the resolved slot again together with its cooldown and silence,
                        // since the chosen type may differ from the one the filter tested.
                        if ( canUseActSkillActors[randomValue]
                            .memberData.ActorSkills[(int)iN] == null ) {
                            iN = SkillEnum.eSkillType.none;
                        } else if ( iN == SkillEnum.eSkillType.active ) {
                            if ( BC.GetBattleTime() < canUseActSkillActors[randomValue].actorData.NextActiveSkillTime
                                || canUseActSkillActors[randomValue].actorData.IsSilentActive ) {
                                iN = SkillEnum.eSkillType.none;
                            }
                        } else if ( iN == SkillEnum.eSkillType.awake ||
                            iN == SkillEnum.eSkillType.awakeSub ) {
                            if ( BC.GetBattleTime() < canUseActSkillActors[randomValue].actorData.NextAwakeAtkTime
                                || canUseActSkillActors[randomValue].actorData.IsSilentAwake ) {
                                iN = SkillEnum.eSkillType.none;
                            }
                        }

                        if ( iN == SkillEnum.eSkillType.none ) return;
                        canUseActSkillActors[randomValue].UseActiveOrAwakeSkill( iN );
                    } else {
                        if ( iN == SkillEnum.eSkillType.none ) return;
                        canUseActSkillActors[randomValue].UseActiveOrAwakeSkill( iN );
                    }

                    // Estimates what the cast spent: the slot's main cost, plus slot 8's cost for
                    // awake, because an awake is followed by its sub skill.
                    if ( canUseActSkillActors[randomValue]
                        .memberData.ActorSkills[(int)iN] != null ) {
                        iManaCost = canUseActSkillActors[randomValue]
                            .memberData.ActorSkills[(int)iN].SkillData.mainCost;

                        if ( iN == SkillEnum.eSkillType.awake ) {
                            if ( canUseActSkillActors[randomValue]
                                .memberData.ActorSkills[8] != null ) {
                                iManaCost += canUseActSkillActors[randomValue]
                                    .memberData.ActorSkills[8].SkillData.mainCost;
                            }
                        }
                    }
                }

                // Example: team mana 8000, estimated cost 3000 and BaseManaCost 2000 leave 5000 >=
                // 2000, so the team's check state is set to false. The early returns above skip
                // this step.
                if ( ( AC.GetNowMana( actorData.TeamType ) - iManaCost ) >=
                    BC.GetBattleSettingValue( eBattleSettingsData.BaseManaCost ) ) {
                    AC.SetCheckUseSkillState( false, actorData.TeamType );
                }
            }
        }
    }
    
    /// <summary>
    /// Method：判定是否強制使用超必 
    /// 條件：依觸發類型(血量/時間)判定
    /// </summary>
    /// <returns>如果跳入階段2時，返回true</returns>
    private bool IsNeedChangeToPhase2() {
        if ( IsStep2 ) return false;
        if ( memberData.P2Trigger == eP2TriggerType.None
            || memberData.P2Trigger == eP2TriggerType.CastAwkaeSub ) return false;

        // 依觸發類型判定
        bool iIsNeed = false;

        if ( memberData.P2Trigger == eP2TriggerType.LessHp ) {
            float fNowHpPercent = (float)actorData.Hp / (float)actorData.MaxHP;
            float fHpPercent = (float)memberData.P2TriggerValue / 10000f;

            if ( fHpPercent >= fNowHpPercent ) {
                iIsNeed = true;
            }
        } else if ( memberData.P2Trigger == eP2TriggerType.Timer ) {
            float fNowTime = BC.GetBattleTime();
            float fNeedTime = (float)memberData.P2TriggerValue / 1000f;

            if ( fNeedTime <= fNowTime ) {
                iIsNeed = true;
            }
        }

        if ( iIsNeed ) {
            if ( memberData.ActorSkills[6] != null ) {
                UseActiveOrAwakeSkill( SkillEnum.eSkillType.step2, true );
            }
        }

        return iIsNeed;
    }
    
    /// <summary>
    /// Does nothing while the actor cannot be controlled. Otherwise it plays the run state and lets
    /// the move controller chase the current target.
    /// </summary>
    private void MoveToEnemy() {
        if ( !GetCanControllActor() ) return;

        // 移動狀態
        PlayAnimatorAndChangeState( eActorState.MoveFight );

        mMove_Ctrl.Move( AtkTagetActor );
    }
    
    /// <summary> 前往傳送戰鬥區塊  </summary>
    void MoveToNextArea() {
        // 移動狀態
        PlayAnimatorAndChangeState( eActorState.MoveFight );
        MoveTargetPoint = AC.ChangeAreaFormation.Points[actorData.SeatNumber].position;
        MoveTargetPoint = new Vector3( MoveTargetPoint.x, MoveTargetPoint.y + 0.5f, MoveTargetPoint.z );
        float distance = Vector3.Distance( transform.position, MoveTargetPoint );

        // 設定移動速度
        if ( BC.GetBattleState() == BattleState.ChangeArea ) {
            if ( distance > 0.5f ) {
                mMove_Ctrl.SetSpeed( 1.3f );
                mMove_Ctrl.SetRotationSpd( 6f );
            } else if ( distance > mAnimaCrossTime && distance <= 0.5f ) {
                mMove_Ctrl.SetSpeed( 1.2f );
                mMove_Ctrl.SetRotationSpd( 4f );
            } else {
                mMove_Ctrl.SetSpeed( 1f );
                mMove_Ctrl.SetRotationSpd( 1f );
            }
        } else {
            mMove_Ctrl.SetSpeed( 1f );
            mMove_Ctrl.SetRotationSpd( 1f );
        }

        if ( distance > 0.3f ) {
            mMove_Ctrl.Move( MoveTargetPoint );
        } else {
            mMove_Ctrl.Stop( MoveTargetPoint );
        }
    }

    /// <summary> 波數切換時 移動的方式 </summary>
    void PVPMoveArea() {
        // 播放跑步的動畫
        PlayAnimatorAndChangeState( eActorState.MoveFight );

        mMove_Ctrl.PVPMoveToFight();
    }

    /// <summary> 判斷是否需要重新找目標的function </summary>
    private Actor SerchMoveTarget() {
        float fMinDistance = 999;
        Actor[] actors;
        Actor theActor = null;

        actors = AC.GetActorsByTeamType( actorData.TeamType, eTargetTeam.Them );

        if ( actors == null ) return null;

        for ( int i = 0; i < actors.Length; i++ ) {
            if ( actors[i] == null || actors[i].gameObject == null ) continue;
            if ( actors[i].IsDead ) continue;

            // 取得距離最近的攻擊目標 
            float fTempDistance = Vector3.Distance( GetPos(), actors[i].GetPos() );
            if ( fTempDistance < fMinDistance ) {
                fMinDistance = fTempDistance;
                theActor = actors[i];
            }
        }

        return theActor;
    }

    /// <summary>
    /// Keeps the current target if there is one. Otherwise it takes the first enemy in array order,
    /// not the nearest, whose edge gap is within 5 units, or 15 during Fighting. Finding one
    /// outside Fighting switches the battle to Fighting, which is how a wave's fight starts.
    /// Example: a gap of 4 during ChangeArea sets the target and starts Fighting.
    /// </summary>
    public void SearchAtkTarget() {
        if ( AtkTagetActor != null ) return;

        Actor[] actors = AC.GetActorsByTeamType( actorData.TeamType, eTargetTeam.Them );
        if ( actors == null ) return;

        for ( int i = 0; i < actors.Length; i++ ) {
            if ( actors[i] == null ) continue;
            if ( actors[i].IsDead ) continue;

            // 距離小於能夠發現的距離
            float fDistance = Vector3.Distance( GetPos(), actors[i].GetPos() );
            float fActorRadius = GetActorColliderRadius() + actors[i].GetActorColliderRadius();
            fDistance -= fActorRadius;

            float iSearchDist = 5;
            if ( BC.GetBattleState() == BattleState.Fighting ) {
                iSearchDist = 15;
            }

            if ( fDistance <= iSearchDist ) {
                if ( BC.GetBattleState() != BattleState.Fighting ) {
                    BC.ChangeBattleState( BattleState.Fighting );
                }
                AtkTagetActor = actors[i];
                break;
            }
        }
    }

    /// <summary> 吐出技能 (目前只有 Boss 的AI在吐) </summary>
    public void UseActiveOrAwakeSkillForAi(
        SkillEnum.eSkillType iType
        , string iAnimaState, string iAnimaTriggerStr, Action iCallBack ) {
        // Stores the AI animation overrides and the completion callback before the cast, so
        // UseSkill and SpellSkill can read them.
        mAIAnimaState = iAnimaState;
        mAITriggerStr = iAnimaTriggerStr;
        mAICallBack = iCallBack;

        // For a loop request, normalAtkCount is set to AtkCount. RealUseActiveOrAwakeSkill then
        // clears every use flag for this type, and BeforeUseSkill's final branch sees the count
        // reached and fires the loop skill.
        if ( iType == SkillEnum.eSkillType.loop ) {
            normalAtkCount = memberData.AtkCount;
        } else {
            normalAtkCount = 0;
        }

        // A refused cast clears the current skill and reports completion at once, so the AI does
        // not wait for a skill that never started.
        if ( !UseActiveOrAwakeSkill( iType, true ) ) {
            m_NowUseSkill = SkillEnum.eSkillType.none;

            CallAiFinish();
        }

    }

    /// <summary> 通知 AI update 控制器的方法 </summary>
    private void CallAiFinish() {
        // Only AI actors have callbacks. The callback is copied and both it and the animation
        // overrides are cleared before the call, so the callback can safely start a new AI action.
        if ( actorData.AI == null )
            return;

        if ( mAICallBack != null ) {
            var tAct = mAICallBack;

            ClearAI_CallStateAndTrigger();

            mAICallBack = null;


            if ( tAct != null )
                tAct();

        }
    }

    private void ClearAI_CallStateAndTrigger() {
        mAIAnimaState = string.Empty;
        mAITriggerStr = string.Empty;
    }

    /// <summary> 想要使用 SkillEnum 內定義好的技能 </summary>
    public virtual bool UseActiveOrAwakeSkill( SkillEnum.eSkillType iType
        , bool iIsUICall = false, bool iIsStartSkill = false, bool iIsCo_HostCmd = false ) {
        if ( BC.GetBattleState() != BattleState.Fighting && !iIsStartSkill ) {
            Debug.Log( memberData.RoleName + " 非戰鬥是不給放技能的ˋ ˊ#" );
            return false;
        }

        if ( !GetCanControllActor( iIsUICall, iType ) && actorData.TeamType != eBattleTeam.T_HidenNpc ) {
            return false;
        }

        // Non-UI requests from actors without AI cannot start while another active, awake, awake
        // sub or step 2 skill runs. UI and AI requests are instead held back only while
        // mBeforeVfxGo is alive; Unity treats a destroyed object as null, so the hold ends when
        // that effect is destroyed.
        if ( !iIsUICall && actorData.AI == null ) {
            if ( m_useActiveSkill || m_useAwakeSkill || m_useAwakeSubSkill || m_useStep2Skill ) {
                return false;
            }
        } else {
            if ( mBeforeVfxGo != null )
                return false;
        }

        // 試圖發動的話會沒有作用
        if ( GetNowUseSkillData() != null ) {
            // With a counter-type skill in use, an active request is refused once the stance is no
            // longer held.
            if ( GetNowUseSkillData().GetStartType()
                == SkillEnum.eStartType.CounterAttack )
                if ( !needHoldCounter && m_useActiveSkill )
                    return false;
        }

        if ( m_NowUseSkill == iType ) {
            return false;
        }

        // 決定可不可以吐技能
        if ( iType == SkillEnum.eSkillType.active ) {
            // HP must stay above the sub cost: with a sub cost of 100, an actor at exactly 100 HP
            // cannot cast.
            if ( AC.GetNowMana( actorData.TeamType ) < GetSkillMainCost( SkillEnum.eSkillType.active )
                || actorData.Hp <= GetSkillSubCost( SkillEnum.eSkillType.active ) ) {
                return false;
            }
            if ( Silence || actorData.IsSilentActive ) {
                iType = SkillEnum.eSkillType.normalAtk;
            }
        } else if ( iType == SkillEnum.eSkillType.awake ) {
            if ( Awakeing || Singleton<BattleCenter>.Ins.GetIsUseAwake() ) {
                return false;
            }

            // Awake needs mana for both awake and awake sub, because the sub skill follows: costs
            // of 5000 and 2000 need 7000.
            if ( AC.GetNowMana( actorData.TeamType ) < ( GetSkillMainCost( SkillEnum.eSkillType.awake )
                + GetSkillMainCost( SkillEnum.eSkillType.awakeSub ) )
                || actorData.Hp <= GetSkillSubCost( SkillEnum.eSkillType.awake ) ) {
                return false;
            }
            if ( Silence || actorData.IsSilentAwake ) {
                iType = SkillEnum.eSkillType.normalAtk;
            }
        } else if ( iType == SkillEnum.eSkillType.awakeSub 
            && actorData.TeamType == eBattleTeam.T_Player ) {
            if ( AC.GetNowMana( actorData.TeamType )
                < GetSkillMainCost( SkillEnum.eSkillType.awakeSub )
                || actorData.Hp <=
                GetSkillSubCost( SkillEnum.eSkillType.awakeSub ) ) {
                return false;
            }
            if ( Silence ) {
                iType = SkillEnum.eSkillType.normalAtk;
            }
        }

        if ( iType == SkillEnum.eSkillType.step2 ) {
            if ( IsStep2 ) {
                return false;
            }

            if ( AC.GetNowMana( actorData.TeamType )
                < GetSkillMainCost( SkillEnum.eSkillType.step2 )
                || actorData.Hp <= GetSkillSubCost( SkillEnum.eSkillType.step2 ) ) {
                return false;
            }

            // Saves a non-normal body colour so CompleteSkill can restore it after step 2.
            if ( m_BaseColorType != eActorBodyColorType.normal ) {
                m_BeforeAwakeColorType = m_BaseColorType;
            }

            // 換顏色
            ChangeBaseColor( eActorBodyColorType.normal );
        }

        // 協力戰鬥時由主機判定
        if ( BC.thisBattleType == eBattleType.CoBattle ) {
            if ( iType == SkillEnum.eSkillType.active
                || iType == SkillEnum.eSkillType.loop
                || iType == SkillEnum.eSkillType.awake
                || iType == SkillEnum.eSkillType.awakeSub
               ) {
                if ( iIsCo_HostCmd ) {
                    if ( Silence ) {
                        return false;
                    }
                    return true;
                }

                // 如果是敵方
                if ( actorData.TeamType == eBattleTeam.T_Enemy ) {
                    // 主機需要幫忙放技能
                    if ( Singleton<Co_BattleCenter>.Ins.IsHost ) {
                        Singleton<Co_BattleCenter>
                            .Ins.HostSelfCheck_CanUseSkill( this, iType );
                        return true;
                    } else {
                        return false;
                    }

                } else {
                    if ( Singleton<Co_BattleCenter>.Ins.IsHost ) {
                        Singleton<Co_BattleCenter>.Ins.HostSelfCheck_CanUseSkill( this, iType );
                    } else {
                        Singleton<Co_BattleCenter>
                            .Ins.Send_CoUseSkill( memberData.RoleMain.serialID, iType );
                    }
                    return false;
                }
            }
        }

        return RealUseActiveOrAwakeSkill( iType, iIsUICall, iIsStartSkill );
    }

    /// <summary> 現在角色要放出去的技能 (如果沒有找到技能的目標 放技能失敗) </summary>
    public bool RealUseActiveOrAwakeSkill( SkillEnum.eSkillType iType
        , bool iIsUICall = false, bool iIsStartSkill = false ) {
        if ( BC.GetBattleState() != BattleState.Fighting && !iIsStartSkill ) {
            Debug.Log( memberData.RoleName + " 非戰鬥是不給放技能的ˋ ˊ#" );
            return false;
        }

        if ( !GetCanControllActor( iIsUICall, iType ) && actorData.TeamType != eBattleTeam.T_HidenNpc ) {
            return false;
        }

        if ( !iIsUICall && actorData.AI == null ) {

            if ( m_useActiveSkill || m_useAwakeSkill || m_useAwakeSubSkill || m_useStep2Skill ) {
                return false;
            }
        } else {
            if ( mBeforeVfxGo != null )
                return false;
        }

        if ( m_NowUseSkill == iType ) {
            return false;
        }

        // 被沉默無法放技能
        if ( Silence ) {
            return false;
        }

        CompleteSkill( false, true );

        if ( iType == SkillEnum.eSkillType.active ) {
            m_useActiveSkill = true;
        } else if ( iType == SkillEnum.eSkillType.awake ) {
            m_useAwakeSkill = true;
        } else if ( iType == SkillEnum.eSkillType.awakeSub ) {
            m_useAwakeSubSkill = true;
        } else if ( iType == SkillEnum.eSkillType.step2 ) {
            m_useStep2Skill = true;
        } else {
            Debug.Log( "誰讓你亂放技能的ˋ ˊ#" );

            m_useActiveSkill = false;
            m_useAwakeSkill = false;
            m_useAwakeSubSkill = false;
            m_useStep2Skill = false;
        }

        BeforeUseSkill( iType, iIsUICall );

        return true;
    }

    /// <summary>
    /// Marks a normal attack, critical either when forced or when the visual roll hits. Non-AI
    /// actors count it towards the loop skill; AI actors reset the count.
    /// </summary>
    private void SetNormalAttack(bool iForceCrit = false) {
        if (iForceCrit)
        {
            mCriticalAtk = true;

        }
        else
        {
            mCriticalAtk = SetIsCritForVisual();

        }
        if (actorData.AI == null)
        {
            normalAtkCount++;
        }
        else
        {
            normalAtkCount = 0;
        }

        if (mCriticalAtk)
        {
            m_NowUseSkill = SkillEnum.eSkillType.CriticalAtk;

        }
        else
        {
            m_NowUseSkill = SkillEnum.eSkillType.normalAtk;
        }
    }

    /// <summary> 設置暴擊, 只給外觀 </summary>
    private bool SetIsCritForVisual() {
        float f;
        float crit;

        crit = BattleFormula.Get_Final_crit( this, 0f, out f );

        return BattleFormula.GetRandomIsOnRange( crit, this );
    }

    /// <summary> 吐出技能 前置動作 -> 沉默判定與處理 </summary>
    public virtual void BeforeUseSkill( SkillEnum.eSkillType iType, bool iIsUICall = false ) {
        // 控制使用技能的狀態
        m_useingSkill = true;

        // Silence wins over every flag and gives a normal attack, critical only when CriticalAtk
        // was requested.
        if ( Silence ) {
            SetNormalAttack( iType == SkillEnum.eSkillType.CriticalAtk );

        } else if ( m_useAwakeSkill ) {
            if ( AC.GetNowMana( actorData.TeamType ) >= 
                GetSkillMainCost( SkillEnum.eSkillType.awake )
                + GetSkillMainCost( SkillEnum.eSkillType.awakeSub )
                && actorData.Hp > 
                GetSkillSubCost( SkillEnum.eSkillType.awake ) 
                && !actorData.IsSilentAwake ) {
                // The awake cooldown is not set here. That happens when the follow-up awake sub is
                // cast.
                m_NowUseSkill = SkillEnum.eSkillType.awake;

                // 如果是教學戰鬥而且是自己的角色
                if ( BC.GetIsTurtorial()
                    && actorData.TeamType == eBattleTeam.T_Player
                    && BC.GetTurtorial() != null ) {
                    TeachingModule.InputID_Occur_GetTeachingInputResult_static( "23_03" );
                }
            } else {
                m_useActiveSkill = false;
                m_useingSkill = false;
                CompleteSkill();
            }
        } else if ( m_useAwakeSubSkill ) {
            if ( AC.GetNowMana( actorData.TeamType ) >=
                GetSkillMainCost( SkillEnum.eSkillType.awakeSub ) &&
                actorData.Hp > GetSkillSubCost( SkillEnum.eSkillType.awakeSub ) &&
                BC.GetBattleTime() >= actorData.NextAwakeAtkTime ) {
                m_NowUseSkill = SkillEnum.eSkillType.awakeSub;

                actorData.NowAwakeAtkTime = BC.GetBattleTime();
                // Example: cast at battle time 30 with a 12 s cooldown makes the next awake sub
                // possible at 42.
                actorData.NextAwakeAtkTime = actorData.NowAwakeAtkTime +
                    memberData.ActorSkills[8].SkillData.GetSkillCDTime( this );
            } else {
                m_useAwakeSubSkill = false;
                m_useingSkill = false;
                CompleteSkill();
            }
        } else if ( m_useStep2Skill ) {
            if ( AC.GetNowMana( actorData.TeamType )
                >= GetSkillMainCost( SkillEnum.eSkillType.step2 ) &&
                actorData.Hp > GetSkillSubCost( SkillEnum.eSkillType.step2 ) ) {
                m_NowUseSkill = SkillEnum.eSkillType.step2;
                // Entering step 2 removes every effect on the actor.
                Singleton<SkillEffectManager>.Ins.ClearActorEffect( this, -1 );
            } else {
                m_useStep2Skill = false;
                m_useingSkill = false;
                CompleteSkill();
            }
        } else if ( m_useActiveSkill ) {
            // Hidden NPCs ignore the active cooldown.
            if ( BC.GetBattleTime() >= actorData.NextActiveSkillTime
                || actorData.TeamType == eBattleTeam.T_HidenNpc ) {
                if ( memberData.ActorSkills[2] != null
                    && memberData.ActorSkills[2].SkillData != null
                    && !actorData.IsSilentActive ) {
                    if ( AC.GetNowMana( actorData.TeamType ) >=
                        GetSkillMainCost( SkillEnum.eSkillType.active )
                        && actorData.Hp > GetSkillSubCost( SkillEnum.eSkillType.active ) ) {
                        actorData.NowActiveSkillTime = BC.GetBattleTime();
                        actorData.NextActiveSkillTime = actorData.NowActiveSkillTime +
                            memberData.ActorSkills[2].SkillData.GetSkillCDTime( this );

                        m_NowUseSkill = SkillEnum.eSkillType.active;
                    } else {
                        m_useActiveSkill = false;
                        m_useingSkill = false;
                        CompleteSkill();
                    }

                } else {
                    m_useActiveSkill = false;
                    m_useingSkill = false;
                    CompleteSkill();
                }
            } else {
                m_useActiveSkill = false;
                m_useingSkill = false;
                CompleteSkill();
            }
        } else {
            // A negative AtkCount disables the loop skill. Example with AtkCount 3: after three
            // normal attacks the fourth request fires the loop skill if it is off cooldown.
            // Otherwise a normal attack raises the count to 4 and the loop is tried again on the
            // next request.
            if ( ( normalAtkCount >= memberData.AtkCount
                && memberData.AtkCount >= 0 )
                || actorData.TeamType == eBattleTeam.T_HidenNpc ) {
                if ( memberData.ActorSkills[3] != null ) {
                    if ( BC.GetBattleTime() >= actorData.NextLoopAtkTime
                        || actorData.TeamType == eBattleTeam.T_HidenNpc ) {
                        normalAtkCount = 0;
                        if ( memberData.ActorSkills[3] != null && memberData.ActorSkills[3].SkillData != null ) {
                            actorData.NowLoopAtkTime = BC.GetBattleTime();
                            actorData.NextLoopAtkTime = actorData.NowLoopAtkTime +
                                memberData.ActorSkills[3].SkillData.GetSkillCDTime( this );

                            m_NowUseSkill = SkillEnum.eSkillType.loop;
                        } else {
                            SetNormalAttack( iType == SkillEnum.eSkillType.CriticalAtk );
                        }
                    } else {
                        SetNormalAttack( iType == SkillEnum.eSkillType.CriticalAtk );
                    }
                } else {
                    SetNormalAttack( iType == SkillEnum.eSkillType.CriticalAtk );
                }
            } else {
                SetNormalAttack( iType == SkillEnum.eSkillType.CriticalAtk );
            }
        }

        // Random.Range(0, 100) returns 0 to 99, so a chance of 10 passes on 11 of the 100 values.
        // The barrage message is only sent once the battle UI is loaded.
        if ( BC.OpenBattleBarrage ) {
            if (UnityEngine.Random.Range(0, 100) <= BC.ShowBattleBarageChance
                    && BC.IsLoadBattleUI) {
                BC.SendMsgToUI( eBattleShowEventType.BattleBarrage, this );
            }
        }

        // Costs, targets and start-up run only if the slot exists, so a missing skill leaves
        // m_useingSkill set with nothing started.
        if ( m_NowUseSkill != SkillEnum.eSkillType.none
            && memberData.ActorSkills[(int)m_NowUseSkill] != null
            && memberData.ActorSkills[(int)m_NowUseSkill].SkillData != null ) {
            SkillTarget = SelectSkillTarget( m_NowUseSkill );
            if ( SkillTarget != null && SkillTarget.Length > 0 ) {
                //轉身 - 面向
                ChangeActorForward( SkillTarget[0] );
            }

            //技能花費
            AC.AddMana( -memberData.ActorSkills[(int)m_NowUseSkill].SkillData.mainCost
                , actorData.TeamType );

            // The HP cost is removed directly from actorData.Hp.
            actorData.Hp -= GetSkillSubCost( m_NowUseSkill );
            if ( BC.IsGlobalFight && actorData.TeamType == eBattleTeam.T_Enemy &&
                memberData.ActorSkills[(int)m_NowUseSkill].SkillData.mainCost > 0 ) {
                // World boss casts report the main cost divided by 1000 to the UI.
                BC.SendMsgToUI( eBattleShowEventType.WB_CastSkill,
                    memberData.ActorSkills[(int)m_NowUseSkill].SkillData.mainCost / 1000 );
            }

            // 取得技能前置類型
            SkillEnum.eStartType iGetStartType = memberData.ActorSkills[(int)m_NowUseSkill]
                .SkillData.GetStartType();

            // A UI-cast active or awake skill, or any step 2, overrides held stances: reflect,
            // counter and spell are stopped and any sustained skill timer is zeroed.
            if ( ( iIsUICall &&
                ( m_NowUseSkill == SkillEnum.eSkillType.active
                || m_NowUseSkill == SkillEnum.eSkillType.awake ) )
                || m_NowUseSkill == SkillEnum.eSkillType.step2 ) {
                // 吐技能時去除 詠唱與反彈技能~!!
                if ( mThornsSkill ) {
                    StopThorns();
                }
                if ( needHoldCounter ) {
                    StopCounterState();
                }
                if ( IsSpelling() ) {
                    StopSpell();
                }

                if ( SkillKeepTime > 0 ) {
                    SkillKeepTime = 0;
                    SkillCanKeepTime = 0;
                }
            }

            if ( actorData.TeamType == eBattleTeam.T_Player ) {
                AC.AddUseSkillRecord( this, m_NowUseSkill );
            }

            if ( mMove_Ctrl != null ) {
                mMove_Ctrl.Stop( AtkTagetActor );
            }

            if ( Singleton<BattleCenter>.Ins.IsNeedSendLog
                && actorData.TeamType == eBattleTeam.T_Player ) {
                if ( iType == SkillEnum.eSkillType.active
                    || iType == SkillEnum.eSkillType.awake
                    || iType == SkillEnum.eSkillType.awakeSub
                    || iType == SkillEnum.eSkillType.loop ) {
                    string msg = memberData.RoleName + " 使用了 " + iType;
                    Singleton<BattleCenter>.Ins.AddBattleLog( msg );
                }
            }

            // Spell, counter and reflect are started by name so that StopCoroutine with the same
            // name can end them. UseSkill is started from an enumerator and cannot be stopped by
            // name.
            switch ( iGetStartType ) {
            case SkillEnum.eStartType.FlashStart:
                StartCoroutine( UseSkill() );
                break;
            case SkillEnum.eStartType.Singing:
                StartCoroutine( "SpellSkill" );
                break;
            case SkillEnum.eStartType.CounterAttack:
                StartCoroutine( "CounterAtk" );
                break;
            case SkillEnum.eStartType.Thorns:
                StartCoroutine( "Thorns" );
                break;
            }

        }
    }

    public bool IsSpelling() {
        return spellingSkill;
    }

    /// <summary> 施放詠唱魔法需要的時間 </summary>
    /// <returns></returns>
    public IEnumerator SpellSkill() {
        spellingSkill = true;
        SpellTime = 0;

        // 詠唱動作的標籤
        PlayAnimatorAndChangeState( eActorState.Spell, true, string.Empty, mAITriggerStr );
        // The AI trigger is used by the spell animation and then cleared, so UseSkill does not
        // replay it.
        mAITriggerStr = string.Empty;
        SkillEnum.eSkillType tempSkillType = m_NowUseSkill;
        CreatSpellorCounterVfx( tempSkillType );

        NeedToSpellTime =
            memberData.ActorSkills[(int)tempSkillType].SkillData.GetSingTime();

        // Tutorial battles resume all time groups when a spell starts.
        if ( BC.GetIsTurtorial() ) {
            BC.TimeGroupController.ResumeAllGroupTimeForRPS();
        }

        // StopSpell from outside sets spellingSkill to false, which ends this loop and skips
        // UseSkill.
        while ( SpellTime < NeedToSpellTime && spellingSkill ) {
            if ( CheckTargetAllDead() ) {
                SkillTarget =
                    SelectSkillTarget( m_NowUseSkill );

                if ( CheckTargetAllDead() ) {
                    CancleSpellByMyself();
                }
            }

            float fDeltaTime = Time.deltaTime;

            if ( ScriptRunSpeed != 0 )
                SpellTime += fDeltaTime;

            yield return new WaitForSeconds( fDeltaTime );
        }

        if ( m_spellEffect ) {
            SetToVfxPool( m_spellEffect );
            m_spellEffect = null;
        }

        if ( spellingSkill ) {
            StartCoroutine( UseSkill() );

            spellingSkill = false;
        }
    }

    /// <summary>
    /// A null array counts as all dead, and null entries are skipped, so an array holding only
    /// nulls also counts as all dead.
    /// </summary>
    public bool CheckTargetAllDead() {
        bool isTargetAllDead = true;
        if ( SkillTarget == null )
            return isTargetAllDead;

        for ( int i = 0; i < SkillTarget.Length; i++ ) {
            if ( SkillTarget[i] == null )
                continue;
            if ( !SkillTarget[i].IsDead ) {
                isTargetAllDead = false;
                break;
            }
        }
        return isTargetAllDead;
    }

    /// <summary>
    /// The refund must come first, because AddMp reads m_NowUseSkill to find the cost and reset the
    /// cooldown, and CompleteSkill sets it to none.
    /// </summary>
    public void CancleSpellByMyself(bool iNeedResumeMP = true) {
        if (iNeedResumeMP)
            AddMp( eAddMpType.CancleSpellByMyself );
        StopSpell();
        CompleteSkill();
    }

    /// <summary> 強制取消施放魔法的方法 </summary>
    public void StopSpell() {
        if ( m_spellEffect ) {
            SetToVfxPool( m_spellEffect );
            m_spellEffect = null;
        }
        StopCoroutine( "SpellSkill" );
        spellingSkill = false;
        SpellTime = 0;
    }

    /// <summary> 產生詠唱技能或反擊技能 的 Vfx </summary>
    public void CreatSpellorCounterVfx( SkillEnum.eSkillType iSkillType ) {
        SkillVFXData iVfxData = GetSkillVfx( iSkillType );
        if ( iVfxData == null ) {
            Debug.LogError( memberData.RoleName + " : " + iSkillType + "技能資料為空~!! 請找小周" );
            return;
        } else {
            if ( iVfxData.vfxSpell == "-1" ) {
                return;
            }
        }

        // 施法特效
        if ( m_spellEffect != null ) {
            // A leftover casting effect is destroyed, not pooled.
            Destroy( m_spellEffect );
        }

        // 依技能 ID 產生 Counter/施法 物件
        if ( myRoots == null ) {
            Debug.LogError( gameObject.name + " : myRoots == NULL~!! 請找阿德" );
            return;
        } else {
            if ( myRoots.Main_Root == null ) {
                Debug.LogError( gameObject.name + " : myRoots.Main_Root == NULL~!! 請找阿德" );
                return;
            }
        }

        if ( iVfxData.vfxSpell == "-1" ) {
            Debug.LogError( iVfxData.vfxID + " 的 vfxSpell == NULL~!!" );
            return;
        }

        if ( IsContainVfxObj( iVfxData.vfxSpell ) ) {
            m_spellEffect = mVfxObjPool[iVfxData.vfxSpell];
            m_spellEffect.transform.position = myRoots.Main_Root.position;
            m_spellEffect.transform.rotation = myRoots.Main_Root.rotation;

            mVfxObjPool[iVfxData.vfxSpell] = null;

            m_spellEffect.SetActive( true );
        } else {
            var oAsset =
            Singleton<AssetCreatorModule>.Ins.LoadForBattle( iVfxData.vfxSpell );
            if ( oAsset == null ) {
                Debug.LogError( iVfxData.vfxID + " 的 vfxSpell == NULL~!!" );
                return;
            }

            m_spellEffect = BC.InstantiateObj( oAsset, myRoots.Main_Root.position, myRoots.Main_Root.rotation );
            m_spellEffect.name = iVfxData.vfxSpell;
        }

        // Time-group control, parenting to Main_Root and skill scaling apply to pooled and new
        // objects alike.
        if ( m_spellEffect != null ) {
            AddTimeCtrlForGO( m_spellEffect );

            m_spellEffect.transform.SetParent( myRoots.Main_Root );

            GetSkillScale( m_spellEffect );
        }

    }

    /// <summary> 執行反擊技 </summary>
    /// <returns></returns>
    public virtual IEnumerator CounterAtk() {
        SkillEnum.eSkillType tempSkillType = m_NowUseSkill;
        // 施法動作
        PlayAnimatorAndChangeState( eActorState.Counter );

        CounterCanHoldTime =
            memberData.ActorSkills[(int)tempSkillType].SkillData.GetSingTime();
        CounterHoldTime = CounterCanHoldTime;
        needHoldCounter = true;
        CreatSpellorCounterVfx( tempSkillType );

        while ( CounterHoldTime > 0 && needHoldCounter ) {
            PlayAnimatorAndChangeState( eActorState.Counter ); //再次確認為跑反擊的動畫 - 避免剛剛上下都是在反擊判定處沒機會播動畫

            float fDeltaTime = Time.deltaTime;

            if ( ScriptRunSpeed != 0 )
                CounterHoldTime -= fDeltaTime;

            yield return new WaitForSeconds( fDeltaTime );
        }

        if ( nowState == eActorState.Counter ) {
            StopCounterState();
            CompleteSkill();
        }
    }

    /// <summary> 確認可以反擊時結算的方法 </summary>
    public void CallCounterAtk( Actor iTarget ) {
        if ( nowState == eActorState.Counter ) {
            StopCounterState();

            SkillTarget = new Actor[1] { iTarget };
            ChangeActorForward( iTarget );

            BC.SendMsgToUI( eBattleShowEventType.ShowCounterIcon, iTarget, eCounterIconStatus.CounterFind );

            Singleton<ActorController>.Ins.AddBattleCount_Counter( this );

            StartCoroutine( UseSkill() );
        }
    }

    /// <summary> 停止反擊狀態 </summary>
    public void StopCounterState() {
        if ( m_spellEffect ) {
            Destroy( m_spellEffect );
        }

        StopCoroutine( "CounterAtk" );
        needHoldCounter = false;
        CounterHoldTime = 0;
    }
    
    /// <summary> 是否為反彈狀態 </summary>
    public bool IsThorns {
        get {
            return mThornsSkill;
        }
    }

    /// <summary> 吐出反彈技能 </summary>
    public virtual IEnumerator Thorns() {
        // 取得目前技能
        SkillEnum.eSkillType tempSkillType = m_NowUseSkill;
        mThornsSkill = true;
        mIsUseThornsSkill = false;
        m_TempThornSkill = tempSkillType;

        SpellTime = 0;

        // 施法動作 - MDEF站姿
        PlayAnimatorAndChangeState( eActorState.Thorn );

        // 創造施法vfx
        CreatSpellorCounterVfx( tempSkillType );

        // 執行反彈時間
        SkillCanKeepTime =
            memberData.ActorSkills[(int)tempSkillType].SkillData.GetKeepTime();
        SkillKeepTime = SkillCanKeepTime;

        // 執行反彈次數
        ThornsSkillKeepCount = memberData.ActorSkills[(int)tempSkillType].SkillData.keepCount;

        // 加上反彈標記效果
        SkillEffect tSkillEffect = new SkillEffect( BC.GetBattleSettingValue(
            eBattleSettingsData.ThornUseShield ), 1 );

        Singleton<SkillEffectManager>.Ins
            .SetEffect( this, this, tSkillEffect
            , SkillEnum.eSkillType.active, false, false, false, false );

        // Any of the three ending ends the stance: time out, StopThorns, or the last reflect used.
        while ( SkillKeepTime > 0 && mThornsSkill && ThornsSkillKeepCount > 0 ) {
            yield return new WaitForSeconds( Time.deltaTime );
        }

        // Keeps the stance until the reflect already playing finishes.
        while ( mIsUseThornsSkill ) {
            yield return new WaitForSeconds( Time.deltaTime );
        }


        // 清除施法
        if ( m_spellEffect ) {
            Destroy( m_spellEffect );
        }

        if ( mThornsSkill ) {
            StopThorns();
            CompleteSkill();
        }
    }

    /// <summary> 吐出反彈技能 </summary>
    public void CallThornsAtk( Actor iTarget ) {
        if ( nowState == eActorState.Thorn && !mIsUseThornsSkill ) {
            mIsUseThornsSkill = true;

            SkillTarget = new Actor[1] { iTarget };
            ChangeActorForward( iTarget );

            m_NowUseSkill = m_TempThornSkill;
            StartCoroutine( UseSkill() );
        }

    }

    /// <summary> 戰鬥中心call的反彈技能取消條文 </summary>
    private void CancleThornsByMyself() {
        StopThorns();
        CompleteSkill();
    }

    /// <summary> 執行強制反彈取消 </summary>
    public void StopThorns() {
        if ( m_spellEffect ) {
            Destroy( m_spellEffect );
        }
        mThornsSkill = false;
        mIsUseThornsSkill = false;
        SkillKeepTime = 0;
        ThornsSkillKeepCount = 0;

        int iThornMarkBuff =
            BC.GetBattleSettingValue( eBattleSettingsData.ThornUseShield );

        // 取消自己身上的反彈狀態 毀掉上面加的 buff
        if ( Singleton<SkillEffectManager>.Ins.ActorEffects.ContainsKey( this ) ) {
            List<TimeToEffect> myBuff = Singleton<SkillEffectManager>
                .Ins.ActorEffects[this];

            if ( myBuff != null ) {
                foreach ( var buff in Singleton<SkillEffectManager>.Ins.ActorEffects[this] ) {
                    if ( buff != null ) {
                        if ( buff.skillEffect.SkillEffectDataSetting
                            .effectID == iThornMarkBuff ) {
                            buff.BeOtherSkillCancle = true;
                        }
                    }
                }
            }
        }

        StopCoroutine( "Thorns" );
    }
    
    /// <summary> 開始運作技能 -- 步驟最多 </summary>
    public virtual IEnumerator UseSkill() {
        // 如果還活者而且有技能的話 - 讓誰來放都可以
        if ( !IsDead && m_NowUseSkill != SkillEnum.eSkillType.none ) {
            // 預存變數使用
            bool _useActive = m_useActiveSkill;
            // The flags and types are copied because CompleteSkill, or a newer skill, can change
            // the fields during the yields below.
            bool _useAwake = m_useAwakeSkill;
            bool _useAwakeSub = m_useAwakeSubSkill;
            bool _useStep2 = m_useStep2Skill;
            SkillEnum.eSkillType _nowUseSkillType = m_NowUseSkill;
            SkillEnum.eSkillType _lastUseSkillType = m_LastUseSkill;

            // 取得機能物件的資料
            SkillVFXData vfx = GetSkillVfx( _nowUseSkillType );
            SkillData_Catch _nowUseSkillData = GetNowUseSkillData();

            bool beCounter = false;

            GameObject _VfxBeforeSkill = null;

            // Without effect data the skill completes at once. The yield gives the completion one
            // frame before the hidden NPC awake UI is cleared.
            if ( vfx == null ) {
                Debug.LogError( this.gameObject + "技能 : " + _nowUseSkillType
                                               + " 的Vfx 資料為空 " );
                CompleteSkill();
                yield return null;

                if ( actorData.TeamType == eBattleTeam.T_HidenNpc ) {
                    BC.SetIsOnAwakeForUI( false );
                }
                yield break;
            }

            // 技能施放前 的Vfx
            if ( vfx.vfxBeforeSkill != "-1" ) {
                var oAsset =
                Singleton<AssetCreatorModule>.Ins.LoadForBattle( vfx.vfxBeforeSkill );
                if ( oAsset != null ) {
                    _VfxBeforeSkill = BC.InstantiateObj( oAsset,
                        myRoots.Main_Root.position, myRoots.Main_Root.rotation );

                    _VfxBeforeSkill.name = vfx.vfxBeforeSkill;
                }

                if ( _VfxBeforeSkill != null ) {
                    _VfxBeforeSkill.transform.SetParent( myRoots.Main_Root );
                    _VfxBeforeSkill.transform.localScale = Vector3.one;

                    GetSkillScale( _VfxBeforeSkill );
                }

                mBeforeVfxGo = _VfxBeforeSkill;
            }

            switch ( _nowUseSkillType ) {
            // For active skills with a pre-skill effect, a staged cut-in runs: the buff effect
            // restarts, the skill name shows, other time groups pause for player, hidden NPC and
            // counter casts, and the cut-in's first clip is waited out.
            case SkillEnum.eSkillType.active:
                PlayAnimatorAndChangeState( eActorState.Active );

                // 當vfx 有技能前置物件時才有主動大樂透
                if ( vfx.vfxBeforeSkill != "-1" ) {
                    bool _isPause = false;

                    // ========== 主動技能時處理攝影機 ==========
                    if ( mBuffSkill_Go != null ) {
                        // Turning the object off and on restarts its effect from the beginning.
                        mBuffSkill_Go.SetActive( false );
                        mBuffSkill_Go.SetActive( true );
                    }

                    // 產生技能名稱顯示
                    if ( BC.IsLoadBattleUI ) {
                        if ( actorData.TeamType == eBattleTeam.T_Player 
                            || actorData.TeamType == eBattleTeam.T_HidenNpc ) {
                            BC.SendMsgToUI( eBattleShowEventType.SkillName, _nowUseSkillData
                                            , this );
                        }
                    }

                    if ( _nowUseSkillData != null ) {
                        if ( actorData.TeamType == eBattleTeam.T_Player ||
                            actorData.TeamType == eBattleTeam.T_HidenNpc ||
                            _nowUseSkillData.GetStartType() == SkillEnum.eStartType.CounterAttack ) {
                            _isPause = true;

                            if ( _nowUseSkillData.GetStartType()
                                                  == SkillEnum.eStartType.CounterAttack )
                                BC.SendMsgToUI( eBattleShowEventType.ShowFlowTip
                                                , actorData.TeamType == eBattleTeam.T_Player ?
                                                BattleFlowTipType.YouCounter :
                                                BattleFlowTipType.EnemyCounter );

                            BC.TimeGroupController.PauseAllGroupExceptMe(this);

                            if ( actorData.TeamType == eBattleTeam.T_Player )
                                BC.BattleCamera.SkillMaskCtrl(true,true,this);
                        }
                    }

                    Animator _vfx_Animator = null;
                    if ( _VfxBeforeSkill != null )
                        _vfx_Animator = _VfxBeforeSkill.GetComponent<Animator>();

                    if ( _vfx_Animator != null
                        && _vfx_Animator.runtimeAnimatorController != null
                        && _vfx_Animator.runtimeAnimatorController.animationClips != null ) {
                        float _StopTime = _vfx_Animator.runtimeAnimatorController
                                .animationClips[0].length;

                        _StopTime += Time.time;

                        float _CanInterupTime = Time.time + 1f;

                        // Waits for the cut-in clip. Hidden NPC active skills in global fights can
                        // be skipped with a mouse press after the first second.
                        while ( Time.time < _StopTime ) {
                            yield return new WaitForSeconds( Time.deltaTime );

                            if ( Input.GetMouseButton( 0 ) && Time.time > _CanInterupTime
                                && actorData.TeamType == eBattleTeam.T_HidenNpc
                                && GetNowUseSkillType() == SkillEnum.eSkillType.active
                                && Singleton<BattleCenter>.Ins.IsGlobalFight ) {
                                _StopTime = -1;
                                break;
                            }
                        }
                    }

                    // ========== 主動技能時處理攝影機 ==========
                    if ( _isPause ) {
                        if ( actorData.TeamType == eBattleTeam.T_HidenNpc ||
                            _nowUseSkillData != null &&
                            _nowUseSkillData.GetStartType() == SkillEnum.eStartType.CounterAttack ) {
                                BC.TimeGroupController.ResumeAllGroupTimeForRPS( this );
                        } else {
                            // 如果不是瞬發 或者 多段發動 讓除了自己外的人都行動
                            if ( _nowUseSkillData != null ) {
                                if ( _nowUseSkillData.startType != 0
                                    || _nowUseSkillData.keepTime > 0
                                    || _nowUseSkillData.keepCount > 1 ) {
                                    BC.TimeGroupController.ResumeAllGroupTimeForRPS( this );
                                }
                            }
                        }
                    }

                    if ( actorData.TeamType == eBattleTeam.T_Player ) {
                        BC.BattleCamera.SkillMaskCtrl( false, true );
                        BC.BattleCamera.NeedTopFollow( this, true );
                        BC.SendMsgToUI( eBattleShowEventType.CloseSkillName, this, false );
                    }

                    if ( _VfxBeforeSkill != null ) {
                        Destroy( _VfxBeforeSkill );
                    }
                }

                // 當角色時間暫停中時
                while ( ScriptRunSpeed == 0 ) {
                    yield return new WaitForEndOfFrame();
                }

                BC.BattleCamera.NeedTopFollow( this , false );

                // 主動技能期間如果被反擊就不觸發動畫
                beCounter = CheckCounterSkill( _nowUseSkillType );
                if ( !beCounter ) {
                    PlayAnimatorAndChangeState( eActorState.ActiveSkill, true, mAIAnimaState, mAITriggerStr );
                    ClearAI_CallStateAndTrigger();
                }
                break;
            case SkillEnum.eSkillType.loop:
                // 當角色時間暫停中時
                while ( ScriptRunSpeed == 0 ) {
                    yield return new WaitForEndOfFrame();
                }


                beCounter = CheckCounterSkill( _nowUseSkillType );
                if ( !beCounter ) {
                    PlayAnimatorAndChangeState( eActorState.LoopSkill, true, mAIAnimaState, mAITriggerStr );
                    ClearAI_CallStateAndTrigger();
                }

                if ( _VfxBeforeSkill != null ) {
                    Destroy( _VfxBeforeSkill );
                }
                break;
            case SkillEnum.eSkillType.normalAtk:
                PlayAnimatorAndChangeState( eActorState.NormalAttack, true, mAIAnimaState, mAITriggerStr );
                ClearAI_CallStateAndTrigger();

                if ( _VfxBeforeSkill != null ) {
                    Destroy( _VfxBeforeSkill );
                }
                break;
            case SkillEnum.eSkillType.CriticalAtk:
                PlayAnimatorAndChangeState( eActorState.CriticalAttack, true, mAIAnimaState, mAITriggerStr );
                ClearAI_CallStateAndTrigger();


                if ( _VfxBeforeSkill != null ) {
                    Destroy( _VfxBeforeSkill );
                }

               
                    break;
            case SkillEnum.eSkillType.step2:
                // Step 2 marks the awake UI, plays the transform state, applies the battle's step
                // 2 effect to the actor and enters the step 2 phase.
                BC.SetIsOnAwakeForUI( true );

                PlayAnimatorAndChangeState( eActorState.Step2 );//變身

                if ( BC.Step2SkillEffect != null ) {
                    Singleton<SkillEffectManager>.Ins.SetEffect(
                        this, this, BC.Step2SkillEffect, SkillEnum.eSkillType.step2 );
                }

                SetStep2State( true );

                if ( _VfxBeforeSkill != null ) {
                    Destroy( _VfxBeforeSkill );
                }
                break;

            // With a pre-skill effect, awake runs a staged cut-in: screen fade, body colour saved
            // and reset, awake layer, cut-in cameras drawn into the player or enemy texture, a
            // timing-only SkillCheck, removal after the DestroyBeforeAwakeVfx delay, and all other
            // time groups paused for the name display time.
            case SkillEnum.eSkillType.awake:
                BC.SetIsOnAwakeForUI( true );

                if ( _VfxBeforeSkill != null ) {
                    // 關閉怪畫面包含主角
                    Singleton<LoadingViewModule>.Ins.AlphaLoading( true );

                    if ( m_BaseColorType != eActorBodyColorType.normal ) {
                        m_BeforeAwakeColorType = m_BaseColorType;
                    }

                    ChangeBaseColor( eActorBodyColorType.normal );

                    float _removeTime = BC.GetBattleSettingValue(
                       eBattleSettingsData.DestroyBeforeAwakeVfx ) / 1000f;

                    float _displayTime = BC.GetBattleSettingValue(
                       eBattleSettingsData.AwakeNameDisplayTime ) / 1000f;

                    ChangeGameObjToLayer( _nowUseSkillType, "AwakeSkill", this, false );

                    if ( _VfxBeforeSkill != null ) {
                        for ( int i = 0; i < _VfxBeforeSkill.transform.childCount; i++ ) {
                            if ( BC.AwakeTipTexture != null
                                && _VfxBeforeSkill.transform.GetChild( i ) != null
                                && _VfxBeforeSkill.transform.GetChild( i )
                                .GetComponent<Camera>() != null ) {
                                if ( actorData.TeamType == eBattleTeam.T_Player ) {
                                    _VfxBeforeSkill.transform.GetChild( i ).GetComponent<Camera>()
                                        .targetTexture = BC.AwakeTipTexture;
                                } else {
                                    _VfxBeforeSkill.transform.GetChild( i ).GetComponent<Camera>()
                                        .targetTexture = BC.AwakeTipTexture_Enemy;
                                }
                            }
                        }

                        // 用 SkillCheck 計算時間 並執行刪除物件 -- 統一共用時間計算
                        AddSkillCheckToObj( _nowUseSkillType, _VfxBeforeSkill, vfx, null , false );

                        Destroy( _VfxBeforeSkill, _removeTime );
                    }

                    PlayAnimatorAndChangeState( eActorState.Active_Awake );

                    if ( BC.IsLoadBattleUI ) {
                        BC.SendMsgToUI( eBattleShowEventType.AwakeName,
                            actorData.SeatNumber, true, actorData.TeamType );
                    }

                    // 讓除了這個角色外的所有角色都停止
                    BC.TimeGroupController.PauseAllGroupExceptMe(this);

                    yield return new WaitForSeconds( _displayTime );

                    if ( BC.IsLoadBattleUI ) {
                        BC.SendMsgToUI( eBattleShowEventType.AwakeName,
                            actorData.SeatNumber, false, actorData.TeamType );
                    }
                }

                // The awake skill's own effects, and each extra effect on them, are applied to the
                // caster.
                var _needCastAwakeEffect = memberData.ActorSkills[(int)_nowUseSkillType].GetSkillEffectData();
                if ( _needCastAwakeEffect != null ) {
                    for ( int i = 0; i < _needCastAwakeEffect.Length; i++ ) {
                        if ( _needCastAwakeEffect[i] != null ) {
                            Singleton<SkillEffectManager>.Ins.SetEffect( this,
                                this,
                                _needCastAwakeEffect[i],
                                SkillEnum.eSkillType.awake );
                        }

                        if ( _needCastAwakeEffect[i] != null && _needCastAwakeEffect[i].extraEffect != null ) {
                            for ( int j = 0; j < _needCastAwakeEffect[i].extraEffect.Length; j++ ) {
                                if ( _needCastAwakeEffect[i].extraEffect[j] != null ) {
                                    Singleton<SkillEffectManager>.Ins
                                        .SetEffect( this, this, _needCastAwakeEffect[i].extraEffect[j],
                                                    SkillEnum.eSkillType.awake );
                                }
                            }
                        }
                    }
                }

                PlayAnimatorAndChangeState( eActorState.Awake, true, mAIAnimaState, mAITriggerStr );
                ClearAI_CallStateAndTrigger();

                // Enters the awakening state, which CheckAutoUseSkill reads to pick active rather
                // than awake.
                SetAwakeingState( true );
                break;

            case SkillEnum.eSkillType.awakeSub:
                BC.SetIsOnAwakeForUI( true );

                if ( m_BaseColorType != eActorBodyColorType.normal ) {
                    m_BeforeAwakeColorType = m_BaseColorType;
                }
                ChangeBaseColor( eActorBodyColorType.normal );

                PlayAnimatorAndChangeState( eActorState.AwakeSub, true, mAIAnimaState, mAITriggerStr );
                ClearAI_CallStateAndTrigger();

                if ( _VfxBeforeSkill != null ) {
                    Destroy( _VfxBeforeSkill );
                }
                break;
            default:
                if ( _VfxBeforeSkill != null ) {
                    Destroy( _VfxBeforeSkill );
                }
                break;
            }

            // Runs when no counter interrupted the skill. A vfxMyself of "-1" means no main
            // effect, and the else branch at the end then handles completion.
            if ( !beCounter && _nowUseSkillType != SkillEnum.eSkillType.none ) {
                // 數值計算動作 + 產生技能物件
                UnityEngine.Object obj = null;

                // 技能物件
                GameObject _skillVfx = null;

                if ( vfx.vfxMyself == "-1" ) {
                    Debug.Log( vfx.vfxID + "vfxMyself : " + vfx.vfxMyself );
                } else if ( IsContainVfxObj( vfx.vfxMyself ) ) {
                    _skillVfx = mVfxObjPool[vfx.vfxMyself];
                    _skillVfx.transform.position = myRoots.Main_Root.position;
                    _skillVfx.transform.rotation = myRoots.Main_Root.rotation;
                    _skillVfx.transform.SetParent( myRoots.Main_Root );
                    _skillVfx.transform.localScale = Vector3.one;


                    mVfxObjPool[vfx.vfxMyself] = null;

                    _skillVfx.SetActive( true );
                } else {
                    obj =
                    Singleton<AssetCreatorModule>.Ins.LoadForBattle( vfx.vfxMyself );
                    _skillVfx = BC.InstantiateObj( obj,
                                                           myRoots.Main_Root.position ,
                                                           myRoots.Main_Root.rotation );
                    _skillVfx.name = vfx.vfxMyself;
                    _skillVfx.transform.SetParent( myRoots.Main_Root );
                    _skillVfx.transform.localScale = Vector3.one;
                }

                if ( _skillVfx != null ) {
                    // ========== 技能視覺相關 ==========
                    if ( _nowUseSkillType == SkillEnum.eSkillType.normalAtk
                        || _nowUseSkillType == SkillEnum.eSkillType.CriticalAtk ) {
                        // Normal attack effects follow the actor's attack speed so they stay in
                        // time with the body animation.
                        Animator ani = _skillVfx.GetComponent<Animator>();
                        if ( ani != null ) {
                            SetActorAtkSpd( ani );
                        }
                    }

                    // 為技能物件加上時間判定元件
                    float waitTime =
                    AddSkillCheckToObj( _nowUseSkillType, _skillVfx, vfx, () => {
                        CompleteSkill();
                    }, _nowUseSkillType != SkillEnum.eSkillType.awake );



                    bool isCounter = memberData.ActorSkills[(int)_nowUseSkillType]
                        .SkillData.GetStartType() == SkillEnum.eStartType.CounterAttack;


                    // 回收上一次的技能 vfx
                    if ( m_nowUseSkillVfx != null ) {
                        SetToVfxPool( m_nowUseSkillVfx );
                        m_nowUseSkillVfx = null;
                    }

                    m_nowUseSkillVfx = _skillVfx;

                    // 調整技能物件大小
                    GetSkillScale( m_nowUseSkillVfx );

                    // 特寫
                    if ( ( actorData.TeamType == eBattleTeam.T_Player ||
                        ( BC.GetIsTurtorial() && memberData.EliteData.eliteDisplay >= 1 ) ) &&
                        ( _nowUseSkillType ==
                        SkillEnum.eSkillType.active && _nowUseSkillData != null &&
                        _nowUseSkillData.startType == 0 &&
                        _nowUseSkillData.keepTime <= 0 &&
                        _nowUseSkillData.keepCount <= 1 ) ||
                         ( _nowUseSkillType == SkillEnum.eSkillType.awake ||
                         _nowUseSkillType == SkillEnum.eSkillType.awakeSub ||
                         _nowUseSkillType == SkillEnum.eSkillType.step2 ||
                         isCounter ) ) {
                        // 讓除了這個角色外的所有角色都停止
                        BC.TimeGroupController.PauseAllGroupExceptMe(this);

                        // 反擊狀態時的倍速清除
                        if ( isCounter && SkillTarget != null ) {
                            // Counter targets get their animator speed back to 1 so they play at
                            // normal speed during the close-up.
                            for ( int i = 0; i < SkillTarget.Length; i++ ) {
                                if ( SkillTarget[i] == null )
                                    continue;
                                SkillTarget[i].myAnimator.speed = 1;
                            }
                        }

                        // 清空所有角色身上的受擊紀錄時間 並關閉角色HUD
                        Actor[] _thisWaveActor = AC.GetActorsByTeamType( eBattleTeam.T_Both
                            , eTargetTeam.Both );

                        // Every actor's last-hurt time is set to -1 and its HUD closed for the
                        // close-up.
                        foreach ( Actor CU in _thisWaveActor ) {
                            if ( CU != null ) {
                                CU.actorData.LastHurtTime = -1;
                                BC.SendMsgToUI( eBattleShowEventType.CloseActorHUD, CU );
                            }
                        }

                        // 蓄力技能攝影機上偏一定角度
                        if ( _nowUseSkillType == SkillEnum.eSkillType.awake ||
                            _nowUseSkillType == SkillEnum.eSkillType.step2 ) {
                            ChangeGameObjToLayer( m_NowUseSkill, "AwakeSkill", this, false );

                            BC.SetBattleUIState( eControlBattleUI.UI_Out, false );

                            BC.BattleCamera.SkillMaskCtrl(true,false);
                            BC.BattleCamera.NeedTopFollow(this,true);
                        } else if ( _nowUseSkillType == SkillEnum.eSkillType.awakeSub
                            && IsNeedStopAndChangeCamera() ) {
                            Actor[] _thePlayerActor = AC
                                    .GetActorsByTeamType( eBattleTeam.T_Player
                                                        , eTargetTeam.Both );

                            if ( _thePlayerActor != null ) {
                                foreach ( Actor PA in _thePlayerActor ) {
                                    if ( PA != null ) {
                                        PA.ChangeGameObjToLayer( _nowUseSkillType
                                                            , "AwakeSkill" );
                                    }
                                }
                            }

                            BC.SetBattleUIState( eControlBattleUI.UI_Out, false );

                            // 攝影機遮罩
                            int _cullingMask = -1;
                            if ( BC.IsGlobalFight || BC.thisBattleType == eBattleType.YiMoBattle ) {
                                _cullingMask = -1;
                            } else {
                                _cullingMask = LayerMask.GetMask( "AwakeSkill" );
                            }
                            BC.BattleCamera.SkillMaskCtrl(false, true, null, false, true, _cullingMask);

                            BC.BattleCamera.NeedTopFollow( this, true );
                        }

                        // 等待特寫時間
                        float _displayTime = Time.time + waitTime;

                        while ( Time.time < _displayTime ) {
                            yield return new WaitForSeconds( Time.deltaTime );

                            // 當大絕使用時按下螢幕讓特寫結束
                            if ( Input.GetMouseButton( 0 ) && _useAwake 
                                && _nowUseSkillType == SkillEnum.eSkillType.awake ) {
                                _displayTime = -1;
                                break;
                            }
                        }

                        // 如果大絕/超必還沒結束 該技能被換掉 -> 中斷該技的計時
                        bool _isSkillChanged = false;
                        // When an active skill's close-up ends while an awake or awake sub skill
                        // has taken over, this skill's resume step is skipped.
                        if ( _nowUseSkillType == SkillEnum.eSkillType.active &&
                            m_NowUseSkill != SkillEnum.eSkillType.none &&
                            _nowUseSkillType != m_NowUseSkill ) {
                            if ( m_NowUseSkill == SkillEnum.eSkillType.awake
                                || m_NowUseSkill == SkillEnum.eSkillType.awakeSub ) {
                                if ( _nowUseSkillType == SkillEnum.eSkillType.awake
                                    || _nowUseSkillType == SkillEnum.eSkillType.awakeSub
                                    || _nowUseSkillType == SkillEnum.eSkillType.step2 ) {
                                    BC.SetIsOnAwakeForUI( false );
                                    // 解除暫停 - 讓其中的方法跑出去
                                    BC.TimeGroupController.ResumeAllGroupTimeForRPS( this );
                                    Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                                }
                                
                                yield return null;
                                _isSkillChanged = true;
                            }
                        }

                        if ( !_isSkillChanged ) {
                            // 如果沒有技能被換掉 批次處理結束 Skill 才真的結束
                            bool _isNeedResume = true;

                            // For non-tool actors in an awake sequence that has an awake sub
                            // skill, the camera, layers and time are not restored, because the sub
                            // skill continues the cinematic and restores them when it completes.
                            if ( !mIsTool ) {
                                if ( _useAwake || _nowUseSkillType 
                                        == SkillEnum.eSkillType.awake
                                    || _lastUseSkillType == SkillEnum.eSkillType.awake ) {
                                    if ( CheckHaveAwakeSubSkill( false ) ) {
                                        _isNeedResume = false;
                                    }
                                }
                            }

                            if ( _isNeedResume ) {
                                BC.BattleCamera.SkillMaskCtrl(false, true);
                                BC.BattleCamera.NeedTopFollow(this, false);

                                ChangeGameObjToLayer( _nowUseSkillType, "Actor" );

                                Actor[] _thePlayerActor = AC
                                        .GetActorsByTeamType( eBattleTeam.T_Player
                                                            , eTargetTeam.Both );

                                if ( _thePlayerActor != null ) {
                                    foreach ( Actor PA in _thePlayerActor ) {
                                        if ( PA != null ) {
                                            PA.ChangeGameObjToLayer( _nowUseSkillType
                                                                , "Actor" );
                                        }
                                    }
                                }

                                BC.TimeGroupController.ResumeAllGroupTimeForRPS( this );
                            }

                            // Counter victims play their break animation when the close-up ends.
                            if ( isCounter && SkillTarget != null ) {
                                for ( int i = 0; i < SkillTarget.Length; i++ ) {
                                    if ( SkillTarget[i] != null ) {
                                        SkillTarget[i].PlayAnimatorAndChangeState( eActorState.StatusBreak );
                                    }
                                }
                            }

                            // 大絕用掉時要把畫面回來
                            if ( _nowUseSkillType == SkillEnum.eSkillType.awake ) {
                                CompleteSkill();
                            }
                        }
                    }
                } else {
                    // Without a main effect the skill cannot complete through a SkillCheck. The
                    // branch waits out the awake cut-in if one exists, recycles the last effect,
                    // clears keep time, restores view and time unless a sub skill follows, and
                    // completes.
                    if ( _nowUseSkillType == SkillEnum.eSkillType.awake ) {
                        if ( _VfxBeforeSkill != null ) {
                            float _removeTime = BC.GetBattleSettingValue(
                                eBattleSettingsData.DestroyBeforeAwakeVfx ) / 1000f;

                            yield return new WaitForSeconds( _removeTime );
                        }
                    }

                    Debug.LogWarning( "vfx.vfxMyself : " + vfx.vfxMyself
                        + " 為空請阿凱檢查視覺素材~!!" );

                    // 回收上一次的技能 vfx
                    if ( m_nowUseSkillVfx != null ) {
                        SetToVfxPool( m_nowUseSkillVfx );
                        m_nowUseSkillVfx = null;
                    }

                    SkillKeepTime = 0;
                    SkillCanKeepTime = 0;

                    // 確認是否強制取消
                    bool _isNeedResume = true;

                    if ( !mIsTool ) {
                        if ( _useAwake || _nowUseSkillType == SkillEnum.eSkillType.awake
                            || _lastUseSkillType == SkillEnum.eSkillType.awake ) {
                            if ( CheckHaveAwakeSubSkill( false ) ) {
                                _isNeedResume = false;
                            }
                        }
                    }

                    if ( _isNeedResume ) {
                        BC.SetIsOnAwakeForUI( false );

                        // 解除暫停 - 讓其中的方法跑出去
                        Singleton<LoadingViewModule>.Ins.AlphaLoading( false );

                        BC.BattleCamera.SkillMaskCtrl(false, true);
                        BC.BattleCamera.NeedTopFollow(this, false);

                        BC.TimeGroupController.ResumeAllGroupTimeForRPS( this );

                        ChangeGameObjToLayer( _nowUseSkillType, "Actor", this, true );
                    }

                    CompleteSkill();

                }

                yield return null;
            }

            // Hidden NPC casts always clear the awake UI flag when UseSkill ends.
            if ( actorData.TeamType == eBattleTeam.T_HidenNpc ) {
                BC.SetIsOnAwakeForUI( false );
            }
        }
    }
    
    /// <summary> 是否需要停止並切換攝影機 </summary>
    public bool IsNeedStopAndChangeCamera() {
        if ( memberData == null ) return false;
        if ( memberData.RoleMain == null ) return false;

        if ( memberData.RoleMain.RoleDataSetting == null ) return false;
        if ( memberData.RoleMain.RoleDataSetting.info == null ) return false;

        if ( memberData.RoleMain.RoleDataSetting.info.roleSort == 1 ) return true;
        if ( memberData.RoleMain.RoleDataSetting.info.roleSort == 2 ) return true;
        if ( memberData.RoleMain.RoleDataSetting.info.roleSort == 5 ) return true;
        return false;
    }

    /// <summary> 為VFX 加上技能時間判定元件 </summary>
    public float AddSkillCheckToObj( SkillEnum.eSkillType iSkillType, GameObject iSkillVfx
        , SkillVFXData iVfxData, Action iCallBack , bool iNeedCal = true ) {
        SkillCheck skillvfxscl = null;

        if ( iNeedCal ) {
            skillvfxscl = iSkillVfx.AddComponent<SkillCheck>();
            skillvfxscl.Init( this, iSkillType, memberData.ActorSkills[(int)iSkillType].GetSkillEffectData(),
                              iVfxData, actorData.TeamType == eBattleTeam.T_HidenNpc, false
                              , iSkillType == SkillEnum.eSkillType.CriticalAtk, false, iCallBack );
        }

        AddTimeCtrlForGO( iSkillVfx );

        float _waitTime = 0f;

        // 持續型技能以持續時間為準
        float fKeepTime = memberData.ActorSkills[(int)iSkillType].SkillData.GetKeepTime();
        if ( fKeepTime != 0 && !mThornsSkill && iSkillType != SkillEnum.eSkillType.awake
            && iSkillType != SkillEnum.eSkillType.awakeSub ) {
            _waitTime = fKeepTime;
            SkillKeepTime = _waitTime;
            SkillCanKeepTime = _waitTime;
        } else {
            // Keep time is left alone while reflecting, because the Thorns coroutine depends on
            // it.
            if ( !mThornsSkill ) {
                SkillKeepTime = 0;
                SkillCanKeepTime = 0;
            }

            Animator iVfxAni = iSkillVfx.GetComponent<Animator>();

            // 設置技能結束時間控制 return 計算結果
            if ( iVfxAni != null && iVfxAni.runtimeAnimatorController != null &&
                iVfxAni.runtimeAnimatorController.animationClips != null ) {
                _waitTime = iVfxAni.runtimeAnimatorController.animationClips[0].length;

                if ( iSkillType == SkillEnum.eSkillType.normalAtk ||
                    iSkillType == SkillEnum.eSkillType.CriticalAtk ) {
                    _waitTime /= iSkillVfx.GetComponent<Animator>().GetCurrentAnimatorStateInfo( 0 ).speed * actorData.AtkSpeed;
                } else {
                    _waitTime /= iSkillVfx.GetComponent<Animator>().GetCurrentAnimatorStateInfo( 0 ).speed;
                }
            }
        }

        // decideTarget 0 sets up an effect on the caster itself; any other value sets it up for
        // other targets.
        if ( skillvfxscl != null ) {
            if ( iVfxData.decideTarget == 0  ) {
                skillvfxscl.InitMySelfVfx( _waitTime );
            } else {
                skillvfxscl.InitMySelfVfxForOther( _waitTime );
            }
        }

        return _waitTime;
    }

    /// <summary> 添加反擊事件到技能中斷 </summary>
    public bool CheckCounterSkill( SkillEnum.eSkillType iSkillType ) {
        if ( iSkillType != SkillEnum.eSkillType.active && iSkillType != SkillEnum.eSkillType.loop )
            return false;

        bool _isCanCatch = false;
        Actor[] myEnemy = AC.GetActorsByTeamType( actorData.TeamType, eTargetTeam.Them );
        for ( int i = 0; i < myEnemy.Length; i++ ) {
            if ( myEnemy[i].nowState == eActorState.Counter
                && iSkillType != SkillEnum.eSkillType.awake
                && iSkillType != SkillEnum.eSkillType.awakeSub
                && !m_useAwakeSkill && !m_useAwakeSubSkill ) {
                _isCanCatch = true;

                SkillKeepTime = 0;
                SkillCanKeepTime = 0;

                m_LastUseSkill = SkillEnum.eSkillType.none;
                m_NowUseSkill = SkillEnum.eSkillType.none;

                lastAtkTime = ActorCtrlTime;

                // 控制使用技能的狀態
                m_useingSkill = false;
                m_useActiveSkill = false;
                m_useAwakeSkill = false;
                m_useAwakeSubSkill = false;
                m_useStep2Skill = false;
                mIsUseThornsSkill = false;

                SkillKeepTime = 0;
                SkillCanKeepTime = 0;

                CallAiFinish();

                if ( m_nowUseSkillVfx != null ) {
                    Destroy( m_nowUseSkillVfx );
                }
                
                myEnemy[i].CallCounterAtk( this );

                Singleton<ActorController>.Ins.AddBattleCount_Interup( null, myEnemy[i] );
                break;
            }
        }
        return _isCanCatch;
    }

    /// <summary>
    /// Starts a reflect against a living attacker that is not using awake or awake sub, provided
    /// this actor holds the Thorn stance with no reflect already playing. Returns whether a reflect
    /// started.
    /// </summary>
    public bool CheckThornsSkill( Actor iTargetActor ) {
        bool _isCanThorns = false;
        if ( iTargetActor == null )
            return _isCanThorns;

        if ( iTargetActor.IsDead ) return _isCanThorns;

        if ( iTargetActor.GetNowUseSkillType() == SkillEnum.eSkillType.awake
            || iTargetActor.GetNowUseSkillType() == SkillEnum.eSkillType.awakeSub )
            return _isCanThorns;

        if ( nowState == eActorState.Thorn && !mIsUseThornsSkill ) {
            _isCanThorns = true;

            CallThornsAtk( iTargetActor );
        }

        return _isCanThorns;
    }
    
    /// <summary> 供 Review 戰場吐出技能的method </summary>
    public virtual void ReviewSkill( SkillEnum.eSkillType iType ) {
        m_NowUseSkill = iType;

        if ( iType == SkillEnum.eSkillType.active ) {
            m_useActiveSkill = true;
        } else if ( iType == SkillEnum.eSkillType.awake ) {
            m_useAwakeSkill = true;
        } else if ( iType == SkillEnum.eSkillType.awakeSub ) {
            m_useAwakeSubSkill = true;
        } else if ( iType == SkillEnum.eSkillType.step2 ) {
            m_useStep2Skill = true;
        } else {
            Debug.Log( "誰讓你亂放技能的ˋ ˊ#" );
        }

        //取得技能目標
        SkillTarget = SelectSkillTarget( m_NowUseSkill );

        if ( SkillTarget != null && SkillTarget.Length > 0 ) {
            //轉身 - 面向
            ChangeActorForward( SkillTarget[0] );
        }

        // 取得技能前置類型
        SkillEnum.eStartType iGetStartType = memberData.ActorSkills[(int)m_NowUseSkill]
            .SkillData.GetStartType();

        if ( iGetStartType == SkillEnum.eStartType.Singing ) {
            StartCoroutine( "SpellSkill" );
        } else if ( iGetStartType == SkillEnum.eStartType.CounterAttack ) {
            StartCoroutine( "CounterAtk" );
        } else if ( iGetStartType == SkillEnum.eStartType.FlashStart ) {
            StartCoroutine( UseSkill() );
        } else {
            StartCoroutine( "Thorns" );
        }
    }
    
    /// <summary> 獨立算出用技能的目標 </summary>
    public Actor[] SelectSkillTarget( SkillEnum.eSkillType iSkillType ) {
        if ( iSkillType == SkillEnum.eSkillType.none )
            return null;
        SkillData_Catch _skillData = memberData.ActorSkills[(int)iSkillType].SkillData;

        Actor[] targets = Singleton<SkillTargetSelectManager>.Ins.SelectTargets( this,
           _skillData.GetTargetTeam(), _skillData.GetMainTarget(),
           _skillData.mainCount );

        // 如果getTarget 回傳的物件陣列長度小於1 -> 檢查子目標
        if ( targets == null || targets.Length == 0 ) {
            Actor[] targetsSub = Singleton<SkillTargetSelectManager>.Ins.SelectTargets( this,
                _skillData.GetTargetTeam(), _skillData.GetSubTarget(),
                _skillData.subCount );

            targets = targetsSub;
        }

        if ( targets == null ) {
            Debug.LogError( name + iSkillType + "目標選擇為空請檢察~!!"
            + _skillData.GetTargetTeam() + " : " + _skillData.GetMainTarget() + " : " + _skillData.mainCount );
        }

        return targets;
    }

    /// <summary>
    /// Fires one projectile per non-null skill target from the caster's Bullet_Root. A true iIsNone
    /// uses the command AoE bullet asset instead of the skill's vfxFlying. decideTarget 2 sets a
    /// homing projectile and 4 a piercing one; other values get a SkillCheck with no flight set up.
    /// </summary>
    public void CallFlyingVfx( bool iIsNone = false ) {
        SkillVFXData vfx = GetSkillVfx( m_NowUseSkill );
        if ( vfx == null )
            return;

        if ( vfx == null )
            return;

        if ( vfx.vfxFlying == "-1" ) {
            Debug.Log( gameObject.name + " use " + m_NowUseSkill.ToString() + "  vfx.vfxFlying == -1" );
            return;
        }

        // 轉換面相
        if ( SkillTarget != null ) {
            if ( SkillTarget.Length > 0 ) {
                ChangeActorForward( SkillTarget[0] );
            } else {
                return;
            }
        } else {
            return;
        }

        UnityEngine.Object obj = null;
        if ( !iIsNone ) {
            if ( vfx.vfxFlying == "-1" ) {
                Debug.LogError( "使用飛行道具卻又填寫 - 1 : " + vfx.vfxID );
            } else {
                obj =
                Singleton<AssetCreatorModule>.Ins.LoadForBattle( vfx.vfxFlying );
            }
        } else {
            obj =
                Singleton<AssetCreatorModule>.Ins.LoadForBattle( commandAoE_BulletVfx );
        }

        GameObject _bulletObj = null;
        if ( obj != null && SkillTarget != null ) {
            for ( int i = 0; i < SkillTarget.Length; i++ ) {
                if ( SkillTarget[i] == null )
                    continue;

                Transform _source = myRoots.Bullet_Root;

                _bulletObj = BC.InstantiateObj( obj, _source.position, _source.rotation );
                GetSkillScale( _bulletObj );
                _bulletObj.transform.SetParent( BC.BattleResRoot );
                _bulletObj.transform.localScale = Vector3.one;

                SkillCheck sC = _bulletObj.AddComponent<SkillCheck>();
                sC.Init( this, m_NowUseSkill, memberData.ActorSkills[(int)m_NowUseSkill].GetSkillEffectData(),
                         vfx, actorData.TeamType == eBattleTeam.T_HidenNpc, false,
                         m_NowUseSkill == SkillEnum.eSkillType.CriticalAtk, false, null );
                AddTimeCtrlForGO( _bulletObj );

                // === 飛行道具 ===
                if ( vfx.decideTarget == 2 ) {
                    sC.InitFlyingVfx( SkillTarget[i], vfx.vfxFlyingSpeed, vfx.vfxHitEffect );
                } else if ( vfx.decideTarget == 4 ) {
                    sC.InitFlyingVfxThrough( SkillTarget[i], vfx.vfxFlyingSpeed, vfx.vfxHitEffect );
                }
            }
        }
    }
    
    /// <summary> 取得 AoE 傷害轉換成vfx代表號碼 </summary>
    public string GetCommandAoe( int iNum = -1 ) {
        string vfx_NontiString = string.Empty;

        switch ( iNum ) {
        case -7:
        case -5:
        case -3:
        case -1:
        case -20:
            // 對於特效做轉換成正的字串
            string _changedInfoString = Mathf.Abs( iNum ).ToString();

            vfx_NontiString = string.Format( commandAoE_TargetVfx
                                                        , _changedInfoString
                                                        , _changedInfoString );
            break;
        default:
            vfx_NontiString = string.Format( commandAoE_TargetVfx ,
                                                        "1" );
            break;
        }

        return vfx_NontiString;
    }

    /// <summary>
    /// Spawns the target effect on each actor. For codes below 30, tens pick vfxTarget1 to
    /// vfxTarget3 and ones pick the root: 12 gives vfxTarget2 at Head_Root. For codes of 30 or more
    /// the tens digit is random: 45 draws 0 to 3, and 3 falls back to vfxTarget1. Negative codes
    /// use the AoE template at Main_Root.
    /// </summary>
    public void CallTargetEffectVfx( SkillEffect iSkillEffect
        , Actor[] iActors, int iEffectNum, bool iNeedParent ) {
        if ( iActors == null )
            return;

        SkillVFXData vfx = GetSkillVfx( m_NowUseSkill );
        if ( vfx == null )
            return;

        string vfx_String = "-1";

        int targetNum = Mathf.FloorToInt( iEffectNum / 10f );
        int positionNum = iEffectNum % 10;

        if ( iEffectNum < 0 ) {
            // AoE 傷害計算 -
            vfx_String = GetCommandAoe( iEffectNum );
            positionNum = 0;
        } else {
            if ( iEffectNum < 30 ) {
                targetNum = Mathf.FloorToInt( iEffectNum / 10f );
                positionNum = iEffectNum % 10;
            } else {
                targetNum = UnityEngine.Random.Range( 0
                                , Mathf.FloorToInt( iEffectNum / 10f ) );
                positionNum = Mathf.Abs( iEffectNum ) % 10;
            }

            if ( vfx != null ) {
                if ( targetNum == 0 ) {
                    if ( vfx.vfxTarget1 != "-1" ) {
                        vfx_String = vfx.vfxTarget1;
                    }
                } else if ( targetNum == 1 ) {
                    if ( vfx.vfxTarget2 != "-1" ) {
                        vfx_String = vfx.vfxTarget2;
                    }
                } else if ( targetNum == 2 ) {
                    if ( vfx.vfxTarget3 != "-1" ) {
                        vfx_String = vfx.vfxTarget3;
                    }
                } else {
                    if ( vfx.vfxTarget1 != "-1" ) {
                        vfx_String = vfx.vfxTarget1;
                    }
                }
            }
        }

        if ( vfx_String == "-1" ) {
            Debug.Log ( gameObject.name + " use " + m_NowUseSkill.ToString() + "  vfx.vfxTarget == -1\n=> Target NUm : " + iEffectNum 
                + " vfx ID = " + vfx.vfxID );
            return;
        }

        bool isCounter = memberData.ActorSkills[(int)m_NowUseSkill].SkillData.GetStartType()
                == SkillEnum.eStartType.CounterAttack;

        var oAsset = Singleton<AssetCreatorModule>.Ins.LoadForBattle( vfx_String );

        GameObject _obj = null;

        if ( oAsset != null ) {
            for ( int i = 0; i < iActors.Length; i++ ) {
                if ( iActors[i] == null )
                    continue;

                Transform _source = null;
                // Root codes: 0 Main_Root, 1 Target_Root, 2 Head_Root, 3 Bullet_Root, 4 UI_Root.
                // Any other code uses Main_Root.
                if ( positionNum == 0 ) {
                    _source = iActors[i].myRoots.Main_Root;
                } else if ( positionNum == 1 ) {
                    _source = iActors[i].myRoots.Target_Root;
                } else if ( positionNum == 2 ) {
                    _source = iActors[i].myRoots.Head_Root;
                } else if ( positionNum == 3 ) {
                    _source = iActors[i].myRoots.Bullet_Root;
                } else if ( positionNum == 4 ) {
                    _source = iActors[i].myRoots.UI_Root;
                } else {
                    _source = iActors[i].myRoots.Main_Root;
                }

                if ( _source == null ) {
                    Debug.LogError( iActors[i] + " myRoots.Main_Root == NULL~!!" );
                    continue;
                }

                _obj = BC.InstantiateObj( oAsset,
                    _source.position, _source.rotation );

                _obj.name = vfx_String;

                // With iNeedParent the effect follows the target root and is zeroed locally.
                // Otherwise it stays under BattleResRoot at the spawn pose, or under the root when
                // BattleResRoot is missing.
                if ( BC.BattleResRoot != null ) {
                    if ( !iNeedParent )
                        _obj.transform.parent = BC.BattleResRoot;
                    else {
                        _obj.transform.SetParent( _source );
                        _obj.transform.localPosition = Vector3.zero;
                        _obj.transform.localEulerAngles = Vector3.zero;
                        _obj.transform.localScale = Vector3.one;
                    }

                } else {
                    _obj.transform.parent = _source;
                }

                GetSkillScale( _obj );

                // 如果是反制 vfx 要換一下圖層
                if ( isCounter ) {
                    ChangeGameObjToLayerRec( _obj.transform, "ActiveSkill", false );
                }

                SkillCheck scT = _obj.AddComponent<SkillCheck>();
                scT.Init( this, m_NowUseSkill, new SkillEffect[] { iSkillEffect }, vfx
                    , actorData.TeamType == eBattleTeam.T_HidenNpc, false,
                    m_NowUseSkill == SkillEnum.eSkillType.CriticalAtk, false, null );
                AddTimeCtrlForGO( _obj );

                scT.InitTargetVfx( iActors[i], true, vfx.vfxHitEffect );
            }
        }
    }

    
    /// <summary> 使用技能的最後結算步驟 </summary>
    public void CompleteSkill(bool iPlayBreak = false, bool iIsResetComplete = false) {
        if (BC.GetBattleState() == BattleState.AfterBattle) {
            // 連結算時都打斷了 自然要刪掉技能Vfx
            if (m_nowUseSkillVfx != null) {
                SetToVfxPool(m_nowUseSkillVfx);
                m_nowUseSkillVfx = null;
            }

            return;
        }

        //刪除正在暫存的反擊施法特效
        if (nowState == eActorState.Counter) {
            StopCounterState();
        }

        // 如果生存且不是反彈狀態
        if (BC.GetBattleState() == BattleState.Fighting) {
            // A reflect that finishes returns to the Thorn pose and uses up one reflect; the
            // Thorns loop ends when the count reaches 0. A true iPlayBreak plays the break pose
            // instead.
            if (!iPlayBreak) {
                if (mThornsSkill) {
                    if (!IsDead) {
                        PlayAnimatorAndChangeState(eActorState.Thorn);
                        ThornsSkillKeepCount--;
                    }
                } else {
                    if (!IsDead) {
                        PlayAnimatorAndChangeState(eActorState.StandbyFight);
                    }
                }
            } else {
                if (!IsDead) {
                    PlayAnimatorAndChangeState(eActorState.StatusBreak);
                }
            }
        }

        // 超必結算
        if (m_useStep2Skill) {
            memberData.SetUseP2Skill(true, this);

            if (m_BeforeAwakeColorType != eActorBodyColorType.normal)
            {
                ChangeBaseColor(m_BeforeAwakeColorType);
            }


            // 解除暫停 - 讓其中的方法跑出去
            BC.SetBattleUIState(eControlBattleUI.UI_In, false);

            BC.SetIsOnAwakeForUI(false);

            BC.TimeGroupController.ResumeAllGroupTimeForRPS(this);
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            
        } else if (m_useAwakeSkill) {
            // 如果裡面需要大絕副技能 就額外進行一次
            bool _isNoNeed = CheckHaveAwakeSubSkill();

            if (!_isNoNeed) {
                if (m_BeforeAwakeColorType != eActorBodyColorType.normal)
                {
                    ChangeBaseColor(m_BeforeAwakeColorType);
                }

                // 解除暫停 - 讓其中的方法跑出去
                BC.SetBattleUIState(eControlBattleUI.UI_In, false);

                BC.SetIsOnAwakeForUI(false);

                BC.TimeGroupController.ResumeAllGroupTimeForRPS(this);
                Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                
            }
        } else if (m_useAwakeSubSkill) {
            if (m_BeforeAwakeColorType != eActorBodyColorType.normal)
            {
                ChangeBaseColor(m_BeforeAwakeColorType);
            }

            // 解除暫停 - 讓其中的方法跑出去
            BC.SetBattleUIState(eControlBattleUI.UI_In, false);

            BC.SetIsOnAwakeForUI(false);

            BC.TimeGroupController.ResumeAllGroupTimeForRPS(this);
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            

            // 大招結束時 -- 設定可以使用超必殺
            if (memberData.P2Trigger == eP2TriggerType.CastAwkaeSub) {
                // A CastAwkaeSub trigger unlocks step 2 when the awake sub skill finishes.
                memberData.SetUseP2Skill(true, this);
            }

            // 如果是主副技能而且大絕有加上額外能量
            if (actorData.AwakeAddMana != 0) {
                AC.AddMana(
                    BattleFormula.FloatToInt( actorData.AwakeAddMana )
                    , actorData.TeamType);
            }
        }

        // 進行迴圈動作 丟給有教學的
        if (BC.GetIsTurtorial()) {
            if (m_useActiveSkill || m_useAwakeSubSkill) {
                if (actorData.TeamType == eBattleTeam.T_Player ||
                    memberData.EliteData.eliteDisplay > 0) {
                    if (BC.GetTurtorial() != null) {
                        BC.GetTurtorial().StartTurtoise();
                    }
                }
            }
        }

        // 角色狀態初始化區
        SkillKeepTime = 0;
        SkillCanKeepTime = 0;

        // Must come before m_NowUseSkill is cleared below, so UseSkill can still see that the last
        // skill was awake.
        m_LastUseSkill = m_NowUseSkill;

        lastAtkTime = ActorCtrlTime;

        // 控制使用技能的狀態
        m_useingSkill = false;
        m_useActiveSkill = false;
        m_useAwakeSkill = false;
        m_useStep2Skill = false;
        m_useAwakeSubSkill = false;
        mIsUseThornsSkill = false;

        m_NowUseSkill = SkillEnum.eSkillType.none;

        //最終結算動作移除正在暫存的技能特效
        if (m_nowUseSkillVfx != null) {
            SetToVfxPool(m_nowUseSkillVfx);
            m_nowUseSkillVfx = null;
        }

        // A flush with iIsResetComplete set does not fire the AI callback, so a new cast does not
        // end the AI's current step.
        if (!iIsResetComplete) {
            CallAiFinish();
        }
    }

    /// <summary> 檢察是否需要發動大招副技能 </summary>
    public bool CheckHaveAwakeSubSkill( bool iIsNeedRun = true ) {
        Skill _needCastSkill = memberData.ActorSkills[8];

        if ( _needCastSkill == null ) {
            return false;
        }

        if ( iIsNeedRun ) {
            StartCoroutine( "DelayCallAwakeSub" );
        }

        return true;
    }

    /// <summary>
    /// Waits one frame so the CompleteSkill call that started this has cleared m_useAwakeSkill.
    /// Without the wait, UseActiveOrAwakeSkill would see that flag still set and refuse the
    /// request.
    /// </summary>
    IEnumerator DelayCallAwakeSub() {
        myAnimator.CrossFadeInFixedTime( eActorState.phase02loop.ToString(), mAnimaCrossTime );

        yield return null;

        UseActiveOrAwakeSkill( SkillEnum.eSkillType.awakeSub );
    }

    /// <summary> 設置超必殺狀態 </summary>
    public void SetStep2State( bool b ) {
        if ( b ) {
            IsStep2 = true;

            if ( !Awakeing ) {
                myAnimator.CrossFadeInFixedTime( eActorState.phase02.ToString(), mAnimaCrossTime );
            }

            if ( BC.IsGlobalFight && actorData.TeamType == eBattleTeam.T_Enemy )
                BC.SendMsgToUI( eBattleShowEventType.WB_Violent );

            ChangeBaseColor( eActorBodyColorType.normal );

            if ( Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.CoBattle
                 || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack
                 || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Defense ) {
                SetBossColor( myRoots.Phase2_RimColor );
            }
        } else {
            IsStep2 = false;

            myAnimator.CrossFadeInFixedTime( eActorState.phase01.ToString(), mAnimaCrossTime );

            // 依觸發類型判定
            if ( memberData.P2Trigger == eP2TriggerType.LessHp ||
                memberData.P2Trigger == eP2TriggerType.Timer ) {
                memberData.SetUseP2Skill( false, null );
            }

            if ( Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.CoBattle
                 || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack
                 || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Defense ) {
                SetBossColor( myRoots.Phase1_RimColor );
            }
        }
    }

    /// <summary> 設置大樂透狀態 </summary>
    public void SetAwakeingState( bool iState, bool iNeedChangePhase = true ) {
        if ( memberData.ActorSkills[7] == null ) return;

        if ( myAnimator == null || myAnimator.runtimeAnimatorController == null )
            return;

        Awakeing = iState;
        if ( iState ) {
            AC.AddBattleCount_Awake( this );

            // 播放大招動作
            if ( !IsStep2 && iNeedChangePhase ) {
                myAnimator.CrossFadeInFixedTime( eActorState.phase02.ToString(), mAnimaCrossTime );
            }

        } else {
            // 依觸發類型判定
            if (memberData.P2Trigger == eP2TriggerType.CastAwkaeSub)
            {
                memberData.SetUseP2Skill(false, null);
            }

            if ( actorData.TeamType == eBattleTeam.T_Player && BC.IsLoadBattleUI ) {
                BC.SendMsgToUI( eBattleShowEventType.AwakeTip
                            , actorData.SeatNumber, false );
            }

            if ( !IsStep2 && iNeedChangePhase ) {
                myAnimator.CrossFadeInFixedTime( eActorState.phase01.ToString(), mAnimaCrossTime );
            }
        }
    }

    /// <summary>
    /// Objects that already carry SWP_TimedGameObject are skipped, so time control is never added
    /// twice.
    /// </summary>
    private void AddTimeCtrlForGO( GameObject iGO ) {
        if ( iGO.GetComponent<SWP_TimedGameObject>() == null ) { // 不寫的話會自動跑SWP_TimedGameObject的Null Exception
            AC.AddTimeGroupToGO( iGO, this );
        }
    }

    /// <summary>
    /// Adds mana to the team for an event. NPC and hidden NPC sides never gain mana, and nothing
    /// happens when the team is full. BuckleBlood raises the damage share to at least
    /// DefAttackGetManaPer: a share of 0.05 becomes FloatToInt(5) × DefAttackGetMana, capped at
    /// DefAttackGetManaMax. Cancelling a spell refunds CancelSpellManaPer of the main cost (2000 at
    /// 0.5 gives 1000) and resets that skill's cooldown.
    /// </summary>
    public virtual void AddMp(eAddMpType iType, float iDmg_Per = 0 ) {
        if ( actorData.TeamType == eBattleTeam.T_NPC 
            || actorData.TeamType == eBattleTeam.T_HidenNpc )
            return;

        // 先問最大值 ?
        if ( AC.IsMaxMana( actorData.TeamType ) ) {
            return;
        }

        // 基礎魔
        int _manaNum = 0;

        switch ( iType ) {
        case eAddMpType.SuccessfulAtk:
            _manaNum = BattleFormula.Get_Final_mana( AC.AttackGetMana ,this );
            AC.AddMana( _manaNum, actorData.TeamType );
            break;

        case eAddMpType.BuckleBlood:
            if ( iDmg_Per <= AC.DefAttackGetManaPer ) {
                iDmg_Per = AC.DefAttackGetManaPer;
            }

            int _addManaValue = BattleFormula.FloatToInt( iDmg_Per * 100 ) * AC.DefAttackGetMana;

            _manaNum = BattleFormula.Get_Final_mana( _addManaValue, this );

            _manaNum = Mathf.Min( _manaNum, Singleton<ActorController>.Ins.DefAttackGetManaMax );
            AC.AddMana( _manaNum, actorData.TeamType );
            break;

        case eAddMpType.Killed:
            _manaNum = BattleFormula.Get_Final_mana( AC.KillGetMana ,this );
            AC.AddMana( _manaNum, actorData.TeamType );
            break;

        case eAddMpType.CancleSpellByMyself:
            // 詠唱時取消技能
            if ( m_NowUseSkill != SkillEnum.eSkillType.none ) {
                _manaNum = memberData.ActorSkills[(int)m_NowUseSkill].SkillData.mainCost;
            }

            _manaNum = Mathf.FloorToInt( AC.CancelSpellManaPer * _manaNum );

            // 如果是詠唱的技能 -- 會直接重置技能CD 並且回補該 _manaNum
            if ( m_NowUseSkill == SkillEnum.eSkillType.active ) {
                actorData.NextActiveSkillTime = 0;
            } else if ( m_NowUseSkill == SkillEnum.eSkillType.loop ) {
                actorData.NextLoopAtkTime = 0;
            }

            AC.AddMana( _manaNum, actorData.TeamType );
            break;
        }
    }

    /// <summary> 中斷角色做出的動作 -- 目前不管什麼動作都以 vfx 名稱/自己名稱為主 </summary>
    public void CancelActorAction( bool iPlayBreak = false ) {
        if ( gameObject != null ) {
            StopSpell();
            StopCounterState();
            StopThorns();

            PlayAnimatorAndChangeState( eActorState.StandbyFight );

            // 怪物被冰被震需要停止時間
            if ( !actorData.IsFreeze && !actorData.IsStone )
            {
                // A player interrupted during an active skill releases the global pause that its
                // close-up set.
                if ( actorData.TeamType == eBattleTeam.T_Player
                    && GetNowUseSkillType() == SkillEnum.eSkillType.active )
                    BC.TimeGroupController.ResumeAllGroupTimeForRPS( this );
                    
            
                BC.TimeGroupController.ResumeGroupTimeForRPS( actorData.TimeGroupID );
            } else
                BC.TimeGroupController.ResumeGroupTimeForRPS( actorData.TimeGroupID, true );

            CompleteSkill( iPlayBreak );
        }
    }

    /// <summary> 清除角色尚停留身上的特殊資料 </summary>
    public void ClearActorStateToDef() {
        BC.TimeGroupController.ResumeGroupTimeForRPS( actorData.TimeGroupID );
        CancelActorAction();
        ChangeBaseColor( eActorBodyColorType.normal );
        Singleton<SkillEffectManager>.Ins.ClearActorEffect( this, 0 );
    }

    /// <summary>
    /// Runs once per actor. It clears state, recycles the skill effect, leaves the wave event list,
    /// turns off navigation, releases pauses and closes the skill name. YiMo enemy parts play the
    /// boss reaction instead of dying themselves. Other non-player actors in TrialMain and
    /// Experiment fade out.
    /// </summary>
    public void SetIsDead() {
        if ( IsDead ) {
            return;
        }

        IsDead = true;

        // 把 actor 身上的 item 都清除
        ClearActorStateToDef();

        // 如果有技能要吐出來的 VFX -> 強制刪除
        if ( m_nowUseSkillVfx != null ) {
            SetToVfxPool( m_nowUseSkillVfx );
            m_nowUseSkillVfx = null;
        }

        // 取消移動
        BC.RemoveChangeWaveEvent( ChangeAreaEvent );
        mMove_Ctrl.DisableNavAgent();
        // 讓死掉的角色暫停的時間恢復
        BC.TimeGroupController.ResumeAllGroupTimeForRPS( this );

        BC.SendMsgToUI( eBattleShowEventType.CloseSkillName, this, true );

        if ( Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle
        && actorData.TeamType == eBattleTeam.T_Enemy ) {
            BC.SetYimoDieEndStatue( false );
            TeldatiaThread.Start( ShowYimoDieAnima() );
            return;
        }

        PlayAnimatorAndChangeState( eActorState.Die, true, string.Empty, string.Empty, true );

        // 非玩家角色死亡後隱藏
        if ( actorData.TeamType != eBattleTeam.T_Player ) {
            if ( BC.thisBattleType == eBattleType.TrialMain
            || BC.thisBattleType == eBattleType.Experiment )
                StartCoroutine( "DelayDisableSelf" );
        }
    }

    /// <summary> 勇士模擬戰已死亡之部位，演出死亡動畫與播放Timeline後的事件 </summary>
    private IEnumerator ShowYimoDieAnima() {
        Actor _boss = Singleton<ActorController>.Ins
                .GetActorsByTeamType( eBattleTeam.T_Player, eTargetTeam.Them )[0];

        _boss.PlayAnimatorAndChangeState( eActorState.Damage, false, string.Empty, string.Empty, true );
        yield return null;

        // Waits one frame so the new state is active, then waits its clip length minus the
        // crossfade time.
        float _needStopTime = _boss.GetNowAnimationLength() - mAnimaCrossTime;
        if ( _needStopTime > 0 )
            yield return new WaitForSeconds( _needStopTime );

        if ( BC.YiMoLeastPart.Count == 1 && BC.YiMoLeastPart.Contains( BC.NowYiMoPart ) ) {
            _boss.PlayAnimatorAndChangeState( eActorState.Die, false, string.Empty, string.Empty, true );

            yield return null;
            _needStopTime = _boss.GetNowAnimationLength();
            if ( _needStopTime > 0 )
                yield return new WaitForSeconds( _needStopTime );

            BC.SetYimoDieEndStatue( true );
        } else {
            BC.SetYimoDieEndStatue( true );
        }
    }

    /// <summary> 關閉元件相關的顯示 </summary>
    IEnumerator DelayDisableSelf() {
        // 死亡後不要秀出來
        yield return new WaitForSeconds( mAnimaCrossTime );
        float _waitDieTime = myAnimator.GetCurrentAnimatorStateInfo( 0 ).length - mAnimaCrossTime;

        yield return new WaitForSeconds( _waitDieTime );

        float _disableTime = BC.GetBattleSettingValue(
            eBattleSettingsData.ActorDieDisableTime ) / 1000f / 5f;

        yield return new WaitForSeconds( _disableTime );

        EnableActorMesh( false );

        yield return new WaitForSeconds( _disableTime );

        EnableActorMesh( true );

        yield return new WaitForSeconds( _disableTime );

        EnableActorMesh( false );

        yield return new WaitForSeconds( _disableTime );

        EnableActorMesh( true );

        yield return new WaitForSeconds( _disableTime );

        EnableActorMesh( false );

        if ( this != null && gameObject != null ) {
            gameObject.SetActive( false );
        }

        StopCoroutine( "DelayDisableSelf" );
    }

    #endregion

    #region Other Methods

    /// <summary> 纯为了省略runtime空谈判断 </summary>
    public Vector3 GetPos()
    {
        if (this == null) return Vector3.zero;
        if (transform == null) return Vector3.zero;
        return transform.position;
    }

    /// <summary> 得到角色最頂端的位置 -- 搭配 roots </summary>
    public Vector3 GetTopPos() {
        if ( this == null ) return Vector3.zero;
        if ( myRoots == null ) return Vector3.zero;
        if ( transform == null ) return Vector3.zero;

        Vector3 _result = Vector3.zero;
        if ( myRoots.Head_Root != null ) {
            _result = myRoots.Head_Root.transform.position;
        }
        if ( myRoots.Target_Root != null ) {
            if ( myRoots.Target_Root.transform.position.y > _result.y )
                _result = myRoots.Target_Root.transform.position;
        }
        return _result;
    }

    /// <summary> 轉換角色的面向 </summary>
    public void ChangeActorForward( Actor iTarget ) {
        if ( actorData.TeamType == eBattleTeam.T_HidenNpc ) {
            return;
        }

        if ( iTarget == null )
            return;

        Vector3 V = iTarget.GetPos() - transform.position;
        V = new Vector3( V.x, 0, V.z );
        if ( transform.forward != V && iTarget != this ) {
            transform.forward = V;
        }
    }

    /// <summary> 取回目前角色的狀態 </summary>
    public eActorState GetActorState() {
        return nowState;
    }
    /// <summary> 取回目前正在用的技能類型 </summary>
    public SkillEnum.eSkillType GetNowUseSkillType() {
        return m_NowUseSkill;
    }

    /// <summary> 取得使用技能的資訊 </summary>
    public SkillData_Catch GetNowUseSkillData() {
        if ( (int)m_NowUseSkill < memberData.ActorSkills.Length ) {
            if ( (int)m_NowUseSkill < 0 )
                return null;

            if ( memberData.ActorSkills[(int)m_NowUseSkill] != null ) {
                return memberData.ActorSkills[(int)m_NowUseSkill].SkillData;
            } else {
                if ( actorData.TeamType != eBattleTeam.T_HidenNpc ) {
                    Debug.LogError( "角色的 " + transform.name + " : " + m_NowUseSkill + " 技能為空~!!" );
                }
                return null;
            }
        }

        Debug.LogError( m_NowUseSkill + " > memberData.ActorSkills[(int)m_NowUseSkill]" );
        return null;
    }

    /// <summary> 取得指定類型技能的資訊 </summary>
    public SkillData_Catch GetActorTargetSkillData( SkillEnum.eSkillType iType ) {
        if ( (int)iType < memberData.ActorSkills.Length ) {
            if ( (int)iType < 0 )
                return null;

            if ( memberData.ActorSkills[(int)iType] != null ) {
                return memberData.ActorSkills[(int)iType].SkillData;
            }
            return null;
        }

        Debug.LogError( iType + " > memberData.ActorSkills[(int)m_NowUseSkill]" );
        return null;
    }

    /// <summary> 取得指定類型的技能 </summary>
    public Skill GetActorTargetSkill( SkillEnum.eSkillType iType ) {
        if ( (int)iType < memberData.ActorSkills.Length ) {
            if ( (int)iType < 0 )
                return null;

            if ( memberData.ActorSkills[(int)iType] != null ) {
                return memberData.ActorSkills[(int)iType];
            }
            return null;
        }

        Debug.LogError( iType + " > memberData.ActorSkills[(int)m_NowUseSkill]" );
        return null;
    }

    /// <summary>
    /// Writes AtkSpeed into the given animator, or into the actor's own animator when none is
    /// passed.
    /// </summary>
    public void SetActorAtkSpd( Animator _ani = null ) {
        if ( _ani == null ) {
            if ( myAnimator != null ) {
                myAnimator.SetFloat( "AtkSpeed" , actorData.AtkSpeed );
            }
        } else {
            _ani.SetFloat( "AtkSpeed" , actorData.AtkSpeed );
        }
    }

    /// <summary> 取得角色外觀的大小 </summary>
    public float GetActorColliderRadius() {
        float scale = 0.5f;
        float eliteScalePer = 1;

        if ( memberData.EliteData != null ) {
            eliteScalePer = memberData.EliteData.eliteScale_per / 10000f;
            eliteScalePer = eliteScalePer > 0 ? eliteScalePer : 1;
            scale *= eliteScalePer;
        }

        if ( mMove_Ctrl != null ) {
            if ( mMove_Ctrl.GetNavAgent() != null ) {
                return mMove_Ctrl.GetNavAgent().radius * eliteScalePer;
            } else {
                if ( mCollider != null ) {
                    if ( mCollider.GetCollideSetting() != null ) {
                        return mCollider.GetCollideSetting().radius * eliteScalePer;
                    }
                    return scale;
                } else
                    return scale;
            }
        } else {
            if ( mCollider != null ) {
                if ( mCollider.GetCollideSetting() != null ) {
                    return mCollider.GetCollideSetting().radius * eliteScalePer;
                }
                return scale;
            } else {
                return scale;
            }
        }
    }

    /// <summary> 取得 NavMesh agent 的方法 </summary>
    public NewActorMoveController GetActorMoveController() {
        return mMove_Ctrl;
    }

    public bool GetIsUseSkill() {
        return m_useingSkill;
    }

    /// <summary> 能否控制角色 </summary>
    public bool GetCanControllActor( bool iIsUICall = false
        , SkillEnum.eSkillType iType = SkillEnum.eSkillType.none ) {
        bool _result = true;
        // 狀態控制
        if ( !m_CanControlActor && iType != SkillEnum.eSkillType.step2 ) {
            _result = false;
        }

        // 死亡 不會動
        if ( IsDead ) {
            Debug.Log( memberData.RoleName + " 死人還放什麼技能ˋ ˊ#" );
            _result = false;
        }

        // 使用技能不打斷也不可做其他技能 
        if ( m_useingSkill && !iIsUICall && iType != SkillEnum.eSkillType.step2 ) {
            _result = false;
        }

        if ( !_result && mMove_Ctrl != null ) {
            mMove_Ctrl.Stop();
        }

        if ( BC.GetIsTurtorial() &&
            actorData.TeamType == eBattleTeam.T_Player ) {
            return true;
        }

        return _result;
    }

    /// <summary> 是否可被控制使用技能運行 </summary>
    public bool GetIsCanFight() {
        return mIsCanFight;
    }

    /// <summary>
    /// Multi-line debug text with level, HP, barriers and combat stats.
    /// </summary>
    public override string ToString () {
        string str = string.Empty;

        str += memberData.RoleName + "=>LV " + memberData.Level + "\n";

        str += "actorData : \n";
        str += actorData.Hp + " / " + actorData.MaxHP + "\n";

        str += "Barrier : " + actorData.Barrier + "\n";
        str += "HpBarrier : " + actorData.HpBarrier + "\n";
      
        str += "pAtk : " + actorData.pAtk + "\n";
        str += "mAtk : " + actorData.mAtk + "\n";
        str += "pDef : " + actorData.pDef + "\n";
        str += "mDef : " + actorData.mDef + "\n";
        str += "AtkSpeed : " + actorData.AtkSpeed + "\n";

        str += "\n";
        str += "TotalHit : " + actorData.TotalHit + "\n";
        str += "TotalDodge : " + actorData.TotalDodge + "\n";

        str += "\n";
        str += "Blk : " + actorData.Blk + "\n";
        str += "Blk_Pre : " + actorData.Blk_Pre + "\n";
        str += "CritAmp : " + actorData.CritAmp + "\n";
        str += "CritAmp_Pre : " + actorData.CritAmp_Pre + "\n";

        str += "\n";
        str += "DmgAmp : " + actorData.DmgAmp + "\n";
        str += "DmgRdc : " + actorData.DmgRdc + "\n";
        str += "pDmgAmp : " + actorData.pDmgAmp + "\n";
        str += "mDmgAmp : " + actorData.mDmgAmp + "\n";
        str += "pDmgRdc : " + actorData.pDmgRdc + "\n";
        str += "mDmgRdc : " + actorData.mDmgRdc + "\n";
        str += "pDefPen : " + actorData.pDefPen + "\n";
        str += "mDefPen : " + actorData.mDefPen + "\n";

        return str;
    }

    #endregion
}
