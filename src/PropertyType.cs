/// <summary>
/// 一項能力數值 (名稱、數值、是否為百分比), for the ability lists of roles and equipment.
/// </summary>
public class PropertyType
{
	public PropertyType(PropertyTypeData iSetting, int iValue)
	{
		Setting = iSetting;
		Value = iValue;
	}

	public PropertyTypeData Setting { get; private set; }

	public int Value { get; set; }

	public string Name { get { return Setting.name; } }

	/// <summary>數值類型 1.固定數字 2.百分比</summary>
	public bool IsPercentage { get { return Setting.valueType == 2; } }
}
