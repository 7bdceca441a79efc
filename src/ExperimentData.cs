/*
 * Converts a delimited text table into ExperimentData records, one for each line after the header.
 * InstantiateObjBySwitchCaseEnumAll fetches FieldInfos for the header through Utility and passes
 * them, with each data line, to SetField. SetField maps columns by index: three integers, then a
 * group column that is not read and stays null, then three text columns. In zhtw each text column
 * keeps its raw cell. In any other language, a cell whose field has LanguageCheckAttribute is
 * replaced by LanguageModule's conversion, unless it reads NULL or -1. startTime and endTime are
 * stored as strings, without date parsing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// 冒險者協會-每日研究表。
/// </summary>
public class ExperimentData
{
	/// <summary>
	/// 研究科目 ID。
	/// </summary>
	public int experimentID;

	/// <summary>
	/// 本次研究所需的材料數量。
	/// </summary>
	public int quantity;

	/// <summary>
	/// 本次研究所需的材料替換量。
	/// </summary>
	public int fallBackQuantity;

	/// <summary>
	/// 研究科目隸屬的群組。
	/// </summary>
	public ExperimentSectionData sectionGroup;

	/// <summary>
	/// 研究開始日期時間。
	/// </summary>
	public string startTime;

	/// <summary>
	/// 研究結束日期時間。
	/// </summary>
	public string endTime;

	/// <summary>
	/// 外部網頁資訊。
	/// </summary>
	public string url;


  /// <summary>
  /// Integers start at 0, and sectionGroup and the three strings start at null, so a short row
  /// leaves its trailing strings null.
  /// </summary>
  public ExperimentData() { }

  #region 以 DataTable(.csv) 資料實作靜態初始化程序

	/// <summary>
	/// 將 ExperimentData.xlsx 資料實體化（靜態初始化程序：依程式開發端所定義的模具創建實體，並填入資料）
	/// </summary>
	public static ExperimentData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		//# step 0 : 建立回傳用的容器
		List<ExperimentData> rst_containerOfObjects = new List<ExperimentData>();


        //# step 1 : 切割出每個 ID 所對應的 data list（bind 每一行）。
        string[] eachRow = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();


        //# step 2 : 讀取 field names, 並轉換為 realNames。
        string[] FieldNames = eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
        // SetField indexes these FieldInfos by column for the text columns, so index 4 must be
        // startTime, 5 endTime and 6 url. If ParseToLines returns no lines, eachRow[0] throws
        // IndexOutOfRangeException.
        FieldInfo[] FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof(ExperimentData), eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );


		//# step 3 : 逐行轉換為實體化物件。
		for ( int i=1 ; i<eachRow.Length ; i++ )
		{
            //# step 4 : 創建實體，並填入資料。
            ExperimentData theObjectToBeCreate = new ExperimentData();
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
	private static void SetField( ref ExperimentData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// A seven-token row fills every field, and each extra token logs the mismatch once.
		for ( int j=0 ; j<tokens.Length ; ++j )
		{
			switch ( j )
            {
				case 0:
					try
                    {
						ref_obj.experimentID = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentData" ,
															 /*1*/"experimentID" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 1:
					try
					{
						ref_obj.quantity = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentData" ,
															 /*1*/"quantity" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 2:
					try
					{
						// Parsed the same way as quantity; an empty cell is logged and leaves 0.
						ref_obj.fallBackQuantity = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentData" ,
															 /*1*/"fallBackQuantity" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 3:
					try
					{
						// The cell is not read, so sectionGroup stays null after loading.
						ref_obj.sectionGroup = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentData" ,
															 /*1*/"sectionGroup" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 4:
					try
                    {
						// The raw text is assigned first, so it is what remains in zhtw, for a
						// NULL or -1 cell, or when conversion throws.
						ref_obj.startTime = tokens[j];

            if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) { }
            else
            {
              foreach ( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos[j] ) )
              {
                // This check sits inside the attribute loop, so a NULL or -1 cell skips every
                // attribute. ToUpper makes null, Null and NULL all match.
                if ( tokens[j].ToUpper().Equals( "NULL" ) || tokens[j].ToUpper().Equals( "-1" ) )
                  continue;

                // This is an exact type comparison, so a subclass of LanguageCheckAttribute does
                // not trigger conversion.
                if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
                {
                  ref_obj.startTime = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[j] );
                }
              }
            }
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentData" ,
															 /*1*/"startTime" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 5:
					try
					{
						// Same flow as startTime: the raw text is kept first, then converted only
						// outside zhtw for a field marked with LanguageCheckAttribute.
						ref_obj.endTime = tokens[j];

            if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) { }
            else
            {
              foreach ( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos[j] ) )
              {
                if ( tokens[j].ToUpper().Equals( "NULL" ) || tokens[j].ToUpper().Equals( "-1" ) )
                  continue;

                if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
                {
                  ref_obj.endTime = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[j] );
                }
              }
            }
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentData" ,
															 /*1*/"endTime" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 6:
					try
					{
						// url follows the same rule, so in zhtw it is stored exactly as written in
						// the cell.
						ref_obj.url = tokens[j];

            if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) { }
            else
            {
              foreach ( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos[j] ) )
              {
                if ( tokens[j].ToUpper().Equals( "NULL" ) || tokens[j].ToUpper().Equals( "-1" ) )
                  continue;

                if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
                {
                  ref_obj.url = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[j] );
                }
              }
            }
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentData" ,
															 /*1*/"url" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				default:
					// Logs once for each token after index 6.
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}
		}
	}

	#endregion
}
