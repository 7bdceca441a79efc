/// <summary>
/// 角色屬性 (元素). The value is the element type of RoleElementData (0 to 6); MAX stands for all
/// elements together.
/// </summary>
public enum eAttributes
{
	None = 0,	// 無屬性
	Wind,		// 風
	Earth,		// 土
	Water,		// 水
	Fire,		// 火
	Light,		// 光
	Dark,		// 暗
	MAX
}
