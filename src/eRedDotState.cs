/*
 * Red dot states: Off is 0 and On is 1.
 */
using UnityEngine;

public enum eRedDotState{
	Off = 0,
	On
}
