/*
 * Builds EquipBreakOreData rows from a delimited settings table. InstantiateObjBySwitchCaseEnumAll
 * splits the text into lines, takes the first line as the header, and hands every later line to
 * SetField, which assigns cells to the public fields by column position. Each cell is parsed
 * inside its own try block, so a bad cell is logged and leaves that field at its default while the
 * rest of the row still loads.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Reflection;

public class EquipBreakOreData
{
	 /// <summary> 裝備品階 </summary>
	 public int equipTier;
	 /// <summary> 裝備品質色 </summary>
	 public int equipQuality;
	 /// <summary> 當前星等 </summary>
	 public int starNow;
	 /// <summary> 裝備鎧甲位置(五格) </summary>
	 public int[] armorPart;
	 /// <summary> 攻擊屬性 </summary>
	 public EquipAttributeTypeData attributeType;
	 /// <summary> 1號所需材料ID </summary>
	 public ItemData materialItemID1;
	 /// <summary> 1號所需材料數量 </summary>
	 public int materialItemAmount1;
	 /// <summary> 2號所需材料ID </summary>
	 public ItemData materialItemID2;
	 /// <summary> 2號所需材料數量 </summary>
	 public int materialItemAmount2;

	/// <summary>
	/// Returns one instance per line after the header, in table order. A text holding only a header
	/// gives an empty array, and a text with no lines at all throws on the header index.
	/// </summary>
	public static EquipBreakOreData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<EquipBreakOreData> instanceList = new List<EquipBreakOreData>();
		string[] allDataRows = SettingsTextParser.ParseToLines(iAllDataText).ToArray ();

		// Header cells are split with the same field separator as the data rows, so header and
		// data columns line up.
		string[] fieldNames = allDataRows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());  
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(EquipBreakOreData), allDataRows[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		for(int i = 1; i < allDataRows.Length; i++)
		{
			EquipBreakOreData instance = new EquipBreakOreData ();
			SetField (ref instance, fieldNames, fieldInfos, allDataRows [i]);
			instanceList.Add (instance);
		}
		return instanceList.ToArray();
	}

	/// <summary>
	/// Maps the j-th cell of one data line to the j-th case, so the sheet's column order must match
	/// the switch. A line shorter than nine cells leaves the trailing fields at 0 or null.
	/// </summary>
	private static void SetField(ref EquipBreakOreData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] values = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		for(int j = 0; j < values.Length; j++)
		{
			switch(j)
			{
			case 0:
				try
				{
					ref_obj.equipTier = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：equipTier , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 1:
				try
				{
					ref_obj.equipQuality = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：equipQuality , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 2:
				try
				{
					ref_obj.starNow = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：starNow , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 3:
				try
				{
					// Splits the cell again with the array separator; a cell holding three tokens
					// yields a three-element array. An empty cell gives one empty token, int.Parse
					// throws, and armorPart stays null.
					string[] arrString = values[j].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
					int[] arrValue = new int[arrString.Length];
					for(int z = 0; z < arrString.Length; z++)
					{
						arrValue[z] = int.Parse(arrString[z]);
					}
					ref_obj.armorPart = arrValue;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：armorPart , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 4:
				try
				{
					// The reference-typed columns in cases 4, 5 and 7 are not resolved from their
					// cells; each case assigns null whatever the text is.
					ref_obj.attributeType = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：attributeType , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 5:
				try
				{
					ref_obj.materialItemID1 = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：materialItemID1 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 6:
				try
				{
					ref_obj.materialItemAmount1 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：materialItemAmount1 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 7:
				try
				{
					ref_obj.materialItemID2 = null;
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：materialItemID2 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			case 8:
				try
				{
					ref_obj.materialItemAmount2 = int.Parse(values[j]);
				}
				catch(Exception e)
				{
					UnityEngine.Debug.LogErrorFormat("excel：EquipBreakOreData , field：materialItemAmount2 , value = {0} , Error：{1}", values[j].ToString(), e.ToString());
				}
				break;
			// Runs once for each cell past the ninth, so a row with eleven cells logs this
			// mismatch twice.
			default:
				UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}
}
