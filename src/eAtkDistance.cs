/// <summary>
/// 攻擊距離分類, from the role's atkRange and the AtkRange limits of BattleSettingsData.
/// None marks "not worked out yet".
/// </summary>
public enum eAtkDistance
{
	None = 0,
	Close,
	Middle,
	Long,
	VeryLong,
}
