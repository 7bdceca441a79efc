/// <summary>
/// 主動技的使用類型 (打斷 / 起手連擊 / 終結連擊); Max is the number of types.
/// </summary>
public enum eActiveSkillType
{
	Interup = 0,
	StartCombo,
	EndCombo,
	Max
}
