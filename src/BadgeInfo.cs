/// <summary>
/// 公會徽章：徽章設定表的 ID 與徽章圖示的資源名稱
/// </summary>
public class BadgeInfo
{
    public int SettingID;
    public string Resource;

    public bool IsSameBadge(BadgeInfo iBadge)
    {
        return iBadge != null && iBadge.SettingID == SettingID;
    }
}
