/*
 * Two costume entry points: home is 0 and show is 1.
 */
using UnityEngine;

public enum eCosEntrance
{
	home = 0,
	show
}
