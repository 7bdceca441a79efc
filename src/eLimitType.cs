/*
 * Limit kinds, usable only inside this assembly: none is 0 through isRankExp at 3.
 */
using UnityEngine;

internal enum eLimitType
{
	none = 0,
	isVIP,
	isPlayerLV,
	isRankExp
}
