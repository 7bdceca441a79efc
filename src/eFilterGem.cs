/*
 * Gem filters: All is 0, the three groups take 1 to 3, then Red 4 through Toned 12.
 */
using UnityEngine;

public enum eFilterGem
{
	None			= -1,
	All               = 0,
	OrignalGroup,
	TonedGroup,
	ColorfulGroup,

	Red,
	Blue,
	Yellow,
	Orange,
	Purple,
	Green,
	Colorful,
	Promote,
	Toned,
}
