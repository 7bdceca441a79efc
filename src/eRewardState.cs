/*
 * Reward states in order: CannotReceive 0, CouldReceive 1, HaveReceived 2.
 */
using UnityEngine;

public enum eRewardState
{
	CannotReceive = 0,
	CouldReceive,
	HaveReceived
}
