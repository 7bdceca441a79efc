/// <summary>
/// 設定項目的存檔鍵(PlayerPrefs，名稱即為鍵)
/// </summary>
public enum eSetItem
{
    isLoginIapBannerFristOpen, //首儲Banner今日不再顯示
}
