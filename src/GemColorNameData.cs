
/// <summary>
/// Builds GemColorNameData records from a delimited settings table, one per row after the header;
/// each holds a colour ID, a colour name, two icon strings and a toning cost.
/// InstantiateObjBySwitchCaseEnumAll gathers header metadata and passes each row to SetField, which
/// fills the five fields in declaration order from tokens 0 to 4. Integer tokens go through
/// int.Parse. String tokens are copied as written and, outside zhtw, are converted only when the
/// field info at the same position has LanguageCheckAttribute. A token that fails is logged with
/// its field name and value, and the field keeps its default.
/// </summary>
public class GemColorNameData
{
	public int gemColorID;
	public string colorName;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string gemIcon;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string slotIcon;
	public int tonedCost;


	/// <summary>
	/// A table holding only the header line returns an empty array.
	/// </summary>
	public static GemColorNameData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		var vResult = new System.Collections.Generic.List<GemColorNameData>();
		string[] vLineStrs = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] vFieldNames = vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		System.Reflection.FieldInfo[] vAllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(GemColorNameData), vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < vLineStrs.Length; ++i)
		{
			GemColorNameData vObj = new GemColorNameData();
			SetField(ref vObj, vFieldNames, vAllFieldInfos, vLineStrs[i]);
			vResult.Add(vObj);
		}
		return vResult.ToArray();
	}
	/// <summary>
	/// The field info array is indexed by token position, so it must follow the table's column
	/// order for the attribute checks to test the right field.
	/// </summary>
	private static void SetField(ref GemColorNameData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] vTokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < vTokenStrs.Length; ++i)
		{
			switch (i)
			{
					
				case 0 :
					try
					{
						// int.Parse allows surrounding whitespace and a sign. An empty or
						// non-numeric token throws, the catch logs it, and gemColorID stays 0.
						ref_obj.gemColorID = int.Parse(vTokenStrs[i]);
					   
						// On success this continue skips the break and moves to the next token.
						// After a failure the catch falls through to the break, which reaches the
						// same place.
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemColorNameData , field：gemColorID , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 1 :
					try
					{
						ref_obj.colorName = vTokenStrs[i];
					   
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
									ref_obj.colorName = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemColorNameData , field：colorName , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 2 :
					try
					{
						ref_obj.gemIcon = vTokenStrs[i];
					   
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
								
								// The test compares exact types, so an AssetIDCheckAttribute, or a
								// subclass of LanguageCheckAttribute, never triggers conversion.
								if(customAttribute.GetType() == typeof(LanguageCheckAttribute))
								{
									ref_obj.gemIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemColorNameData , field：gemIcon , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 3 :
					try
					{
						ref_obj.slotIcon = vTokenStrs[i];
					   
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
									ref_obj.slotIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemColorNameData , field：slotIcon , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 4 :
					try
					{
						// A value above int.MaxValue throws OverflowException and tonedCost stays
						// 0, which is the value GemstoneData.TonedCost then reports.
						ref_obj.tonedCost = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemColorNameData , field：tonedCost , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
					
				default : 
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");

					break;
			}
		}
	}
}
