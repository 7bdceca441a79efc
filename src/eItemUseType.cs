using UnityEngine;

// 使用道具類型
public enum eItemUseType
{
	/// <summary>
	/// special (-1) marks items that cannot be used; usable kinds follow from 0.
	/// </summary>
	special = -1, // 特殊不能用
	normal = 0,
 	use, // 使用
 	open, // 使用 (開啟)
 	expbooks, // 經驗書
 	composebooks, // 合成經驗書
	pieces,//碎片
	rolePieces,//戰姬碎片
	playerExp, //玩家經驗書
	playerHVExp, //玩家裝置經驗書
	DragonCP, //龍幣
	
	SelectedSelf,

	Max
}
