using UnityEngine;
/// <summary>
///玩家已經開啟系統類別
/// </summary>
public enum eHomeSystemBtn
{
	/// <summary>
	/// Buttons index from Btn_Goddess = 0; Btn_Stage must match the order on HomeSystemBtnGroup.
	/// </summary>
	None = -1,
	Btn_Goddess = 0,	//女神
	Btn_IAPStore,	//iap商城
	Btn_Vip,
	Btn_Activity,
	Btn_Ranking,
	Btn_Mail,
	Btn_Friend,
	Btn_FB,
	Btn_Role,			//角色養成
	Btn_DrawCard,		//召喚
	Btn_Store,			//商店
	Btn_Costumes,		//造型
	Btn_Mission,		//任務
	Btn_Achievement,	//成就
	Btn_Backpack,		//背包
	Btn_Alliance,		//公會
	Btn_Coliseum,		//鬥技場
	/// <summary>
	/// Moving a member before this one shifts its value out of step with HomeSystemBtnGroup.
	/// </summary>
	Btn_Stage,			//冒險 提出 與HomeSystemBtnGroup上順序一致
	Btn_NewbieCeremony,	//新手禮包
	Btn_Ceremony,//特別禮包
	Btn_Training,
	Btn_DragonTreasure,	//紅龍寶藏	
	Btn_IAPGiftPackage,	//iap禮包
	Btn_RoleLibrary,	//戰姬資料庫,
	Btn_BaHaWeb, //巴哈聯繫按鈕
	Btn_SecondPromoteGift, //第二階禮包
	Btn_GoddessWishPool, //女神許願池
	Btn_Compose,
	Btn_Rule
}
