/*
 * Currency kinds from Coin at 0 to Coin_Activity at 13, so MAX equals 14, their count.
 */
using UnityEngine;

public enum eCurrencyType
{
	None = -1,
	Coin=0,
	Diamond,	
	Energy,	
	Lv,
	Hv,
	Tear,
	Coins_Ancient,
	Coin_Experiment,
	Coin_drawCard,
	Coin_WorldBoss,
	Coin_PVP,
	Coin_Alliance,
	Coin_Costume,
	Coin_Activity,
	MAX
}
