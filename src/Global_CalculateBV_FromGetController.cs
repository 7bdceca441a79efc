/// <summary>
/// 重新計算戰力的來源
/// </summary>
public class Global_CalculateBV_FromGetController
{
    public enum eGetType_ForLeaderCalculate
    {
        RoleUiTypeResetAll, //角色介面：全部重算
    }
}
