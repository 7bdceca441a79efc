namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for RoleLibraryUI; a key is "eGameText.UIPhrase.RoleLibraryUI.member" lowercased.
	/// </summary>
	public enum RoleLibraryUI
	{
		accumulate_power,
		accumulate_star,
		dress_vocation,
		reward_power,
		reward_star,
		role_shred_not_owned,
		tip_accumulate_power,
		tip_accumulate_star_1,
		tip_accumulate_star_2,
		title,
	}
}
