/*
 * Keeps a co-op battle in step between host and clients. Only the host's Update acts: every
 * mGapTime seconds it sends a status snapshot with battle time, both teams' mana and each actor's
 * HP, and every mRandomSeedGapTime seconds it also puts a fresh seed in each actor entry. Skill
 * requests are checked on the host, which attaches a seed; receivers then store a System.Random
 * per actor and skill, so both sides roll the same 0–99 values. Players are keyed by serial ID and
 * enemies by negated Pos. Each outgoing packet waits mGapTime and is then handed to
 * BroadcastResNetWorkModule.OnReceiveServerBroadcast locally.
 */
using P31RestKit;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using com.teldatia.game.protobuf;

public class Co_BattleCenter : DataModuleBase
{
	//是否為主機
	private bool mIsHost = false;

	//是否特殊王戰鬥
	private bool mIsSpecialBoss = false;

	/// <summary>
	/// Time.time at which the next status sync may be sent.
	/// </summary>
	private float mTimer = 0;
	/// <summary>
	/// Time.time at which the next sync must carry new seeds.
	/// </summary>
	private float mRandomSeedTimer = 0;

	/// <summary>
	/// Player serial ID -&gt; (skill type as int -&gt; generator); the none slot holds the seed
	/// refreshed by status syncs.
	/// </summary>
	private Dictionary<int, Dictionary<int, System.Random>> mCo_MemberRandom = new Dictionary<int, Dictionary<int, System.Random>>();
	/// <summary>
	/// Same layout for enemies, keyed by Pos * -1, so Pos 3 is stored under -3.
	/// </summary>
	private Dictionary<int, Dictionary<int, System.Random>> mCo_EnemyRandom = new Dictionary<int, Dictionary<int, System.Random>>();

	/// <summary>
	/// Lookup cache from sync key to actor, filled lazily by GetActorBySid.
	/// </summary>
	private Dictionary<int, Actor> mAllActor = new Dictionary<int, Actor>();

	private float mGapTime = 0.5f;
	private float mRandomSeedGapTime = 30;


	#region ServerBroadcast
	public override void OnDataModuleMessage(params object[] iObjects) { }

	public override void OnPrepareForGameRestart(System.Action iPrepareForDestroyEndCallBack) { }

	#endregion ServerBroadcast

	public bool IsSpecialBoss { get { return mIsSpecialBoss; } }
	public void SetIsHost(bool iStatus) { mIsHost = iStatus; }
	public bool IsHost { get { return mIsHost; } }

	private void Update()
	{
		if (Singleton<BattleCenter>.Ins.thisBattleType != eBattleType.CoBattle || !mIsHost) { return; }

		// Outside active battle both timers keep moving forward, so the first sync comes mGapTime
		// after fighting starts and the first reseed comes 30 s after that; at Time.time 10 they
		// become 10.5 and 40.
		if (Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.AfterBattle || Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.None) { mTimer = Time.time + mGapTime; mRandomSeedTimer = Time.time + mRandomSeedGapTime; return; }


		if (Time.time >= mTimer)
		{
			bool isResetSeed = false;
			// A seed reset happens only on a tick that already sends, so it can land up to one gap
			// late.
			if (Time.time >= mRandomSeedTimer)
			{
				mRandomSeedTimer = Time.time + mRandomSeedGapTime;
				isResetSeed = true;
			}
			Send_CoStatusSync(isResetSeed);
			mTimer = Time.time + mGapTime;
		}
	}

//初始化
	public void Init(bool iIsHost = false)
	{
		// The maps are replaced, not cleared, so each battle starts with no seeds and an empty
		// actor cache.
		mCo_MemberRandom = new Dictionary<int, Dictionary<int, System.Random>>();
		mCo_EnemyRandom = new Dictionary<int, Dictionary<int, System.Random>>();
		mAllActor = new Dictionary<int, Actor>();

		mTimer = 0;
		mRandomSeedTimer = 0;

		SetIsHost(iIsHost);

		// The host sends an immediate sync with seeds so every actor has a none-slot generator
		// before the first timed tick.
		if (mIsHost)
		{
			//新建戰鬥先發送一次亂數
			Send_CoStatusSync(true);
		}
	}


	#region 亂數處理

	/// <summary>
	/// Creates or replaces the generator for one actor and skill slot; replacing restarts that
	/// slot's sequence from the new seed.
	/// </summary>
	public void AddActorRandomSeed(Actor iActor, int iSeed, SkillEnum.eSkillType iSkillType = SkillEnum.eSkillType.none)
	{
		if (iActor == null) { return; }

		if (iActor.actorData.TeamType == eBattleTeam.T_Player)
		{
			if (mCo_MemberRandom == null) { mCo_MemberRandom = new Dictionary<int, Dictionary<int, System.Random>>(); }

			if (mCo_MemberRandom.ContainsKey(iActor.memberData.RoleMain.serialID))
			{
				if (mCo_MemberRandom[iActor.memberData.RoleMain.serialID].ContainsKey((int)iSkillType)) { mCo_MemberRandom[iActor.memberData.RoleMain.serialID][(int)iSkillType] = new System.Random(iSeed); }
				else { mCo_MemberRandom[iActor.memberData.RoleMain.serialID].Add((int)iSkillType, new System.Random(iSeed)); }
			}
			else
			{
				mCo_MemberRandom.Add(iActor.memberData.RoleMain.serialID, new Dictionary<int, System.Random>());
				mCo_MemberRandom[iActor.memberData.RoleMain.serialID].Add((int)iSkillType, new System.Random(iSeed));
			}
		}
		else
		{
			if (mCo_EnemyRandom == null) { mCo_EnemyRandom = new Dictionary<int, Dictionary<int, System.Random>>(); }

			// Enemies are keyed by negated position; GetActorBySid and the senders use the same
			// key.
			if (mCo_EnemyRandom.ContainsKey(iActor.memberData.Pos * -1))
			{
				if (mCo_EnemyRandom[iActor.memberData.Pos * -1].ContainsKey((int)iSkillType)) { mCo_EnemyRandom[iActor.memberData.Pos * -1][(int)iSkillType] = new System.Random(iSeed); }
				else { mCo_EnemyRandom[iActor.memberData.Pos * -1].Add((int)iSkillType, new System.Random(iSeed)); }
			}
			else
			{
				mCo_EnemyRandom.Add(iActor.memberData.Pos * -1, new Dictionary<int, System.Random>());
				mCo_EnemyRandom[iActor.memberData.Pos * -1].Add((int)iSkillType, new System.Random(iSeed));
			}
		}
	}

	/// <summary>
	/// Returns 0–99 from the actor's generator for that skill slot; a missing actor, key or slot
	/// logs an error and returns 0.
	/// </summary>
	public int GetRandomNum(Actor iActor, SkillEnum.eSkillType iSkillType = SkillEnum.eSkillType.none)
	{
		if (iActor == null)
		{
			Debug.LogError("Actor 為 NULL~!! 還近來索取隨機值~!!");
			return 0;
		}

		if (iActor.actorData.TeamType == eBattleTeam.T_Player)
		{
			if (!mCo_MemberRandom.ContainsKey(iActor.memberData.RoleMain.serialID)) { Debug.LogError("隨機亂數中不包含 該組ID : " + iActor.memberData.RoleMain.serialID + " = " + iActor.memberData.RoleMain.Name); return 0; }
			if (!mCo_MemberRandom[iActor.memberData.RoleMain.serialID].ContainsKey((int)iSkillType)) { Debug.LogError("隨機亂數中不包含 該組ID : " + iActor.memberData.RoleMain.serialID + " = " + iActor.memberData.RoleMain.Name + " SkillNum = " + iSkillType); return 0; }

			// Each call advances the sequence, so host and client stay equal only if they draw the
			// same number of times after the same seed.
			return mCo_MemberRandom[iActor.memberData.RoleMain.serialID][(int)iSkillType].Next(0, 100);
		}
		else
		{
			if (!mCo_EnemyRandom.ContainsKey(iActor.memberData.Pos * -1)) { Debug.LogError("隨機亂數中不包含 該組 站位 ID : " + iActor.memberData.Pos * -1 + " = " + iActor.memberData.RoleMain.Name); return 0; }
			if (!mCo_EnemyRandom[iActor.memberData.Pos * -1].ContainsKey((int)iSkillType)) { Debug.LogError("隨機亂數中不包含 該組 技能 : " + iActor.memberData.Pos * -1 + " = " + iActor.memberData.RoleMain.Name + " SkillNum = " + iSkillType); return 0; }

			return mCo_EnemyRandom[iActor.memberData.Pos * -1][(int)iSkillType].Next(0, 100);
		}
	}

	private Actor GetActorBySid(int iSid)
	{
		// The cache is built on the first lookup after Init and reused until emptied, so actors
		// added later are not found.
		if (mAllActor == null || mAllActor.Count == 0)
		{
			mAllActor = new Dictionary<int, Actor>();
			var tActorInMyTeam = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
			for (int i = 0; i < tActorInMyTeam.Length; i++)
			{
				if (mAllActor.ContainsKey(tActorInMyTeam[i].memberData.RoleMain.serialID)) { Debug.LogError("重複 SID 請檢察 不應該會有重複ID的處理"); }
				else { mAllActor.Add(tActorInMyTeam[i].memberData.RoleMain.serialID, tActorInMyTeam[i]); }
			}

			// Enemy actors are gathered from the player team's Them side and keyed by negated Pos,
			// matching Send_CoStatusSync.
			var tActorInEnemyTeam = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
			for (int i = 0; i < tActorInEnemyTeam.Length; i++)
			{
				if (mAllActor.ContainsKey(tActorInEnemyTeam[i].memberData.Pos * -1)) { Debug.LogError("重複 SID 請檢察 不應該會有重複ID的處理"); }
				else { mAllActor.Add(tActorInEnemyTeam[i].memberData.Pos * -1, tActorInEnemyTeam[i]); }
			}
		}

		Actor tActor = null;

		if (mAllActor.ContainsKey(iSid)) { tActor = mAllActor[iSid]; }

		return tActor;
	}

	#endregion 亂數處理


	#region Host Self

	/// <summary>
	/// The host's own actor: if UseActiveOrAwakeSkill succeeds, a seeded can-use packet is queued
	/// under that actor's sync key.
	/// </summary>
	public void HostSelfCheck_CanUseSkill(Actor iActor, SkillEnum.eSkillType iSkillType)
	{
		if (iActor == null) { return; }

		//判斷角色是否可以施放技能
		bool tIsCanUseSkill = iActor.UseActiveOrAwakeSkill(iSkillType, true, false, true);

		//只有能使用才發送
		if (tIsCanUseSkill)
		{
			if (iActor.actorData.TeamType == eBattleTeam.T_Player) { Send_CoCanUseSkill(iActor.memberData.RoleMain.serialID, iSkillType); }
			else { Send_CoCanUseSkill(iActor.memberData.Pos * -1, iSkillType); }
		}
		else { Debug.LogError("Host 不准你使用技能"); }
	}

	#endregion Host Self


	#region Client Check

	/// <summary>
	/// Handles a skill request identified by sync key; it is dropped without a log if the key
	/// resolves to no actor.
	/// </summary>
	public void HostCheck_CanUseSkill(CoFightSkillClass iSkillClass)
	{
		if (iSkillClass == null) { return; }

		Actor tActor = GetActorBySid(iSkillClass.serilID);

		if (tActor == null) { return; }

		SkillEnum.eSkillType tSkillType = (SkillEnum.eSkillType)iSkillClass.skillNum;
		//判斷角色是否可以施放技能
		bool tIsCanUseSkill = tActor.UseActiveOrAwakeSkill(tSkillType, true, false, true);

		//只有能使用才發送
		if (tIsCanUseSkill) { Send_CoCanUseSkill(iSkillClass.serilID, tSkillType); }
		else { Debug.LogError("Host 不准你使用技能"); }
	}


	/// <summary>
	/// Applies an approved skill: the host's seed is installed in that skill's slot before casting,
	/// so the skill's rolls start from the shared seed.
	/// </summary>
	public void ClientCall_CanUseSkill(CoFightSkillClass iSkillClass)
	{
		if (iSkillClass == null) { return; }

		Actor tActor = GetActorBySid(iSkillClass.serilID);

		if (tActor == null) { return; }

		//進行亂數同步
		AddActorRandomSeed(tActor, iSkillClass.randomSeed, (SkillEnum.eSkillType)iSkillClass.skillNum);

		// The seed was installed just above, so a failed cast logs but leaves the new generator in
		// place.
		SkillEnum.eSkillType tSkillType = (SkillEnum.eSkillType)iSkillClass.skillNum;
		//強制施放
		bool tIsUseSkill = tActor.RealUseActiveOrAwakeSkill(tSkillType, true, false);

		if (!tIsUseSkill)
		{
			Debug.LogError("同步施放出現問題請檢察~!!");
			return;
		}
	}

	/// <summary>
	/// Applies a status snapshot; nothing is applied after the battle ends.
	/// </summary>
	public void ClientSet_SyncAllStatus(CoFightAllActorClass iCoFightStatus)
	{
		if (Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.AfterBattle) { return; }

		if (iCoFightStatus == null) { return; }

		if (iCoFightStatus.myTeamMember != null)
		{
			// The host produced these values, so only clients overwrite mana and battle time;
			// seeds below are applied on both sides.
			if (!mIsHost)
			{
				//進行共有能量
				Singleton<ActorController>.Ins.SetMana(eBattleTeam.T_Player, iCoFightStatus.myTeamMana);
				Singleton<ActorController>.Ins.SetMana(eBattleTeam.T_Enemy, iCoFightStatus.emenyTeamMana);

				//進行戰鬥時間同步
				Singleton<BattleCenter>.Ins.CoFight_SetBattleTime(iCoFightStatus.battleTime / 1000f);
			}

			for (int i = 0; i < iCoFightStatus.myTeamMember.Count; i++)
			{
				// A seed of -1 means keep the current generator; a value of 0 or more reseeds only
				// the none slot. A null actor is ignored by AddActorRandomSeed.
				Actor tActor = GetActorBySid(iCoFightStatus.myTeamMember[i].serilID);

				if (!mIsHost && tActor != null)
				{
					//更新角色HP
					tActor.actorData.Hp = iCoFightStatus.myTeamMember[i].hp;
				}

				//進行亂數同步
				if (iCoFightStatus.myTeamMember[i].randomSeed >= 0) { AddActorRandomSeed(tActor, iCoFightStatus.myTeamMember[i].randomSeed); }
			}

			// Enemy entries use negated Pos keys and are handled the same way as team members.
			for (int i = 0; i < iCoFightStatus.enemyTeamMember.Count; i++)
			{
				Actor tActor = GetActorBySid(iCoFightStatus.enemyTeamMember[i].serilID);

				if (!mIsHost && tActor != null)
				{
					//更新角色HP
					tActor.actorData.Hp = iCoFightStatus.enemyTeamMember[i].hp;
				}

				//進行亂數同步
				if (iCoFightStatus.enemyTeamMember[i].randomSeed >= 0) { AddActorRandomSeed(tActor, iCoFightStatus.enemyTeamMember[i].randomSeed); }
			}
		}
	}

	#endregion Client Check

	/// <summary>
	/// UnityEngine.Random.Range with int bounds excludes the maximum, so seeds are 0–999.
	/// </summary>
	private int GetHostRandom()
	{
		return UnityEngine.Random.Range(0, 1000);
	}

	#region Send

	/// <summary>
	/// Uses randomSeed -1, so any receiver that keeps only non-negative seeds leaves its generators
	/// unchanged.
	/// </summary>
	public void Send_CoUseSkill(int iSid, SkillEnum.eSkillType iSkillType)
	{
		CoFightUseSkillPacket tUseSkill = new CoFightUseSkillPacket();
		tUseSkill.useSkill = new CoFightSkillClass();
		tUseSkill.useSkill.serilID = iSid;
		// GetHashCode on an int-backed enum returns its numeric value, which matches the (int)
		// casts used when reading skillNum.
		tUseSkill.useSkill.skillNum = iSkillType.GetHashCode();
		tUseSkill.useSkill.randomSeed = -1;
		StartCoroutine(DelaySendUseSkill(tUseSkill));
	}

	/// <summary>
	/// Unlike Send_CoUseSkill, this attaches a fresh host seed, which ClientCall_CanUseSkill
	/// installs before the cast.
	/// </summary>
	public void Send_CoCanUseSkill(int iSid, SkillEnum.eSkillType iSkillType)
	{
		CoFightCanUseSkillPacket tCanUseSkill = new CoFightCanUseSkillPacket();
		tCanUseSkill.useSkill = new CoFightSkillClass();
		tCanUseSkill.useSkill.serilID = iSid;
		tCanUseSkill.useSkill.skillNum = iSkillType.GetHashCode();
		tCanUseSkill.useSkill.randomSeed = GetHostRandom();
		StartCoroutine(DelaySendCanUseSkill(tCanUseSkill));
	}

	public void Send_CoStatusSync(bool iNeedResetSeend = false)
	{
		CoFightSyncAllActorPacket tSync = new CoFightSyncAllActorPacket();
		tSync.allActorStatus = new CoFightAllActorClass();
		// Seconds are scaled to milliseconds before conversion; 12.345 s is sent as 12345.
		tSync.allActorStatus.battleTime = BattleFormula.FloatToInt(Singleton<BattleCenter>.Ins.GetBattleTime() * 1000);
		tSync.allActorStatus.myTeamMana = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Player);
		tSync.allActorStatus.emenyTeamMana = Singleton<ActorController>.Ins.GetNowMana(eBattleTeam.T_Enemy);

		var tActorInMyTeam = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
		var tActorInEnemyTeam = Singleton<ActorController>.Ins.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);

		if (tActorInMyTeam != null)
		{
			for (int i = 0; i < tActorInMyTeam.Length; i++)
			{
				if (tActorInMyTeam[i] != null)
				{
					CoFightActorClass tData = new CoFightActorClass();
					tData.serilID = tActorInMyTeam[i].memberData.RoleMain.serialID;
					tData.hp = tActorInMyTeam[i].actorData.Hp;

					// Each actor gets its own independent seed, or -1 when this sync does not
					// reseed.
					if (iNeedResetSeend) { tData.randomSeed = GetHostRandom(); }
					else { tData.randomSeed = -1; }

					tSync.allActorStatus.myTeamMember.Add(tData);
				}
			}
		}

		if (tActorInEnemyTeam != null)
		{
			for (int i = 0; i < tActorInEnemyTeam.Length; i++)
			{
				if (tActorInEnemyTeam[i] != null)
				{
					CoFightActorClass tData = new CoFightActorClass();
					// The negated position matches the enemy key used in both random maps and in
					// the actor cache.
					tData.serilID = tActorInEnemyTeam[i].memberData.Pos * -1;
					tData.hp = tActorInEnemyTeam[i].actorData.Hp;
					if (iNeedResetSeend) { tData.randomSeed = GetHostRandom(); }
					else { tData.randomSeed = -1; }

					tSync.allActorStatus.enemyTeamMember.Add(tData);
				}
			}
		}

		// The snapshot is built now but sent after mGapTime, so receivers see values that are one
		// gap old.
		StartCoroutine(DelaySendAllStatus(tSync));
	}

	#endregion Send

	#region DataBase 延遲傳送


	/// <summary>
	/// Each delayed sender waits mGapTime, wraps its payload in a RootPacket with the matching
	/// packet ID and passes it to the broadcast module locally.
	/// </summary>
	private IEnumerator DelaySendUseSkill(CoFightUseSkillPacket iUseSkill)
	{
		//延遲
		yield return new WaitForSeconds(mGapTime);

		//初始化封包
		RootPacket _rootPack = new RootPacket();
		_rootPack.packetID = ePacketFormat_RPS.P_COFightUseSkillBC.GetHashCode();
		_rootPack.CoFightUseSkillBC = new CoFightUseSkillBC();
		_rootPack.CoFightUseSkillBC.useSkill = iUseSkill.useSkill;
		//发送封包
		Singleton<BroadcastResNetWorkModule>.Ins.OnReceiveServerBroadcast(_rootPack);
	}

	/// <summary>
	/// Carries the host-approved skill and seed built by Send_CoCanUseSkill.
	/// </summary>
	private IEnumerator DelaySendCanUseSkill(CoFightCanUseSkillPacket iCanUseSkill)
	{
		//延遲
		yield return new WaitForSeconds(mGapTime);

		//初始化封包
		RootPacket _rootPack = new RootPacket();
		_rootPack.packetID = ePacketFormat_RPS.P_COFightCanUseSkillBC.GetHashCode();
		_rootPack.CoFightCanUseSkillBC = new CoFightCanUseSkillBC();
		_rootPack.CoFightCanUseSkillBC.useSkill = iCanUseSkill.useSkill;
		//发送封包
		Singleton<BroadcastResNetWorkModule>.Ins.OnReceiveServerBroadcast(_rootPack);
	}

	/// <summary>
	/// Carries the snapshot from Send_CoStatusSync, including its per-actor seeds.
	/// </summary>
	private IEnumerator DelaySendAllStatus(CoFightSyncAllActorPacket iSync)
	{
		//延遲
		yield return new WaitForSeconds(mGapTime);

		//初始化封包
		RootPacket _rootPack = new RootPacket();
		_rootPack.packetID = ePacketFormat_RPS.P_COFightAllStatusBC.GetHashCode();
		_rootPack.CoFightAllStatusBC = new CoFightAllStatusBC();
		_rootPack.CoFightAllStatusBC.allActorStatus = iSync.allActorStatus;
		//发送封包
		Singleton<BroadcastResNetWorkModule>.Ins.OnReceiveServerBroadcast(_rootPack);
	}


	#endregion DataBase
}
