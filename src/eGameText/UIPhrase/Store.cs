namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Store; a key is "eGameText.UIPhrase.Store.member" lowercased.
	/// </summary>
	public enum Store
	{
		adLook,
		finish,
		freeGet,
		haveBuy,
		reset_buy_count,
		reset_time_text,
		rest_time,
		soldOut,
		tip,
	}
}
