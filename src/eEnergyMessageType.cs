/*
 * Energy message kinds: Use is 0 and Buy is 1.
 */
using UnityEngine;

public enum eEnergyMessageType
{
	Use = 0,
	Buy
}
