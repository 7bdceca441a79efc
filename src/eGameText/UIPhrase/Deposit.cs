/*
 * Deposit and consume constants valued by declaration order from zero, so inserting a member
 * shifts all later values.
 */
namespace eGameText.UIPhrase
{
	public enum Deposit
	{
		Not_Activity_Number,
		Not_Receive_Standard,
		Not_In_Time,
		EveryDayDeposit_Reward,
		EveryDayConsume_Reward,
		AccumulateDeposit_Reward,
		AccumulateConsume_Reward,
		TimeTextName,
		NowSpend,
		GetGif,
		Is_Receive,
		NowIap,
		NowCountIap,
		NowCountSpend
	}
}
