/// <summary>
/// Per-level snapshot of an astrolabe's property and unlock data, plus its unlock and launching
/// flags.
/// </summary>
public class AstrPropertyDataWithLevel
{
    public AstrPropertyData PropertyData;
    public AstrUnlockData UnlockItemData;
    public byte Level;
    public bool IsUnlock;
    public bool IsLaunching;
    public string AstrolabeName;
}
