/// <summary>
/// 裝備強化的花費: coins and improve dust (RPS_Const.IMPROVE_DUST_ID).
/// </summary>
public class ImproveCost
{
	public ImproveCost(int iCost_Coin, int iCost_Dust)
	{
		Cost_Coin = iCost_Coin;
		Cost_Dust = iCost_Dust;
	}

	public int Cost_Coin { get; private set; }
	public int Cost_Dust { get; private set; }
}
