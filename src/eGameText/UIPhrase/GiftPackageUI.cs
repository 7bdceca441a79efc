namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for GiftPackageUI; a key is "eGameText.UIPhrase.GiftPackageUI.member" lowercased.
	/// </summary>
	public enum GiftPackageUI
	{
		buy_gift_package,
		buyone,
		close,
		format_can_buy_count,
		format_gift_package_activity_time,
		homeBtnName,
		push_gift_package,
		require_user_lv,
		require_vip_lv,
		timeup,
		tip_out_gift_package_activity_time,
		tip_remain_count_not_enough_to_buy,
		tip_require_user_lv,
		tip_require_vip_lv,
		tip_sure_to_buy_gift_package,
	}
}
