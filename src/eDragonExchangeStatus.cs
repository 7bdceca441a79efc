using UnityEngine;

public enum eDragonExchangeStatus
{
	/// <summary>
	/// An exchange entry is either still exchangeable or already taken.
	/// </summary>
	canExchange = 0, //可兌換
	haveExchange //已兌換
}
