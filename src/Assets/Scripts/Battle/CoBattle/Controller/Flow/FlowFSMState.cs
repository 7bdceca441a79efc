/*
 * Shared base class for the co-battle flow states; it keeps the owning CoBattleController and the
 * state's numeric ID.
 */
using Script.Game.Controller.FSM;

namespace Assets.Scripts.Battle.CoBattle.Controller.Flow
{
    /// <summary>
    /// 泛型基礎
    /// </summary>
    public class FlowFSMState : FSMState<CoBattleController>
    {
        public FlowFSMState(CoBattleController controller, int state) : base(controller, state)
        {
            this.controller = controller;
            stateID = state;
        }
    }
}
