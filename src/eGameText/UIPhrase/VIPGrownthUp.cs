namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for VIPGrownthUp; a key is "eGameText.UIPhrase.VIPGrownthUp.member" lowercased.
	/// </summary>
	public enum VIPGrownthUp
	{
		buy_error_already,
		buy_error_less_vip,
		buy_error_not_enough,
		buy_error_title,
		buy_now,
		buy_success_message,
		buy_success_title,
		clear_all_mission,
		goto_iap,
		hv_not_enough,
		hv_not_enough_title,
		one_click_receive,
		receive_error_already,
		receive_error_buy_yet,
		receive_error_empty,
		receive_error_less_lv,
		receive_error_message,
		receive_error_title,
	}
}
