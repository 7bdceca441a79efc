namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for LongPressTip; a key is "eGameText.UIPhrase.LongPressTip.member" lowercased.
	/// </summary>
	public enum LongPressTip
	{
		error_id,
		fate_role,
		format_can_compose_amount,
		have_been_equippied,
		have_held,
		have_owned,
		locked,
		not_hold,
		not_own,
		own_num,
		piece,
		unlock,
	}
}
