/// <summary>
/// MAX equals 3, the number of members declared before it.
/// </summary>
public enum eTargetTeam
{
    Our = 0,
    Them = 1,
    Both = 2,
    MAX = 3
}
