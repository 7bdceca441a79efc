/*
 * Loads the co-battle scene, then builds the boss and every party member's actors before handing
 * over to the fight. On entry it resets its progress, hides the home scene, builds the boss from
 * fixed settings, and starts the co-battle map. Update advances through three steps. First it
 * waits for the view and ActorController and then starts the model-loading coroutines. Next it
 * waits until every party seat has its team. Last, once the boss wave and the fight UI exist, it
 * moves to FightingState. LoadGameObject loads the models, and CreateActor and SetActorPos turn
 * them into placed actors with network IDs.
 */
using Assets.Scripts.Battle.CoBattle.Model;
using Script.Game.Controller.FSM;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Scripts.Battle.CoBattle.Controller.Flow
{
    public class FightLoadingState : FlowFSMState
    {
        /// <summary>
        /// Leads to FightingState once every actor and the fight UI exist.
        /// </summary>
        Transition toFighting = new Transition((int)StateID.FightingState);

        /// <summary>
        /// Progress of Update: at 0 it waits for the view and ActorController, at 1 it waits for
        /// all party teams, and at 2 it waits for the enemies and the UI before leaving.
        /// </summary>
        private int loadStep;

        // Use this for initialization
        public FightLoadingState(CoBattleController lbc, int state) : base(lbc, state)
        {
        }


        private WorldBossGroupData worldBossG;
        private WorldBossData worldBossData;
        private RoleMain bossData;
        /// <summary>
        /// Each party member's created actors, keyed by partyIndex. Its count is compared with
        /// partyPlayerCount to tell when loading is done.
        /// </summary>
        private Dictionary<int, List<NewActor>> team = new Dictionary<int, List<NewActor>>();
        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            // Reset on every entry so that a repeated battle starts loading from scratch.
            loadStep = 0;
            team.Clear();
            actorController = ActorController.Ins;

            //關閉城鎮首頁 家具與角色
            UIPreferecneModule.Ins.CurrentHomeBGScene.SetActive(false);


            InitBossData();
            LoadMapAndBoss();
        }

        /// <summary>
        /// Builds the boss from fixed setting keys: the boss group, the boss entry, and the first
        /// entry of the buff list. That buff's skill and effect are registered with WorldBossModule
        /// in slot 0, and the boss RoleMain is built with all nine equipment entries set to 1.
        /// </summary>
        private void InitBossData()
        {
            SettingsModule sm = SettingsModule.Ins;
            this.worldBossG = sm.GetSettingsObj_ByPrimaryKey<WorldBossGroupData>(ExcelEnum.WorldBossGroupData.bossGroupID, 684000001);
            this.worldBossData = sm.GetSettingsObj_ByPrimaryKey<WorldBossData>(ExcelEnum.WorldBossData.bossID, 688000001);
            var bossBuffData = sm.GetSettingsList_ByKey<List<WorldBossBuffData>>(ExcelEnum.WorldBossBuffData.bossBuffID, 686000001)[0];
            Singleton<WorldBossModule>.Ins.SetSkillForoTool(0, bossBuffData.buff);
            Singleton<WorldBossModule>.Ins.SetSkillVfxForoTool(0, bossBuffData.buffVfx);
            int[] roleEquipSID = new int[9];
            for (int i = 0; i < roleEquipSID.Length; i++)
            {
                roleEquipSID[i] = 1;
            }
            this.bossData = new RoleMain(RoleMain.GetDefault_Sid(),
                this.worldBossData.boss1_Info.roleMainID,
                this.worldBossData.boss1_StarRank,
                this.worldBossData.boss1_Lv,
                roleEquipSID,
                new List<EnemyTypeData>() { this.worldBossData.boss1_EnemyType });
        }

        /// <summary>
        /// Hides the regular UI stack and its render-camera root, then starts the co-battle scene.
        /// </summary>
        private void LoadMapAndBoss()
        {
            Singleton<UIViewStackModule>.Ins.SwitchUISytem(false);
            Singleton<UIViewRTCameraModule>.Ins.SetRootActive(false);

            RoleMain[] roleMains = new RoleMain[0];
            var roleMainsByOpponent = new Dictionary<byte, RoleMain[]>();
            // Starts the co-battle (its map and its view) with an empty player team and no
            // opponents; the boss and party actors are created later by this state.
            Singleton<BattleCenter>.Ins.LoadCo_Battle(this.worldBossG, this.worldBossData.bossID, -1, roleMains, roleMainsByOpponent, null, null);
            Singleton<BattleCenter>.Ins.isCobattle = true;
        }

        ActorController actorController;
        /// <summary>
        /// Creates the boss wave. It initializes each role in wave 1, lets ActorController turn the
        /// wave into members, and then loads their models; the resulting actors are parented under
        /// a new Wave_1 object beneath Enemys.
        /// </summary>
        private void LoadEnemy(Dictionary<byte, RoleMain[]> wave)
        {
            GameObject waveObj = new GameObject("Wave_1");
            waveObj.transform.parent = GameObject.Find("Enemys").transform;
            foreach (var role in wave[(byte)1])
            {
                BattleValueFormula.Ins.InitRoleInfo(role);
            }
            actorController.SetPVEEnemyMembers(wave);
            var members = actorController.WaveToEnemyMembers[1].ToList();
            // pd is null here, so LoadGameObject reports seat 0 to the callback. The client whose
            // partyIndex is 0 therefore drives the boss: with seats 0 and 1, only seat 0 sets
            // action and local to true.
            controller.StartCoroutine(LoadGameObject(null, members, delegate (PlayerData playData, List<GameObject> list, int index)
            {
                List<NewActor> actors = CreateActor(list, members, null, eBattleTeam.T_Enemy);
                for (int i = 0; i < actors.Count; i++)
                {
                    bool action = CoBattleModel.Ins.partyIndex == index;

                    actors[i].transform.parent = waveObj.transform;
                    actors[i].transform.localRotation = Quaternion.Euler(0,90,0);
                    // Enemies have no formation, so each one is placed at this fixed path point
                    // instead of through SetActorPos.
                    actors[i].transform.position = GameObject.Find("BattlePaths_Def/Path_1/Part_1/BattleFormationObj/Point_1").transform.position;
                    actors[i].action = action;

                    ActorSync syc = actors[i].GetComponent<ActorSync>();
                    // Every enemy gets network ID 999. No party actor can get that ID, because
                    // party IDs start at 1000.
                    syc.partyIndex = 999;
                    syc.local = action;
                }

                // The first created enemy is treated as the boss.
                CoBattleModel.Ins.bossActor = actors[0];
                actorController.actor_Enemy.Add(1, actors.ToArray());
            }));
        }

        /// <summary>
        /// Builds every party member's team from the player list, starting one model-loading
        /// coroutine per player.
        /// </summary>
        private void LoadMyTeam()
        {//路徑
            CoBattleView.Ins.transform.Find("BattlePaths_CoBattle").gameObject.SetActive(true);

            //移動自第一順位
            var firstPlayerData = CoBattleModel.Ins.playerList.Find(x => x.partyIndex == CoBattleModel.Ins.partyIndex);
            // Moving this client's entry to the front only changes which load starts first; seats
            // and IDs still come from each player's partyIndex.
            CoBattleModel.Ins.playerList.Remove(firstPlayerData);
            CoBattleModel.Ins.playerList.Insert(0, firstPlayerData);
            for (int i = 0; i < CoBattleModel.Ins.playerList.Count; i++)
            {
                PlayerData pd = CoBattleModel.Ins.playerList[i];
                foreach (var role in pd.team)
                {
                    BattleValueFormula.Ins.InitRoleInfo(role);
                }
                var members = actorController.SetMembers(pd.team).ToList();
                controller.StartCoroutine(LoadGameObject(pd, members, delegate (PlayerData playData, List<GameObject> list, int index)
                {
                    // index is the player's partyIndex, so each team appears at the creation
                    // points of its own path.
                    List<NewActor> actors = CreateActor(list, members, CoBattleView.Ins.paths[index].CreatPoints, eBattleTeam.T_Player);
                    playData.teamList = actors;
                    for (int j = 0; j < actors.Count; j++)
                    {
                        bool action = CoBattleModel.Ins.partyIndex == index;
                        actors[j].action = action;
                        if (action)
                        {
                            // This client's own actors are the co-battle's "our" team.
                            actorController.AddCoFight_Actors(actors[j]);
                        }

                        ActorSync syc = actors[j].GetComponent<ActorSync>();
                        // The network ID is built from seat and slot: party 0, slot 2 gets 1002,
                        // and party 1, slot 0 gets 2000. Because every client uses the same
                        // formula, each actor has the same ID everywhere.
                        syc.partyIndex = (index + 1) * 1000 + j;
                        syc.local = action;
                    }
                    // Dictionary.Add throws on a repeated key, so each partyIndex must finish
                    // loading only once per entry.
                    team.Add(index, actors);
                }));
            }
        }



        /// <summary>
        /// Requests a model for each non-null member and calls callBack once all requests have
        /// finished. It passes pd's partyIndex to the callback, or 0 when pd is null.
        /// </summary>
        private IEnumerator LoadGameObject(PlayerData pd, List<MemberData> members, System.Action<PlayerData, List<GameObject>, int> callBack)
        {//動態讀取Prefab
            List<GameObject> list = new List<GameObject>();
            List<MemberData> loaded = new List<MemberData>();
            GameObject[] slots = new GameObject[members.Count];
            int realCount = 0;
            int partyIndex = 0;
            if (pd != null) { partyIndex = pd.partyIndex; }
            for (int k = 0; k < members.Count; k++)
            {
                var item = members[k];
                int slot = k;
                if (item != null)
                {
                    // Counts the requests made, so the wait below knows how many successful
                    // callbacks to expect.
                    realCount++;
                    Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(item.Model_ID, 
                        _Go => 
                        {
                            if (_Go == null)
                            {
                                Debug.LogError("角色讀取錯誤 ID : " + item.RoleName);
                                // A failed load lowers the expected count instead of adding a
                                // model to list.
                                realCount--;
                            }
                            else
                            {
                                list.Add(_Go);
                                slots[slot] = _Go;
                            }
                        }, true);
                }
            }

            // A model that fails to load is removed from the expected count, so the loop still ends.
            while (realCount != list.Count)
            {//卡置直到Prefab全部讀取完
                yield return null;
            }

            // The models are put back in slot order, so each seat and network ID stands for the
            // same member on every client, whatever order the loads finished in.
            list.Clear();
            for (int k = 0; k < slots.Length; k++)
            {
                if (slots[k] != null) { list.Add(slots[k]); loaded.Add(members[k]); }
            }
            // members is the caller's own list, which its callback also captured. Shrinking it
            // here to the loaded members keeps it aligned with list: for example, [A, null, B]
            // with B failing becomes [A].
            members.Clear();
            members.AddRange(loaded);
            callBack(pd, list, partyIndex);
        }

        private List<NewActor> CreateActor(List<GameObject> list, List<MemberData> iMember, BattleFormation bf, eBattleTeam team)
        {//成立角色
            List<NewActor> actors = new List<NewActor>();
            var paths = CoBattleView.Ins.paths;
            // list and iMember are both in slot order, without the empty and failed slots, so
            // list[i] is the model for iMember[i].
            for (int i = 0; i < list.Count; i++)
            {
                int timeGroupID;
                // Each actor takes the next BattleTimeGroupID from BattleCenter, so IDs stay
                // distinct across all loads.
                timeGroupID = Singleton<BattleCenter>.Ins.BattleTimeGroupID++;
                NewActor newActor = list[i].AddComponent<NewActor>();
                actors.Add(newActor);
                newActor.memberData = iMember[i];
                // The first argument is the actor's index within its own list, so the boss and
                // each party's first actor all get 0.
                newActor.actorData = new ActorData(i, timeGroupID, team, 0, newActor);
                newActor.actorData.InitActorData();
                actorController.AddTimeGroupToGO(list[i].gameObject, newActor);
                // ActorSync is added after NewActor because its Awake looks up NewActor on the
                // same object.
                list[i].AddComponent<ActorSync>();
                SetActorPos(list[i], bf, i);
            }

            return actors;
        }

        /// <summary>
        /// Does nothing when there is no formation. Otherwise it renames the object (for example,
        /// Boss(Clone) at index 1 becomes Boss_Player_1) and places and parents it at the formation
        /// point with that index, which must exist.
        /// </summary>
        private void SetActorPos(GameObject iActorGo, BattleFormation bf, int index)
        {//設置角色出生地
            if (bf == null) { return; }
            iActorGo.name += "_Player_" + index;
            iActorGo.name = iActorGo.name.Replace("(Clone)", string.Empty);

            iActorGo.transform.position = bf.Points[index].position;
            iActorGo.transform.rotation = bf.Points[index].rotation;
            iActorGo.transform.parent = bf.Points[index];
        }

        public override void Update()
        {
            // Loading starts only once the view exists and ActorController reports that its
            // initialization has finished. loadStep moves to 1 immediately, so this block runs
            // only once.
            if (CoBattleView.Ins != null && actorController.mIsInitFinish)
            {
                if (loadStep == 0)
                {
                    loadStep = 1;
                    var bossDataPack = new RoleMain[1];
                    bossDataPack[0] = this.bossData;
                    Dictionary<byte, RoleMain[]> t = new Dictionary<byte, RoleMain[]>();
                    t.Add(1, bossDataPack);
                    LoadEnemy(t);
                    LoadMyTeam();
                }
            }

            if (loadStep == 1)
            {
                // Each team's callback adds one entry. When all partyPlayerCount seats are
                // present, this client's own team becomes ActorController's player list.
                if (team.Count == CoBattleModel.Ins.partyPlayerCount)
                {//全部人物動態讀取完才進行派對戰鬥
                    loadStep = 2;
                    List<NewActor> list = new List<NewActor>();
                    list.AddRange(team[CoBattleModel.Ins.partyIndex]);
                    actorController.mActor_Player = list.ToArray();
                }
            }

            if (loadStep == 2)
            {
                // Waits until the boss wave is registered and the fight UI object can be found by
                // name before moving on.
                if (actorController.actor_Enemy.Keys.Count > 0)
                {
                    // The fight UI is found by its name (its asset ID); it builds itself when it
                    // starts.
                    GameObject global_Battle = GameObject.Find(BattleCenter.CoBattle_UI);
                    if (global_Battle != null)
                    {
                        controller.fsm.PerformTransition(toFighting);
                    }
                }
            }
        }
    }
}
