
/// <summary>
/// Parses a delimited settings table into GemStardustData records, each with an ID, a name, an icon
/// string, a level, a selling price and a star count. InstantiateObjBySwitchCaseEnumAll reads the
/// header row, then passes every later row to SetField, which assigns tokens 0 to 5 in that order.
/// Each failed numeric parse is logged and leaves its field at 0. The name and icon tokens are
/// copied and may be language-converted outside zhtw.
/// </summary>
public class GemStardustData
{
	public int stardustID;
	public string name;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string icon;
	public int stardustLV;
	public int sellingPrice;
	public sbyte star;


	/// <summary>
	/// The returned array keeps the table's row order, one entry per data row.
	/// </summary>
	public static GemStardustData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		var vResult = new System.Collections.Generic.List<GemStardustData>();
		string[] vLineStrs = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] vFieldNames = vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		System.Reflection.FieldInfo[] vAllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(GemStardustData), vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < vLineStrs.Length; ++i)
		{
			GemStardustData vObj = new GemStardustData();
			SetField(ref vObj, vFieldNames, vAllFieldInfos, vLineStrs[i]);
			vResult.Add(vObj);
		}
		return vResult.ToArray();
	}
	private static void SetField(ref GemStardustData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// Rows are split with the same delimiter characters as the header, so header and rows must
		// share one separator setting.
		string[] vTokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < vTokenStrs.Length; ++i)
		{
			switch (i)
			{
					
				case 0 :
					try
					{
						ref_obj.stardustID = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemStardustData , field：stardustID , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 1 :
					try
					{
						ref_obj.name = vTokenStrs[i];
					   
						if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							continue;
						}
						else
						{
							var attributes = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							for (int j = 0; j < attributes.Length; j++)
							{
								var customAttribute = attributes[j];
								// The check uppercases the token, so NULL, Null and null all skip
								// conversion, as does -1. In those cases the raw token stays in
								// name.
								if(vTokenStrs[i].ToUpper().Equals("NULL") || vTokenStrs[i].ToUpper().Equals("-1"))
								{
									continue;
								}
								
								if(customAttribute.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemStardustData , field：name , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 2 :
					try
					{
						ref_obj.icon = vTokenStrs[i];
					   
						if(LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw)
						{
							continue;
						}
						else
						{
							var attributes = System.Attribute.GetCustomAttributes(iFieldInfos[i]);
							for (int j = 0; j < attributes.Length; j++)
							{
								var customAttribute = attributes[j];
								if(vTokenStrs[i].ToUpper().Equals("NULL") || vTokenStrs[i].ToUpper().Equals("-1"))
								{
									continue;
								}
								
								if(customAttribute.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.icon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemStardustData , field：icon , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 3 :
					try
					{
						// A parse failure for stardustLV is logged like the others and leaves the
						// level at 0. Afterwards a bad token cannot be told apart from a real 0.
						ref_obj.stardustLV = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemStardustData , field：stardustLV , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 4 :
					try
					{
						ref_obj.sellingPrice = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemStardustData , field：sellingPrice , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 5 :
					try
					{
						// sbyte.Parse accepts only -128 to 127. The token 127 parses, while 128
						// throws OverflowException, is logged, and star remains 0.
						ref_obj.star = sbyte.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemStardustData , field：star , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
					
				default : 
					// A seventh or later token lands here and is logged and discarded. A row with
					// fewer than six tokens logs nothing and leaves the missing fields at their
					// defaults.
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");

					break;
			}
		}
	}
}
