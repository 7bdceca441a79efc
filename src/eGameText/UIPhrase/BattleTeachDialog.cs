namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for BattleTeachDialog; a key is "eGameText.UIPhrase.BattleTeachDialog.member" lowercased.
	/// </summary>
	public enum BattleTeachDialog
	{
		dialog_1_1,
		dialog_1_2,
		dialog_1_3,
		dialog_2_1,
		dialog_2_2,
		dialog_2_3,
		dialog_3_1,
	}
}
