namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for SpecialWord; a key is "eGameText.UIPhrase.SpecialWord.member" lowercased.
	/// </summary>
	public enum SpecialWord
	{
		combination,
		equip,
		info,
		job,
		level,
		mis_ch,
		mis_daily,
		mis_restrict,
		pvp_report,
		role_dress,
		skill,
		star,
		team,
		train_choose,
		train_exp,
		train_list,
		value,
	}
}
