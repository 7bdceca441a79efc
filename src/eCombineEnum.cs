/*
 * Combine kinds with None at -1; Max equals 3, the count of kinds from OneMaterial to Plece.
 */
using UnityEngine;

public enum eCombineEnum
{
	None = -1,
	OneMaterial = 0,
	TwoMaterial,
	Plece,
	
	Max
}
