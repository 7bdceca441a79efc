/*
 * Loads EquipBreakPowderData rows from a delimited settings table. The first line is taken as the
 * header, and every later line becomes one instance whose seven integer columns are parsed in
 * order. Each row holds, for one equipment tier and enhancement level, the money gained from
 * dismantling at each of five quality colours.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;

public class EquipBreakPowderData
{
	 /// <summary> 裝備品階 </summary>
	 public int equipTier;
	 /// <summary> 強化等級 </summary>
	 public int enhnLV;
	 /// <summary> 白色分解得到金錢 </summary>
	 public int dismantleWhite;
	 /// <summary> 綠色分解得到金錢 </summary>
	 public int dismantleGreen;
	 /// <summary> 藍色分解得到金錢 </summary>
	 public int dismantleBlue;
	 /// <summary> 紫色分解得到金錢 </summary>
	 public int dismantlePurp;
	 /// <summary> 金色分解得到金錢 </summary>
	 public int dismantleGold;

	/// <summary>
	/// Same flow as the other table loaders: the header comes from line zero, there is one instance
	/// per following line, and the result keeps table order. Zero lines makes the header index
	/// throw.
	/// </summary>
	public static EquipBreakPowderData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<EquipBreakPowderData> instanceList = new List<EquipBreakPowderData>();
		string[] allDataRows = SettingsTextParser.ParseToLines(iAllDataText).ToArray ();

		string[] fieldNames = allDataRows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());  
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(EquipBreakPowderData), allDataRows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for(int i = 1; i < allDataRows.Length; i++)
		{
			EquipBreakPowderData instance = new EquipBreakPowderData ();
			SetField (ref instance, fieldNames, fieldInfos, allDataRows [i]);
			instanceList.Add (instance);
		}
		return instanceList.ToArray();
	}

	/// <summary>
	/// Cell j feeds case j, so the sheet's columns must run tier, level, then white through gold.
	/// Cells missing from a short line leave those fields at 0.
	/// </summary>
	private static void SetField(ref EquipBreakPowderData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] values = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for(int j = 0; j < values.Length; j++)
		{
			switch(j)
			{
			case 0:
				try
				{
					// A non-numeric or out-of-range cell makes int.Parse throw. The catch logs the
					// table, the field and the raw value, leaves the field at 0, and the loop goes
					// on to the next cell.
					ref_obj.equipTier = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakPowderData , field：equipTier , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 1:
				try
				{
					ref_obj.enhnLV = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakPowderData , field：enhnLV , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 2:
				try
				{
					ref_obj.dismantleWhite = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakPowderData , field：dismantleWhite , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 3:
				try
				{
					ref_obj.dismantleGreen = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakPowderData , field：dismantleGreen , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 4:
				try
				{
					ref_obj.dismantleBlue = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakPowderData , field：dismantleBlue , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 5:
				try
				{
					ref_obj.dismantlePurp = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakPowderData , field：dismantlePurp , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 6:
				try
				{
					ref_obj.dismantleGold = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakPowderData , field：dismantleGold , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			// Fires for every cell beyond the seventh, so each surplus cell produces its own error
			// log.
			default:
				UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
}
