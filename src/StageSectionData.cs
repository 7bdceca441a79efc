/*
 * Holds one stage section's settings-table columns plus client-side progress state, and builds
 * these objects either from a text table or by copying a SpecialSectionData.
 * InstantiateObjBySwitchCaseEnumAll splits the text into lines and treats the first line as a
 * header that yields reflected FieldInfos. It hands each later line to SetField, which maps every
 * cell to one field by its column position. Text columns are swapped for translated text when the
 * current language is not zhtw and the matching FieldInfo carries LanguageCheckAttribute. After
 * loading, helpers derive the remaining limit count, the bonus claim state, the leader role of the
 * section's enemy group and whether the section can be entered.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Field initializers below give every new instance sectionState -1, three zero star counts,
/// colorEgg -2 and a stored bonus state of -1 before any constructor body runs, so a copy or row
/// that stops partway still carries these defaults.
/// </summary>
public class StageSectionData
{
	/// <summary>
	/// Used by the table loader, which fills the fields afterwards through SetField; table-driven
	/// fields start at their type defaults, 0 or null.
	/// </summary>
	public StageSectionData() { }

	/// <summary>
	/// 利用特殊G-SectionData 來建立一普通 G-SectionData 物件
	/// </summary>
	public StageSectionData(SpecialSectionData iSpecialSectionData, bool iNeedNext = true)
	{
		// A null source only logs a warning; the object comes back with just its initializer
		// defaults, not a partial copy.
		if (iSpecialSectionData == null) { Debug.LogWarning("傳入內容為空請檢察~!!"); return; }

		// Fields are taken from the source one by one. The nested next section is converted with
		// iNeedNext false, so the copy is only one level deep: for A.next = B and B.next = C, the
		// copy of A gets a copy of B whose next is null, and a long chain never recurses further.
		sectionID = iSpecialSectionData.sectionID;
		sectionName = iSpecialSectionData.sectionName;

		// A new StageAreaData is built from the source's area instead of holding the source's
		// object; a null area stays null.
		if (iSpecialSectionData.areaID != null)
			areaID = new StageAreaData(iSpecialSectionData.areaID);
		else
			areaID = null;

		// If the source's next is null, next stays null.
		if (iNeedNext == true)
			next = iSpecialSectionData.next != null ? new StageSectionData(iSpecialSectionData.next, false) : null;
		else
			next = null;

		mapBonus = iSpecialSectionData.mapBonus;

		sectionIcon = iSpecialSectionData.sectionIcon;
		mapAssetID = iSpecialSectionData.mapAssetID;
		beforeMovieID = iSpecialSectionData.beforeMovieID;
		beforeMovieEasterEggID = iSpecialSectionData.beforeMovieEasterEggID;
		beforeMovieEasterEgg2ID = iSpecialSectionData.beforeMovieEasterEgg2ID;
		afterMovieID = iSpecialSectionData.afterMovieID;
		afterMovieEasterEggID = iSpecialSectionData.afterMovieEasterEggID;
		afterMovieEasterEgg2ID = iSpecialSectionData.afterMovieEasterEgg2ID;
		useMapPath = iSpecialSectionData.useMapPath;

		// GetLeaderRoleMain later picks the last non-null of these three groups, so which of them
		// are set here decides the leader of the copy.
		enemyGroup1 = iSpecialSectionData.enemyGroup1;
		enemyGroup2 = iSpecialSectionData.enemyGroup2;
		enemyGroup3 = iSpecialSectionData.enemyGroup3;

		suggestCP = iSpecialSectionData.suggestCP;
		energyCost = iSpecialSectionData.energyCost;

		rewardID = iSpecialSectionData.rewardID;

		chgToObjID = iSpecialSectionData.chgToObjID;
		limitItemMax = iSpecialSectionData.limitItemMax;

		sweepRequireItemAmount = iSpecialSectionData.sweepRequireItemAmount;
		sweepRequireItem = iSpecialSectionData.sweepRequireItem;
		sweepRewardID = iSpecialSectionData.sweepRewardID;

		bonusGroupExp = iSpecialSectionData.bonusGroupExp;
		bonusExp = iSpecialSectionData.bonusExp;

		starCondition1 = iSpecialSectionData.starCondition1;
		starCondition2 = iSpecialSectionData.starCondition2;
		starCondition3 = iSpecialSectionData.starCondition3;

		// Client-side state is carried over too: sync flag, section state, star counts, limit
		// count, bonus state and easter-egg route. The copy therefore reflects the source's
		// current progress, not fresh defaults.
		camera = iSpecialSectionData.camera;
		isSync = iSpecialSectionData.isSync;
		sectionState = iSpecialSectionData.sectionState;
		starCount = iSpecialSectionData.starCount;
		limitItemCount = iSpecialSectionData.limitItemCount;
		// Goes through this class's setter, which stores the value unconditionally; reading it
		// back still yields -2 while the mapBonus copied above is null or empty.
		mapBonusState = iSpecialSectionData.mapBonusState;
		colorEgg = iSpecialSectionData.colorEgg;

		extraRefreshCount = iSpecialSectionData.extraRefreshCount;
		extraRefreshCoin = iSpecialSectionData.extraRefreshCoin;
		LVRequire = iSpecialSectionData.LVRequire;

		bgm = iSpecialSectionData.bgm;
		sectionPassTip = iSpecialSectionData.sectionPassTip;
		sectionPassRoleRCMD = iSpecialSectionData.sectionPassRoleRCMD;
	}

	#region settingTextDescript
	/// <summary>
	/// Expects at least one line: the first is the header whose column names are checked against
	/// this class's fields, and every later line becomes one object, in input order. With only a
	/// header the result is an empty array.
	/// </summary>
	public static StageSectionData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
	{
		List<StageSectionData> newTableSingleton = new List<StageSectionData>();

		string[] newLineTokenArray = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
		string[] fieldNames = newLineTokenArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		// SetField indexes fieldInfos by column position, so its order must match the case numbers
		// there; for example index 1 must be sectionName's FieldInfo for its
		// LanguageCheckAttribute to be found.
		FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
			typeof(StageSectionData), newLineTokenArray[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

		// Starts at 1 to skip the header. A line with bad cells still yields an object, with the
		// failed fields left at their defaults.
		for (int i = 1; i < newLineTokenArray.Length; i++)
		{
			StageSectionData newObj = new StageSectionData();
			SetField(ref newObj, fieldNames, fieldInfos, newLineTokenArray[i]);
			newTableSingleton.Add(newObj);
		}

		return newTableSingleton.ToArray();
	}
	/// <summary>
	/// Splits one data line on the field separator and assigns each cell by its position, 0 through
	/// 36. Each cell has its own try/catch, so a bad cell logs an error naming the field and value,
	/// and parsing goes on with the next cell. Fewer cells than columns leave the trailing fields
	/// at their defaults, and each cell beyond index 36 logs one mismatch error.
	/// </summary>
	private static void SetField(ref StageSectionData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
	{
		string[] fieldTokens = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

		for (int i = 0; i < fieldTokens.Length; i++)
		{
				switch (i)
				{
					case 0:
						// int.Parse throws on empty or non-numeric text such as "" or "abc"; the
						// catch logs it and sectionID stays 0.
						try { ref_obj.sectionID =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sectionID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 1:
						try
						{
							// The raw cell text is stored first, so it is what remains whenever no
							// translation happens.
							ref_obj.sectionName = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							// This break sits in the case and not in a loop, so for zhtw it leaves
							// the whole switch and keeps the raw text.
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							// Translation happens only when the column's FieldInfo carries
							// LanguageCheckAttribute, which sectionName does. Cells reading NULL
							// or -1 in any letter case, such as "null", skip translation and keep
							// the raw text.
							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.sectionName = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sectionName , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 2:
						// This column and the other object-typed ones (next, unlockSectionID,
						// mapBonus, the enemy groups, rewardID, sweepRequireItem, the star
						// conditions) do not read the cell text; the field is set to null.
						try { ref_obj.areaID =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：areaID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 3:
						try { ref_obj.next =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：next , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 4:
						try { ref_obj.unlockSectionID =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：unlockSectionID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 5:
						try { ref_obj.mapBonus =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：mapBonus , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 6:
						// sbyte.Parse accepts -128 to 127; a cell such as 200 overflows, is
						// logged, and the field stays 0.
						try { ref_obj.sectionBubbleTip =  sbyte.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sectionBubbleTip , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 7:
						try { ref_obj.sectionIcon =  sbyte.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sectionIcon , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 8:
						try
						{
							// The same translation block runs here, but mapAssetID has no
							// LanguageCheckAttribute, so the raw text is kept in every language.
							// The same holds for the movie IDs and camera columns.
							ref_obj.mapAssetID = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.mapAssetID = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：mapAssetID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 9:
						try
						{
							ref_obj.beforeMovieID = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.beforeMovieID = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：beforeMovieID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 10:
						try
						{
							ref_obj.beforeMovieEasterEggID = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.beforeMovieEasterEggID = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：beforeMovieEasterEggID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 11:
						try
						{
							ref_obj.beforeMovieEasterEgg2ID = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.beforeMovieEasterEgg2ID = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：beforeMovieEasterEgg2ID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 12:
						try
						{
							ref_obj.afterMovieID = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.afterMovieID = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：afterMovieID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 13:
						try
						{
							ref_obj.afterMovieEasterEggID = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.afterMovieEasterEggID = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：afterMovieEasterEggID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 14:
						try
						{
							ref_obj.afterMovieEasterEgg2ID = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.afterMovieEasterEgg2ID = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：afterMovieEasterEgg2ID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 15:
						try { ref_obj.useMapPath =  sbyte.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：useMapPath , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 16:
						try { ref_obj.enemyGroup1 =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：enemyGroup1 , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 17:
						try { ref_obj.enemyGroup2 =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：enemyGroup2 , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 18:
						try { ref_obj.enemyGroup3 =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：enemyGroup3 , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 19:
						try { ref_obj.suggestCP =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：suggestCP , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 20:
						try { ref_obj.energyCost =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：energyCost , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 21:
						try { ref_obj.rewardID =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：rewardID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 22:
						try { ref_obj.chgToObjID =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：chgToObjID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 23:
						try { ref_obj.limitItemMax =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：limitItemMax , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 24:
						try { ref_obj.limitRefresh =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：limitRefresh , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 25:
						try { ref_obj.sweepRequireItemAmount =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sweepRequireItemAmount , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 26:
						try { ref_obj.sweepRequireItem =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sweepRequireItem , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 27:
						try { ref_obj.sweepRewardID =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sweepRewardID , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 28:
						try { ref_obj.bonusGroupExp =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：bonusGroupExp , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 29:
						try { ref_obj.bonusExp =  int.Parse(fieldTokens[i]); }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：bonusExp , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 30:
						try { ref_obj.starCondition1 =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：starCondition1 , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 31:
						try { ref_obj.starCondition2 =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：starCondition2 , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 32:
						try { ref_obj.starCondition3 =  null; }
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：starCondition3 , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 33:
						try
						{
							ref_obj.camera = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.camera = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：camera , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 34:
						try
						{
							// bgm carries AssetIDCheckAttribute, not LanguageCheckAttribute, and
							// the exact type comparison does not match it, so the asset name is
							// never translated.
							ref_obj.bgm = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.bgm = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：bgm , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 35:
						try
						{
							// sectionPassTip has LanguageCheckAttribute, so, like sectionName, it
							// is translated outside zhtw unless the cell is NULL or -1.
							ref_obj.sectionPassTip = (fieldTokens[i]);
							#region LANGUAGE_LOCALIZE
							if (LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw) break;

							foreach (Attribute attr in Attribute.GetCustomAttributes(iFieldInfos[i])) // for LANGUAGE_LOCALIZE
							{ if (fieldTokens[i].ToUpper().Equals("NULL") || fieldTokens[i].ToUpper().Equals("-1")) continue;
								if (attr.GetType() == typeof(LanguageCheckAttribute))
								{ ref_obj.sectionPassTip = (Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(fieldTokens[i])); } }
							#endregion
						}
						catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sectionPassTip , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						break;

					case 36:
						{
							System.Int32[] roleIds; String[] cellTokens;
							// Splits the cell on the array separator and parses each piece; two
							// pieces 101 and 102 give {101, 102}. One bad piece, including an
							// empty one left by a trailing separator, aborts the whole cell, so
							// sectionPassRoleRCMD keeps its previous value instead of a partial
							// array.
							try { cellTokens = fieldTokens[i].Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray());
							roleIds = new System.Int32[cellTokens.Length];
							for (int tokenIndex = 0; tokenIndex < cellTokens.Length; tokenIndex++)
							{ roleIds[tokenIndex] = System.Int32.Parse(cellTokens[tokenIndex]); }
							ref_obj.sectionPassRoleRCMD = roleIds;
							} catch (Exception e) { Debug.LogErrorFormat("excel：StageSectionData , field：sectionPassRoleRCMD , value = {0} , Error：{1}", fieldTokens[i].ToString(), e.ToString()); }
						} break;

					// Reached only for cells past index 36, that is, for a line with more cells
					// than the columns handled here.
					default: Debug.LogError("資料數量與欄位數量不符"); break;
				}
		}
	}
	#endregion

	public int sectionID; //ID
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)] public string sectionName; //關卡名稱
	public StageAreaData areaID; //區域ID
	/// <summary>
	/// Set only by the copy constructor; the table loader leaves it null.
	/// </summary>
	public StageSectionData next;
	public StageSectionData unlockSectionID; //需通過指定關卡
	public List<StageRewardData> mapBonus; //地圖獎勵
	public sbyte sectionBubbleTip; //泡泡形態
	public sbyte sectionIcon; //按鈕icon形態
	public string mapAssetID; //地圖ASSET ID
	public string beforeMovieID;//開場影片，若為空則不撥放
	public string beforeMovieEasterEggID;//開場彩蛋影片，若為空則不撥放。 關卡開啟時，在Area中由程式判定好撥放此影片還是一般影片
	public string beforeMovieEasterEgg2ID;//第二條開場彩蛋影片，若為空則不撥放。 關卡開啟時，在Area中由程式判定好撥放此影片還是一般影片還是彩蛋影片。
	public string afterMovieID;//過關影片，若為空則不撥放
	public string afterMovieEasterEggID;//過關彩蛋影片，若為空則不撥放
	public string afterMovieEasterEgg2ID;//第二條過關彩蛋影片，若為空則不撥放
	public sbyte useMapPath; //使用地圖路徑
	public EnemyGroupData enemyGroup1; //地圖怪物陣400001
	public EnemyGroupData enemyGroup2; //地圖怪物陣400002
	public EnemyGroupData enemyGroup3; //地圖怪物陣400003
	public int suggestCP; //建議戰力
	public int energyCost; //消耗體力
	public List<StageRewardData> rewardID; //獎勵單Id
	public int chgToObjID;
	public int limitItemMax;
	public int limitRefresh;
	public int sweepRequireItemAmount;
	public ItemData sweepRequireItem;
	public int sweepRewardID;
	public int bonusGroupExp;
	public int bonusExp;
	public StageStarConditionData starCondition1;
	public StageStarConditionData starCondition2;
	public StageStarConditionData starCondition3;
	public string camera;
	[AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)] public string bgm; //Assets/BGM/Prefabs/BGM_  Name,進入此關卡時，該關卡會將此物件取出，並移除原先的背景音樂
	[LanguageCheck(LanguageCheckAttribute.LanguageType._language)] public string sectionPassTip; //Review通過顯示文字
	public int[] sectionPassRoleRCMD;
	//-----------前端設計：不需要寫在Excel的欄位--可能不同人用----
	public bool isSync;
	/// <summary>
	/// -1 is the value before any state has been assigned; IsOpen compares this field with the Lock
	/// and CanNotPlay states.
	/// </summary>
	public int sectionState = -1;
	/// <summary>
	/// One slot per star condition, all starting at 0.
	/// </summary>
	public List<Int32> starCount = new List<Int32>() { 0, 0, 0 };
	public int limitItemCount; //掛機關卡上限累計時間
	private int m_mapBonusState = -1; //地圖獎勵領取Status，判定是否一次領取完成，-1不存在0未領取1已領取
	public int colorEgg = -2; //彩蛋路線,正常-2甲路線-1乙路線1丙路路線2丁路線3
	public int extraRefreshCount = 0;
	public Item extraRefreshItem;
	public int extraRefreshCoin = 0;
	/// <summary>
	/// Defaults to 0, so when no level is required IsOpen depends only on sectionState for any
	/// non-negative player level.
	/// </summary>
	public int LVRequire = 0;

	public int lastLimitItemCount
	{
		get
		{
			// Remaining count, clamped at zero: limitItemMax 10 with limitItemCount 4 gives 6,
			// while 10 with 12 gives -2, which is returned as 0.
			int buf = limitItemMax - limitItemCount;
			buf = Mathf.Max(0, buf);
			return buf;
		}
	}
	/// <summary>
	/// Reads -2 whenever mapBonus is null or empty, without touching the stored state, which is
	/// read again once mapBonus is filled in. So -2 means there is no bonus to claim, which is a
	/// separate case from -1.
	/// </summary>
	public int mapBonusState
	{
		get
		{
			if (mapBonus == null || mapBonus.Count <= 0)
				return -2;
			return m_mapBonusState;
		}
		set
		{
			m_mapBonusState = value;
		}
	}

	/// <summary>
	/// Returns the leader role of the section's enemy group, with its level and star count through
	/// the out parameters; these stay 1 and 1 when there is no group and null is returned.
	/// </summary>
	public RoleMain GetLeaderRoleMain(out int iLv , out int iStar)
	{
		iLv = 1 ;
		iStar = 1 ;

		EnemyGroupData egd = null ;
		// Later checks overwrite earlier ones, so the highest-numbered non-null group wins: with
		// groups 1 and 3 set, group 3 is used.
		if( enemyGroup1 != null ) { egd = enemyGroup1 ; }
		if( enemyGroup2 != null ) { egd = enemyGroup2 ; }
		if( enemyGroup3 != null ) { egd = enemyGroup3 ; }

		int roleid = -1 ;
		if( egd == null ) { Debug.LogError("前端沒有這個StageSection ID：" + this.sectionID + ",欄位名稱：sectionID" ); return null ; }
		// mainEnemy 0 to 4 selects lineup slot 1 to 5, and any other value falls back to slot 1.
		// The slot's enemy ID and quality, with the group's enemyQuality, go to GetRealMainID to
		// get the role ID.
		switch( egd.lineupID.mainEnemy )
		{
			case 0 : roleid = BattleValueFormula.Ins.GetRealMainID(egd.lineupID.enemyID_1, egd.lineupID.enemyQuality_1, egd.enemyQuality) ; break ;
			case 1 : roleid = BattleValueFormula.Ins.GetRealMainID(egd.lineupID.enemyID_2, egd.lineupID.enemyQuality_2, egd.enemyQuality) ; break ;
			case 2 : roleid = BattleValueFormula.Ins.GetRealMainID(egd.lineupID.enemyID_3, egd.lineupID.enemyQuality_3, egd.enemyQuality) ; break ;
			case 3 : roleid = BattleValueFormula.Ins.GetRealMainID(egd.lineupID.enemyID_4, egd.lineupID.enemyQuality_4, egd.enemyQuality) ; break ;
			case 4 : roleid = BattleValueFormula.Ins.GetRealMainID(egd.lineupID.enemyID_5, egd.lineupID.enemyQuality_5, egd.enemyQuality) ; break ;
			default : roleid = BattleValueFormula.Ins.GetRealMainID(egd.lineupID.enemyID_1, egd.lineupID.enemyQuality_1, egd.enemyQuality) ; break ;
		}
		// A new RoleMain is built and cached in mLeaderRoleMian on every call, replacing the
		// previous one.
		mLeaderRoleMian = new RoleMain(roleid);
		iLv = egd.enemyLV;
		iStar = egd.enemyStar;

		if (mLeaderRoleMian == null)
			Debug.LogError("代表人物的ID為空請檢察~!! : ID 為 " + roleid);

		return mLeaderRoleMian;
	}
	RoleMain mLeaderRoleMian;

	public bool IsOpen { get {
		// A section in the Lock or CanNotPlay state is closed at any player level. Because
		// sectionState is an int, it is compared with the GetHashCode values of those enum
		// members.
		if (sectionState == StageModule.eSectionStateType.Lock.GetHashCode() ||
			sectionState == StageModule.eSectionStateType.CanNotPlay.GetHashCode())
			return false;
		// Otherwise the section opens once the player's level reaches LVRequire; for example,
		// level 10 against LVRequire 10 passes.
		return Singleton<PlayerModule>.Ins.lv >= LVRequire;

	}}
}
