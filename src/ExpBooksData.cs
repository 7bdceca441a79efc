/*
 * Reads a delimited text table into ExpBooksData records, one for each line after the header.
 * InstantiateObjBySwitchCaseEnumAll checks the header through Utility and hands each line to
 * SetField. SetField fills four integer fields by column position: itemID, bookJobType, baseValue
 * and jobMatchEffectPercent. A bad cell is logged and its field is left at 0.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// 經驗書資料。
/// </summary>
public class ExpBooksData
{
  /// <summary>
  /// item id。
  /// </summary>
  public int itemID;

  /// <summary>
  /// 經驗書類型：1, 羅賓漢; 2, 弩砲; 3, 樵夫; 4, 藥師; 5, 蒙面人; 6, 鐵匠。
  /// </summary>
  public int bookJobType;

  /// <summary>
  /// 基礎經驗值。
  /// </summary>
  public int baseValue;

	/// <summary>
	/// 職業相符 + 增益。
	/// </summary>
	public int jobMatchEffectPercent;


  /// <summary>
  /// Fields start at 0, which is what a missing or unparsable column leaves behind.
  /// </summary>
  public ExpBooksData() { }

	#region 以 DataTable(.csv) 資料實作靜態初始化程序

	/// <summary>
	/// 將 ExpBooksData.xlsx 資料實體化（靜態初始化程序：依程式開發端所定義的模具創建實體，並填入資料）
	/// </summary>
	public static ExpBooksData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		//# step 0 : 建立回傳用的容器
		List<ExpBooksData> rst_containerOfObjects = new List<ExpBooksData>();


        //# step 1 : 切割出每個 ID 所對應的 data list（bind 每一行）。
        string[] eachRow = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();


        //# step 2 : 讀取 field names, 並轉換為 realNames。
        string[] FieldNames = eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
        // If ParseToLines yields no lines, reading eachRow[0] throws IndexOutOfRangeException. A
        // table with only a header returns an empty array.
        FieldInfo[] FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof(ExpBooksData), eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );


		//# step 3 : 逐行轉換為實體化物件。
		for ( int i=1 ; i<eachRow.Length ; i++ )
		{
            //# step 4 : 創建實體，並填入資料。
            ExpBooksData theObjectToBeCreate = new ExpBooksData();
			SetField( ref theObjectToBeCreate, FieldNames, FieldInfos, eachRow[i] );


            //# step 5 : 將創建好的實體，加入容器。
			rst_containerOfObjects.Add( theObjectToBeCreate );
		}


        //# step 6 : 回傳實體陣列。
        return rst_containerOfObjects.ToArray();
	}


	/// <summary>
	/// 設置目標物件的屬性值。
	/// </summary>
	private static void SetField( ref ExpBooksData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// Visits only the tokens present. A three-token row leaves jobMatchEffectPercent at 0
		// without a log, and a six-token row logs the mismatch twice.
		for ( int j=0 ; j<tokens.Length ; ++j )
		{
			switch ( j )
            {
				case 0:
					try
                    {
						ref_obj.itemID = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExpBooksData" ,
															 /*1*/"itemID" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 1:
					try
					{
						// The job type is stored as parsed, with no range check, so a value
						// outside the listed job codes, such as 9, is kept as it is.
						ref_obj.bookJobType = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExpBooksData" ,
															 /*1*/"bookJobType" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 2:
					try
                    {
						ref_obj.baseValue = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExpBooksData" ,
															 /*1*/"baseValue" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 3:
					try
                    {
						// Stored as a whole number; a cell like "12.5" fails int.Parse, is logged,
						// and leaves 0.
						ref_obj.jobMatchEffectPercent = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExpBooksData" ,
															 /*1*/"jobMatchEffectPercent" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				default:
					// Logs once for each token past index 3, without stopping the loop.
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}
		}
	}

	#endregion
}
