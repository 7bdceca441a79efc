/*
 * Parses a delimited text table into EquipStarUpData records, one for each line after the header.
 * InstantiateObjBySwitchCaseEnumAll reads the header through Utility and passes each data line to
 * SetField, which assigns fields strictly by column index from 0 to 15. Most columns hold a single
 * integer. Column 3 is itself a list, split by the array separator into armorPart. Columns 4, 11
 * and 13 are visited without reading their text, which leaves attributeType and both material item
 * references null. Parse failures are logged cell by cell and leave that field at its default.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// 裝備星級提升資料。
/// </summary>
public class EquipStarUpData
{
  /// <summary>
  /// 裝備階級。
  /// </summary>
  public int equipTier;

  /// <summary>
  /// 裝備品質。
  /// </summary>
  public int equipQuality;

	/// <summary>
	/// 星級。
	/// </summary>
	public int starNow;

	/// <summary>
	/// 裝備部位。
	/// </summary>
	public int[] armorPart;

	/// <summary>
	/// 屬性類型。
	/// </summary>
	public EquipAttributeTypeData attributeType;

	/// <summary>
	/// 星級提升花費(銅板)。
	/// </summary>
	public int starUpMoneyCost;

	/// <summary>
	/// 星級提升花費(物理)。
	/// </summary>
	public int starUpPhysicalCost;

	/// <summary>
	/// 星級提升花費(魔法)。
	/// </summary>
	public int starUpMagicalCost;

	/// <summary>
	/// 針對一般（白）裝備，可提供的屬性值強化。
	/// </summary>
	public int starUpCommonCost;

	/// <summary>
	/// 針對稀有（藍）裝備，可提供的屬性值強化。
	/// </summary>
	public int starUpRareCost;

	/// <summary>
	/// 針對超稀有（紫）裝備，可提供的屬性值強化。
	/// </summary>
	public int starUpUltraCost;

	/// <summary>
	/// 星級提升花費(material1)。
	/// </summary>
	public ItemData materialItemID1;

	/// <summary>
	/// 花費數量(material1)。
	/// </summary>
	public int materialItemAmount1;

	/// <summary>
	/// 星級提升花費(material2)。
	/// </summary>
	public ItemData materialItemID2;

	/// <summary>
	/// 花費數量(material2)。
	/// </summary>
	public int materialItemAmount2;


	/// <summary>
	/// 提昇上限。
	/// </summary>
	public int maxUPAmount;


  /// <summary>
  /// Integer fields start at 0, and armorPart, attributeType and both material references start at
  /// null. A row keeps these values for any cell that fails to parse or is absent.
  /// </summary>
  public EquipStarUpData() { }

	#region 以 DataTable(.csv) 資料實作靜態初始化程序

	/// <summary>
	/// 將 EquipStarUpData.xlsx 資料實體化（靜態初始化程序：依程式開發端所定義的模具創建實體，並填入資料）
	/// </summary>
	public static EquipStarUpData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		//# step 0 : 建立回傳用的容器
		List<EquipStarUpData> rst_containerOfObjects = new List<EquipStarUpData>();


        //# step 1 : 切割出每個 ID 所對應的 data list（bind 每一行）。
        string[] eachRow = SettingsTextParser.ParseToLines( iAllDataText ).ToArray();


        //# step 2 : 讀取 field names, 並轉換為 realNames。
        string[] FieldNames = eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );
        // Needs at least one line from ParseToLines, or eachRow[0] throws
        // IndexOutOfRangeException. A lone header returns an empty array.
        FieldInfo[] FieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings( typeof(EquipStarUpData), eachRow[0].Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() ) );


		//# step 3 : 逐行轉換為實體化物件。
		for ( int i=1 ; i<eachRow.Length ; i++ )
		{
            //# step 4 : 創建實體，並填入資料。
            EquipStarUpData theObjectToBeCreate = new EquipStarUpData();
			// The instance is added whether or not SetField logged errors, so the output keeps one
			// element per data line, in file order.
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
	private static void SetField( ref EquipStarUpData ref_obj , string[] iFieldNames , FieldInfo[] iFieldInfos , string iTokenStrOneLine )
	{
		// Splits on the field separator only. The array separator used for armorPart must be
		// different from it; otherwise one list cell would be cut across several tokens, and every
		// later field would shift.
		string[] tokens = iTokenStrOneLine.Split( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray() );

		// A row shorter than 16 tokens leaves its trailing fields at their defaults without
		// logging. Each token beyond index 15 logs the mismatch.
		for ( int j=0 ; j<tokens.Length ; ++j )
		{
			// Case numbers are column positions, so inserting a column in the sheet shifts every
			// later value into the wrong field.
			switch ( j )
            {
				case 0:
					try
                    {
						ref_obj.equipTier = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						// Logs the table, field, raw token and exception text; the loop then
						// continues with the next column.
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"equipTier" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 1:
					try
					{
						ref_obj.equipQuality = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"equipQuality" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 2:
					try
                    {
						ref_obj.starNow = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"starNow" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 3:
					try
					{
						// Splits the one cell into parts. For example, the values 1, 2 and 4
						// joined by the array symbol give the array {1, 2, 4}. An empty cell gives
						// a single empty part, which int.Parse rejects.
						string[] armorPartTemp = tokens[j].Split( RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray() );
						// The array is built in a local variable and stored only after every part
						// parses. One bad part therefore leaves armorPart null rather than partly
						// filled.
						int[] n = new int[armorPartTemp.Length];

						for ( int k=0 ; k<armorPartTemp.Length ; k++ )
						{
							n[k] = int.Parse( armorPartTemp[k] );
						}

						ref_obj.armorPart = n;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"armorPart" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 4:
					// The cell text is not read and attributeType is set to null. Columns 11 and
					// 13 do the same, so these three references are not filled from the table.
					try
					{
                        // ref obj has not any data to link to excel object.
						ref_obj.attributeType = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"attributeType" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 5:
					try
                    {
						// Columns 5 to 10 are plain integers, in the order money, physical,
						// magical, common, rare and ultra costs.
						ref_obj.starUpMoneyCost = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"starUpMoneyCost" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 6:
					try
					{
						ref_obj.starUpPhysicalCost = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"starUpPhysicalCost" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 7:
					try
					{
						ref_obj.starUpMagicalCost = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"starUpMagicalCost" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 8:
					try
					{
						ref_obj.starUpCommonCost = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"starUpCommonCost" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 9:
					try
					{
						ref_obj.starUpRareCost = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"starUpRareCost" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 10:
					try
					{
						ref_obj.starUpUltraCost = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"starUpUltraCost" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 11:
					try
					{
                        // ref obj has not any data to link to excel object.
						ref_obj.materialItemID1 = null;
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"materialItemID1" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 12:
					try
                    {
						// The amounts sit in columns 12 and 14, each right after its item column.
						// The sheet must keep each item column and its amount column paired in
						// this order.
						ref_obj.materialItemAmount1 = int.Parse( tokens[j] );
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"materialItemAmount1" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 13:
					try
                    {
                        // ref obj has not any data to link to excel object.
						ref_obj.materialItemID2 = null;
					}
					catch ( Exception e )
                    {
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"materialItemID2" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
                    }
					break;

				case 14:
					try
					{
						ref_obj.materialItemAmount2 = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"materialItemAmount2" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				case 15:
					try
					{
						// Index 15 is the highest column this switch fills.
						ref_obj.maxUPAmount = int.Parse( tokens[j] );
					}
					catch ( Exception e )
					{
						Debug.LogErrorFormat( "excel：{0} , field：{1} , value = {2} , Error：{3}" ,
															 /*0*/"EquipStarUpData" ,
															 /*1*/"maxUPAmount" ,
															 /*2*/tokens[j].ToString() ,
															 /*3*/e.ToString() );
					}
					break;

				default:
					// Reached for index 16 and above, once for each extra token, and the loop
					// keeps going.
					Debug.LogError( "資料數量與欄位數量不符" );
					break;
			}
		}
	}

	#endregion
}
