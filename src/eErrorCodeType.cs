/*
 * Negative error codes for full bags: gem is -197, equipment -198 and item -199.
 */
using UnityEngine;

public enum eErrorCodeType
{
	GEM_BAG_FULL = -197,
	EQUIP_BAG_FULL = -198,
	ITEM_BAG_FULL = -199,
}
