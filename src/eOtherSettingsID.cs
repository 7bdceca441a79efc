/// <summary>
/// 接在 eOtherSettings 之後的其他設定編號(OtherSettingsData.otherSettingsID)
/// </summary>
public enum eOtherSettingsID
{
    TeachSkipShowUpTime = 187, //教學中出現跳過提示所需的次數
    TeachSkipWatingTime = 188, //教學開始後出現跳過提示所需的秒數
}
