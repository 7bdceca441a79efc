/*
 * Builds DailyMissionData rows from delimited settings text. InstantiateObjBySwitchCaseEnumAll
 * splits the text into lines and treats the first line as a header, from which it resolves
 * FieldInfo entries. It then passes each later line to SetField, which fills one new object by
 * column position. Every cell is parsed inside its own try/catch, so a bad value is logged, its
 * field keeps its default, and the rest of the row still loads. When the current language is not
 * zhtw, text columns can be replaced through LanguageModule conversion. UnifyMission wraps a
 * finished row and is created only when first read.
 */
using System.Reflection;
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the daily mission table. SetField ties column i to case i by position, not to a
/// header name, so the table's column order and the switch cases must be changed together.
/// </summary>
public class DailyMissionData
{
	public int dmID;
	/// <summary>
	/// SetField looks for this attribute on the column's FieldInfo before it converts misTitle for
	/// a language other than zhtw.
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string misTitle;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string misDescription;
	public sbyte misSubSorting;
	/// <summary>
	/// Not filled from the table: SetField assigns null whatever the cell holds.
	/// </summary>
	public DailyMissionData nextMisSub;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string icon;
	public string actionID;
	public string actionTarget;
	public int count;
	public sbyte addPoint;
	/// <summary>
	/// Also left null by SetField regardless of the cell's content.
	/// </summary>
	public List<OtherRewardData> reward;
	public int rewardTipItem;
	public int itemAmount;
	public int missionVIPRequie;
	public sbyte activeMissionType;

	public DailyMissionData() { }

	public static DailyMissionData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<DailyMissionData> all_obj=new List<DailyMissionData>();

		string[] line_str_arr=SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		string[] field_names=line_str_arr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// SetField reads iFieldInfos[i] for column i's attributes, so this array is expected to
		// line up with the header columns one to one.
		FieldInfo[] field_infos=Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(DailyMissionData),line_str_arr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for(int i=1;i<line_str_arr.Length;i++)
		{
			// Each data line gets a fresh object, and every row is added to the result even if
			// some of its cells failed to parse.
			DailyMissionData temp=new DailyMissionData();
			SetField(ref temp,field_names,field_infos,line_str_arr[i]);
			all_obj.Add(temp);
		}

		return all_obj.ToArray();
	}

	/// <summary>
	/// Cases 0 to 14 map columns to fields. A row with fewer than 15 tokens leaves its trailing
	/// fields at their defaults, and each surplus token hits the default branch.
	/// </summary>
	static void SetField(ref DailyMissionData ref_obj,string[] iFieldNames,FieldInfo[] iFieldInfos,string iTokenStrOneLine)
	{
		string[] token_str_arr=iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for(int i=0;i<token_str_arr.Length;i++)
		{
			switch(i)
			{
				case 0:
					// A cell that is empty, non-numeric or beyond the int range throws inside
					// Int32.Parse; the error is logged and dmID stays 0.
					try { ref_obj.dmID=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：dmID , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 1:
					try { 
						// The raw text is assigned first, so it remains in place when the language
						// pass is skipped or when the conversion throws.
						ref_obj.misTitle=token_str_arr[i];

						#region Language Process
						// For zhtw the raw cell text is kept unchanged; any other language goes
						// through the attribute check below.
						if(LanguageModule.CurrentLanguageCodeEnum==eLanguageCode.zhtw)
						{}
						else
						{
							foreach(System.Attribute attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
							{
								// The check is case-insensitive, so "null", "Null" or "-1" skip
								// conversion and leave that raw token as the field value.
								if(token_str_arr[i].ToUpper().Equals("NULL") ||
								   token_str_arr[i].ToUpper().Equals("-1"))
									continue;
								
								if(attribute.GetType()==typeof(LanguageCheckAttribute))
								{
									// For each LanguageCheckAttribute found on the column's
									// FieldInfo, the converted text replaces the raw value
									// assigned before the region.
									ref_obj.misTitle=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：misTitle , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 2:
					try { 
						ref_obj.misDescription=token_str_arr[i];

						#region Language Process
						if(LanguageModule.CurrentLanguageCodeEnum==eLanguageCode.zhtw)
						{}
						else
						{
							foreach(System.Attribute attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
							{
								if(token_str_arr[i].ToUpper().Equals("NULL") ||
								   token_str_arr[i].ToUpper().Equals("-1"))
									continue;
								
								if(attribute.GetType()==typeof(LanguageCheckAttribute))
								{
									ref_obj.misDescription=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：misDescription , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 3:
					// sbyte holds -128 to 127. A cell such as 200 throws OverflowException, which
					// is logged, and misSubSorting stays 0.
					try { ref_obj.misSubSorting=SByte.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：misSubSorting , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 4:
					// The cell is not read; nextMisSub ends up null for every row.
					try { ref_obj.nextMisSub=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：nextMisSub , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 5:
					try { 
						// icon carries AssetIDCheck rather than LanguageCheck. When iFieldInfos[5]
						// is this field, the loop finds no LanguageCheckAttribute and keeps the
						// raw token.
						ref_obj.icon=token_str_arr[i];

						#region Language Process
						if(LanguageModule.CurrentLanguageCodeEnum==eLanguageCode.zhtw)
						{}
						else
						{
							foreach(System.Attribute attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
							{
								if(token_str_arr[i].ToUpper().Equals("NULL") ||
								   token_str_arr[i].ToUpper().Equals("-1"))
									continue;
								
								if(attribute.GetType()==typeof(LanguageCheckAttribute))
								{
									ref_obj.icon=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：icon , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 6:
					try { 
						// actionID and actionTarget declare no attributes. When the FieldInfo at
						// this column is theirs, the loop finds nothing to convert and the raw
						// strings stay.
						ref_obj.actionID=token_str_arr[i];

						#region Language Process
						if(LanguageModule.CurrentLanguageCodeEnum==eLanguageCode.zhtw)
						{}
						else
						{
							foreach(System.Attribute attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
							{
								if(token_str_arr[i].ToUpper().Equals("NULL") ||
								   token_str_arr[i].ToUpper().Equals("-1"))
									continue;
								
								if(attribute.GetType()==typeof(LanguageCheckAttribute))
								{
									ref_obj.actionID=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：actionID , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 7:
					try { 
						ref_obj.actionTarget=token_str_arr[i];

						#region Language Process
						if(LanguageModule.CurrentLanguageCodeEnum==eLanguageCode.zhtw)
						{}
						else
						{
							foreach(System.Attribute attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
							{
								if(token_str_arr[i].ToUpper().Equals("NULL") ||
								   token_str_arr[i].ToUpper().Equals("-1"))
									continue;
								
								if(attribute.GetType()==typeof(LanguageCheckAttribute))
								{
									ref_obj.actionTarget=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：actionTarget , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 8:
					// A parse failure here leaves count at 0, which is indistinguishable from a
					// cell that really held 0.
					try { ref_obj.count=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：count , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 9:
					// Same sbyte range applies as for misSubSorting, so a value above 127 or below
					// -128 leaves addPoint at 0.
					try { ref_obj.addPoint=SByte.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：addPoint , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 10:
					try { ref_obj.reward=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：reward , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 11:
					try { ref_obj.rewardTipItem=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：rewardTipItem , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 12:
					try { ref_obj.itemAmount=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：itemAmount , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 13:
					try { ref_obj.missionVIPRequie=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：missionVIPRequie , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 14:
					try { ref_obj.activeMissionType=SByte.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DailyMissionData , field：activeMissionType , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				default:
					// Logged once for every token past index 14; for example, a 17-token row logs
					// this twice.
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}

	#region Custom Method
	/// <summary>
	/// Backing cache for the UnifyMission property; it is null until the property is first read.
	/// </summary>
	UnifyMission m_unifyMission;
	public UnifyMission UnifyMission
	{
		get {
			// The object is created from this row on first access and then reused, so later reads
			// return the same instance.
			if (m_unifyMission==null)
			{
				m_unifyMission=new UnifyMission(this);	
			}
			return m_unifyMission;
		}
	}
	#endregion
}
