/*
 * Loads the draw machine table from delimited settings text into DrawMachineData objects. The
 * static loader reads the first line as a header, resolves FieldInfo entries for it, and passes
 * each remaining line to SetField. SetField assigns column i to a fixed field through a 32-case
 * switch. Integer cells go through Int32.Parse, featureList is split again into an int array, and
 * tip texts may be converted by LanguageModule outside zhtw. Every column typed as ItemData or
 * DrawMachineGroupData is set to null. Each cell has its own try/catch, so one bad value is logged
 * and the row keeps loading.
 */
using System.Reflection;
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parsing ties column i to case i in SetField, so the table's column order and the cases must
/// change together. There are 32 columns, numbered 0 to 31.
/// </summary>
public class DrawMachineData
{
	public int drawMachineID;
	/// <summary>
	/// Never resolved from the table; SetField sets it to null whatever the cell contains.
	/// </summary>
	public DrawMachineGroupData drawMachineGroupID;
	public int groupTopCap;
	public int drawPlanBSwitch;
	public int machineType;
	/// <summary>
	/// Carries LanguageCheck, but case 5 parses the cell as integers and never consults this
	/// attribute.
	/// </summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public int[] featureList;
	public int drawSinglePhase1;
	public int drawSinglePhase2;
	public int drawSinglePhase3;
	public int phase3UpperBound;
	public int drawTenReward;
	/// <summary>
	/// This field and the other ItemData fields below are left null by SetField. Only their paired
	/// int amounts and requirements are read from the table.
	/// </summary>
	public ItemData drawGainBonusA;
	public int drawBonusAmountA;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string drawBonusTipA;
	public ItemData drawGainBonusB;
	public int drawBonusAmountB;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string drawBonusTipB;
	public ItemData drawCoin0PlanA;
	public int drawRequire0PlanA;
	public ItemData drawCoinPlanA;
	public int drawRequirePlanA;
	public int drawTimesPlanA;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string drawGuaranteeTipPlanA;
	public int drawFreeTimes;
	public int drawFreeTimesCD;
	public ItemData drawCoin0PlanB;
	public int drawRequire0PlanB;
	public ItemData drawCoinPlanB;
	public int drawRequirePlanB;
	public int drawTimesPlanB;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string drawGuaranteeTipPlanB;
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string gCDrawTip;

	public DrawMachineData() { }

	/// <summary>
	/// Uses the same header-then-rows flow as the other settings loaders. The header line is
	/// required, and one object is produced for each following line, in line order.
	/// </summary>
	public static DrawMachineData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<DrawMachineData> all_obj=new List<DrawMachineData>();

		string[] line_str_arr=SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		string[] field_names=line_str_arr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// SetField indexes this array by column to find attributes, so entry i must describe
		// column i for the tip conversions to apply.
		FieldInfo[] field_infos=Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(DrawMachineData),line_str_arr[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for(int i=1;i<line_str_arr.Length;i++)
		{
			DrawMachineData temp=new DrawMachineData();
			SetField(ref temp,field_names,field_infos,line_str_arr[i]);
			all_obj.Add(temp);
		}

		return all_obj.ToArray();
	}

	/// <summary>
	/// Expects 32 tokens. A shorter row leaves its tail at defaults: a 20-token row fills indexes 0
	/// to 19, so drawRequirePlanA onward stays 0 or null.
	/// </summary>
	static void SetField(ref DrawMachineData ref_obj,string[] iFieldNames,FieldInfo[] iFieldInfos,string iTokenStrOneLine)
	{
		string[] token_str_arr=iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for(int i=0;i<token_str_arr.Length;i++)
		{
			switch(i)
			{
				case 0:
					// A failed parse leaves drawMachineID at 0 and is only logged, so a row with a
					// bad ID still enters the result array.
					try { ref_obj.drawMachineID=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawMachineID , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 1:
					try { ref_obj.drawMachineGroupID=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawMachineGroupID , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 2:
					try { ref_obj.groupTopCap=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：groupTopCap , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 3:
					try { ref_obj.drawPlanBSwitch=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawPlanBSwitch , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 4:
					try { ref_obj.machineType=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：machineType , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 5:
					try { 
					// The cell is split again with the array splitter rather than the field
					// splitter, which lets a list of values sit in one column.
					string[] array_str=token_str_arr[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
					// arr is assigned to featureList only after every element parses. A single bad
					// element leaves featureList null. An empty cell also leaves it null, because
					// Split returns one empty string, which Int32.Parse rejects. For example,
					// elements 3, 5 and 7 produce {3, 5, 7}.
					int[] arr=new int[array_str.Length];
					for(int j=0;j<array_str.Length;j++)
					{
						arr[j]=Int32.Parse(array_str[j]);
					}

					ref_obj.featureList=arr;
					} catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：featureList , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 6:
					// Each phase value and phase3UpperBound is parsed on its own; no relation
					// between them is checked here.
					try { ref_obj.drawSinglePhase1=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawSinglePhase1 , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 7:
					try { ref_obj.drawSinglePhase2=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawSinglePhase2 , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 8:
					try { ref_obj.drawSinglePhase3=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawSinglePhase3 , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 9:
					try { ref_obj.phase3UpperBound=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：phase3UpperBound , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 10:
					// As with every int column, a bad cell leaves drawTenReward at 0 after
					// logging.
					try { ref_obj.drawTenReward=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawTenReward , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 11:
					// Bonus A's item is left null; only its amount in the next column is parsed.
					try { ref_obj.drawGainBonusA=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawGainBonusA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 12:
					try { ref_obj.drawBonusAmountA=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawBonusAmountA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 13:
					try { 
						// The raw tip is stored first, so it survives when conversion is skipped
						// or when ConvertToTargetLanguage throws and the error is logged.
						ref_obj.drawBonusTipA=token_str_arr[i];

						#region Language Process
						// Under zhtw the tip stays exactly as written in the table.
						if(LanguageModule.CurrentLanguageCodeEnum==eLanguageCode.zhtw)
						{}
						else
						{
							foreach(System.Attribute attribute in System.Attribute.GetCustomAttributes(iFieldInfos[i]))
							{
								// "null" in any letter case or "-1" marks a placeholder, which is
								// kept verbatim instead of converted.
								if(token_str_arr[i].ToUpper().Equals("NULL") ||
								   token_str_arr[i].ToUpper().Equals("-1"))
									continue;
								
								if(attribute.GetType()==typeof(LanguageCheckAttribute))
								{
									// The converted text replaces the raw tip for every
									// LanguageCheckAttribute found on iFieldInfos[13].
									ref_obj.drawBonusTipA=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawBonusTipA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 14:
					// Bonus B mirrors bonus A: the item reference is null and the amount follows
					// in column 15.
					try { ref_obj.drawGainBonusB=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawGainBonusB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 15:
					try { ref_obj.drawBonusAmountB=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawBonusAmountB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 16:
					try { 
						// Handled the same way as drawBonusTipA, but conversion depends on the
						// FieldInfo at column 16.
						ref_obj.drawBonusTipB=token_str_arr[i];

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
									ref_obj.drawBonusTipB=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawBonusTipB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 17:
					// Plan A's first coin item is null; drawRequire0PlanA in the next column
					// carries its parsed amount.
					try { ref_obj.drawCoin0PlanA=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawCoin0PlanA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 18:
					try { ref_obj.drawRequire0PlanA=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawRequire0PlanA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 19:
					// Plan A's second coin item is also left null, paired with drawRequirePlanA.
					try { ref_obj.drawCoinPlanA=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawCoinPlanA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 20:
					try { ref_obj.drawRequirePlanA=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawRequirePlanA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 21:
					// drawTimesPlanA is a plain int; a non-numeric cell logs and leaves 0.
					try { ref_obj.drawTimesPlanA=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawTimesPlanA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 22:
					try { 
						// Plan A's guarantee tip follows the same raw-then-convert steps as the
						// bonus tips.
						ref_obj.drawGuaranteeTipPlanA=token_str_arr[i];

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
									ref_obj.drawGuaranteeTipPlanA=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawGuaranteeTipPlanA , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 23:
					// Both free-draw values are parsed as plain ints with no range check, so
					// negative numbers are accepted.
					try { ref_obj.drawFreeTimes=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawFreeTimes , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 24:
					try { ref_obj.drawFreeTimesCD=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawFreeTimesCD , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 25:
					// Plan B repeats Plan A's layout in columns 25 to 30, with its coin items left
					// null.
					try { ref_obj.drawCoin0PlanB=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawCoin0PlanB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 26:
					try { ref_obj.drawRequire0PlanB=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawRequire0PlanB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 27:
					try { ref_obj.drawCoinPlanB=null; } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawCoinPlanB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 28:
					try { ref_obj.drawRequirePlanB=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawRequirePlanB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 29:
					try { ref_obj.drawTimesPlanB=Int32.Parse(token_str_arr[i]); } catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawTimesPlanB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 30:
					try { 
						// Plan B's guarantee tip follows the same raw-then-convert steps, using
						// iFieldInfos[30].
						ref_obj.drawGuaranteeTipPlanB=token_str_arr[i];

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
									ref_obj.drawGuaranteeTipPlanB=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：drawGuaranteeTipPlanB , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				case 31:
					try { 
						// gCDrawTip is the last defined column. Conversion here relies on
						// iFieldInfos holding at least 32 entries, and an index error would be
						// caught and logged, keeping the raw text.
						ref_obj.gCDrawTip=token_str_arr[i];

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
									ref_obj.gCDrawTip=Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(token_str_arr[i]);
								}
							}
						}
						#endregion
					} catch(Exception err) { Debug.LogErrorFormat("excel：DrawMachineData , field：gCDrawTip , value = {0} , Error：{1}",token_str_arr[i].ToString(),err.ToString()); }
					break;
				default:
					// Logged once for every token past index 31; a 34-token row logs this twice.
					Debug.LogError("資料數量與欄位數量不符");
					break;
			}
		}
	}
}
