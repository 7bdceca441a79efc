/*
 * Global tip commands; None is -1, CloseTip is 0 and Max is 1, the count.
 */
using UnityEngine;

public enum eGlobalTip
{
	None = -1,
	CloseTip = 0,	//關閉Tip提示
	
	Max
}
