/// <summary>
/// 攻擊屬性: the attribute type ID modulo 10, minus 1 (RoleAttributeTypeData).
/// </summary>
public enum eAttributeType
{
	Patk = 0,	// 物理
	Matk = 1,	// 魔法
}
