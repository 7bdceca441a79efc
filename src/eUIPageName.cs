/// <summary>
/// 介面的Prefab名稱
/// </summary>
public enum eUIPageName
{
    Placard_MainUI, //網頁公告
}
