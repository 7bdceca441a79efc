/// <summary>
/// 兩件裝備的一項能力比較 (目前值、新值、差值)，或兩件裝備被動技能說明的比較 (技能列).
/// </summary>
public class PropertyCompare
{
	/// <summary>
	/// True only for rows built by the parameterless constructor; such rows leave Name and the
	/// value texts null and carry text set through SetCurrentSkillDes and SetNewSkillDes instead.
	/// </summary>
	private bool m_isPassiveSkill;

	/// <summary>被動技能說明的比較列</summary>
	public PropertyCompare()
	{
		m_isPassiveSkill = true;
	}

	/// <summary>能力數值的比較列; a side without the property passes null and counts as 0</summary>
	public PropertyCompare(PropertyType iNow, PropertyType iNew)
	{
		m_isPassiveSkill = false;
		// Name and the percent format come from the current property, or from the new one when the
		// current side lacks it.
		PropertyType _any = iNow ?? iNew;
		Name = _any.Name;
		int _now = iNow != null ? iNow.Value : 0;
		int _new = iNew != null ? iNew.Value : 0;
		NowValue = ToValueText(_any, _now);
		NewValue = ToValueText(_any, _new);
		int _diff = _new - _now;
		// Only a gain gets a "+", since a negative int already prints its own sign: 10 to 15 gives
		// "+5", 10 to 8 gives "-2", and no change gives "0".
		DiffValue = (_diff > 0 ? "+" : string.Empty) + ToValueText(_any, _diff);
	}

	private static string ToValueText(PropertyType iProperty, int iValue)
	{
		return iProperty.IsPercentage
			? string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.percent), iValue)
			: iValue.ToString();
	}

	public string Name { get; private set; }
	public string NowValue { get; private set; }
	public string NewValue { get; private set; }
	public string DiffValue { get; private set; }

	public string CurrentSkillDes { get; private set; }
	public string NewSkillDes { get; private set; }

	public bool IsPassiveSkill() { return m_isPassiveSkill; }

	public void SetCurrentSkillDes(string iSkillDes) { CurrentSkillDes = iSkillDes; }
	public void SetNewSkillDes(string iSkillDes) { NewSkillDes = iSkillDes; }
}
