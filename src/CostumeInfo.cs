/*
 * Declares costume bonus kinds hpp to mdefp, valued 0 to 4, and four costume states, locked 0 to
 * used 3.
 */
using UnityEngine;

public enum eCostumeBufType
{
	hpp = 0,
	patkp,
	matkp,
	pdefp,
	mdefp,
}

public enum eCostumeState
{
	locked = 0,
	onsale,
	have,
	used
}
