/*
 * Draw panel modes: SingleDraw is 0 and N_Draw is 1.
 */
using UnityEngine;

public enum eDrawPlane
{
	SingleDraw = 0,
	N_Draw
}
