/// <summary>
/// The banners the battle view shows over the field as the fight goes on.
/// </summary>
public enum BattleFlowTipType
{
	GameStart,
	BossCome,
	YouCounter,
	EnemyCounter,
	TimesUp,
	GameEnd,
}
