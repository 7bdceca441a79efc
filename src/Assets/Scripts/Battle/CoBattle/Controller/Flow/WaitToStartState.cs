/*
 * On entry, sends this client's team to the other players. It then polls on every frame until
 * CoBattleModel reports the players ready, and moves to FightLoadingState.
 */
using Assets.Scripts.Battle.CoBattle.Model;
using Script.Game.Controller.FSM;
using UnityEngine;

namespace Assets.Scripts.Battle.CoBattle.Controller.Flow
{
    public class WaitToStartState : FlowFSMState
    {
        Transition toLoad = new Transition((int)StateID.FightLoadingState);
        public WaitToStartState(CoBattleController lbc, int state) : base(lbc, state)
        {
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            // The PlayerData built for this client's partyIndex supplies the team that is sent.
            PlayerData pdRepet = new PlayerData(CoBattleModel.Ins.partyIndex);
            Debug.Log("送出裝備資料" + CoBattleModel.Ins.partyIndex);
            NetController.Ins.SendTeamData(CoBattleModel.Ins.partyIndex, pdRepet.team);
        }

        public override void Update()
        {
            if (CoBattleModel.Ins.IsPlayerReady())
            {
                controller.fsm.PerformTransition(toLoad);
            }
        }
    }



}
