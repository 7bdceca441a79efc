/*
 * Fetches a game text by its enum key from SettingsModule and fills its placeholders with
 * string.Format.
 */
namespace RPSUtility
{
	/// <summary>
	/// 文字的共用處理
	/// </summary>
	public static class Utility
	{
		/// <summary>
		/// 取得遊戲文字(列舉)並填入參數
		/// </summary>
		public static string GetFormatText(object ieGameEnum, params object[] iParameters)
		{
			return string.Format(Singleton<SettingsModule>.Ins.GetGameText(ieGameEnum), iParameters);
		}
	}
}
