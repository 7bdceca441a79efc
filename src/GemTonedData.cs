
/// <summary>
/// Reads a delimited settings table into GemTonedData rows, each pairing a major and a sacrifice
/// gemstone ID with a toned result. SetField parses tokens 0 and 1 as integers and passes over
/// token 2 without reading it, so every record returned here has tonedGemstone set to null.
/// </summary>
public class GemTonedData
{
	public int majorGemstoneId;
	public int sacrificeGemstoneId;
	public GemstoneData tonedGemstone;


	public static GemTonedData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		var vResult = new System.Collections.Generic.List<GemTonedData>();
		string[] vLineStrs = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] vFieldNames = vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		System.Reflection.FieldInfo[] vAllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(GemTonedData), vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < vLineStrs.Length; ++i)
		{
			GemTonedData vObj = new GemTonedData();
			SetField(ref vObj, vFieldNames, vAllFieldInfos, vLineStrs[i]);
			vResult.Add(vObj);
		}
		return vResult.ToArray();
	}
	private static void SetField(ref GemTonedData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] vTokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < vTokenStrs.Length; ++i)
		{
			switch (i)
			{
					
				case 0 :
					try
					{
						// A failed parse is logged and leaves the ID at 0, so a bad token reads as
						// ID 0.
						ref_obj.majorGemstoneId = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemTonedData , field：majorGemstoneId , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 1 :
					try
					{
						ref_obj.sacrificeGemstoneId = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemTonedData , field：sacrificeGemstoneId , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 2 :
					try
					{
						// The third token is ignored and tonedGemstone stays null. Because this
						// case exists, that column is not logged as an extra one.
						ref_obj.tonedGemstone = null;
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemTonedData , field：tonedGemstone , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
					
				default : 
					// Only tokens beyond the third reach this branch.
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");

					break;
			}
		}
	}
}
