using UnityEngine;

/// <summary>
///要不要顯示合約訊息
/// </summary>
public enum eShowContractType
{
	/// <summary>
	/// JustShow is 0, so the default shows the contract without asking for consent.
	/// </summary>
	JustShow = 0, //就只顯示
	NeedAgree, //需要同意
	Subscription
}
