namespace eGameText.UIPhrase
{
	/// <summary>
	/// Keys of the UI phrase table (GameTextUIPhrase) for BBQ; a key is "eGameText.UIPhrase.BBQ.member" lowercased.
	/// </summary>
	public enum BBQ
	{
		AllCancel,
		AllInvite,
		Eat,
		EatTitle,
		Eat_Time,
		Eat_Time_Over,
		Extra_Get_Energy,
		FreeEat,
		Get_Energy,
		Invite_The_Same_Friend,
		Is_Eated,
		Last_Login_Time,
		NON_EATTIMENUMBER,
		NO_Friend,
		NextTime,
		Next_Eat_Time,
		Not_Invite,
		Not_Your_Friend,
	}
}
