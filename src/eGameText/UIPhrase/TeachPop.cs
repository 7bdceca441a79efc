namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for TeachPop; a key is "eGameText.UIPhrase.TeachPop.member" lowercased.
	/// </summary>
	public enum TeachPop
	{
		teach_1_zax,
		teach_2_zoe,
		teach_3_aji,
		teach_4_chris,
	}
}
