
/// <summary>
/// Holds one gemstone's settings row plus a runtime count, and parses a delimited table of up to 24
/// columns into GemstoneData objects. SetField maps tokens 0 to 23 by position. Integer and sbyte
/// tokens are parsed, and string tokens are copied, with optional language conversion outside zhtw.
/// The five reference columns (colorData, promoteStarTarget, mainProperty, property2, property3)
/// are left null. The computed properties read those references and fall back to empty strings,
/// RPS_Const.NullDataOnSetting or an empty GemColorNameData when they are null. amount is not
/// filled by the parser and is range-checked on every write.
/// </summary>
public class GemstoneData
{
	public int stoneID;
	public string name;
	public GemColorNameData colorData;
	public string icon;
	public int group;
	public int sellingPrice;
	public sbyte star;
	public int promoteStardustRequireLV;
	public GemstoneData promoteStarTarget;
	public int promoteStarCost;
	public int nextLvExp;
	public int expOfProvide;
	public int costPerFeedGem;
	public PropertyTypeData mainProperty;
	public int mainExtraValuePerLv;
	public int mainPropertyBaseValue;
	public PropertyTypeData property2;
	public int propertyBaseValue2;
	public int extraValue2PerLv;
	public PropertyTypeData property3;
	public int propertyBaseValue3;
	public int extraValue3PerLv;
	public int unloadPriceCoin;
	public int unloadPriceDiamd;


	/// <summary>
	/// A write outside 0 to 99999 is logged and dropped, and the previous value is kept. Setting
	/// 99999 stores it, while 100000 or -1 leaves the old amount, which is 0 on a new object.
	/// </summary>
	public int amount
	{
		get => this.m_amount;
		set
		{
			if (value < 0)
			{
				UnityEngine.Debug.LogError("stoneID = " + this.stoneID + ",數量設定錯誤  < 0");
			}
			else if (value > 99999)
			{
				UnityEngine.Debug.LogError("stoneID = " + this.stoneID + ",數量設定錯誤  > 上限");
			}
			else
			{
				this.m_amount = value;
			}
		}

	}
	/// <summary>
	/// Computed once and cached in m_realName as name followed by the colour name. With no colour
	/// data the colour name is null, so the result is just the name. Even two null parts give an
	/// empty, non-null string, so the cache is still set. Later changes to name or colorData do not
	/// alter the cached string.
	/// </summary>
	public string RealName { get { if (this.m_realName == null) { this.m_realName = (this.name + this.GemColor.colorName); } return this.m_realName; } }
	/// <summary>
	/// Reads 0 when no colour data is present, because GemColor then supplies a new
	/// GemColorNameData.
	/// </summary>
	public int ColorID { get { return this.GemColor.gemColorID; } }
	/// <summary>
	/// Returns RPS_Const.NullDataOnSetting when mainProperty is null, not 0.
	/// </summary>
	public int MainPropertyID { get { if (this.mainProperty != null) { return this.mainProperty.propertyTypeId; } return RPS_Const.NullDataOnSetting; } }
	/// <summary>
	/// Returns an empty string, not null, when mainProperty is null.
	/// </summary>
	public string MainPropertyName { get { if (this.mainProperty != null) { return this.mainProperty.name; } return string.Empty; } }
	/// <summary>
	/// The top value is the base plus four per-level steps. For example, base 10 with 3 per level
	/// gives 10 + 4 times 3 = 22. The multiplier 4 is fixed here and not read from any field.
	/// </summary>
	public int MainPropertyMaxValue { get { return this.mainPropertyBaseValue + 4 * this.mainExtraValuePerLv; } }
	public int SecondPropertyID { get { if (this.property2 != null) { return this.property2.propertyTypeId; } return RPS_Const.NullDataOnSetting; } }
	public string SecondPropertyName { get { if (this.property2 != null) { return this.property2.name; } return string.Empty; } }
	/// <summary>
	/// Same formula as the main property: base 5 with 2 per level gives 13.
	/// </summary>
	public int SecondPropertyMaxValue { get { return this.propertyBaseValue2 + 4 * this.extraValue2PerLv; } }
	public int ThirdPropertyID { get { if (this.property3 != null) { return this.property3.propertyTypeId; } return RPS_Const.NullDataOnSetting; } }
	public string ThirdPropertyName { get { if (this.property3 != null) { return this.property3.name; } return string.Empty; } }
	public int ThirdPropertyMaxValue { get { return this.propertyBaseValue3 + 4 * this.extraValue3PerLv; } }
	/// <summary>
	/// The first read fixes the cached value. If colorData is still null at that moment, an empty
	/// GemColorNameData is stored, and a later assignment to colorData is not seen by ColorID,
	/// TonedCost, IsColorfulGem or RealName. SetField leaves colorData null, so reading any of
	/// these before colorData is assigned locks in the fallback.
	/// </summary>
	private GemColorNameData GemColor { get { if (this.m_gemColor == null) { this.m_gemColor = this.colorData ?? new GemColorNameData(); } return this.m_gemColor; } }
	/// <summary>
	/// Reports 0 when there is no colour data or when its tonedCost token failed to parse.
	/// </summary>
	public int TonedCost { get { return this.GemColor.tonedCost; } }
	/// <summary>
	/// Depends on one fixed colour ID, RPS_Const.ColorID_Colorful. A gem with no colour data is never
	/// colourful.
	/// </summary>
	public bool IsColorfulGem { get { return this.GemColor.gemColorID == RPS_Const.ColorID_Colorful; } }
	/// <summary>
	/// False for every object straight out of the parser, since SetField sets promoteStarTarget to
	/// null.
	/// </summary>
	public bool IsCanPromote { get { return this.promoteStarTarget != null; } }
	/// <summary>
	/// Tests SecondPropertyID against 0. A null property2 makes that ID
	/// RPS_Const.NullDataOnSetting, so in that case the result follows that constant. A property
	/// whose type ID is 0 counts as absent.
	/// </summary>
	public bool IsSecondPropertyExist { get { return this.SecondPropertyID != 0; } }
	/// <summary>
	/// Same test, applied to property3 through ThirdPropertyID.
	/// </summary>
	public bool IsThirdPropertyExist { get { return this.ThirdPropertyID != 0; } }
	/// <summary>
	/// Only the amount setter writes this field, so it always holds a value from 0 to 99999.
	/// </summary>
	private int m_amount;
	/// <summary>
	/// Null until RealName is first read, and never reset afterwards.
	/// </summary>
	private string m_realName;
	private GemColorNameData m_gemColor;

	/// <summary>
	/// Row 0 supplies the header. For every following row, one GemstoneData is built and added in
	/// table order.
	/// </summary>
	public static GemstoneData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		var vResult = new System.Collections.Generic.List<GemstoneData>();
		string[] vLineStrs = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] vFieldNames = vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		System.Reflection.FieldInfo[] vAllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(GemstoneData), vLineStrs[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		for (int i = 1; i < vLineStrs.Length; ++i)
		{
			GemstoneData vObj = new GemstoneData();
			SetField(ref vObj, vFieldNames, vAllFieldInfos, vLineStrs[i]);
			vResult.Add(vObj);
		}
		return vResult.ToArray();
	}
	private static void SetField(ref GemstoneData ref_obj, string[] iFieldNames, System.Reflection.FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// A row with fewer than 24 tokens leaves the trailing fields at their defaults without any
		// log entry.
		string[] vTokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for (int i = 0; i < vTokenStrs.Length; ++i)
		{
			switch (i)
			{
					
				case 0 :
					try
					{
						ref_obj.stoneID = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：stoneID , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 1 :
					try
					{
						ref_obj.name = vTokenStrs[i];
					   
						// In zhtw, name keeps the raw token. Other languages may convert it,
						// depending on the field info found at position 1.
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
									ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(vTokenStrs[i]);
								}
							}
						}
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：name , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 2 :
					try
					{
						// The token at position 2 is not read, so colorData starts null. GemColor
						// substitutes an empty GemColorNameData if it is read in this state.
						ref_obj.colorData = null;
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：colorData , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 3 :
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
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：icon , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 4 :
					try
					{
						ref_obj.group = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：group , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 5 :
					try
					{
						ref_obj.sellingPrice = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：sellingPrice , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 6 :
					try
					{
						// star is an sbyte, so a token outside -128 to 127, such as 200, throws
						// OverflowException and leaves star at 0 after logging.
						ref_obj.star = sbyte.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：star , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 7 :
					try
					{
						ref_obj.promoteStardustRequireLV = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：promoteStardustRequireLV , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 8 :
					try
					{
						// promoteStarTarget is set to null whatever the token holds, which is why
						// IsCanPromote is false after parsing.
						ref_obj.promoteStarTarget = null;
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：promoteStarTarget , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 9 :
					try
					{
						ref_obj.promoteStarCost = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：promoteStarCost , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 10 :
					try
					{
						ref_obj.nextLvExp = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：nextLvExp , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 11 :
					try
					{
						ref_obj.expOfProvide = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：expOfProvide , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 12 :
					try
					{
						ref_obj.costPerFeedGem = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：costPerFeedGem , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 13 :
					try
					{
						// With mainProperty null, MainPropertyName reads as empty while the
						// max-value formula still uses the parsed numbers.
						ref_obj.mainProperty = null;
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：mainProperty , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 14 :
					try
					{
						// For the main property, the per-level value (token 14) comes before the
						// base value (token 15). The second and third property groups put the base
						// value first, and any edit to the table must keep this order.
						ref_obj.mainExtraValuePerLv = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：mainExtraValuePerLv , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 15 :
					try
					{
						ref_obj.mainPropertyBaseValue = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：mainPropertyBaseValue , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 16 :
					try
					{
						// property2 is set to null here, so SecondPropertyID yields
						// RPS_Const.NullDataOnSetting while it stays null.
						ref_obj.property2 = null;
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：property2 , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 17 :
					try
					{
						ref_obj.propertyBaseValue2 = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：propertyBaseValue2 , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 18 :
					try
					{
						ref_obj.extraValue2PerLv = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：extraValue2PerLv , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 19 :
					try
					{
						// property3 gets the same treatment as property2.
						ref_obj.property3 = null;
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：property3 , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 20 :
					try
					{
						ref_obj.propertyBaseValue3 = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：propertyBaseValue3 , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 21 :
					try
					{
						ref_obj.extraValue3PerLv = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：extraValue3PerLv , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 22 :
					try
					{
						// Both unload prices are plain integers, and a failed parse leaves the
						// price at 0.
						ref_obj.unloadPriceCoin = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：unloadPriceCoin , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
				case 23 :
					try
					{
						ref_obj.unloadPriceDiamd = int.Parse(vTokenStrs[i]);
					   
						continue;
					}
					catch (System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：GemstoneData , field：unloadPriceDiamd , value = {0} , Error：{1}", vTokenStrs[i].ToString(), e.ToString());
					}
					break;
					
				default : 
					// A 25th or later token is logged here once each and otherwise ignored.
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");

					break;
			}
		}
	}
}
