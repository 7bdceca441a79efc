/// <summary>
/// Four statuses valued 0 to 3; canBuy is the default value.
/// </summary>
public enum eVipGiftStatus
{
	canBuy,
	haveBuy,
	buyVipLimit,
	moneyNotEnough
}
