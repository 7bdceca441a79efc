/*
 * Turns a settings text table into WuDouRankRewardData records. InstantiateObjBySwitchCaseEnumAll
 * splits the text into lines, takes the first line as the header of field names, checks it against
 * the class's fields, and builds one object per remaining line. SetField fills each object by cell
 * position, not by header name, so the column order in the data must match case 0 to 4. A parse
 * failure is logged for that cell and does not stop the load, so a bad cell leaves its field at
 * the default.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class WuDouRankRewardData
{
	public int wudouRewardID;	//分段序號
	public int wudouRewardType;	//競技場結束後的獎勵種類
	public int startRanking;	//獎勵範圍起始名次
	public int endRanking;	//獎勵範圍結束名次
	public OtherRewardData attachReward;	//獎勵

	public WuDouRankRewardData()
	{
		
	}

	
	/// <summary>
	/// Needs at least one line, because index 0 is read as the header. Data rows start at index 1,
	/// so a text holding only a header returns an empty array.
	/// </summary>
	public static WuDouRankRewardData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<WuDouRankRewardData> tmpList = new List<WuDouRankRewardData>();
		
		string[] tmp_AllDataSplit = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] tmp_AllFieldNames = tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// 獲取 WuDouRankRewardData 所有的欄位型別，並且檢查是不是有在 WuDouRankRewardData 內找到同名的欄位，若沒有則噴錯，同名則會回傳對應的欄位型別
		FieldInfo[] tmp_AllFieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(WuDouRankRewardData), tmp_AllDataSplit[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		
		for(int inLineIndex=1; inLineIndex<tmp_AllDataSplit.Length; inLineIndex++)
		{
			WuDouRankRewardData tmp_Obj = new WuDouRankRewardData();
			SetField(ref tmp_Obj, tmp_AllFieldNames, tmp_AllFieldInfos, tmp_AllDataSplit[inLineIndex]);
			tmpList.Add(tmp_Obj);
		}

		// End Return Check
		return tmpList.ToArray();
	}

	/// <summary>
	/// Each cell index maps to one fixed field. A row with fewer cells leaves the later fields at 0
	/// or null. Every cell past index 4, including an empty one after a trailing splitter, falls to
	/// the default case and logs a count mismatch.
	/// </summary>
	private static void SetField(ref WuDouRankRewardData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] tmp_PerFieldsOfLine = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		for(int cellIndex=0; cellIndex<tmp_PerFieldsOfLine.Length; cellIndex++)
		{
			switch(cellIndex)
			{
				case 0:
					try
					{
						ref_obj.wudouRewardID = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouRankRewardData , field：wudouRewardID , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 1:
					try
					{
						ref_obj.wudouRewardType = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouRankRewardData , field：wudouRewardType , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 2:
					try
					{
						ref_obj.startRanking = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouRankRewardData , field：startRanking , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 3:
					try
					{
						ref_obj.endRanking = int.Parse(tmp_PerFieldsOfLine[cellIndex]);
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouRankRewardData , field：endRanking , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;

				case 4:
					try
					{
						ref_obj.attachReward = null;
					}
					catch(System.Exception e)
					{
						UnityEngine.Debug.LogErrorFormat("excel：WuDouRankRewardData , field：attachReward , value = {0} , Error：{1}", tmp_PerFieldsOfLine[cellIndex].ToString(), e.ToString());				
					}
					
				break;
			

				default:
					UnityEngine.Debug.LogError("資料數量與欄位數量不符");
				break;
			}

		}

	}
}
