/*
 * Checks on every frame whether the co-battle is lost or won and moves to OverState with the
 * result. The result is false when every actor on this client's side is dead, and true when every
 * opposing actor is dead.
 */
using Script.Game.Controller.FSM;

namespace Assets.Scripts.Battle.CoBattle.Controller.Flow
{
    public class FightingState : FlowFSMState
    {
        Transition toOver = new Transition((int)StateID.OverState);

        // Use this for initialization
        public FightingState(CoBattleController lbc, int state) : base(lbc, state)
        {
        }

        ActorController ac;
        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            ac = ActorController.Ins;
        }

        public override void Update()
        {//勝敗條件
            // The loss check runs first, so if both sides are dead in the same frame, the result
            // is a loss.
            if (CheckPlayerDead())
            {
                UnityEngine.Debug.Log("lose");
                controller.fsm.PerformTransition(toOver, false);
            }
            else if (CheckEnemyDead())
            {
                UnityEngine.Debug.Log("win");
                controller.fsm.PerformTransition(toOver, true);
            }

        }

        /// <summary>
        /// An empty player list counts as all dead.
        /// </summary>
        private bool CheckPlayerDead()
        {
            bool result = true;

            Actor[] PC1 = ac.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Our);
            for (int i = 0; i < PC1.Length; i++)
            {
                if (PC1[i].IsDead == false)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        private bool CheckEnemyDead()
        {
            bool result = true;

            Actor[] Enemy1 = ac.GetActorsByTeamType(eBattleTeam.T_Player, eTargetTeam.Them);
            // A null enemy list is treated as not won, whereas an empty list counts as all dead.
            if (Enemy1 == null)
            {
                return false;
            }

            for (int i = 0; i < Enemy1.Length; i++)
            {
                if (Enemy1[i].IsDead == false)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
    }


}
