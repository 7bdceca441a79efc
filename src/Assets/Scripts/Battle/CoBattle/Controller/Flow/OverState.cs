/*
 * Final state of the flow. On entry it takes the result flag that FightingState passed (true for a
 * win, false for a loss) from the first element of the message array.
 */
using Script.Game.Controller.FSM;

namespace Assets.Scripts.Battle.CoBattle.Controller.Flow
{
    public class OverState : FlowFSMState
    {
        Transition toRoundStart;

        // Use this for initialization
        public OverState(CoBattleController lbc, int state) : base(lbc, state)
        {
        }


        public override void OnEnter(FSMState<CoBattleController> preState, object message = null)
        {
            bool iBool = (bool)((object[])message)[0];
        }

        public override void Update()
        {

        }

        public void Win()
        {

        }

        public void Lose()
        {

        }
    }



}
