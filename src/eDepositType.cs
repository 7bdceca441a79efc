using UnityEngine;

public enum eDepositType
{
	/// <summary>
	/// Deposit kinds start at 1, not 0; MAX is one past the last kind, not a count.
	/// </summary>
	None = -1,
	AccumulateDeposit = 1,//A1
	AccumulateConsume, //A2
	EveryDayDeposit, //D1
	EveryDayConsume, //D2
	
	NewIAPAccumulateDeposit,//ND1
	NewIAPAccumulateConsume, //ND2

	MAX
}
