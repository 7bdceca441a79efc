/// <summary>
/// 重新連線時的提示Loading類型(TipLoadingPictureData.condition)
/// </summary>
public enum eReConTentType
{
    Login, //登入
}
