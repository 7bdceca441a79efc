namespace eGameText
{
	/// <summary>
	/// Keys of the guide sentence table (GameTextGuideSentence): guides, rules and tutorial texts.
	/// </summary>
	public enum GuideSentence
	{
		Coliseum_PVP_Tip,
		Coliseum_WB_Tip,
		Coliseum_WuDouPVP_Tip,
		Coliseum_Yimo_Tip,
		daily_material_jump,
		nowIapTip,
		reward_tip,
		role_Content_1,
		role_Title_1,
		role_library_Content_1,
		role_library_Title_1,
		rule_Yimo,
		rule_stage,
		subscription_add_tip,
		subscription_content_android,
		subscription_first_iap_tip,
		subscription_get_diamond,
		subscription_get_gif_diamond,
		subscription_now,
		subscription_up,
		wudou_Content,
		wudou_Title,
	}
}
