/// <summary>
/// 儲值商城NPC(貪婪)的對話類型(NPCDialogData.dialogType)
/// </summary>
public enum eNPC_Story
{
	Greed_1 = 1, //打招呼
	Greed_2 = 2, //閒聊
	Greed_3 = 3, //購買後
}
