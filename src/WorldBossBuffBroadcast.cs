/// <summary>
/// 好友在世界王戰鬥中向我提出的 Buff 申請，由 WorldBossModule 保存到離開戰鬥後再顯示
/// </summary>
public class WorldBossBuffBroadcast
{
    public int battlePlayerID;
    public string battlePlayerName;
    public int buffGroup;
    public int token;
}
