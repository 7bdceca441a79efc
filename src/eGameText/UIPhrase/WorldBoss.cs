namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for WorldBoss; a key is "eGameText.UIPhrase.WorldBoss.member" lowercased.
	/// </summary>
	public enum WorldBoss
	{
		CanBattleCount,
		WB_Title,
	}
}
