/*
 * Loads ExperimentBuffData records from a delimited text table, one for each line after the
 * header. InstantiateObjBySwitchCaseEnumAll gets the FieldInfo array for the header from Utility
 * and passes it, with each line, to SetField, which fills fields by column index. The ID and
 * buffGroup are parsed as integers, and the buff and effect columns are not read and stay null.
 * sceneAnimaState keeps its raw text unless the current language is not zhtw and its field carries
 * LanguageCheckAttribute; in that case LanguageModule converts it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// 冒險者協會-每日研究表，BUFF資料表。
/// </summary>
public class ExperimentBuffData
{
	/// <summary>
	/// 研究科目 ID，每條印記專用。
	/// </summary>
	public int experimentBuffID;

	/// <summary>
	/// BUFF，映射 SkillData 的資料。
	/// </summary>
	public SkillData buff;

	/// <summary>
	/// 特效，映射 SkillVFXData 的資料。
	/// </summary>
	public SkillVFXData buffVfx;

	/// <summary>
	/// 場景動畫編號。
	/// </summary>
	[AssetIDCheck( AssetIDCheckAttribute.AssetIDType._assetID )]
	public string sceneAnimaState;

	/// <summary>
	/// BUFF 類型的衝突群組。
	/// </summary>
	public int buffGroup;


  /// <summary>
  /// Integers start at 0, and the references and sceneAnimaState start at null; a row keeps these
  /// values for failed or absent cells.
  /// </summary>
  public ExperimentBuffData() { }

  #region 以 DataTable(.csv) 資料實作靜態初始化程序

	/// <summary>
	/// 將 ExperimentBuffData.xlsx 資料實體化（靜態初始化程序：依程式開發端所定義的模具創建實體，並填入資料）
	/// </summary>
	public static ExperimentBuffData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		//# step 0 : 建立回傳用的容器
		List<ExperimentBuffData> rst_containerOfObjects = new List<ExperimentBuffData>();


        //# step 1 : 切割出每個 ID 所對應的 data list（bind 每一行）。
        string[] eachRow = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();


        //# step 2 : 讀取 field names, 並轉換為 realNames。
        string[] FieldNames = eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
        // SetField indexes these FieldInfos by column number for the text column, so their order
        // must match the column order. At least one line is needed, or eachRow[0] throws
        // IndexOutOfRangeException.
        FieldInfo[] FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof(ExperimentBuffData), eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );


		//# step 3 : 逐行轉換為實體化物件。
		for ( int i=1 ; i<eachRow.Length ; i++ )
		{
            //# step 4 : 創建實體，並填入資料。
            ExperimentBuffData theObjectToBeCreate = new ExperimentBuffData();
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
	private static void SetField( ref ExperimentBuffData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		for ( int j=0 ; j<tokens.Length ; ++j )
		{
			switch ( j )
            {
				case 0:
					try
                    {
						ref_obj.experimentBuffID = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentBuffData" ,
															 /*1*/"experimentBuffID" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 1:
					try
					{
						// The token text is ignored. buff here, and buffVfx in the next case, are
						// left null by this parser.
						ref_obj.buff = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentBuffData" ,
															 /*1*/"buff" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 2:
					try
					{
						ref_obj.buffVfx = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentBuffData" ,
															 /*1*/"buffVfx" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 3:
					try
					{
						ref_obj.sceneAnimaState = tokens[j];

            // In zhtw the raw cell is kept; any other language goes on to the attribute check
            // below.
            if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw ) { }
            else
            {
              // iFieldInfos[3] must describe sceneAnimaState, because the attribute lookup uses
              // the column index rather than the field name.
              foreach ( Attribute attr in Attribute.GetCustomAttributes( iFieldInfos[j] ) )
              {
                // A cell reading NULL in any letter case, or -1, is never converted and keeps the
                // raw text already assigned.
                if ( tokens[j].ToUpper().Equals( "NULL" ) || tokens[j].ToUpper().Equals( "-1" ) )
                  continue;

                if ( attr.GetType() == typeof( LanguageCheckAttribute ) )
                {
                  // If conversion throws, the catch below logs it, and sceneAnimaState keeps the
                  // raw token set above.
                  ref_obj.sceneAnimaState = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage( tokens[j] );
                }
              }
            }
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentBuffData" ,
															 /*1*/"sceneAnimaState" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 4:
					try
                    {
						ref_obj.buffGroup = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"ExperimentBuffData" ,
															 /*1*/"buffGroup" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				default:
					// Logs once for each token past index 4.
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}
		}
	}

	#endregion
}
