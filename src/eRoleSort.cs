using UnityEngine;

public enum eRoleSort{
	/// <summary>
	/// Values start at 1; 0 is not used.
	/// </summary>
	None = -1,
	Knight_12 = 1, //騎士 12星還是要做的 區別 
	Hero = 2, //英雄榜
	Monstar_A = 3,//魔王A
	Monstar_B = 4,//魔王B
	Monstar_C = 5,//魔王C
	Monstar_D = 6//魔王D
}
