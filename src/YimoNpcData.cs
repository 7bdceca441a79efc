/*
 * Loads YimoNpcData records from a settings text table. The first line lists field names and is
 * checked against the class, and each later line becomes one record filled cell by cell in a fixed
 * order. Three columns are plain integers. The last two hold lists, which are split a second time
 * with the array splitter into a string array and an int array. A cell that fails to parse logs an
 * error and leaves its field at 0 or null, and the rest of the row is still read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class YimoNpcData
{
	public int displayNpcNum;	//每批NPC數量
	public int needNpcCount;	//還需達成的NPC目標量
	public int needNpcPos;	//距離NPC目標量門檻的距離
	public string[] needShowNpcID;	//NPC顯示ID
	public int[] needRealNpcID;	//NPCID

	public YimoNpcData()
	{
		
	}

	
	public static YimoNpcData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<YimoNpcData> tmpList = new List<YimoNpcData>();
		
		string[] tmp_AllDataSplit = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] tmp_AllFieldNames = tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// 獲取 YimoNpcData 所有的欄位型別，並且檢查是不是有在 YimoNpcData 內找到同名的欄位，若沒有則噴錯，同名則會回傳對應的欄位型別
		FieldInfo[] tmp_AllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(YimoNpcData), tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for(int inLineIndex=1; inLineIndex<tmp_AllDataSplit.Length; inLineIndex++)
		{
			YimoNpcData tmp_Obj = new YimoNpcData();
			SetField(ref tmp_Obj, tmp_AllFieldNames, tmp_AllFieldInfos, tmp_AllDataSplit[inLineIndex]);
			tmpList.Add(tmp_Obj);
		}

		// End Return Check
		return tmpList.ToArray();
	}

	private static void SetField(ref YimoNpcData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tmp_PerFieldsOfLine = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		for(int cellIndex=0; cellIndex<tmp_PerFieldsOfLine.Length; cellIndex++)
		{
			switch(cellIndex)
			{
				case 0:
					try
					{
						ref_obj.displayNpcNum = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoNpcData , field：displayNpcNum , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 1:
					try
					{
						ref_obj.needNpcCount = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoNpcData , field：needNpcCount , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 2:
					try
					{
						ref_obj.needNpcPos = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoNpcData , field：needNpcPos , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 3:
					try
					{
						// The cell is split with the array splitter, and each of its characters
						// separates items. For example, a cell of A, B and C joined by it gives a
						// three-item array. An empty cell gives an array with one empty string,
						// not an empty array.
						string[] tmp_aryStr = tmp_PerFieldsOfLine[cellIndex].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
						string[] tmp_aryObj = new string[tmp_aryStr.Length];
						for(int i=0; i< tmp_aryStr.Length; i++)
						{
							tmp_aryObj[i] = tmp_aryStr[i];
						}
						ref_obj.needShowNpcID = tmp_aryObj;	
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoNpcData , field：needShowNpcID , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 4:
					try
					{
						// Each item is parsed to int, and the array is assigned only after every
						// item parses. One bad item, or an empty cell, leaves needRealNpcID as it
						// was, which is null for a new object.
						string[] tmp_aryStr = tmp_PerFieldsOfLine[cellIndex].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
						int[] tmp_aryObj = new int[tmp_aryStr.Length];
						for(int i=0; i< tmp_aryStr.Length; i++)
						{
							tmp_aryObj[i] = int.Parse(tmp_aryStr[i]);
						}
						ref_obj.needRealNpcID = tmp_aryObj;	
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：YimoNpcData , field：needRealNpcID , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;
			

				// A row with more than five cells logs one mismatch for each extra cell.
				default:
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}

		}

	}
}
