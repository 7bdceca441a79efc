/*
 * Turns a delimited text table into EquipEnhanceData records, one for each line after the header.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines and passes the first line to
 * Utility as the header. It then hands each later line to SetField on a new instance and collects
 * the results. SetField maps columns by position, not by header name: column 0 is equipTier, 1
 * enhnLV, 2 playerLvRequire, 3 to 7 the five coin costs and 8 to 12 the five material costs, each
 * read with int.Parse. A bad cell is logged on its own and the row is still kept.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// 裝備強化。
/// </summary>
public class EquipEnhanceData
{
	/// <summary>
	/// 裝備階級。
	/// </summary>
	public int equipTier;

  /// <summary>
  /// 強化等級。
  /// </summary>
  public int enhnLV;

  /// <summary>
  /// 角色等級需求。
  /// </summary>
  public int playerLvRequire;

	/// <summary>
	/// 強化花費（白）。
	/// </summary>
	public int enhnCostCoinWhite;

	/// <summary>
	/// 強化花費（綠）。
	/// </summary>
	public int enhnCostCoinGreen;

	/// <summary>
	/// 強化花費（藍）。
	/// </summary>
	public int enhnCostCoinBlue;

	/// <summary>
	/// 強化花費（紫）。
	/// </summary>
	public int enhnCostCoinPurp;

	/// <summary>
	/// 強化花費（金）。
	/// </summary>
	public int enhnCostCoinGold;

	/// <summary>
	/// 強化素材花費（白）。
	/// </summary>
	public int enhnCostWhite;

	/// <summary>
	/// 強化素材花費（綠）。
	/// </summary>
	public int enhnCostGreen;

	/// <summary>
	/// 強化素材花費（藍）。
	/// </summary>
	public int enhnCostBlue;

	/// <summary>
	/// 強化素材花費（紫）。
	/// </summary>
	public int enhnCostPurp;

	/// <summary>
	/// 強化素材花費（金）。
	/// </summary>
	public int enhnCostGold;


  /// <summary>
  /// Leaves every field at 0, so a cell that fails to parse, or a column missing from a short row,
  /// reads as 0 after loading.
  /// </summary>
  public EquipEnhanceData() { }

	#region 以 DataTable(.csv) 資料實作靜態初始化程序

	/// <summary>
	/// 將 EquipEnhanceData.xlsx 資料實體化（靜態初始化程序：依程式開發端所定義的模具創建實體，並填入資料）
	/// </summary>
  public static EquipEnhanceData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		//# step 0 : 建立回傳用的容器
		List<EquipEnhanceData> rst_containerOfObjects = new List<EquipEnhanceData>();


    //# step 1 : 切割出每個 ID 所對應的 data list（bind 每一行）。
    string[] eachRow = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();


    //# step 2 : 讀取 field names, 並轉換為 realNames。
    string[] FieldNames = eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
    // The header line is split a second time for the Utility call and gives the same names, in the
    // same order, as FieldNames. If ParseToLines returns no lines, eachRow[0] throws
    // IndexOutOfRangeException before any row is read. A table with only a header returns an empty
    // array.
    FieldInfo[] FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof(EquipEnhanceData), eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );


		//# step 3 : 逐行轉換為實體化物件。
		for ( int i=1 ; i<eachRow.Length ; i++ )
    {
      //# step 4 : 創建實體，並填入資料。
      EquipEnhanceData theObjectToBeCreate = new EquipEnhanceData();
			// Each data line gets its own instance, and lines that logged parse errors are still
			// added. The result therefore has one element per line after the header, in file
			// order.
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
	private static void SetField( ref EquipEnhanceData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Uses the same field separator as the header, so each column yields one token. Two
		// separators in a row give an empty string token, which int.Parse later rejects.
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// Only the tokens present are visited. A row with fewer than 13 tokens leaves its trailing
		// fields at 0 without any log, and a row with more reaches the default branch once for
		// each extra token.
		for ( int j=0 ; j<tokens.Length ; ++j )
		{
			// The case number is the column position, so the sheet's column order must match this
			// switch exactly. Moving a column in the sheet writes its values into a different
			// field without any error.
			switch ( j )
			{
				case 0:
					try
                    {
						// int.Parse accepts surrounding whitespace and a sign. An empty cell
						// throws FormatException and a value beyond int range throws
						// OverflowException, and either way the field keeps 0. For example "3"
						// sets equipTier to 3, while "3.5" is logged and leaves 0.
						ref_obj.equipTier = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						// Logs the table name, field name, raw token and exception, then goes on
						// to the next column instead of dropping the row.
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"equipTier" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

        case 1:
          try
          {
            ref_obj.enhnLV = int.Parse( tokens[j] );
          }
          catch ( Exception e )
          {
            Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
                                                 /*0*/"EquipEnhanceData" ,
                                                 /*1*/"enhnLV" ,
                                                 /*2*/tokens[j].ToString() ,
                                                 /*3*/e.ToString() );
          }
          break;

        case 2:
          try
          {
            ref_obj.playerLvRequire = int.Parse( tokens[j] );
          }
          catch ( Exception e )
          {
            Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
                                                 /*0*/"EquipEnhanceData" ,
                                                 /*1*/"playerLvRequire" ,
                                                 /*2*/tokens[j].ToString() ,
                                                 /*3*/e.ToString() );
          }
          break;

        // Columns 3 to 7 fill the coin costs in the order white, green, blue, purple, gold. The
        // same colour order repeats for the material costs in columns 8 to 12.
        case 3:
					try
          {
						ref_obj.enhnCostCoinWhite = int.Parse( tokens[j] );
					}
					catch ( Exception e )
          {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostCoinWhite" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
          }
					break;

				case 4:
					try
        {
						ref_obj.enhnCostCoinGreen = int.Parse( tokens[j] );
					}
					catch ( Exception e )
        {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostCoinGreen" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
        }
					break;

				case 5:
					try
        {
						ref_obj.enhnCostCoinBlue = int.Parse( tokens[j] );
					}
					catch ( Exception e )
        {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostCoinBlue" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
        }
					break;

				case 6:
					try
					{
						ref_obj.enhnCostCoinPurp = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostCoinPurp" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 7:
					try
					{
						ref_obj.enhnCostCoinGold = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostCoinGold" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 8:
					try
        {
						// Column 8 starts the material costs, which follow the same rules as the
						// coin costs: a bad cell is logged and the field stays 0.
						ref_obj.enhnCostWhite = int.Parse( tokens[j] );
					}
					catch ( Exception e )
        {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostWhite" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
        }
					break;

				case 9:
					try
        {
						ref_obj.enhnCostGreen = int.Parse( tokens[j] );
					}
					catch ( Exception e )
        {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostGreen" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
        }
					break;

				case 10:
					try
        {
						ref_obj.enhnCostBlue = int.Parse( tokens[j] );
					}
					catch ( Exception e )
        {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostBlue" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
        }
					break;

				case 11:
					try
					{
						ref_obj.enhnCostPurp = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostPurp" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 12:
					try
					{
						ref_obj.enhnCostGold = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipEnhanceData" ,
															 /*1*/"enhnCostGold" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				// Reached for index 13 and above. A 15-token row logs the mismatch twice, for
				// tokens 13 and 14, and parsing of the row does not stop.
				default:
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}
		}
	}

	#endregion
}
