/*
 * Sort directions; None is -1, Up is 0, Down is 1 and MAX is 2.
 */
using UnityEngine;

public enum eSequenceOrder
{
	None = -1,
	Up = 0,
	Down ,

	MAX
}
