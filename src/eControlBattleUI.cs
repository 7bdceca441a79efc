/*
 * Battle UI control commands; None is -1 and Max is 3, counting UI_Standby, UI_In and UI_Out.
 */
using UnityEngine;

public enum eControlBattleUI
{
	None = -1,
	UI_Standby = 0,		//等待動畫
	UI_In,
	UI_Out,				//退出戰鬥UI
	
	Max
}
