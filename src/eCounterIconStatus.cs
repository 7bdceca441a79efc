/*
 * Counter icon states: None is -1, so CounterFind is 0, CounterCast is 1 and Max is 2.
 */
using UnityEngine;

public enum eCounterIconStatus
{
	None = -1,
	CounterFind,
	CounterCast,
	Max
}
