/*
 * Quality tiers run from White at 0 to Gold at 10; sex types start Male at 1, so Max is 4.
 */
using UnityEngine;

public enum eQualityTypeData
{
	White = 0,
	Green,
	Green_One,
	Blue,
	Blue_One,
	Blue_Two,
	Purple,
	Purple_One,
	Purple_Two,
	Purple_Three,
	Gold,
}

public enum eSexType //生理性別
{
	None = -1,
	Male = 1,
	Female = 2,
	NoSex = 3,
	Max
}
