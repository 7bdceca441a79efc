using System.Collections.Generic;

/// <summary>
/// 裝備分解後返還的東西: the improve dust and the other items.
/// </summary>
public class BreakdownItem
{
	public BreakdownItem(int iImproveDustAmout, List<Item> iLzt_Return)
	{
		ImproveDustAmout = iImproveDustAmout;
		Lzt_Return = iLzt_Return;
	}

	public int ImproveDustAmout { get; private set; }
	public List<Item> Lzt_Return { get; private set; }
}
