using UnityEngine;

public enum eP2TriggerType
{
	/// <summary>
	/// Values are explicit and Max is 4, the count of triggers from 0.
	/// </summary>
	None = -1,
	CastAwkaeSub = 0,  //施放覺醒後
	LessHp = 1, //血量百分比
	Timer = 2, //計時
	DeadCast = 3,
	Max
}
