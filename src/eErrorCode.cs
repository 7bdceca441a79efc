/// <summary>
/// 伺服器回傳的錯誤碼
/// </summary>
public enum eErrorCode
{
	YIMO_MASTER_SUCCESS = 0,
}
