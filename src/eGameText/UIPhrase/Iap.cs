namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for Iap; a key is "eGameText.UIPhrase.Iap.member" lowercased.
	/// </summary>
	public enum Iap
	{
		become,
		contract_title,
		diamond_count,
		diamond_count_subscription,
		firstIAPName,
		firstIAP_tip,
		first_iap,
		go_bind,
		go_subscription,
		have_subscription,
		hv_name,
		iap_again,
		not_open_diamond,
		not_subscription,
		subscription_add,
		subscription_detail,
		subscription_zone,
		tip_lv_subscription,
	}
}
