/*
 * Tracks, per target actor, the timed skill effects in a battle and the buff visuals shown for
 * them. SetEffect stamps a new effect with battle time and refuses it while an earlier effect with
 * the same ID on that target is in cooldown. It then stores the effect under the target and may
 * chain extra effects through CastExtraEffect, which rolls GetIsInChance for each extra and calls
 * SetEffect again. Update throttles CheckEffects, which removes effects whose own check reports
 * them ended and then ends them. ClearActorEffect cancels effects by sign or by code and hides
 * their visuals through RemoveBuffVfx.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class SkillEffectManager : DataModuleBase
{
	public static SkillEffectManager Ins { get { return Singleton<SkillEffectManager>.Ins; } }
	/// <summary>
	/// Sum of frame time since start, not counting frames skipped for ActorPasueTime; it only paces
	/// Update and is separate from the battle clock that effects use.
	/// </summary>
	private float NowTime;
	/// <summary>
	/// The NowTime value at which CheckEffects may next run; Update moves it forward by
	/// mNextUIRefreshGap each time NowTime passes it.
	/// </summary>
	private float mNextUIRefreshTime;

	/// <summary>
	/// Parallel to mSkillInfo_ForTool: entries are appended and trimmed in pairs, so index i of
	/// both lists describes the same call while the lists stay the same length.
	/// </summary>
	private List<TimeToEffect> mTimeToEffect_ForTool = new List<TimeToEffect>();
	private List<string> mSkillInfo_ForTool = new List<string>();

	/// <summary>
	/// Every effect is stored under its target; SetEffect creates the list the first time an actor
	/// is targeted, and CheckEffects removes ended effects from it.
	/// </summary>
	public Dictionary<Actor, List<TimeToEffect>> ActorEffects = new Dictionary<Actor, List<TimeToEffect>>();
	/// <summary>
	/// Per actor, maps a key made of the effect type's enum name plus its vfx asset string to a
	/// buff object that stays on the actor; visuals with a timed self-destroy are never stored
	/// here.
	/// </summary>
	public Dictionary<Actor, Dictionary<string, GameObject>> ActorBuffVfxs = new Dictionary<Actor, Dictionary<string, GameObject>>();
	private float mNextUIRefreshGap = 0.03f; // 原本每一偵判斷遊戲，改為間隔判斷一次
	private int mMaxToolStorge = 200;

    /// <summary>
    /// Starts at -1 so the first GetNowSkillSid call after a reset returns 0.
    /// </summary>
    private int mNowSkillSid = -1;	//MM用
    /// <summary>
    /// Filled on first use by ShowResistanceText and reused after that.
    /// </summary>
    private string mResistanceStr = string.Empty;

	public override void OnDataModuleMessage(params object[] iObjects)
	{
	}

	public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	{
	}

	// 現階段在 DirectorManager 中的 UI 顯示 (因為 MM 要常常在 ForTool 中做修正，故分開寫處理)
	public void ClearActorEffectsForTool ()
	{
		// New lists are assigned rather than cleared, so lists already returned by the getters
		// keep their old entries.
		mTimeToEffect_ForTool 	= new List<TimeToEffect>();
		mSkillInfo_ForTool 		= new List<string>();
	}
	
	public void SetEffectListForTool( TimeToEffect iEffect , string iInfo = "" )
	{
		// When the list holds more than 200, the oldest excess is dropped before the add. For
		// example, 201 entries give iDelCount 1, index 0 is removed, and the add brings the count
		// back to 201, so the list stays at 201 or fewer.
		if( mTimeToEffect_ForTool.Count > mMaxToolStorge )
		{
			int iDelCount = mTimeToEffect_ForTool.Count - mMaxToolStorge;
			if( mTimeToEffect_ForTool.Count > iDelCount )
				mTimeToEffect_ForTool.RemoveRange(0, iDelCount );
			// The info list is trimmed only when it holds more than iDelCount entries, so a
			// shorter info list is left whole.
			if( mSkillInfo_ForTool.Count > iDelCount )
				mSkillInfo_ForTool.RemoveRange(0, iDelCount );
		}
		
		mTimeToEffect_ForTool.Add( iEffect );
		mSkillInfo_ForTool.Add( iInfo );
	}
	
	/// <summary>
	/// Returns the live list, so later adds and trims show through until ClearActorEffectsForTool
	/// replaces it.
	/// </summary>
	public List<TimeToEffect> GetTimeToEffectListForTool()
	{
		return mTimeToEffect_ForTool;
	}
	
	public List<string> GetSkillInfoForTool()
	{
		return mSkillInfo_ForTool;
	}

	#region SID
	/// <summary>
	/// MM專用，除錯使用
	/// </summary>
	/// <returns>The now skill sid.</returns>
	public int GetNowSkillSid()
	{
		// Increment before return gives 0, 1, 2 and so on after each reset, one number per created
		// effect.
		mNowSkillSid++;
		return mNowSkillSid;
	}

	public void ResetSkillSid()
	{
		mNowSkillSid = -1;
	}
	#endregion

	// Update is called once per frame
	void Update()
	{
		// This check comes before NowTime advances, so time spent in ActorPasueTime is not
		// counted. Under GamePause, time is still counted and the refresh time still moves, but no
		// check runs.
		if (Singleton<BattleCenter>.Ins.ActorPasueTime)
		{
			return;
		}
		
		NowTime += Time.deltaTime ;
		if (NowTime < mNextUIRefreshTime)
			return;
		
		// The refresh time moves by a fixed step instead of being set to NowTime plus the gap, so
		// after a long frame it lags behind. For example, with NowTime 1.0 and a refresh time of
		// 0.90, checks run on each following frame (0.93, 0.96 and so on) until it catches up.
		mNextUIRefreshTime += mNextUIRefreshGap ;
		if (Singleton<BattleCenter>.Ins.GamePause)
			return;
		
		if (Singleton<BattleCenter>.Ins.GetBattleState() != BattleState.Fighting || Singleton<BattleCenter>.Ins.ActorPasueTime) // 怪會因為結束的時候Buff結束了，發生 exception
			return;
		
		CheckEffects() ; 
	}

	#region Public function
	/// <summary>
	/// Destroys every stored buff visual, then replaces both dictionaries. Effects still in
	/// ActorEffects are dropped without EndEffect being called on them.
	/// </summary>
	public void InitAllActorEffect()
	{
		if (ActorBuffVfxs != null)
		{
			foreach (Dictionary<string, GameObject> BuffVfxs in ActorBuffVfxs.Values)
			{
				if (BuffVfxs != null)
				{
					foreach (GameObject iVfx in BuffVfxs.Values)
					{
						if (iVfx != null)
						{
							UnityEngine.Object.Destroy(iVfx);
						}
					}
				}
			}
		}
		ActorEffects = new Dictionary<Actor, List<TimeToEffect>>();
		ActorBuffVfxs = new Dictionary<Actor, Dictionary<string, GameObject>>();
	}

	/// <summary>
	/// Gives each new actor an empty visual map. For elite actors it multiplies the current scale
	/// by eliteScale_per in ten-thousandths: 15000 gives a ratio of 1.5, and the factor compounds
	/// if applied to the same actor again.
	/// </summary>
	public void SetActors(Actor[] iActors)
	{
		for (int i = 0; i < iActors.Length; i++)
		{
			if (!ActorBuffVfxs.ContainsKey(iActors[i]))
			{
				ActorBuffVfxs.Add(iActors[i], new Dictionary<string, GameObject>());
			}
			if (iActors[i].memberData.EliteData != null && iActors[i].memberData.EliteData.eliteScale_per > 0)
			{
				float ratio = iActors[i].memberData.EliteData.eliteScale_per / 10000.0f;
				iActors[i].transform.localScale = new Vector3(iActors[i].transform.localScale.x * ratio, iActors[i].transform.localScale.y * ratio, iActors[i].transform.localScale.z * ratio);
			}
		}
	}

	/// <summary>
	/// 方便MM統一接口
	/// </summary>
	/// <returns>The now time.</returns>
	public float GetNowTime()
	{
		// Effect start, end and cooldown times all use this battle clock, not NowTime.
		return Singleton<BattleCenter>.Ins.GetBattleTime();
	}
	
	/* 新增一個特效 */
	public TimeToEffect SetEffect(Actor iFrom, Actor iTarget, SkillEffect iEffect, SkillEnum.eSkillType iSkillType, 
	                                        bool iSureHit=false, bool iSureDodge=false,bool iSureCrit = false,bool iSureBlk=false, int iTrigger = -1, int iLastValue = 0, bool iNeedCheckExtraEffect = false)
	{
		// A null target is only logged and the method goes on. With a cooldown set,
		// IsOverNextCastTime returns false for null, so the call returns null there.
		if (iTarget == null)
		{
			Debug.LogError("作用目標為空~!! 請找Kevin 技能類型 :"+iSkillType + " 技能效果 : " + iEffect.effectID);
		}

		TimeToEffect new2Effect = new TimeToEffect();
		new2Effect.TriggerID	= iTrigger;
		// Every call to SetEffect uses up one sid, including calls that later return null because
		// of cooldown.
		new2Effect.SkillSid		= GetNowSkillSid();
		new2Effect.FromActor	= iFrom;
		new2Effect.TargetActor	= iTarget ;
		new2Effect.StartTime	= GetNowTime() ;
		new2Effect.EndTime		= GetNowTime() + iEffect.GetEffectTime() ;
		new2Effect.skillEffect	= iEffect ;
		new2Effect.skillType	= iSkillType ;
		new2Effect.SureHit		= iSureHit ;
		new2Effect.SureDodge	= iSureDodge ;
		new2Effect.SureCrit		= iSureCrit ;
		new2Effect.SureBlk		= iSureBlk ;
		new2Effect.LastValue	= iLastValue ;
		// extraEffectCDTime is in milliseconds: 1500 sets the next allowed cast to now plus 1.5.
		// The cooldown test reads the NextCastSkillTime of the earlier record, not of this new
		// one.
		if (new2Effect.skillEffect.SkillEffectDataSetting.extraEffectCDTime > 0)
		{
			float iMyNowTime = Singleton<BattleCenter>.Ins.GetBattleTime();
			new2Effect.NextCastSkillTime = iMyNowTime + new2Effect.skillEffect.SkillEffectDataSetting.extraEffectCDTime / 1000.0f;
					
			// The check runs before this record is added, so only older effects on the target can
			// block it. A refused effect is never stored and the caller receives null.
			if (!IsOverNextCastTime(new2Effect, iTarget))
			{
				Debug.LogWarning("SkillEffect CD 中喔~!!Tom Chen");
				return null;
			}
		}
		else
		{
			new2Effect.NextCastSkillTime = -1;
		}

		/*Buff1 => 新增buff資訊到windows要自己修改，程式部分只要複製cash物件在改動它 */
		if (!string.IsNullOrEmpty(new2Effect.skillEffect.SkillEffectDataSetting.vfxObjStr) && !string.Equals(new2Effect.skillEffect.SkillEffectDataSetting.vfxObjStr, "-1"))
		{
			SkillEffectTypeData newCashObj = new SkillEffectTypeData();
			newCashObj = new2Effect.skillEffect.effectType.Clone();
			new2Effect.skillEffect.effectType = newCashObj;
			new2Effect.skillEffect.effectType.effectVfx = new2Effect.skillEffect.SkillEffectDataSetting.vfxObjStr;
			new2Effect.skillEffect.effectType.vfxAnchor = new2Effect.skillEffect.SkillEffectDataSetting.vfxObjAnchor;
		}

		if( ActorEffects.ContainsKey(iTarget) )
		{
			ActorEffects[iTarget].Add( new2Effect ) ;
		}
		else
		{
			ActorEffects.Add( iTarget , new List<TimeToEffect>() ) ; 
			ActorEffects[iTarget].Add( new2Effect ) ;
		}

		// The effect's own check runs once right away. Its result is ignored here, whereas
		// CheckEffects treats a non-null result as ended.
		new2Effect.CheckMyEffect() ; 

		// CastExtraEffect passes true here, so extras that have extras of their own keep chaining
		// through ExtraEffectCheck.
		if (iNeedCheckExtraEffect)
		{
			if (new2Effect.skillEffect.extraEffect != null)
			{
				ExtraEffectCheck(new2Effect, iTarget);
			}
		}
		
		return new2Effect ;
	}

	/// <summary>
	/// Special_Dmg effects never trigger extras on this path. For other effects, extras are cast
	/// only if the target meets targetHasEffect, and the record's hash code is passed as the
	/// trigger ID.
	/// </summary>
	private void ExtraEffectCheck(TimeToEffect iEffect, Actor itarget)
	{
		if (iEffect == null)
			return;
		bool isInChance = false;
		if (iEffect.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Special_Dmg)
		{
			return;
		}
		else
		{
			isInChance = Singleton<SkillEffectManager>.Ins.CheckActorHasEffect(itarget, iEffect.skillEffect.targetHasEffect);
		}
		if (isInChance)
		{
			CastExtraEffect(iEffect, iEffect.FromActor, itarget, iEffect.skillType, iEffect.SureHit, iEffect.SureDodge, iEffect.SureCrit, iEffect.SureBlk, iEffect.GetHashCode(), 0);
		}
	}

	/// <summary>
	/// Returns false for missing inputs. It returns true when there is no cooldown, when the actor
	/// has no list, when no earlier effect shares the effect ID, or when battle time has reached
	/// the NextCastSkillTime of the first match found.
	/// </summary>
	private bool IsOverNextCastTime(TimeToEffect iTimeEffect, Actor iActor)
	{
		if (iTimeEffect == null || iTimeEffect.skillEffect == null || iActor == null)
			return false;
		
		if (iTimeEffect.skillEffect.SkillEffectDataSetting.extraEffectCDTime <= 0)
			return true;
		
		if (!ActorEffects.ContainsKey(iActor))
			return true;
		
		TimeToEffect findEffect = ActorEffects[iActor].Find(TimeEffect => TimeEffect.skillEffect.SkillEffectDataSetting.effectID == iTimeEffect.skillEffect.SkillEffectDataSetting.effectID);
		if (findEffect == null)
			return true;

		if (Singleton<BattleCenter>.Ins.GetBattleTime() >= findEffect.NextCastSkillTime)
			return true;
		
		return false;
	}
	
	/* 來檢查特效還能不能存在，不行的就清除特效~! */
	public void CheckEffects()
	{
		// Actors that are dead are skipped, so their effects stay stored. For each living actor,
		// ended effects are first collected, then removed, and only then ended.
		foreach (Actor iActor in ActorEffects.Keys)
		{
			if (iActor.IsDead)
			{
				continue;
			}
			List<TimeToEffect> DeadList = new List<TimeToEffect>();
			if (!ActorEffects.ContainsKey(iActor))
				continue;
			List<TimeToEffect> EffectList = ActorEffects[iActor];
			if (EffectList.Count == 0)
				continue;
			for (int i = 0; i < EffectList.Count; i++)
			{
				// A non-null result from an effect's own check marks it as ended.
				if (EffectList[i].CheckMyEffect() != null)
				{
					if (EffectList != null)
					{
						if (i < EffectList.Count)
						{
							DeadList.Add(EffectList[i]);
						}
					}
				}
			}

			// 在迴圈中 , EffectList的值可能被改变了~ => 所以要先idx計數來移除
			for (int i = 0; i < DeadList.Count; i++)
			{
				ActorEffects[iActor].Remove(DeadList[i]);
			}
			// EndEffect runs only after every ended record has left the list, so anything it
			// triggers sees the updated list.
			for (int i = 0; i < DeadList.Count; i++)
			{
				if(DeadList[i]!=null)
				{
					DeadList[i].EndEffect();
				}
			}
		}
	}
	
	/* 來啟動特效的頭上顯示特效~! */
	public void BuffVfxCtrl(TimeToEffect iEffect,bool iOpen)
	{
		Actor iTargetActor = iEffect.TargetActor;
		if (iTargetActor == null)
		{
			return;
		}
		if( Singleton<BattleCenter>.Ins.IsGlobalFight )
		{
			if (iTargetActor.actorData.TeamType == eBattleTeam.T_NPC )
			{
				return;
			}
		}
		if (!ActorBuffVfxs.ContainsKey(iTargetActor))
		{
			ActorBuffVfxs.Add(iTargetActor, new Dictionary<string, GameObject>());
		}
		// Example key: an Awake type with asset X gives "AwakeX", so two effects of one type with
		// different assets get separate visuals.
		string Key = iEffect.skillEffect.effectType.GetSkillEffectByEnum().ToString() + iEffect.skillEffect.effectType.effectVfx;
		if (ActorBuffVfxs[iTargetActor].ContainsKey(Key))
		{
			if (ActorBuffVfxs[iTargetActor][Key] != null)
			{
				if (!iOpen)
				{
					if (!iEffect.MyEffect.HaveSameTypeEffect(iEffect))
					{
						ActorBuffVfxs[iTargetActor][Key].SetActive(false);
					}
				}
				else
				{
					ActorBuffVfxs[iTargetActor][Key].SetActive(iOpen);
				}
			}
		}
		else
		{
			if (!iOpen)
				return;
			
			GameObject BuffVfx = null;
			string _vfxAsset = iEffect.skillEffect.effectType.effectVfx;
			// An asset of "-1" or a negative anchor is only logged, and no object is created.
			if (_vfxAsset == "-1"
			    || iEffect.skillEffect.effectType.GetVfxAnchor() < 0)
			{
				Debug.Log(
					"_vfxAsset == -1" +
					"   effectTypeID : " + iEffect.skillEffect.effectType.effectTypeID);
			}
			else
			{
				BuffVfx = Instantiate(
					Singleton<AssetCreatorModule>.Ins.LoadForBattle(_vfxAsset))
					as GameObject;
			}
			
			// Unity's bool conversion makes this false for both null and destroyed objects.
			if (BuffVfx)
			{				
				eVfxAnchor iAnchor = iEffect.skillEffect.effectType.GetVfxAnchor();
				if (iAnchor == eVfxAnchor.Main_Root)
				{
					BuffVfx.transform.parent	= iTargetActor.myRoots.Main_Root;
				}
				else if (iAnchor == eVfxAnchor.Target_Root)
				{
					BuffVfx.transform.parent	= iTargetActor.myRoots.Target_Root;	
				}
				else if (iAnchor == eVfxAnchor.Head_Root)
				{
					BuffVfx.transform.parent	= iTargetActor.myRoots.Head_Root;	
				}
				else
				{
					// Any anchor value other than the three roots above falls back to the UI root.
					BuffVfx.transform.parent	= iTargetActor.myRoots.UI_Root;
				}
				BuffVfx.transform.localPosition = Vector3.zero;
				BuffVfx.transform.localRotation = Quaternion.identity;
				iTargetActor.GetSkillScale(BuffVfx);
				// A visual with vfxDelTime is destroyed after that many seconds and never stored,
				// so a later open call creates a new one. Only stored visuals can be hidden or
				// shown again.
				if (iEffect.skillEffect.effectType.vfxDelTime > 0)
				{
					UnityEngine.Object.Destroy(BuffVfx, iEffect.skillEffect.effectType.vfxDelTime);
				}
				else
				{
					ActorBuffVfxs[iTargetActor].Add(Key, BuffVfx);
					ActorBuffVfxs[iTargetActor][Key].SetActive(iOpen);
				}
				Singleton<ActorController>.Ins.AddTimeGroupToGO(BuffVfx, iTargetActor);
				iTargetActor.AddToActorLayerObjs(BuffVfx);
			}
		}
	}

	/* 特效結束表現 */
	public void EndVfxCtrl(TimeToEffect iEffect)
	{
		if (!string.IsNullOrEmpty(iEffect.skillEffect.effectType.effectEndVfx)
		    && iEffect.skillEffect.effectType.effectEndVfx != "-1")
		{
			if (iEffect.TargetActor == null)
			{
				return;
			}
			UnityEngine.Object EndVfx = null;

			if (iEffect.skillEffect.effectType.effectEndVfx == "-1")
			{
				Debug.LogError(
					  "效果結束特效不存在 effectEndVfx : " +
					  iEffect.skillEffect.effectType);
			}
			else
			{
				EndVfx = Singleton<AssetCreatorModule>.Ins.LoadForBattle(iEffect.skillEffect.effectType.effectEndVfx);
			}

			if (EndVfx == null)
			{
				Debug.LogError(iEffect.skillEffect.effectType.effectEndVfx + " : 不存在 請找 Ryan~!!");
				return;
			}
			
			GameObject EndVfx2 = Singleton<BattleCenter>.Ins.InstantiateObj(EndVfx as GameObject, iEffect.TargetActor.myRoots.Main_Root.position, Quaternion.identity);
			EndVfx2.transform.parent = iEffect.TargetActor.myRoots.Main_Root;
		}
	}
	#endregion

	#region Get/Find/....
	/// <summary>
	/// An unknown actor gets a new empty list that is not stored, so adding to it changes nothing.
	/// A known actor gets its live list.
	/// </summary>
	public List<TimeToEffect> GetActorEffectList(Actor actor)
	{
		if (!ActorEffects.ContainsKey(actor))
		{
			return new List<TimeToEffect>();
		}
		else
		{
			return ActorEffects[actor];
		}
	}
	
	/// <summary>
	/// Returns the first Awake effect in list order, or null if there is none.
	/// </summary>
	public TimeToEffect GetMyAwakeTime(Actor actor)
	{
		if (!ActorEffects.ContainsKey(actor))
			return null;
		
		foreach (TimeToEffect i in ActorEffects[actor])
		{
			if (i.skillEffect.effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.Awake)
				return i;
		}
		
		return null;
	}
	
	/// <summary>
	/// Scans the conditions in order until one decides the result. None stops with false, Stealth
	/// returns true at once, and element buffs are skipped. Health and Spelling entries test the
	/// actor's state. Any other code matches when a stored effect carries that code. The target
	/// must already have an entry in ActorEffects because the indexer is used directly;
	/// ExtraEffectCheck meets this since SetEffect stores the effect first.
	/// </summary>
	public bool CheckActorHasEffect(Actor iTargetActor, int[] iType)
	{
		bool isContain = false;
		
		List<TimeToEffect> iEffects = ActorEffects[iTargetActor];
		
		for (int i = 0; i < iType.Length; i++)
		{
			if (isContain)
				break;
			
			if (iType[i] == (int) eSkillEffectTypeData.None)
			{
				isContain = false;
				break;
			}
			else if (iType[i] == (int) eSkillEffectTypeData.Stealth)
			{
				isContain = true;
				break;
			}
			else if( iType[i] == (int)eSkillEffectTypeData.InFire_Buff ||
			         iType[i] == (int)eSkillEffectTypeData.InIce_Buff ||
			         iType[i] == (int)eSkillEffectTypeData.InEclip_Buff ||
			         iType[i] == (int)eSkillEffectTypeData.InElec_Buff ||
			         iType[i] == (int)eSkillEffectTypeData.InHoly_Buff )
			{
				continue;
			}
			else if( iType[i] == (int)eSkillEffectTypeData.Health50_Per ||
			         iType[i] == (int)eSkillEffectTypeData.Health30_Per ||
			         iType[i] == (int)eSkillEffectTypeData.Health10_Per ||
			         iType[i] == (int)eSkillEffectTypeData.Spelling)
			{
				// The share of HP left, kept in 0..1.
				float iHpPercent = Mathf.Clamp01((float)iTargetActor.actorData.Hp / iTargetActor.actorData.MaxHP);
				// Example: Hp 300 of 1000 gives 0.3, which meets Health50 and Health30 but not
				// Health10.
				if (iType[i] == (int)eSkillEffectTypeData.Health50_Per)
				{
					if (iHpPercent <= 0.5f)
					{
						isContain = true;
						break;
					}
				}
				else if (iType[i] == (int)eSkillEffectTypeData.Health30_Per)
				{
					if (iHpPercent <= 0.3f)
					{
						isContain = true;
						break;
					}
				}
				else if (iType[i] == (int)eSkillEffectTypeData.Health10_Per)
				{
					if (iHpPercent <= 0.1f)
					{
						isContain = true;
						break;
					}
				}
				else if (iType[i] == (int)eSkillEffectTypeData.Spelling)
				{
					//施放技能
					if (iTargetActor.GetActorState() == eActorState.Spell ||
					    iTargetActor.IsSpelling())
					{
						isContain = true;
					}
						
					//吟唱
					else if (iTargetActor.GetNowUseSkillType() != SkillEnum.eSkillType.none &&
					    iTargetActor.SkillKeepTime > 0)
					{
						isContain = true;
					}
					// Spelling ends the scan after this entry whether it matched or not.
					break;
				}
			}
			else
			{
				for (int j = 0; j < iEffects.Count; j++)
				{
					if (iEffects[j].skillEffect.effectType.effect == iType[i])
					{
						isContain = true; 
						break;
					}
				}
			}
		}
		return isContain;
	}

	// 追擊，必中動畫 Demo/Test only
	private void ShowChaseSuccess(Actor iActor)
	{
	}
	#endregion
	
	#region public extra effect

	/// <summary>
	/// CriForStatus extras never create an effect. They only set SureCrit on the triggering record,
	/// when their chance is below 0 or at least 100, or when the chance reaches a 0 to 100 roll.
	/// The iCrit value passed on to SetEffect below is the unchanged parameter. Tutorial holders
	/// skip every chance roll.
	/// </summary>
	public void CastExtraEffect(TimeToEffect iTimeEffect, Actor iHolder, Actor iTarget, SkillEnum.eSkillType iType, bool iHit,
	                            bool iDoge, bool iCrit, bool iBlk, int iHash, int iValue = 0)
	{
		if (iTimeEffect == null)
			return ;

		SkillEffect iEffect = iTimeEffect.skillEffect;
		if (iEffect == null || iEffect.extraEffect == null)
			return;

		//看看會不會爆擊, 如果有的話就直接讓他爆
		bool isCri = false;

		bool isInChance = false;

		bool isInTutorial = false;
		if (Singleton<BattleCenter>.Ins.IsSpecialActorForTutorial(iHolder))
		{
			isInTutorial = true;
		}

		for (int i = 0; i < iEffect.extraEffect.Length; i++)
		{
			if (iEffect.extraEffect[i] == null)
				continue;
			if (iEffect.extraEffect[i].effectType.GetSkillEffectByEnum() == eSkillEffectTypeData.CriForStatus)
			{
				float iT = iEffect.extraEffect[i].chance; 

				if (iT < 0 || iT >= 100)
				{
					isCri = true;
				}
				else
				{
					float tt = 0;
					if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.CoBattle)
						tt = Singleton<Co_BattleCenter>.Ins.GetRandomNum(iHolder, SkillEnum.eSkillType.none);
					else
						tt = UnityEngine.Random.Range(0.0f, 100.0f);
					isCri = iT >= tt;
				}

				if (isCri)
				{
					iTimeEffect.SureCrit = true;
				}
				continue;
			}

			// Them sends the extra to the target only, Our sends it to the caller's side, and any
			// other team value sends it to both.
			bool isAttacker = false;
			bool isVitim = false;
			
			if (iEffect.extraEffect[i].GetTargetTeam() == eTargetTeam.Them)
			{
				isAttacker = false;
				isVitim = true;
			}
			else if (iEffect.extraEffect[i].GetTargetTeam() == eTargetTeam.Our)
			{
				isAttacker = true;
				isVitim = false;
			}
			else
			{
				isAttacker = true;
				isVitim = true;
			}
			// Each recipient gets its own copy because GetIsInChance may shorten effectTime on the
			// copy it is given.
			SkillEffect iNewEffect = iEffect.extraEffect[i].CopyEffect();
			
			if (isAttacker)
			{
				// Player and NPC count as one side here. A target on that side receives the extra;
				// otherwise the holder gets it.
				if (iHolder.actorData.TeamType == eBattleTeam.T_Player
					|| iHolder.actorData.TeamType == eBattleTeam.T_NPC)
				{
					if (iTarget.actorData.TeamType == eBattleTeam.T_Player
						|| iTarget.actorData.TeamType == eBattleTeam.T_NPC)
					{
						// The target is ours, so the them side below does not give it again.
						isVitim = false;
						isInChance = isInTutorial ? true : Singleton<SkillEffectManager>.Ins.GetIsInChance(iNewEffect, iTarget);
						if (isInChance)
						{
							Singleton<SkillEffectManager>.Ins.SetEffect(iHolder,
							                                   iTarget,
							                                   iNewEffect,
							                                   iType,
							                                   iHit,
							                                   iDoge,
							                                   iCrit,
							                                   iBlk,
							                                   iHash,
							                                   iValue,
							                                   true);
						}
					}
					else
					{
						isInChance = isInTutorial ? true : Singleton<SkillEffectManager>.Ins.GetIsInChance(iNewEffect, iHolder);
						if (isInChance)
						{
							Singleton<SkillEffectManager>.Ins.SetEffect(iHolder,
							                                   iHolder,
							                                   iNewEffect,
							                                   iType,
							                                   iHit,
							                                   iDoge,
							                                   iCrit,
							                                   iBlk,
							                                   iHash,
							                                   iValue,
							                                   true);
						}
					}					
				}
				else
				{
					// For other teams, a target on the holder's own team receives the extra;
					// otherwise the holder gets it.
					if (iHolder.actorData.TeamType == iTarget.actorData.TeamType)
					{
						isVitim = false;
						isInChance = isInTutorial ? true : Singleton<SkillEffectManager>.Ins.GetIsInChance(iNewEffect, iTarget);
						if (isInChance)
						{
							Singleton<SkillEffectManager>.Ins.SetEffect(iHolder,
							                                   iTarget,
							                                   iNewEffect,
							                                   iType,
							                                   iHit,
							                                   iDoge,
							                                   iCrit,
							                                   iBlk,
							                                   iHash,
							                                   iValue,
							                                   true);
						}
					}
					else
					{
						isInChance = isInTutorial ? true : Singleton<SkillEffectManager>.Ins.GetIsInChance(iNewEffect, iHolder);
						if (isInChance)
						{
							Singleton<SkillEffectManager>.Ins.SetEffect(iHolder,
							                                   iHolder,
							                                   iNewEffect,
							                                   iType,
							                                   iHit,
							                                   iDoge,
							                                   iCrit,
							                                   iBlk,
							                                   iHash,
							                                   iValue,
							                                   true);
						}
					}
				}
			}

			// With both teams the holder may already hold iNewEffect, so the target gets its own
			// copy, and GetIsInChance reduces only the target's time.
			if (isVitim)
			{
				iNewEffect = iEffect.extraEffect[i].CopyEffect();
				isInChance = isInTutorial ? true : Singleton<SkillEffectManager>.Ins.GetIsInChance(iNewEffect, iTarget);
				if (isInChance)
				{
					Singleton<SkillEffectManager>.Ins.SetEffect(iHolder,
					                                   iTarget,
					                                   iNewEffect,
					                                   iType,
					                                   iHit,
					                                   iDoge,
					                                   iCrit,
					                                   iBlk,
					                                   iHash,
					                                   iValue,
					                                   true);
				}
			}
		}
	}

	/// <summary>
	/// Chance is a percent. A negative chance always succeeds, even against invincibility. For
	/// control groups, chance is scaled by 1 minus Total_CC, and CC time reduction shortens
	/// effectTime on the passed effect. Immunity then scales the chance again, and a 0 to 100 roll
	/// at or below the result succeeds. Example: chance 80 with Total_CC 0.25 gives 60, immunity
	/// 0.5 gives 30, so a roll of 25 succeeds and 31 fails.
	/// </summary>
	public bool GetIsInChance(SkillEffect iEffect, Actor iActor)
	{
		if (iEffect == null)
			return false;
		
		if (iActor == null)
			return false;
		
		if (iEffect.chance < 0)
			return true;

		// Effects with a negative effect code always fail on an invincible actor, and only
		// negative codes show the resistance text on any failure.
		if (iEffect.effectType.effect < 0 && iActor.actorData.IsInvincible)
		{
			ShowResistanceText(iActor);
			return false;
		}
			
		//百分比(1~100)
		int iControlSkillSettingBattleSettingIDValue = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.ControlSkillGroup);
		float iVfxChance = iEffect.chance;
		if (iEffect.effectType != null && iEffect.effectType.skillGroup <= iControlSkillSettingBattleSettingIDValue)
		{
			iVfxChance = iEffect.chance * (1.0f - iActor.actorData.Total_CC);
			if (iActor.actorData.CCTime_Rdc_Pre >= 1.0f)//因為效果時間0會當永久效果
			{
				// A CC time reduction of 1 or more leaves no time, and a time of 0 would read as
				// permanent, so the effect is resisted as with no chance left.
				iVfxChance = 0.0f;
			}
			else if (iActor.actorData.CCTime_Rdc_Pre > 0.0f)
			{
				// Example: with a reduction of 0.5, an effectTime of 4000 becomes 2000. The change
				// is made on iEffect itself.
				iEffect.effectTime = BattleFormula.FloatToInt(iEffect.effectTime * (1.0f - iActor.actorData.CCTime_Rdc_Pre));
			}
		}
		if (iVfxChance <= 0.0f)
		{
			if (iEffect.effectType.effect < 0)
			{
				ShowResistanceText(iActor);
			}
			return false;
		}

		float iImmunePercent = iActor.actorData.GetImmunePercent(iEffect.effectType.effect);
		// A negative immune percent rejects the effect outright, before any roll.
		if (iImmunePercent < 0.0f)
		{
			if (iEffect.effectType.effect < 0)
			{
				ShowResistanceText(iActor);
			}
			return false;
		}
		iVfxChance *= (1.0f - iImmunePercent);

		//骰怪率
		float dice = 0;
		if (Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.CoBattle)
			dice = Singleton<Co_BattleCenter>.Ins.GetRandomNum(iActor, SkillEnum.eSkillType.none);
		else
			dice = UnityEngine.Random.Range(0.0f, 100.0f);

		
		if (dice <= iVfxChance)
		{
			return true;
		}
		//沒中的時候
		if (iEffect.effectType.effect < 0)
		{
			ShowResistanceText(iActor);
		}
		return false;
	}
	#endregion
	private void ShowResistanceText(Actor iActor)
	{
		if (string.IsNullOrEmpty(mResistanceStr))
		{
			// An empty text from settings is fetched again on the next call.
			mResistanceStr = Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.resistance);
		}
		Singleton<BattleCenter>.Ins.SendMsgToUI(eBattleShowEventType.BuffText, iActor, mResistanceStr, true);
	}
	private void ClerarAllActorEffects()
	{
		// Clears all effects, group 0, for every actor ActorController returns.
		Actor[] iActors = Singleton<ActorController>.Ins.GetAllActor();
		for(int i=0;i<iActors.Length;i++)
		{
			ClearActorEffect(iActors[i]);
		}
	}

	/// <summary>
	/// The group is clamped to -1..1, so 5 becomes 1 and -3 becomes -1. Group 0 cancels every
	/// effect and empties the actor's visual map. Group 1 cancels effects with a positive effect
	/// code and -1 those with a negative one, so a code of 0 is only cleared by group 0. Group 0
	/// empties the visual map even for an actor with no stored effects.
	/// </summary>
	public void ClearActorEffect(Actor iActor, int _effectGroup = 0)
	{
		List<eSkillEffectTypeData> removeBuffType = new List<eSkillEffectTypeData>();
		if (iActor == null)
			return;
			
		if( ActorEffects.ContainsKey( iActor ) )
		{
            _effectGroup = Math.Max(-1, Math.Min(_effectGroup, 1));
			int resultForSettings = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BuffGroupRange);

			foreach (TimeToEffect i in ActorEffects[iActor])
			{
				if( i == null )
					continue;

				if( _effectGroup == 0 )
				{
					i.BeOtherSkillCancle= true;
					removeBuffType.Add(i.skillEffect.effectType.GetSkillEffectByEnum());
				}
				else 
				{
					// The product is positive only when the signs match: group -1 and effect -20
					// give 20, so that effect is cancelled.
					float abs = _effectGroup * i.skillEffect.effectType.effect ;
					if(abs > 0 )
					{
						i.BeOtherSkillCancle= true;
						removeBuffType.Add(i.skillEffect.effectType.GetSkillEffectByEnum());
					}
					else
						continue;
				}
				i.CheckMyEffect() ;
    		}
		}
		RemoveBuffVfx(iActor, removeBuffType, _effectGroup == 0);
		// CheckEffects then removes and ends whatever the cancelled effects now report as ended,
		// for all actors, whatever the battle state.
		CheckEffects();
	}

	/// <summary>
	/// Cancels only effects whose effect code is in the list. It leaves the visual map entries in
	/// place and does not call CheckEffects itself.
	/// </summary>
	public void ClearActorEffect(Actor iActor, List<int> iRemovEffects)
	{
		List<eSkillEffectTypeData> removeBuffType = new List<eSkillEffectTypeData>();
		if (iRemovEffects == null)
			return;
			
		if (iActor == null)
			return;
		
		if( ActorEffects.ContainsKey( iActor ) )
		{
			foreach (TimeToEffect i in ActorEffects[iActor])
			{
				if( i == null )
					continue;

				if( iRemovEffects.Contains(i.skillEffect.effectType.effect) )
				{
					i.BeOtherSkillCancle= true;
					removeBuffType.Add(i.skillEffect.effectType.GetSkillEffectByEnum());
				}
				else 
				{
					continue;
				}
				i.CheckMyEffect() ;
			}
		}
		RemoveBuffVfx(iActor, removeBuffType);
	}

	/// <summary>
	/// Hides every visual whose key contains one of the type names, including keys where the name
	/// only appears inside the asset string. With iNeedClear set, the entries are then dropped from
	/// the map without destroying the objects.
	/// </summary>
	private void RemoveBuffVfx(Actor iActor, List<eSkillEffectTypeData> iSkillEffect, bool iNeedClear = false)
	{
		if (ActorBuffVfxs.ContainsKey(iActor))
		{
			Dictionary<string, GameObject>.KeyCollection iKeys = ActorBuffVfxs[iActor].Keys;
			foreach (string i in iKeys)
			{
				foreach (eSkillEffectTypeData j in iSkillEffect)
				{
					if (i.Contains(j.ToString()))
					{
						if (ActorBuffVfxs[iActor][i] != null)
						{
							ActorBuffVfxs[iActor][i].SetActive(false);
						}
					}
				}
			}
			if (iNeedClear)
			{
				ActorBuffVfxs[iActor].Clear();
			}
		}
	}
}
