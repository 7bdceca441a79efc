/*
 * Dragon treasure constants with implicit zero-based values; reward_get, the last of thirty-three,
 * is 32.
 */
namespace eGameText.UIPhrase
{
	public enum DragonTreasure
	{
		contribution,
		activity_date,
		get_limit,
		time_activity,
		time_count,
		contribution_my,
		coin_exchange,
		reward,
		exchange_item,
		exchange_reward,
		exchange,
		refresh_count,
		refresh_get,
		refresh,
		all_reward,
		rank_ontime,
		rank_reward,
		all_limit,
		exchange_time,
		all_reward_value,
		rank,
		rank_icon,
		name,
		tip,
		update_tip,
		reward_send,
		tip_talk,
		activity_time_count,
		all_receive,
		activity_time_out,
		/// <summary>
		/// promo_tip is 30; appending after reward_get keeps this and earlier values unchanged.
		/// </summary>
		promo_tip,
		checkExchange,
		reward_get
	}
}
