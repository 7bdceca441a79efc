/// <summary>
/// 軟更新下載進度
/// </summary>
public class SoftUpdateProgressInfo
{
    /// <summary>
    /// Both counts are in bytes and held as long, so they can go past the int range.
    /// </summary>
    public long currentAlreadyDownLoadedBytes;
    public long totalNeedDownLoadBytes;
}
