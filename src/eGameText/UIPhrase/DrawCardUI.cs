/*
 * Card draw constants counting from zero in declaration order, so each value is its position in
 * the list.
 */
namespace eGameText.UIPhrase
{
	public enum DrawCardUI
	{
		drawcard_system,
		reward_preview,
		item_reward,
		equip_reward,
		role_reward,
		drawbuy,
		drawbuyagain,
		freedrawtimes,
		freetimestip,
		actiontype_wrong_title,
		actiontype_wrong_content,
		drawtype_wrong_title,
		drawtype_wrong_content,
		conver_to_rolepiece,
		drawcard_bonus_tip,
		draw_role_tip,
		draw_equip_tip,
		free_count_remain,
		free_count_current,
		bouns_draw_coin,
		bouns_draw_coin_for_draw,
		/// <summary>
		/// Worked example: get_role_whole_for_times is 21 and get_role_shred_for_times is 22.
		/// </summary>
		get_role_whole_for_times,
		get_role_shred_for_times,
		probability_to_get,
		countdown_time_to_free_draw,
		review,
		role_shred,
		role_whole,
		draw_Store,
		format_count_down,
		entire_role,
		countdownTime_format,
		get_activity_role,
		activity_role,
		activity_over,
		drawmachineover,
		format_get_stone,
		/// <summary>
		/// get is 37, the highest; new members added after it leave earlier values fixed.
		/// </summary>
		get
	}
}
