using UnityEngine;

public enum eLoginRewardOpenState{
	/// <summary>
	/// NotOpen is 0, so the default is closed.
	/// </summary>
	NotOpen = 0, //未開啟
	HaveOpen	//有開啟
}
