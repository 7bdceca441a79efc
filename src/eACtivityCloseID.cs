/// <summary>
/// 新手活動在首頁的按鈕被關閉的編號(LoginRes.noob_CloseId)，值即為編號
/// </summary>
public enum eACtivityCloseID
{
    _41 = 41, //新玩家儲值
}
