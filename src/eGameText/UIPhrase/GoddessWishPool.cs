namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for GoddessWishPool; a key is "eGameText.UIPhrase.GoddessWishPool.member" lowercased.
	/// </summary>
	public enum GoddessWishPool
	{
		wish_error_empty,
		wish_error_message,
		wish_error_title,
		wish_last_day_only,
		wish_last_time,
	}
}
