using UnityEngine;

// 物件類型
public enum eObjType
{
	/// <summary>
	/// Max counts the object types from item = 0.
	/// </summary>
	none = -1,
	item = 0, //道具
	rolemain,	//角色
	gem, // ?
	equip, // 裝備
	costume, 		//服裝
	skill,  // 技能
	textOnly,
	Max
}
