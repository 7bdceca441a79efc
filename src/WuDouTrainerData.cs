/*
 * Loads WuDouTrainerData records from a settings text table. The first line is the header and is
 * checked against the class's fields by the Utility helper; every later line becomes one object
 * filled by SetField. Cells are read by position, so columns 0 to 3 must be trainerID, rank,
 * energyCost and sectionReward in that order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class WuDouTrainerData
{
	public int trainerID;	//對位ID
	public int rank;	//對手評級
	public int energyCost;	//消耗活力
	public SpecialSectionData sectionReward;	//分段獎勵

	public WuDouTrainerData()
	{
		
	}

	
	/// <summary>
	/// Lines are kept in file order, so an index in the returned array is the data row number minus
	/// one. No lookup by ID or removal of duplicates is done, so two rows with the same trainerID
	/// both appear.
	/// </summary>
	public static WuDouTrainerData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<WuDouTrainerData> tmpList = new List<WuDouTrainerData>();
		
		string[] tmp_AllDataSplit = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] tmp_AllFieldNames = tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// 獲取 WuDouTrainerData 所有的欄位型別，並且檢查是不是有在 WuDouTrainerData 內找到同名的欄位，若沒有則噴錯，同名則會回傳對應的欄位型別
		FieldInfo[] tmp_AllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(WuDouTrainerData), tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for(int inLineIndex=1; inLineIndex<tmp_AllDataSplit.Length; inLineIndex++)
		{
			WuDouTrainerData tmp_Obj = new WuDouTrainerData();
			SetField(ref tmp_Obj, tmp_AllFieldNames, tmp_AllFieldInfos, tmp_AllDataSplit[inLineIndex]);
			tmpList.Add(tmp_Obj);
		}

		// End Return Check
		return tmpList.ToArray();
	}

	/// <summary>
	/// Splits one row with the field splitter, and every character of the splitter string separates
	/// cells. An integer cell that int.Parse rejects, such as an empty cell or 12a, is logged with
	/// its text and the field stays 0. The loop then goes on to the next cell.
	/// </summary>
	private static void SetField(ref WuDouTrainerData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tmp_PerFieldsOfLine = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		for(int cellIndex=0; cellIndex<tmp_PerFieldsOfLine.Length; cellIndex++)
		{
			switch(cellIndex)
			{
				case 0:
					try
					{
						ref_obj.trainerID = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouTrainerData , field：trainerID , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 1:
					try
					{
						ref_obj.rank = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouTrainerData , field：rank , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 2:
					try
					{
						ref_obj.energyCost = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouTrainerData , field：energyCost , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 3:
					try
					{
						ref_obj.sectionReward = null;
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouTrainerData , field：sectionReward , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;
			

				default:
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}

		}

	}
}
