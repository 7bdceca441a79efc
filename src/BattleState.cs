/// <summary>
/// The steps of one battle, in the order BattleCenter.ChangeBattleState walks them.
/// </summary>
public enum BattleState
{
	None,
	/// <summary>No battle (co-op room before the fight).</summary>
	Not,
	BeforeBattle,
	Loading,
	StartBattle,
	ChangeArea,
	Fighting,
	AfterBattle,
}
