
/// <summary>
/// Turns a delimited settings table into GameTextUIPhrase records, one per data row.
/// InstantiateObjBySwitchCaseEnumAll takes field metadata from the header row and hands each later
/// row to SetField, which maps tokens to fields by position alone: token 0 goes to enumName and
/// token 1 to text. Outside the zhtw language, a string token is replaced by the language module's
/// conversion when the field info at its position carries LanguageCheckAttribute.
/// </summary>
public class GameTextUIPhrase
{
	public string enumName;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string text;


	/// <summary>
	/// Row 0 must be the header. With no lines at all, reading vLineStrs[0] throws before any
	/// object is made. Each later row yields one object, even when its tokens fail to parse.
	/// </summary>
	public static GameTextUIPhrase[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		var vResult = new System.Collections.Generic.List<GameTextUIPhrase>();
		string[] vLineStrs = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		// Split treats each character of the splitter setting as its own delimiter, so a
		// two-character setting splits on either one.
		string[] vFieldNames = vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		System.Reflection.FieldInfo[] vAllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(GameTextUIPhrase), vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < vLineStrs.Length; ++i)
		{
			GameTextUIPhrase vObj = new GameTextUIPhrase();
			SetField(ref vObj, vFieldNames, vAllFieldInfos, vLineStrs[i]);
			vResult.Add(vObj);
		}
		return vResult.ToArray();
	}
	private static void SetField(ref GameTextUIPhrase ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] vTokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < vTokenStrs.Length; ++i)
		{
			switch (i)
			{
					
				case 0 :
					try
					{
						ref_obj.enumName = vTokenStrs[i];
					   
						// This continue advances the outer token loop, so in zhtw the raw token is
						// kept and no attribute is read.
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
								// Inside the attribute loop this continue only moves on to the
								// next attribute. A token spelled NULL in any letter case, or -1,
								// is therefore never converted.
								if(vTokenStrs[i].ToUpper().Equals("NULL") || vTokenStrs[i].ToUpper().Equals("-1"))
								{
									continue;
								}
								
								if(customAttribute.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.enumName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GameTextUIPhrase , field：enumName , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 1 :
					try
					{
						ref_obj.text = vTokenStrs[i];
					   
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
									ref_obj.text = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GameTextUIPhrase , field：text , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
					
				// Reached once for each token past index 1. The extra values are dropped and the
				// row is still returned.
				default : 
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");

					break;
			}
		}
	}
}
