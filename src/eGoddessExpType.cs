/*
 * Goddess experience modes: one is 0 and auto is 1.
 */
using UnityEngine;

public enum eGoddessExpType
{
	one = 0,
	auto
}
