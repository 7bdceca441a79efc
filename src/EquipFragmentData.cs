/*
 * Builds EquipFragmentData records from a delimited text table whose first line is a header.
 * InstantiateObjBySwitchCaseEnumAll checks the header through Utility, creates one instance for
 * each later line and lets SetField fill it by column position. Column 0 is itemID and column 1 is
 * materialAmount. Column 2 is visited but its text is not used, so outputTargetEquip stays null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


	/// <summary>
	/// 裝備製作材料資料。
	/// </summary>
	public class EquipFragmentData
	{
		/// <summary>
		/// 裝備的 item id。
		/// </summary>
		public int itemID;

		/// <summary>
		/// 製作裝備所需的素材數量。
		/// </summary>
		public int materialAmount;

		/// <summary>
		/// 可產出的裝備對象。
		/// </summary>
		public EquipData outputTargetEquip;

		/// <summary>
		/// 造成錯誤的 item id 。
		/// </summary>
		public int ErrorId = -1;


    /// <summary>
    /// ErrorId starts at -1 and the parser here never changes it; the other fields start at 0 or
    /// null.
    /// </summary>
    public EquipFragmentData() { }

		#region 以 DataTable(.csv) 資料實作靜態初始化程序
	
		/// <summary>
		/// 將 EquipFragmentData.xlsx 資料實體化（靜態初始化程序：依程式開發端所定義的模具創建實體，並填入資料）
		/// </summary>
		public static EquipFragmentData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
		{
            //# step 0 : 建立回傳用的容器
            List<EquipFragmentData> rst_containerOfObjects = new List<EquipFragmentData>();


			//# step 1 : 切割出每個 ID 所對應的 data list（bind 每一行）。
			string[] eachRow = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();


			//# step 2 : 讀取 field names, 並轉換為 realNames。
			string[]  FieldNames = eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
			// The header is read before the loop, so this throws IndexOutOfRangeException if
			// ParseToLines returns no lines. A table with only a header gives an empty array.
			FieldInfo[] FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof(EquipFragmentData), eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );


            //# step 3 : 逐行轉換為實體化物件。
            for ( int i=1 ; i<eachRow.Length ; i++ )
			{
                //# step 4 : 創建實體，並填入資料。
                EquipFragmentData theObjectToBeCreate = new EquipFragmentData();
				// Rows with bad cells are still added, so each line after the header yields one
				// element, in order.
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
		private static void SetField( ref EquipFragmentData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
		{
			string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

			// A two-token row never reaches case 2, and each token past index 2 triggers the
			// mismatch log.
			for ( int j=0 ; j<tokens.Length ; ++j )
			{
				switch ( j )
                {
					case 0:
						try
						{
							// A non-numeric or empty cell throws inside int.Parse, is logged, and
							// leaves itemID at 0.
							ref_obj.itemID = int.Parse( tokens[j] );
						}
						catch ( Exception e )
						{
							Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
																 /*0*/"EquipFragmentData" ,
																 /*1*/"itemID" ,
																 /*2*/tokens[j].ToString() ,
																 /*3*/e.ToString() );
						}
						break;

					case 1:
						try
						{
							ref_obj.materialAmount = int.Parse( tokens[j] );
						}
						catch ( Exception e )
						{
							Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
																 /*0*/"EquipFragmentData" ,
																 /*1*/"materialAmount" ,
																 /*2*/tokens[j].ToString() ,
																 /*3*/e.ToString() );
						}
						break;

					case 2:
						// The cell text is ignored and the reference is set to null, so this
						// parser makes no link to an EquipData.
						try
                        {
                            // ref obj has not any data to link to excel object.
							ref_obj.outputTargetEquip = null;
						}
						catch ( Exception e )
						{
							Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
																 /*0*/"EquipFragmentData" ,
																 /*1*/"outputTargetEquip" ,
																 /*2*/tokens[j].ToString() ,
																 /*3*/e.ToString() );
						}
						break;

					default:
						// Logs once for each surplus token; for example, a five-token row logs
						// twice.
						Debug.LogError( "資料數量與欄位數量不符" );
						break;
			    }
            }
		}


        #endregion
	}
