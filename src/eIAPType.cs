/*
 * IAP kinds; None is -1, Diamond through GiftPackage take 0 to 2, and MAX is 3.
 */
using UnityEngine;

public enum eIAPType
{
	None = -1,
	Diamond = 0,
	Subscription,
	GiftPackage,

	MAX
}
