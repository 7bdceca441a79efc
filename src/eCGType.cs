/*
 * Lists CG kinds; None is -1, so Awake, Active and Hero take 0 to 2 and Max is 3.
 */
using UnityEngine;

public enum eCGType
{
	None = -1,
	Awake = 0,
	Active,
	Hero,
	Max
}
