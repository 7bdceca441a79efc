using System.Collections.Generic;

/// <summary>
/// 裝備繼承: how many enhance levels and stars the new piece takes over from the worn one, what
/// that costs, and what is left over and given back.
/// </summary>
public class InheritItemAmout
{
	/// <summary>新裝備增加的強化等級</summary>
	public int ImproveLv;
	/// <summary>新裝備增加的星數</summary>
	public int PromoteStar;
	/// <summary>新裝備升星後的裝備 ID</summary>
	public int PromoteEqID;
	/// <summary>強化花費的金錢</summary>
	public int ImproveCost;
	/// <summary>升星花費的金錢</summary>
	public int PromoteCost;
	/// <summary>返還的強化粉塵</summary>
	public int ImproveDustAmout;
	/// <summary>返還的其他道具</summary>
	public List<Item> Lzt_SurplusItem = new List<Item>();
}
