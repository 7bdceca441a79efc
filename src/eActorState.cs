/// <summary>
/// What a battle actor is doing now. Each name is also the state name in the actor's Animator
/// (ActorBase.PlayAnimatorAndChangeState plays iState.ToString(), with "Awake_" before it in step 2).
/// </summary>
public enum eActorState
{
	stanby,
	Intro,
	StandbyFight,
	MoveFight,
	NormalAttack,
	CriticalAttack,
	LoopSkill,
	ActiveSkill,
	Active,
	Active_Awake,
	Spell,
	Awake,
	AwakeSub,
	Step2,
	Counter,
	Thorn,
	Damage,
	StatusStun,
	StatusKnock,
	StatusKnockAway,
	StatusKnockDown,
	StatusBreak,
	Die,
	Victory,
	phase01,
	phase02,
	phase02loop,
}
