/*
 * Goddess states: unlock is 0, useing is 1 and locked is 2.
 */
using UnityEngine;

public enum eGoddessState
{
	unlock = 0,
	useing,
	locked
}
