namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for HintTip; a key is "eGameText.UIPhrase.HintTip.member" lowercased.
	/// </summary>
	public enum HintTip
	{
		tip_coin_failure,
		tip_diamond_failure,
		tip_input_keyword,
		tip_sth_failure,
		tip_text_cant_overstep,
	}
}
