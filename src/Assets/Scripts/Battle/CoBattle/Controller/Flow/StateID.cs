/*
 * Lists five battle flow states, implicitly numbered 0 to 4 in declaration order.
 */
namespace Assets.Scripts.Battle.CoBattle.Controller.Flow
{
    public enum StateID
    {
        InitState,
        WaitToStartState,
        FightLoadingState,
        FightingState,
        OverState
    }
}
