using System.Collections.Generic;

/// <summary>
/// 裝備升星的需求: Lzt_Request holds every requirement in display order (the material items with
/// their required amounts, then the equipment to consume); Lzt_ConsumeEq the equipment chosen to
/// be consumed.
/// </summary>
public class PromoteItem
{
	public PromoteItem(List<BagGoods> iLzt_Request, List<Equip> iLzt_ConsumeEq)
	{
		Lzt_Request = iLzt_Request;
		Lzt_ConsumeEq = iLzt_ConsumeEq;
	}

	public List<BagGoods> Lzt_Request { get; private set; }
	public List<Equip> Lzt_ConsumeEq { get; private set; }
}
