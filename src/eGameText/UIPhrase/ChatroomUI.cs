/*
 * Chatroom UI constants, numbered implicitly from zero.
 */
namespace eGameText.UIPhrase
{
	public enum ChatroomUI
	{
		tip_unlock_toSend,
		tip_unlock_toReview,
		too_much_chatroom,
		no_alliance_no_chat,
		system_no_chat,
		no_player_no_chat,
		/// <summary>
		/// The explicit 6 continues the implicit run after no_player_no_chat (5), so world becomes
		/// 7.
		/// </summary>
		system = 6,
		world,
		alliance,
		organize,
		team,
		privates,
		keyRule,
		tip_lock,
		tip_friendList,
		tip_worldBoss
	}
}
