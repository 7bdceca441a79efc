using UnityEngine;

/// <summary>
/// Values are implicit from Number = 0, so new event types belong at the end to keep earlier values
/// fixed.
/// </summary>
public enum eBattleShowEventType{
	Number = 0,
	BuffText,
	AwakeName,
	AwakeTip,
	SkillName,
	BattleBarrage,  //戰鬥彈幕
	ShowBreakBar, //顯示破防
	ShowFlowTip, //顯示飄字提示
	ShowTreasure, //顯示寶箱
	ControlUI,	//控制戰鬥UI
	CloseActorHUD,	//關閉角色HUD
	RemoveActorHUD, //移除角色HUD
	ShowDialog,//顯示對話
	AddTeachBtn,//顯示教學按鈕
	NeedPauseTime,
	ClearObjectPool,
	CloseSkillName,
	ShowFriendBuff,
	AddAwakeTeachBtn,
	WB_CastSkill, //世界王觸發大招
	WB_BonusTime, //世界王獎勵時間
	WB_Violent, //世界王生存率降低
	ShowCounterIcon, //閃避技能出現
	ShowComboUIEffect, //COMBO
	ShowInterupUIEffect,	//按亂了
	/// <summary>
	/// Resets the button switches; without it, mashed input can leave the game paused.
	/// </summary>
	ResetAllBtnClick, //重啟開關，不然按亂會暫停遊戲
	WB_StartTip, //開始戰鬥時的傷害對應提示
	Turtorial_ShowAutoAndSpeed
}
