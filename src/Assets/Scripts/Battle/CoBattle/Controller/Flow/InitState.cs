/*
 * Entry state of the flow: as soon as it is entered, it moves on to WaitToStartState without
 * waiting for a frame.
 */
using Script.Game.Controller.FSM;

namespace Assets.Scripts.Battle.CoBattle.Controller.Flow
{
    public class InitState : FlowFSMState
    {
        Transition toWait = new Transition((int)StateID.WaitToStartState);

        public InitState(CoBattleController lbc, int state) : base(lbc, state)
        {
        }

        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            controller.fsm.PerformTransition(toWait);
        }
    }


}
