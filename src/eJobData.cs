using UnityEngine;

// 戰姬職業
public enum eJobData
{
	/// <summary>
	/// NoJob is 0, so an unset job reads as none.
	/// </summary>
	NoJob = 0,
	solidier, //戰士
	rogue, 	// 盜賊
	archer, // 弓手
	cleric, // 僧侶
	mage, // 魔法師
}
