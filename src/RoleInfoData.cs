/*
 * Turns a delimited text table of role and monster records into RoleInfoData objects and offers
 * lookups over a single record. InstantiateObjBySwitchCaseEnumAll splits the text into lines,
 * takes the first line as the header, and passes every later line to SetField, which assigns
 * values to fields by column position through a switch. Numeric columns go through int.Parse; text
 * columns are kept as written and, outside zhtw, may be replaced by LanguageModule's conversion;
 * every column typed as another data class is set to null. Each column has its own try/catch, so a
 * bad cell is logged and the rest of the row still loads. The helper members read the parsed
 * fields, and two of them cache arrays built on first use.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>角色/怪物資訊 檔案：RoleInfo.xlsx , 資料數：107</summary>
public class RoleInfoData
{
	/// <summary>角色/怪物編號 [ primary key ]</summary>
	public int			roleID;
	/// <summary>名稱</summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string		name;
	/// <summary>背景故事</summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string		story;
	/// <summary>職業 [ 參考來源 ： JobData ]</summary>
	public JobData		jobType;
	/// <summary>星數組 實際應用在於模組 UI 表現方式 [ 參考來源 ： RoleStarPlusData ]</summary>
	public RoleStarPlusData		starPlusGroup;
	/// <summary>種族</summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string		race;
	/// <summary>性別  0 無 / 1 男 / 2 女</summary>
	public int			sex;
	/// <summary>屬性類型編號</summary>
	public int			attributeType;
	/// <summary>攻擊屬性 [ 參考來源 ： RoleAttributeTypeData ]</summary>
	public RoleAttributeTypeData		roleAttributeType;
	/// <summary>角色品質狀態</summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string		qualityState;
	/// <summary>角色提示 (每2000字元換成下一行輸出)</summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string		roleTip;
	/// <summary>體型大小</summary>
	public int			bodySize;
	/// <summary>角色等級</summary>
	public int			roleShred;
	/// <summary>初始星數</summary>
	public int			initialStar;
	/// <summary>初始職業</summary>
	public int			initialRoleMainID;
	/// <summary>戰鬥位置 [ 參考來源 ：KeyConst ]</summary>
	public int			battlePosition;
	/// <summary>攻擊範圍/公尺 [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			atkRange;
	/// <summary>移動速度/公尺／秒 [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			moveSpeed;
	/// <summary>攻擊速度/秒 [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			atkSpeed;
	/// <summary>命中% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			hit_per;
	/// <summary>迴避% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			ddg_per;
	/// <summary>暴擊率% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			crit_per;
	/// <summary>暴擊傷害% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			critDmg_per;
	/// <summary>格擋率% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			blk_per;
	/// <summary>格檔減傷％ [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			blkRdc_per;
	/// <summary>生命回復% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			hpRcv_per;
	/// <summary>魔力回復% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			mpRcv_per;
	/// <summary>治療效果% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			healAmp_per;
	/// <summary>魔力汲取% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			manaAmp_per;
	/// <summary>韌性% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			ccRes_per;
	/// <summary>攻速加成％ [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			atkHaste_per;
	/// <summary>技能冷卻加成 ％ [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			cdHaste_per;
	/// <summary>韌性時間% [ 加上 1.0 參考來源 ： KeyConst ]</summary>
	public int			ccTimeRes_per;
	/// <summary>技能開放編號 [ 參考來源 ： SkillOpenStateData ]</summary>
	public SkillOpenStateData		skillOpenID;
	/// <summary>一般技能組編號 [ 參考來源 ： SkillGroupData ]</summary>
	public SkillGroupData		skillGroup;
	/// <summary>角色動作特效編號 [ 參考來源 ： SkillVfxGroupData ]</summary>
	public SkillVfxGroupData		skillVfxGroup;
	/// <summary>第2戰鬥型態觸發 1-3</summary>
	public int			phase2Trigger;
	/// <summary>第2戰鬥型態觸發數量</summary>
	public int			p2TriggerCount;
	/// <summary>第2戰鬥型態一般技能組編號 [ 參考來源 ： SkillGroupData ]</summary>
	public SkillGroupData		p2skillGroup;
	/// <summary>第2戰鬥型態角色動作特效編號 [ 參考來源 ： SkillVfxGroupData ]</summary>
	public SkillVfxGroupData		p2skillVfxGroup;
	/// <summary>角色星座</summary>
	public RoleZodiacData		roleZodiacID;
	/// <summary>星盤</summary>
	public AstrolabeData		astrMount;
	/// <summary>角色命運種類 1</summary>
	public RoleDestinyData		roleDestinyID1;
	/// <summary>角色命運種類 2</summary>
	public RoleDestinyData		roleDestinyID2;
	/// <summary>角色命運種類 3</summary>
	public RoleDestinyData		roleDestinyID3;
	/// <summary>角色命運種類 4</summary>
	public RoleDestinyData		roleDestinyID4;
	/// <summary>角色命運種類 5</summary>
	public RoleDestinyData		roleDestinyID5;
	/// <summary>角色命運種類 6</summary>
	public RoleDestinyData		roleDestinyID6;
	/// <summary>培育方向</summary>
	public string		trainingAction;
	/// <summary>確認 2個角色以上是否會站在同一位子 [ 數字大者優先站右邊]</summary>
	public int			roleSort;
	/// <summary>角色一開始面向 ( 0 → 1 向左 , 1 → 顯示 未設定確認 , 其他 → 向右 )</summary>
	public int			dir;
	/// <summary>頭貼1 需開放的品質</summary>
	public int			icon1_begineUsedQuality;
	/// <summary>頭貼1 Icon</summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string		icon1_AssetId;
	/// <summary>頭貼2 需開放的品質</summary>
	public int			icon2_begineUsedQuality;
	/// <summary>頭貼2 Icon</summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string		icon2_AssetId;
	/// <summary>頭貼3 需開放的品質</summary>
	public int			icon3_begineUsedQuality;
	/// <summary>頭貼3 Icon</summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string		icon3_AssetId;
	/// <summary>CV狀態</summary>
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
	public string		cvState;
	/// <summary>資源編號 (CG)</summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string		cg_assetId;
	/// <summary>資源編號 (角色內CG套)</summary>
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
	public string		cgRoot_AssetId;

	#region 其他副程式

	/// <summary>
	/// Lazily built caches: the first holds the non-null destiny fields and is filled by
	/// Ary_RoleDestiny, the second holds the equip-type subset and is filled by GetAry_FateEquip.
	/// Both stay null until first read and are never cleared afterwards.
	/// </summary>
	private RoleDestinyData[]	m_ary_Cache_RoleDestiny;
	//
	private RoleDestinyData[]	m_ary_Cache_FateEquip;

	/// <summary>
	/// A new instance starts with every int at 0 and every reference at null, which is what a
	/// column keeps when its cell is missing, fails to parse, or is never read.
	/// </summary>
	public RoleInfoData() : base() { }

	/// <summary>
	/// 將檔頭描述欄位資料 分行解析
	/// 解析文檔所需的相關動作 (使用Switch)
	/// </summary>
	/// <param name="iAllDataText">檔頭文字 , 每個資料內容文字</param>
	public static RoleInfoData[]	InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		// One object is added per data line, in file order; rows are not checked against each
		// other, so two rows with the same roleID both appear in the result.
		List<RoleInfoData> ary_AllData	= new List<RoleInfoData>();
		string[] ary_AllText = SettingsTextParser.ParseToLines(iAllDataText).ToArray();

		// String.Split with a char array treats each character of the separator setting as a
		// separator on its own, and data rows are split the same way in SetField so positions line
		// up.
		string[] fieldNames = ary_AllText[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// The returned FieldInfo array is indexed by column position inside SetField to look up
		// each field's attributes, so its order has to match the column order that the switch
		// cases assume.
		FieldInfo[] fiinfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(typeof(RoleInfoData), ary_AllText[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));
		// Starting at 1 skips the header; text with only a header line gives an empty array rather
		// than null.
		for (int i=1; i<ary_AllText.Length; ++i)
		{
			// A fresh instance per row keeps values from the previous row from leaking into
			// columns this row leaves empty or short.
			RoleInfoData tmp_RoleInfoData	= new RoleInfoData();
			// SetField only writes fields of ref_obj and never replaces the reference, so the
			// instance added next is the one created just above.
			SetField(ref tmp_RoleInfoData, fieldNames, fiinfos, ary_AllText[i]);
			ary_AllData.Add(tmp_RoleInfoData);
		}

		// Rows whose cells failed are still included, with the failing fields left at their
		// defaults.
		return ary_AllData.ToArray();
	}

	/// <summary>
	/// 解析每個欄位要處理的動作
	/// 每個欄位對應的資料處理方式皆不同.
	/// 解析文檔所需的相關動作 (使用Switch)
	/// </summary>
	/// <param name="iFieldNames">欄位名</param>
	/// <param name="iFieldInfos">欄位類型訊息</param>
	/// <param name="iTokenStrOneLine">檔案內容文字</param>
	private static void	SetField(ref RoleInfoData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		// Split keeps empty entries, so two adjacent separators yield an empty string at that
		// position; for a numeric column int.Parse rejects it, the error is logged, and the field
		// stays 0.
		string[] ary_FieldValue = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
		// The loop bound is the number of values in this row, not the number of declared fields: a
		// short row leaves its later fields at their defaults, and a long row reaches the default
		// case.
		for (int whereOfField=0; whereOfField<ary_FieldValue.Length; ++whereOfField)
		{
			// Columns are matched purely by position: value 0 goes to roleID, value 1 to name, and
			// so on up to value 59, whatever the header text says; moving a column in the sheet
			// means moving its case here.
			switch (whereOfField)
			{
				// Each case wraps its own try/catch so that one malformed cell is logged and
				// parsing carries on with the next column of the same row.
				case 0: // 角色/怪物編號 [ primary key ]
				try
				{
					// int.Parse throws FormatException for empty or non-numeric text and
					// OverflowException for values outside the int range; both land in the catch
					// and roleID stays 0.
					ref_obj.roleID = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					// The log records sheet, field and raw cell text; nothing is rethrown, so the
					// caller receives the object anyway.
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleID , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// This and every other text case share one pattern: store the raw cell, then, only
				// when the current language is not zhtw, possibly replace it with the converted
				// text.
				case 1: // 名稱
				try
				{
					// Assigning the raw text first means it remains the value when the language is
					// zhtw, when the cell is a placeholder, or when the conversion throws and the
					// catch below runs.
					ref_obj.name = ary_FieldValue[whereOfField];
					// Under zhtw the cell text is used as is and no attribute lookup or conversion
					// happens.
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					// The attributes come from the FieldInfo at this column's position, so this
					// relies on the array built by the caller having the name field at index 1.
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						// ToUpper makes the placeholder test case-insensitive, so "null", "Null"
						// and "NULL" all keep the raw text, as does "-1"; the test repeats for
						// every attribute but gives the same answer each time.
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.name = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：name , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Same raw-then-convert pattern as name, applied to the story text at column 2.
				case 2: // 背景故事
				try
				{
					ref_obj.story = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.story = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：story , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// The cell text at this position is not read; jobType is simply set to null, so
				// Name_Job and JobID need it assigned by other code before they are called.
				case 3: // 職業
				try
				{
					ref_obj.jobType = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：jobType , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// As with jobType, the cell is ignored and starPlusGroup is null after parsing,
				// which StarGroup dereferences.
				case 4: // 星數組  實際應用在於模組 UI 表現方式
				try
				{
					ref_obj.starPlusGroup = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：starPlusGroup , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Race text follows the same conversion rules as name.
				case 5: // 種族
				try
				{
					ref_obj.race = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.race = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：race , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// The parsed number is what GetSexIconID branches on: 1 and 2 pick specific icons,
				// any other value, including a failed parse that leaves 0, picks the neutral one.
				case 6: // 性別
				try
				{
					ref_obj.sex = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：sex , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 7: // 屬性類型編號
				try
				{
					ref_obj.attributeType = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：attributeType , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// roleAttributeType is left null here, while IsPhysicalType, GetAtkIconID and
				// Name_Attribute all read members of it.
				case 8: // 攻擊屬性
				try
				{
					ref_obj.roleAttributeType = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleAttributeType , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 9: // 角色品質狀態
				try
				{
					ref_obj.qualityState = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.qualityState = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：qualityState , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// The whole tip arrives as a single cell of this row and is stored or converted as
				// one string.
				case 10: // 角色提示 (每2000字元換成下一行輸出)
				try
				{
					ref_obj.roleTip = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.roleTip = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleTip , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// From here through column 32 every case is a plain int.Parse; a failure only
				// affects its own field.
				case 11: // 體型大小
				try
				{
					ref_obj.bodySize = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：bodySize , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 12: // 角色等級
				try
				{
					ref_obj.roleShred = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleShred , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 13: // 初始星數
				try
				{
					ref_obj.initialStar = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：initialStar , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 14: // 初始職業
				try
				{
					ref_obj.initialRoleMainID = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：initialRoleMainID , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 15: // 戰鬥位置
				try
				{
					ref_obj.battlePosition = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：battlePosition , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Values are stored exactly as parsed integers; no scaling or offset is applied in
				// this parser.
				case 16: // 攻擊範圍/公尺
				try
				{
					ref_obj.atkRange = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：atkRange , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 17: // 移動速度/公尺／秒
				try
				{
					ref_obj.moveSpeed = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：moveSpeed , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 18: // 攻擊速度/秒
				try
				{
					ref_obj.atkSpeed = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：atkSpeed , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 19: // 命中%
				try
				{
					ref_obj.hit_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：hit_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 20: // 迴避%
				try
				{
					ref_obj.ddg_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：ddg_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 21: // 暴擊率%
				try
				{
					ref_obj.crit_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：crit_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 22: // 暴擊傷害%
				try
				{
					ref_obj.critDmg_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：critDmg_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 23: // 格擋率%
				try
				{
					ref_obj.blk_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：blk_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 24: // 格檔減傷％
				try
				{
					ref_obj.blkRdc_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：blkRdc_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 25: // 生命回復%
				try
				{
					ref_obj.hpRcv_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：hpRcv_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 26: // 魔力回復%
				try
				{
					ref_obj.mpRcv_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：mpRcv_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 27: // 治療效果%
				try
				{
					ref_obj.healAmp_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：healAmp_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 28: // 魔力汲取%
				try
				{
					ref_obj.manaAmp_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：manaAmp_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 29: // 韌性%
				try
				{
					ref_obj.ccRes_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：ccRes_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 30: // 攻速加成％
				try
				{
					ref_obj.atkHaste_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：atkHaste_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 31: // 技能冷卻加成 ％
				try
				{
					ref_obj.cdHaste_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：cdHaste_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 32: // 韌性時間%
				try
				{
					ref_obj.ccTimeRes_per = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：ccTimeRes_per , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Columns 33 to 35 are reference columns and, like every reference column in this
				// switch, are set to null without reading the cell.
				case 33: // 技能開放編號
				try
				{
					ref_obj.skillOpenID = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：skillOpenID , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 34: // 一般技能組編號
				try
				{
					ref_obj.skillGroup = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：skillGroup , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 35: // 角色動作特效編號
				try
				{
					ref_obj.skillVfxGroup = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：skillVfxGroup , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Parsed as a plain integer; the range given in the field comment is not enforced
				// here, so any int value is accepted.
				case 36: // 第2戰鬥型態觸發 1-3
				try
				{
					ref_obj.phase2Trigger = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：phase2Trigger , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 37: // 第2戰鬥型態觸發數量
				try
				{
					ref_obj.p2TriggerCount = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：p2TriggerCount , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// The second-phase skill and effect groups are also set to null regardless of the
				// cell contents.
				case 38: // 第2戰鬥型態一般技能組編號
				try
				{
					ref_obj.p2skillGroup = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：p2skillGroup , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 39: // 第2戰鬥型態角色動作特效編號
				try
				{
					ref_obj.p2skillVfxGroup = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：p2skillVfxGroup , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Zodiac and astrolabe references are nulled the same way.
				case 40: // 角色星座
				try
				{
					ref_obj.roleZodiacID = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleZodiacID , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 41: // 星盤
				try
				{
					ref_obj.astrMount = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：astrMount , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// The six destiny columns are all nulled here; if Ary_RoleDestiny is read before
				// other code assigns them, it caches an empty array and later assignments are not
				// reflected.
				case 42: // 角色命運種類 1
				try
				{
					ref_obj.roleDestinyID1 = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleDestinyID1 , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 43: // 角色命運種類 2
				try
				{
					ref_obj.roleDestinyID2 = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleDestinyID2 , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 44: // 角色命運種類 3
				try
				{
					ref_obj.roleDestinyID3 = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleDestinyID3 , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 45: // 角色命運種類 4
				try
				{
					ref_obj.roleDestinyID4 = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleDestinyID4 , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 46: // 角色命運種類 5
				try
				{
					ref_obj.roleDestinyID5 = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleDestinyID5 , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 47: // 角色命運種類 6
				try
				{
					ref_obj.roleDestinyID6 = null;
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleDestinyID6 , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 48: // 培育方向
				try
				{
					ref_obj.trainingAction = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.trainingAction = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：trainingAction , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Parsed as an integer with no range check; duplicates between roles are not
				// detected here.
				case 49: // 確認 2個角色以上是否會站在同一位子 [ 數字大者優先站右邊]
				try
				{
					ref_obj.roleSort = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：roleSort , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Only the number is stored; interpreting 0, 1 and other values as facing
				// directions happens elsewhere.
				case 50: // 角色一開始面向 ( 0 → 1 向左 , 1 → 顯示 未設定確認 , 其他 → 向右 )
				try
				{
					ref_obj.dir = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：dir , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 51: // 頭貼1 需開放的品質
				try
				{
					ref_obj.icon1_begineUsedQuality = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：icon1_begineUsedQuality , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// icon1_AssetId carries only an AssetIDCheck attribute, so the LanguageCheck
				// branch never matches and the raw cell text stays in every language.
				case 52: // 頭貼1 Icon
				try
				{
					ref_obj.icon1_AssetId = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.icon1_AssetId = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：icon1_AssetId , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 53: // 頭貼2 需開放的品質
				try
				{
					ref_obj.icon2_begineUsedQuality = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：icon2_begineUsedQuality , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Same as icon1: with no LanguageCheck attribute on the field, the raw asset text
				// is kept.
				case 54: // 頭貼2 Icon
				try
				{
					ref_obj.icon2_AssetId = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.icon2_AssetId = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：icon2_AssetId , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 55: // 頭貼3 需開放的品質
				try
				{
					ref_obj.icon3_begineUsedQuality = int.Parse( ary_FieldValue[whereOfField] );
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：icon3_begineUsedQuality , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Same as the other icon columns: no LanguageCheck attribute, so no conversion
				// happens.
				case 56: // 頭貼3 Icon
				try
				{
					ref_obj.icon3_AssetId = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.icon3_AssetId = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：icon3_AssetId , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// cvState does carry LanguageCheck, so unlike the asset columns around it, it is
				// converted outside zhtw.
				case 57: // CV狀態
				try
				{
					ref_obj.cvState = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.cvState = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：cvState , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Both CG asset columns carry only AssetIDCheck, so they keep their raw cell text
				// like the icon columns.
				case 58: // 資源編號 (CG)
				try
				{
					ref_obj.cg_assetId = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.cg_assetId = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：cg_assetId , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				case 59: // 資源編號 (角色內CG套)
				try
				{
					ref_obj.cgRoot_AssetId = ary_FieldValue[whereOfField];
					if (LanguageModule.CurrentLanguageCodeEnum != eLanguageCode.zhtw)
					{
					foreach (Attribute attribute in Attribute.GetCustomAttributes(iFieldInfos[whereOfField]))
					{
						if ( ary_FieldValue[whereOfField].ToUpper().Equals("NULL") || ary_FieldValue[whereOfField].ToUpper().Equals("-1") )
							continue;
						else if (attribute.GetType() == typeof(LanguageCheckAttribute))
							ref_obj.cgRoot_AssetId = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(ary_FieldValue[whereOfField]);
					}
					}
				}
				catch (Exception ex)
				{
					Debug.LogErrorFormat( "excel：RoleInfoData , field：cgRoot_AssetId , value = {0} , Error：{1}" ,  ary_FieldValue[whereOfField].ToString() , ex.ToString() );
				}
				break;
				// Reached once for each value past column 59; a row with 62 values logs this error
				// twice and the extra values are otherwise ignored.
				default: // 新資料量比欄位還要多
					Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
	}

	/// <summary>
	/// Returns the destiny references in slot order 1 to 6 with null slots dropped; for example,
	/// slots 1 and 3 set and the rest null give a two-element array holding slot 1 then slot 3.
	/// </summary>
	public RoleDestinyData[] Ary_RoleDestiny
	{// 角色命運種類ex:(1001、1002....)
		get
		{
			// An array with no elements is not null, so a role with no destinies builds its cache
			// once and never rebuilds it.
			if( m_ary_Cache_RoleDestiny==null )
			{
				// Capacity 6 matches the six destiny fields, so the list never needs to grow.
				List<RoleDestinyData>	fateList=new List<RoleDestinyData>(6);
				if(roleDestinyID1!=null) fateList.Add( roleDestinyID1 );
				if(roleDestinyID2!=null) fateList.Add( roleDestinyID2 );
				if(roleDestinyID3!=null) fateList.Add( roleDestinyID3 );
				if(roleDestinyID4!=null) fateList.Add( roleDestinyID4 );
				if(roleDestinyID5!=null) fateList.Add( roleDestinyID5 );
				if(roleDestinyID6!=null) fateList.Add( roleDestinyID6 );
				// The same array instance is handed to every caller; changing its elements changes
				// what later reads of this property see.
				m_ary_Cache_RoleDestiny=fateList.ToArray();
			}
			return m_ary_Cache_RoleDestiny;
		}
	}

	/// <summary>
	/// Filters Ary_RoleDestiny down to the entries whose IsFateType_Equip returns true and caches
	/// that subset on first call.
	/// </summary>
	public RoleDestinyData[] GetAry_FateEquip()
	{
		if(m_ary_Cache_FateEquip==null)
		{
			List<RoleDestinyData>	fateList=new List<RoleDestinyData>(6);
			// Going through the property builds the destiny cache if needed, so this cache is
			// derived from whatever that one held when it was first built.
			RoleDestinyData[] ary_roleDestinyInfoData=Ary_RoleDestiny;
			for(int i=0 ; i<ary_roleDestinyInfoData.Length ; ++i)
			{
				// Entries are non-null by construction of Ary_RoleDestiny, so IsFateType_Equip can
				// be called on each without a null check.
				if(ary_roleDestinyInfoData[i].IsFateType_Equip()) fateList.Add( ary_roleDestinyInfoData[i] );
			}
			// Cached even when empty, so the filter runs only once per instance.
			m_ary_Cache_FateEquip=fateList.ToArray();
		}
		return m_ary_Cache_FateEquip;
	}

	/// <summary>
	/// Maps the parsed sex value to an icon ID string used for display.
	/// </summary>
	public string GetSexIconID()
	{
		string iconID=string.Empty;
		// 2 is checked before 1; values such as 0, 3 or -1 all fall through to the neutral icon.
		if(sex==2)
		{ iconID="Sex_female"; }
		else if(sex==1)
		{ iconID="Sex_male"; }
		else
		{ iconID="Sex_none";}
		return iconID;
	}

	/// <summary>
	/// Chooses between two attack icon IDs based only on IsPhysicalType.
	/// </summary>
	public string GetAtkIconID()
	{
		string iconID=string.Empty;
		// Every non-physical result, including any attribute ID other than the one IsPhysicalType
		// tests, yields the magic attack icon.
		if(IsPhysicalType())
		{ iconID="Attributes_pAtk"; }
		else
		{ iconID="Attributes_mAtk";}
		return iconID;
	}

	/// <summary>
	/// True only when roleAttributeType's ID equals the single constant 141000001; requires
	/// roleAttributeType to be assigned, since it is dereferenced directly.
	/// </summary>
	public bool IsPhysicalType()
	{
		return (roleAttributeType.roleAttributeTypeID==141000001);
	}

	/// <summary>
	/// Returns the name straight from the referenced attribute type, so roleAttributeType must be
	/// non-null at call time.
	/// </summary>
	public string Name_Attribute()
	{
		return roleAttributeType.roleAttributeTypeName;
	}

	/// <summary>
	/// Reads jobType directly; the parser above leaves it null, so it must be assigned before this
	/// is called.
	/// </summary>
	public string Name_Job()
	{
		return jobType.jobName;
	}

	/// <summary>
	/// Same requirement as Name_Job: jobType has to be set first.
	/// </summary>
	public int JobID
	{
		get{ return jobType.jobID; }
	}

	/// <summary>
	/// Reads the star group from starPlusGroup, which must be assigned beforehand since parsing
	/// leaves it null.
	/// </summary>
	public int StarGroup
	{
		get{ return starPlusGroup.roleStarGroup; }
	}

	#endregion
}
