using UnityEngine;

/// <summary>
///儲存目前交換清單的類型
/// </summary>
public enum eDragonExchangeType
{
	normal = 0, //一般
	contribution, //個人貢獻度
	allServerContribution, //全服衝榜
	/// <summary>
	/// Value 3 is skipped; teaching is pinned at 4.
	/// </summary>
	teaching = 4 //教學
}
