using UnityEngine;

public enum ePropertyTypeData
{
	/// <summary>
	/// Values are explicit; each plain stat is followed by its _per form, for example pAtk 3 and
	/// pAtk_per 7.
	/// </summary>
	none = 0,
	hpMax = 1, //血量上限 基值
	hpMax_per = 2,
	pAtk = 3,// 物理攻擊 基值
	mAtk = 4,///魔法攻擊 基值
	pDef = 5,// 物理防禦 基值
	mDef = 6,//魔法防禦 基值
	pAtk_per = 7,
	mAtk_per = 8,
	pDef_per = 9,
	mDef_per = 10,
	dmgAmp = 11,//增傷
	dmgRdc = 12,//降傷
	hit = 13, //命中  基值
	ddg = 14,//閃避  基值
	hit_per = 15,
	ddg_per = 16,
	crit = 17,//暴擊.  基值  -*目前無功能
	critAmp = 18,//暴傷.  基值  -*目前無功能
	crit_per = 19,
	critDmg_per = 20,
	blk = 21,//格擋.  基值  -*目前無功能
	blkRdc = 22,//格傷.  基值  -*目前無功能
	blk_per = 23,
	blkRdc_per = 24,
	pDefPen = 25,//物穿.  基值  -*目前無功能
	mDefPen = 26,//魔穿.  基值  -*目前無功能
	pDefPen_per = 27,
	mDefPen_per = 28,
	healAmp = 29,//治療.  基值  -*目前無功能
	healAmp_per = 30,
	/// <summary>
	/// Retired; keep the value so 32 and later stay the same.
	/// </summary>
	manaAmp = 31,//法量產出.今日廢棄
	manaAmp_per = 32, //精神修練加法力值
	hpRcv = 33,//HP回復
	mpRcv = 34,//MP回復
	hprcv_per=35,
	mprcv_per=36,//裝備加成cd減少
	ccRes = 37,//控場抗性.  基值  -*目前無功能
	ccRes_per = 38,
	atkHaste = 39,//攻速增益.  基值  -*目前無功能
	atkHaste_per = 40,
	
	/// <summary>
	/// Elemental attack uses 41 to 46 and resistance 47 to 52, in the same element order.
	/// </summary>
	waterAtk_per = 41,
	earthAtk_per = 42,
	windAtk_per = 43,
	fireAtk_per = 44,
	lightAtk_per = 45,
	darkAtk_per = 46,
	
	waterRes_per = 47,
	earthRes_per = 48,
	windRes_per = 49,
	fireRes_per = 50,
	lightRes_per = 51,
	darkRes_per = 52,
	
	//參考csTypeData.xlsx
	expgain_per = 53, //經驗值獲得量增期
	goldgain_per = 54, //金錢獲取增期
	auto_Atk = 55,//自動普攻
	dmgAmp_stat = 56,//增傷狀態
	dmgRdc_stat = 57,//降傷狀態
	cdHaste = 58,//CD減少
	cdHaste_per = 59,
	
	//試煉記錄(共通屬性)
	allElemAtk_per = 60,
	allElemRes_per = 61,
	baseDmg = 62,
	depandBefore = 63,
	ccTimeRes = 64, //霸體時間減少
	roleStarPlus = 65, //週年慶用

}
