/*
 * NPC states numbered from 1: hello is 1, standby 2 and checkout 3.
 */
using UnityEngine;

public enum eNPCStatesType
{
	hello = 1,
	standby,
	checkout
}
