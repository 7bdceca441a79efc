using UnityEngine;

public enum eExtraUIMsgType
{
	/// <summary>
	/// Max counts the message types from Interup = 0.
	/// </summary>
	None = -1,
	Interup = 0,	//按亂
	Combo,		//連擊數
	
	Max
}
