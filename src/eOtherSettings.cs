using UnityEngine;
using JsonFx.Json;

public enum eOtherSettings
{
	/// <summary>
	/// Members are implicit from 0, so each key's value is its position; add new keys only at the
	/// end.
	/// </summary>
	expBookImpPrecent,
	ItemBpUpperbound,
    GemBpUpperbound,
    EquipBpUpperbound,
    ItemHeapAmount,
    SkillPointAmount,
    RoleLvUpperbound,
    StageMultiWipeVIPLV,
    SeicialMultiWipeVIPLV,
    ChargeSwitchToPlayerEXPRate,
	CoinProduceSTSD,
	StaminaProduceSTSD,
	PlayerZodiacBuffCount,
	RoleZodiacBuffCount,
	ZodiacBuffPrice,
	ZodiacBuffGift,
	ZodiacBuffMinValue,
	ZodiacBuffMaxValue,
	ZodiacBuffAddRange,
	ChatroomMessageMaxValue,
	TreasureExtensionStay,
	EnergyRefreshTime,
	GemStarUpLimit,
	GemMixBasicLv,
	GemMixMaterialBasicLv,
	GemStarMixBasicLv,
	CurrencyMaxValue,
	EnergyMaxValue,
	DragonRefreshTime,
	DragonRefreshMoney,
	/// <summary>
	/// Has no matching row in sctvOtherSettings, so its value is not read from that table.
	/// </summary>
	DragonContributePoint,//紅龍寶藏用 在sctvOtherSettings 沒有任何關聯
	DragonRankContributePoint,//全服衝榜用　在sctvOtherSettings 沒有任何關聯
	GoddessNormalExp,
	GoddessGoodCritExp,
	GoddessGoodCritChance,
	GoddessExtremeCritExp,
	GoddessExtremeCritChance,
	GoddessMoodUpCost,
	GoddessMoodUpFreeTimes,
	/// <summary>
	/// Also has no row in sctvOtherSettings.
	/// </summary>
	DragonRefreshContributePoint,//特訓 貢獻度 在sctvOtherSettings 沒有任何關聯
	AccountReName, //可修改帳號字串長度
	AccountQuestion, //帳號問題數量
    WorldBossTeamNum, //玩家世界王隊伍戰姬數量
    WorldBossMaxFightNum, //玩家最大挑戰次數
    DragonRefreshRankTime, //玩家特訓 改變名次的CD
    SkillReplySec, //技能回復時間(第一次技能增加)
	PVPChallengeMoney, //爭霸賽 固定花費
	PVPFreeChallengeNum, //爭霸賽　免費次數
	PVPRefreshMoney, //爭霸賽 固定花費
	PVPFreeRefreshNum, //爭霸賽 免費次數
	PVPRefreshCDSec, //爭霸賽 對手刷新時間秒數
	CostumesTurnTime,    //服裝轉盤時間
	SkillPointLimit,    //技能點數上限
	PVPWorshipReward,    //崇拜對手獲得獎勵
	PVPBeWorshipedReward,    //被崇拜方獲得獎勵
	EquipDrawMachineFreeCounts,    //裝備召喚免費次數
	RoleDrawMachineFreeCounts,    //角色召喚免費次數
	SoulDrawMachineFreeCounts,    //魂之召喚免費次數
	ROLE_COUNT_IN_PVE_TEAM,	//每個號碼戰姬可擁有數量
	Binding_Reward, //微博綁定-發放郵件獎勵
	ROLE_STAR_COUNT,	//星級數量
	ROLE_DESTINY_COUNT,	//星級數量
	MAIL_ANNEX_COUNT,	    //郵件的附件數量
	MAIL_GETALLANNEX_COUNT,    //郵件獲得附件數量
	MAIL_COUNT,        //郵寄信數量
	ROLE_JOB_TYPE,    //角色職業設定
	EXPBOOK_QUALITY_AMOUNT,	//經驗書品質數量
	EQUIPBROKEN_AMOUNT,	//星級數量
	OthersettingID_MaxGemstoneLv,	//寶石的等級
	BackpackWidthAmount,	//背包寶石寬度
	MaxAstrolableLv,	//寶石鑲嵌等級
	CoinBuyCri1Rate,	//晶幣購買成長率1
	CoinBuyCri1Amp,	//晶幣購買成長加權1
	CoinBuyCri2Rate,	//晶幣購買成長率2
	SOUL_DRAW_REWARD_NUM,	//魂之召喚次數
	MAX_ZODIACFREEBUFF_TIMES,
	ZodiacDiamondCost,
	ZodiacLevel,
	MAXBBQNUMBER,
	EQUIP_BREAKDOWN_AMOUNT,
	CoinBuyCri2Amp,	//晶幣購買成長加權2
	StaminaBuyAmount,	//體力購買數量
	CHATROOM_PRIVATE_NUM,	//私聊數量
	CHATROOM_MESSAGEWORD_NUM,	//單條聊天室字數
	GODDESS_MOOD_REFRESH_COST, //女神 - 刷新心情鑽石
	PvP_RankInTen, //玩家要上榜的條件
	NullDataOnSetting, //播放動畫時間
	GoddessExpDecay, //心情差異
	SkillDisplayMask, //技能顯示遮罩
	BACKPACK_MULTISALE_NUM, //背包批量賣出數量
	OneWaveMaxEnemys, //戰鬥單次出現怪物數
	PVP_MAPID, //爭霸賽場景地圖ID
	SecondPromoteTimeRange, //第二階禮包活動時間限制
	MARQUEE_MOVELOCATION, //跑馬燈移動起始x軸位置
	MARQUEE_QueuePickFromStack, //跑馬燈隊列自 暫存區 承接出來的張數
	MARQUEE_ExistTimer, //跑馬燈顯示秒數
	GoddesLvUpperbound, //女神等級上限
	AllianceLvUpperbound, //公會等級上限
	/// <summary>
	/// The UI checks whether this value is greater than 0.
	/// </summary>
	HVUpperbound, //裝置經驗值上限 - 2016-11-28 - UI上多定義用在判斷此屬性是否大於0
	PlayerLvUpperbound, //玩家等級上限
	MARQUEE_TempStack1Limit, //暫存區上限
	AllianceLetter_WordsLimit,//公會公告上傳字數限制
	SOCIAL_SHARED_COUNT, //社群分享次數限制
	EquipSalvage_PowderRefundRate, //裝備分解（回收）返還材料 (寶石粉) 比例
	Player_Name_Length_Limit,	//玩家設置暱稱字串長度
	Tutorial_Use_Equip, //使用新手紅龍寶石的等級
	Tutorial_Use_Item, //使用新手紅龍寶石的道具物件
	Tutorial_Skip_ShowUp_Time, //假跳過按鈕出現秒數
	Tutorial_Skip_ShowUp_Second, //真跳過選單出現前延遲秒數
	Tutorial_Use_Equip_Break, //新手霸體裝備
	WorldBoss_Buff_Time, //世界王即時獎勵時間
	WorldBoss_Report_Num, //世界王重播紀錄數量
	PurpleEquipSalvage_UltraGainRate, //紫色裝備（回收）返還 紅龍寶石 比例
	GoldEquipSalvage_UltraGainRate, //金色裝備（回收）返還 紅龍寶石 比例
	EquipSalvage_UltraGainAmount, //回收（返還）紅龍寶石數量
	EquipSalvage_UltraGainRefundRate, //裝備分解（回收）返還紅龍寶石 (紅龍寶石) 比例
	/// <summary>
	/// Refund is 100% when both items share the physical attribute.
	/// </summary>
	EquipStarUp_Common_Physical, //裝備強化（紅龍晶片）返還 2件屬性均同為物理，返還100%
	EquipStarUp_Common_Magic, //裝備強化（紅龍晶片）返還 2件屬性均同為魔力，返還100%
	/// <summary>
	/// Refund is 150% when one item is purple or better, 200% when gold or better.
	/// </summary>
	EquipStarUp_Rare, //裝備強化（紅龍晶片）返還 裝備有１件稀有度為紫色以上，返還150%
	EquipStarUp_Ultra, //裝備強化（紅龍晶片）返還 裝備材料均有１件稀有度為金色以上，返還200%
	EquipStarUp_RefundRate, //裝備強化（紅龍晶片）返還 (紅龍晶片) 比例
	Experiment_RestoreCount, //試煉系統 數值化 可恢復次數
	Experiment_ResetTime, //試煉系統 數值化 可重置(消耗大量鑽石)次數
	Experiment_FinalTestCount, //試煉系統 數值化 最終試煉可重置（消耗大量鑽石）次數
	Equip_MaxLevel, //裝備最大強化次數
	Experiment_EnemyInitialMana, //試煉模式 敵人起始法量
	WB_RankInfoSwitchTime, //世界王 排行榜更新時間
	ShopAdvertisementCD, //商城 廣告時間
	AskGiveFiveStar_DrawCardStarLv, //詢問是否給五星好評 玩家的召喚戰姬等級限制
	AskGiveFiveStar_AccountLv, //詢問是否給五星好評 玩家的帳號等級限制
	PVP_WinningStreak_Point, //戰力對戰 連勝獎勵 每項的點數
	PVP_WinningStreak_PointLimit, //戰力對戰 連勝獎勵 點數上限
	Tutorial_Use_Role_1, //新手戰姬
	Tutorial_Use_Role_2, //新手戰姬
	Tutorial_Use_Role_3, //新手戰姬
	Tutorial_Use_Role_4, //新手戰姬
	WorldBossExtraTicket, //世界王 額外贈與的報名卷數量
	SpecialRegionID,//指定金星地圖
	AutoBattle_EnableVip,//自動戰鬥開啟VIP等級
	BattleSpeedUp2_EnableVip,//2倍戰鬥速度開啟VIP等級
	BattleSpeedUp4_EnableVip,//4倍戰鬥速度開啟VIP等級
	PuchaseSkillPoint, //購買技能點 單次花費
	PuchaseSkillPoint_Gain,	//購物技能點 單次獲得值
	ExtraEnergy_GatheringGift, //聚集(歸來)券簡易紅利禮包中 該項 按鍵可獲取～能量恢復的數量
	RunIntoPVPTrainerUpperScore, //進爭霸賽遭遇戰 分數上限
	WorldBossIntegral_RefreshCount, //世界王 積分兌換商店
	WorldBossIntegral_RefreshMoney, //世界王 積分兌換商店
	WorldBossIntegral_storeID, //世界王 積分兌換商店
	WorldBossMaxFightNum_Time, //世界王 每日早上刷新時間
	/// <summary>
	/// The upper and lower player limits map to rows in scsJoinServer_EnemyType.
	/// </summary>
	CoBattleBoss_EnemyType, //跨服 魂王挑戰 人數上限 對照scsJoinServer_EnemyType.xlsx
	CoBattleBoss_EnemyType_free, //跨服 魂王挑戰 人數下限 對照scsJoinServer_EnemyType.xlsx
	CoBattleBossIntegral_storeID,
	CoBattleBossRoomCD_Time,
	Tutorial_Use_Equip_StarUp, //新手強化
	FirstIAP_rewardID,
	WB_FriendLimit,//世界王 支援數量
	NewIAP_Time, //IAP 免廣告時間
	GetNewRolePush, //打開召喚介面 開啟Push
	GetNewRolePushUrl, //召喚新戰姬頁面
	FirstIAP_rewardID2,
	NewIAP_Banner,
	CoinProduceSTSD_10, //招募晶幣 stsd -Lv10使用
	WuDou_RankRefresh_Time, //武鬥排名刷新時間
	WuDou_BattleCD_Time, //武鬥獲得次數時間
	prepareAutoBattleWaitTime,//雙向自動 自動戰鬥待機等候時間
	WuDou_BattleCount, //武鬥次數
	WuDou_BETA_Open, //武鬥Beta開賽
	Tutorial_Use_SpecialArea, //新手禮包獨立區域
	WuDouExtraTicket, //額外贈與的武鬥卷數量
	WuDouPVP_MAPID, //武鬥場景地圖ID
	GrowthCeremony_VIP, //尊榮登錄禮包 VIP限制
	GrowthCeremony_Cost, //尊榮登錄禮包 購買花費
	DrawMachineShowGapTime, //召喚UI播放動畫停頓時間
	BattleLogIP, //WEB重播Server的公開IP
	BattleLogPort, //WEB重播Server的公開Port
	StartSectionID, //遊戲起始關卡
	WB_AtkNpcNum, //世界王出現人數
	YimoDailyCountMax, //逸魔 每日出現上限
	YimoStepPurchaseID, //逸魔 通關金額寶箱
	YimoBattleTime, //逸魔 戰鬥時間
	YimoDailyStartTime, //逸魔 每日可挑戰起始時間
	YimoDailyEndTime, //逸魔 每日可挑戰結束時間
	Rule, //服務條款
	/// <summary>
	/// Random interval bounds in minutes; the minimum should not exceed the maximum.
	/// </summary>
	YimoPopUp_MinRandomTime,//大地精挑戰宣告，隨機間隔時間下限(Minute)
	YimoPopUp_MaxRandomTime,//大地精挑戰宣告，隨機間隔時間上限(Minute)
}
