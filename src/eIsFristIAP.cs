using UnityEngine;

public enum eIsFristIAP
{
	/// <summary>
	/// No = 0 so the default value means not the first purchase.
	/// </summary>
	No = 0, //非第一次
	Yes //是第一次
}
