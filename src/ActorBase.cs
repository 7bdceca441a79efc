/*
 * Base MonoBehaviour for a battle actor. Init caches the Animator, ActorRoots and ActorMaterial
 * from the same GameObject, and the other methods rely on those references. The class plays
 * animator states with a short cross-fade, adding an "Awake_" prefix in phase two or while
 * Awakeing is set. It reads skill costs and VFX entries from memberData by skill index. It moves
 * the actor's hierarchy and any extra registered objects onto a named render layer, recording the
 * objects it touched so that later changes skip the hierarchy walk. It also tints all materials,
 * either with a timed grey hit flash that returns to m_BaseColor or with a status color, and sets
 * their "_RimColor".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActorBase : MonoBehaviour
{
    #region ObjVFX Path
    protected const string commandAoE_TargetVfx = "AOE_{0}X{1}_Fx";
    protected const string commandAoE_BulletVfx = "Bullet_1X1_Fx";
    #endregion
    public bool IsDead= false;
    /// <summary>
    /// Along with Awakeing, makes PlayAnimatorAndChangeState prefix default state names with
    /// "Awake_". ChangeBaseColor uses it to choose the phase-two normal color.
    /// </summary>
    public bool IsStep2 = false;
    public bool Silence = false;
    public bool Awakeing = false;
    
    /// <summary>
    /// Length of the hit flash in seconds. Init divides the HurtDisplayTime setting by 1000, so a
    /// setting of 300 gives 0.3 seconds.
    /// </summary>
    private float mColorDisplayTime;
    protected eActorBodyColorType m_BaseColorType = 0;
    protected eActorBodyColorType m_BeforeAwakeColorType = 0;
    /// <summary>
    /// The color that ChangeColorToBase writes to every material. The hit flash and each status
    /// change return to it.
    /// </summary>
    private Color m_BaseColor;
    #region 資料
    public ActorData actorData;
    public MemberData memberData;
    public ActorRoots myRoots;
    public ActorMaterial myMaterials;
    #endregion

    #region   Controllers
    protected NewActorMoveController mMove_Ctrl;
    #endregion
    public ActorDMGTrigger mCollider = null;
    public SWP_TimedGameObject mTimeObject;
    public eActorState nowState;
    #region Animator Setting
    public Animator myAnimator;
    protected const float mAnimaCrossTime = 0.2f;
    protected Dictionary<string, string> mMyAnimatorStateList = new Dictionary<string, string>();
    #endregion
    /// <summary>
    /// Objects recorded by the first hierarchy walk in ChangeGameObjToLayer. Later layer changes
    /// loop over this list instead of walking the transforms again.
    /// </summary>
    protected List<GameObject> mNeedChangeLayerGO = new List<GameObject>();
    /// <summary>
    /// Extra objects registered through AddToActorLayerObjs. ChangeGameObjToLayer moves them
    /// separately, and only when iNeedChangeAdd is true.
    /// </summary>
    protected List<GameObject> mNeedChangeLayerAddtionGO = new List<GameObject>();
    /// <summary>
    /// The last layer names applied to each list. They let repeated calls with the same name do
    /// nothing, and they give newly registered objects their layer.
    /// </summary>
    protected string mActorLayer = string.Empty;
    protected string mActorAddLayer = string.Empty;
    public virtual void Init()
    {
        IsDead = false;
        // The components are fetched before ChangeColorToBase and SetBossColor run, because both
        // read myMaterials and return early while it is null.
        myAnimator = this.gameObject.GetComponent<Animator>();
        myRoots = this.gameObject.GetComponent<ActorRoots>();
        myMaterials = this.gameObject.GetComponent<ActorMaterial>();
        mColorDisplayTime = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.HurtDisplayTime) / 1000.0f;
        m_BaseColor = Singleton<BattleCenter>.Ins.Color_Normal;
        ChangeColorToBase();
        // In these three battle types the rim color starts at Phase1_RimColor. This reads myRoots,
        // so the ActorRoots component must be present.
        if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.CoBattle || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Attack || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.Global_Defense)
        {
            SetBossColor(myRoots.Phase1_RimColor);
        }
    }

    public void GetAllAnimatorState()
    {
        if (mMyAnimatorStateList == null)
        {
            mMyAnimatorStateList = new Dictionary<string, string>();
        }
    }

    /// <summary>
    /// Returns the animator state name that was cross-faded to. It returns null when nothing
    /// played: the same state without iIsForce, a dead actor without iIsForce, or no Animator or
    /// controller.
    /// </summary>
    public virtual string PlayAnimatorAndChangeState(eActorState iState, bool iNeedToChange = true, string iAnimaState = "", string iAnimaTriggerStr = "", bool iIsForce = false)
    {
        if (nowState == iState && !iIsForce)
        {
            return null;
        }
        if (IsDead && !iIsForce)
        {
            return null;
        }
        if (myAnimator == null || myAnimator.runtimeAnimatorController == null)
        {
            return null;
        }

        // With iNeedToChange false, the animation plays but nowState keeps its old value, so a
        // later call with this state is not filtered out.
        if (iNeedToChange)
        {
            nowState = iState;
        }

        if (!string.IsNullOrEmpty(iAnimaTriggerStr))
        {
            myAnimator.SetTrigger(iAnimaTriggerStr);
        }

        string tAnimState = iState.ToString();
        // Example: iState Attack while IsStep2 is true and the battle state is not AfterBattle
        // gives "Awake_Attack". AwakeSub and an explicit iAnimaState never receive the prefix.
        if (string.IsNullOrEmpty(iAnimaState) || iAnimaState.Length == 0)
        {
            if (IsStep2 || Awakeing)
            {
                if (Singleton<BattleCenter>.Ins.GetBattleState() != BattleState.AfterBattle && iState != eActorState.AwakeSub)
                {
                    tAnimState = "Awake_" + tAnimState;
                }
            }            
        }
        else
        {
            tAnimState = iAnimaState;
        }

        // Blends into the named state over 0.2 seconds of real time, whatever the state's length.
        myAnimator.CrossFadeInFixedTime(tAnimState, mAnimaCrossTime);
        return tAnimState;
    }

    /// <summary>
    /// 取得正在放特效的 LENGTH。用來停住移動。
    /// </summary>
    public float GetNowAnimationLength()
    {
        // Reads the current state of layer 0 in seconds. During a cross-fade this is the state
        // being left, not the target. It returns 0 when the controller or its clip list is
        // missing.
        if (myAnimator.runtimeAnimatorController != null && myAnimator.runtimeAnimatorController.animationClips != null)
        {
            return myAnimator.GetCurrentAnimatorStateInfo(0).length;
        }
        return 0f;
    }

    /// <summary>
    /// 取得技能消耗
    /// </summary>
    public int GetSkillMainCost(SkillEnum.eSkillType iSkill)
    {
        // The skill enum's int value indexes ActorSkills directly. An empty slot or a missing
        // SkillData yields a cost of 0.
        if (memberData.ActorSkills[(int)iSkill] == null)
        {
            return 0;
        }
        if (memberData.ActorSkills[(int)iSkill].SkillData == null)
        {
            return 0;
        }
        return memberData.ActorSkills[(int)iSkill].SkillData.mainCost;
    }

    /// <summary>
    /// 取得技能消耗
    /// </summary>
    public int GetSkillSubCost(SkillEnum.eSkillType iSkill)
    {
        if (memberData.ActorSkills[(int)iSkill] == null)
        {
            return 0;
        }
        if (memberData.ActorSkills[(int)iSkill].SkillData == null)
        {
            return 0;
        }
        // subCost is a share of TotalHP in units of 1/10000. For example, TotalHP 5000 and subCost
        // 1500 give 5000 × 0.15 = 750 before FloatToInt converts it.
        int tValue = BattleFormula.FloatToInt(memberData.TotalHP * (memberData.ActorSkills[(int)iSkill].SkillData.subCost / 10000f));

        return tValue;
    }

    public SkillVFXData GetSkillVfx(SkillEnum.eSkillType iSkill)
    {
        if (iSkill == SkillEnum.eSkillType.none)
        {
            Debug.LogWarning(memberData.RoleName + "為什麼要近來拿 none的特效~!!");
            return null;
        }
        // Chooses the phase-one array or the awake array by IsUseP2Skill. If the awake array is
        // null, it logs an error and falls back to the phase-one array. An index past the end of
        // either array logs an error and returns null.
        if (!memberData.IsUseP2Skill)
        {
            if ((int)iSkill < memberData.SkillVfxs.Length)
            {
                return memberData.SkillVfxs[(int)iSkill];
            }

            Debug.LogError(iSkill + " > memberData.SkillVfxs");
            return null;
        }
        else 
		{
			if (memberData.AwakeSkillVfxs == null ) 
			{
				Debug.LogError (memberData.RoleName + " 的階段二技能為空~!! 先用階段一的~!!");
	            if ((int)iSkill < memberData.SkillVfxs.Length)
	            {
	                return memberData.SkillVfxs[(int)iSkill];
	            }
				Debug.LogError(iSkill + " > memberData.SkillVfxs");
				return null;
			}
			else
			{
	            if ((int)iSkill < memberData.AwakeSkillVfxs.Length)
	            {
	                return memberData.AwakeSkillVfxs[(int)iSkill];
	            }
				Debug.LogError(iSkill + " > memberData.AwakeSkillVfxs");
				return null;
			}
        }
    }

    public void GetSkillScale(GameObject iSkillVfxGo)
    {
        // Only enlarges elite VFX. An eliteScale_per of 15000 multiplies each axis of the current
        // localScale by 1.5, and values of 10000 or less leave it alone. Each call multiplies the
        // scale it finds, so calling twice applies the factor twice.
        if (memberData.EliteData != null && memberData.EliteData.eliteScale_per > 10000f)
        {
            float tScaleValue = memberData.EliteData.eliteScale_per / 10000f;
            Vector3 tNowScale = new Vector3(iSkillVfxGo.transform.localScale.x * tScaleValue, iSkillVfxGo.transform.localScale.y * tScaleValue, iSkillVfxGo.transform.localScale.z * tScaleValue);
            iSkillVfxGo.transform.localScale = tNowScale;
        }
    }

	/// <summary>
	/// 改變 角色 Object Layer  為技能發出者的 Layer!
	/// </summary>
	public void ChangeGameObjToLayer(SkillEnum.eSkillType iNowUseSkill, string iLayerName, Actor iCallActor = null, bool iNeedChangeAdd = true)
	{
		// For awake, awakeSub and step2 skills cast by another actor, this actor's layers are left
		// unchanged. With no caller given, the change always goes through.
		if (iCallActor != null) {
			if (iNowUseSkill == SkillEnum.eSkillType.awake || iNowUseSkill == SkillEnum.eSkillType.awakeSub || iNowUseSkill == SkillEnum.eSkillType.step2) {
				if (iCallActor != this) {
					return;
				}
			}
		}
        int iLayerValue = LayerMask.NameToLayer(iLayerName);
        if (!mActorLayer.Equals(iLayerName))
        {
            mActorLayer = iLayerName;
            if (mNeedChangeLayerGO == null)
            {
                mNeedChangeLayerGO = new List<GameObject>();
            }
            // The first change walks the whole hierarchy and records every object it sets. After
            // that, only the recorded objects are moved.
            if (mNeedChangeLayerGO.Count > 0)
            {
                for (int i = 0; i < mNeedChangeLayerGO.Count; i++)
                {
                    if (mNeedChangeLayerGO[i] != null)
                    {
                        mNeedChangeLayerGO[i].layer = iLayerValue;
                    }
                    else
                    {
                        // Entries whose objects were destroyed are removed. The i-- keeps the loop
                        // from skipping the element that shifts into index i.
                        mNeedChangeLayerGO.RemoveAt(i);
                        i--;
                    }
                }
            }
            else
            {
                ChangeGameObjToLayerRec(gameObject.transform, iLayerName, true, false);
            }
        }
        // The extra list keeps its own last-applied name, so it can be brought up to date on a
        // later call even if the main layer already matches.
        if (iNeedChangeAdd && !mActorAddLayer.Equals(iLayerName))
        {            
            mActorAddLayer = iLayerName;
            if (mNeedChangeLayerAddtionGO == null)
            {
                mNeedChangeLayerAddtionGO = new List<GameObject>();
            }
            for (int i = 0; i < mNeedChangeLayerAddtionGO.Count; i++ )
            {
                if (mNeedChangeLayerAddtionGO[i] != null)
                {
                    mNeedChangeLayerAddtionGO[i].layer = iLayerValue;
                }
                else
                {
                    mNeedChangeLayerAddtionGO.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// 加入額外需要在角色 layer 之下的 go
    /// </summary>
    public void AddToActorLayerObjs(GameObject iGo)
    {
        if (mNeedChangeLayerAddtionGO == null)
        {
            mNeedChangeLayerAddtionGO = new List<GameObject>();
        }
        // Objects already registered are ignored. A new object takes the extra layer if one has
        // been applied, otherwise the main actor layer, otherwise "ActiveSkill".
        if (!mNeedChangeLayerAddtionGO.Contains(iGo))
        {
            if (!string.IsNullOrEmpty(mActorAddLayer) && mActorAddLayer.Length > 0)
            {
                ChangeGameObjToLayerRec(iGo.transform, mActorAddLayer, true, true);
                iGo.transform.gameObject.layer = LayerMask.NameToLayer(mActorAddLayer);
            }
            else if (!string.IsNullOrEmpty(mActorLayer) && mActorLayer.Length > 0)
            {
                ChangeGameObjToLayerRec(iGo.transform, mActorLayer, true, true);
                iGo.transform.gameObject.layer = LayerMask.NameToLayer(mActorLayer);
            }
            else 
            {
                ChangeGameObjToLayerRec(iGo.transform, "ActiveSkill", true, true);
                iGo.transform.gameObject.layer = LayerMask.NameToLayer("ActiveSkill");
            }
        }
    }
    
    /// <summary>
    /// Sets the layer on iTrans and on all of its descendants. A child whose name contains "Target"
    /// is skipped together with its whole subtree. When iNeedSave is true, each object it sets is
    /// recorded in the list chosen by iIsAdd.
    /// </summary>
    protected void ChangeGameObjToLayerRec(Transform iTrans, string iLayerName, bool iNeedSave = false, bool iIsAdd = false)
    {
        int iLayerValue = LayerMask.NameToLayer(iLayerName);
        iTrans.gameObject.layer = iLayerValue;
        if (iNeedSave)
        {
            SaveObjectToLayerPool(iIsAdd, iTrans.gameObject.gameObject);
        }
        for (int i = 0; i < iTrans.childCount; i++)
        {
            if (iTrans.GetChild(i).gameObject.name.Contains("Target"))
            {
                continue;
            }
            iTrans.GetChild(i).gameObject.layer = iLayerValue;
            if (iNeedSave)
            {
                SaveObjectToLayerPool(iIsAdd, iTrans.GetChild(i).gameObject);
            }
            if (iTrans.GetChild(i).childCount > 0)
            {
                // Recursing into the child sets that child's layer a second time. This is
                // harmless, and it is how grandchildren are reached.
                ChangeGameObjToLayerRec(iTrans.GetChild(i), iLayerName, iNeedSave, iIsAdd);
            }
        }
    }

	private void SaveObjectToLayerPool(bool iIsAdd, GameObject iGo)
	{
		// The Contains check keeps each object in a list only once, because the walk can reach the
		// same object more than once.
		if (!iIsAdd) {
			if (!mNeedChangeLayerGO.Contains (iGo.gameObject)) {
				mNeedChangeLayerGO.Add (iGo.gameObject);
			}
		} else {
			if (!mNeedChangeLayerAddtionGO.Contains (iGo.gameObject)) {
				mNeedChangeLayerAddtionGO.Add (iGo.gameObject);
			}
		}
	}
	public void ChangeBaseColor(eActorBodyColorType iType)
	{
        // Normal color depends on the phase: Phase2_Color when IsStep2 is set, otherwise
        // Phase1_Color. It falls back to BattleCenter's normal color when myRoots is missing.
        if (iType == eActorBodyColorType.normal)
        {
            if (myRoots == null)
            {
                Debug.LogError("MyRoot == NULL 請檢察~!! " + memberData.RoleName);
                m_BaseColor = Singleton<BattleCenter>.Ins.Color_Normal;
            }
            else if (IsStep2)
            {
                m_BaseColor = myRoots.Phase2_Color;
            }
            else
            {
                m_BaseColor = myRoots.Phase1_Color;
            }
        }
		else if (iType == eActorBodyColorType.freeze) 
		{
			m_BaseColor = Singleton<BattleCenter> .Ins.Color_Froze;
		}
		else if (iType == eActorBodyColorType.burn) 
		{
			m_BaseColor = Singleton<BattleCenter> .Ins.Color_Burn;
		}
		else if (iType == eActorBodyColorType.stone) 
		{
			m_BaseColor = Singleton<BattleCenter> .Ins.Color_Stone;
		}
		else if (iType == eActorBodyColorType.shock) 
		{
			m_BaseColor = Singleton<BattleCenter> .Ins.Color_Shock;
		}
		else if (iType == eActorBodyColorType.light) 
		{
			m_BaseColor = Singleton<BattleCenter> .Ins.Color_Light;
		}
		else if (iType == eActorBodyColorType.dark) 
		{
			m_BaseColor = Singleton<BattleCenter> .Ins.Color_Dark;
		}
		// A type not listed above leaves m_BaseColor unchanged but is still recorded. The new base
		// color is applied to the materials immediately.
		m_BaseColorType = iType;
		ChangeColorToBase ();
	}
    
    public void BeHitChangeColor()
    {
        if (myMaterials == null)
        {
            return;
        }
        // The coroutine is started by name so that StopCoroutine with the same string can cancel
        // it. A new hit therefore restarts the flash timer instead of running two flashes. Unity
        // cannot start coroutines on an inactive GameObject, which is why the activity check comes
        // first.
        this.StopCoroutine("ChangeBodyColor");
        if (this != null && this.gameObject != null && this.gameObject.activeInHierarchy)
        {
            StartCoroutine("ChangeBodyColor");
        }
    }
    
    /// <summary>
    /// Sets every material on the active renderers to mid-grey, waits mColorDisplayTime, then
    /// restores the base color. Renderer.materials returns per-renderer instances, so shared
    /// materials are not changed.
    /// </summary>
    IEnumerator ChangeBodyColor()
    {        
        for (int i = 0; i < myMaterials.actorMeshRender.Length; i++)
        {
            if (myMaterials.actorMeshRender[i] == null)
            {
                continue;
            }
            if (myMaterials.actorMeshRender[i].gameObject == null)
            {
                continue;
            }
            if (!myMaterials.actorMeshRender[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            foreach (Material j in myMaterials.actorMeshRender[i].materials)
            {
                if (j != null)
                {
                    j.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                }
            }
        }

        for (int i = 0; i < myMaterials.actorSkinnedMeshRender.Length; i++)
        {
            if (myMaterials.actorSkinnedMeshRender[i] == null)
            {
                continue;
            }
            if (myMaterials.actorSkinnedMeshRender[i].gameObject == null)
            {
                continue;
            }
            if (!myMaterials.actorSkinnedMeshRender[i].gameObject.activeInHierarchy)
            {
                continue;
            }
            foreach (Material j in myMaterials.actorSkinnedMeshRender[i].materials)
            {
                if (j != null)
                {
                    j.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
                }
            }
        }
        yield return new WaitForSeconds(mColorDisplayTime);
        // Reads m_BaseColor only after the wait, so a status color set during the flash is the one
        // restored.
        ChangeColorToBase();
    }
    
    /// <summary>
    /// Unlike the flash, this also covers inactive renderers. It writes a color only where it
    /// differs, and it logs null materials instead of skipping them silently.
    /// </summary>
    private void ChangeColorToBase()
    {        
        if (myMaterials == null)
        {
            Debug.LogWarning(this.name + " myMaterials is Null~!!");
            return;
        }

        for (int i = 0; i < myMaterials.actorMeshRender.Length; i++)
        {
            if (myMaterials.actorMeshRender[i] == null)
            {
                continue;
            }

            foreach (Material j in myMaterials.actorMeshRender[i].materials)
            {
                if (j != null)
                {
                    if (j.color != m_BaseColor)
                    {                        
                        j.color = m_BaseColor;
                    }
                }
                else
                {
                    Debug.LogError(this.gameObject.name + " : 的材質為空請檢察 MyMaterials.actorMeshRender~!!");
                }
            }
        }

        for (int i = 0; i < myMaterials.actorSkinnedMeshRender.Length; i++)
        {
            if (myMaterials.actorSkinnedMeshRender[i] == null)
            {
                continue;
            }
            foreach (Material j in myMaterials.actorSkinnedMeshRender[i].materials)
            {
                if (j != null)
                {
                    if (j.color != m_BaseColor)
                    {
                        j.color = m_BaseColor;
                    }
                }
                else
                {
                    Debug.LogError(this.gameObject.name + " : 的材質為空請檢察 MyMaterials.actorSkinnedMeshRender~!!");
                }
            }
        }
    }
    /// <summary>
    /// 更改當前 Boss 輪廓光至 Boss_RimColor.
    /// </summary>
    public void SetBossColor()
    {
        if (myRoots == null)
        {
            return;
        }
        SetBossColor(myRoots.Boss_RimColor);
    }
    /// <summary>
    /// 更改當前 Boss 輪廓光至 _color.
    /// </summary>
    public void SetBossColor(Color _color)
    {
        if (myMaterials == null)
        {
            Debug.LogWarning(this.name + " myMaterials is Null~!!");
            return;
        }

        for (int i = 0; i < myMaterials.actorMeshRender.Length; i++)
        {
            if (myMaterials.actorMeshRender[i] == null)
            {
                continue;
            }

            foreach (Material j in myMaterials.actorMeshRender[i].materials)
            {
                if (j != null)
                {
                    // Only the rim color property changes. The main color set by the tint methods
                    // is left as it is.
                    j.SetColor("_RimColor", _color);
                }
                else
                {
                    Debug.LogError(this.gameObject.name + " : 的材質為空請檢察 MyMaterials.actorMeshRender~!!");
                }
            }
        }

        for (int i = 0; i < myMaterials.actorSkinnedMeshRender.Length; i++)
        {
            if (myMaterials.actorSkinnedMeshRender[i] == null)
            {
                continue;
            }
            foreach (Material j in myMaterials.actorSkinnedMeshRender[i].materials)
            {
                if (j != null)
                {
                    j.SetColor("_RimColor", _color);
                }
                else
                {
                    Debug.LogError(this.gameObject.name + " : 的材質為空請檢察 MyMaterials.actorSkinnedMeshRender~!!");
                }
            }
        }
    }

    /// <summary>
    /// 開關 Mesh
    /// </summary>
    protected void EnableActorMesh(bool iState)
    {
        // Toggles only the renderers' enabled flag. The GameObjects stay active, so their
        // components and coroutines keep running while hidden.
        for (int i = 0; i < myMaterials.actorMeshRender.Length; i++)
        {
            if (myMaterials.actorMeshRender[i] == null)
            {
                continue;
            }

            myMaterials.actorMeshRender[i].enabled = iState;
        }

        for (int i = 0; i < myMaterials.actorSkinnedMeshRender.Length; i++)
        {
            if (myMaterials.actorSkinnedMeshRender[i] == null)
            {
                continue;
            }

            myMaterials.actorSkinnedMeshRender[i].enabled = iState;
        }
    }

    public void SendSync(string funcName, object value)
    {
        // Unity's SendMessage calls the method named funcName, with value as its argument, on
        // every MonoBehaviour attached to this GameObject.
        gameObject.SendMessage(funcName, value);
    }
}
