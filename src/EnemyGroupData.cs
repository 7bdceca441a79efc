/*
 * Builds an array of EnemyGroupData from a delimited settings table. The header line resolves the
 * field infos, and each following line becomes one instance through SetField, which assigns tokens
 * by column position. The columns hold an int group ID, three sbyte values for level, star and
 * quality, and five int power coefficients. Parse failures are logged per cell and leave that
 * field at its default.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EnemyGroupData
{
    public int groupID;
    public EnemyLineupData lineupID;
    /// <summary>
    /// The sbyte fields range from -128 to 127, so cells outside that range cannot be stored.
    /// </summary>
    public sbyte enemyLV;
    public sbyte enemyStar;
    public sbyte enemyQuality;
    public int enemy1PowerCoef;
    public int enemy2PowerCoef;
    public int enemy3PowerCoef;
    public int enemy4PowerCoef;
    public int enemy5PowerCoef;
    

    /// <summary>
    /// Index 0 is read unconditionally, so the text must contain the header. The array holds one
    /// object per following line.
    /// </summary>
    public static EnemyGroupData[] InstantiateObjBySwitchCaseEnumAll(string iAllDataText)
    {
        List<EnemyGroupData> cLocalList = new List<EnemyGroupData>();

        string[] text_readlines = SettingsTextParser.ParseToLines(iAllDataText).ToArray();
        var cText = text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

        FieldInfo[] fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings(
            typeof(EnemyGroupData),
            text_readlines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray()));

        for (var i = 1; i < text_readlines.Length; ++i)
        {
            var cInstance = new EnemyGroupData();
            SetField(ref cInstance, cText, fieldInfos, text_readlines[i]);
            cLocalList.Add(cInstance);
        }
        return cLocalList.ToArray();
    }
    /// <summary>
    /// Token i goes to case i. A row with only 3 tokens fills groupID, lineupID and enemyLV, and
    /// leaves the rest at their defaults.
    /// </summary>
    static void SetField(ref EnemyGroupData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine)
    {
        string[] tokenStrs = iTokenStrOneLine.Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
        for (var i = 0; i < tokenStrs.Length; ++i)
        {
			switch (i)
			{
				case 0:
					try
					{
		                ref_obj.groupID = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：groupID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 1:
					try
					{
		                ref_obj.lineupID = null;
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：lineupID , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 2:
					try
					{
		                // Example: "200" exceeds sbyte's maximum of 127, so sbyte.Parse throws
		                // OverflowException. The error is logged, and enemyLV stays 0.
		                ref_obj.enemyLV = sbyte.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemyLV , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 3:
					try
					{
		                ref_obj.enemyStar = sbyte.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemyStar , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 4:
					try
					{
		                ref_obj.enemyQuality = sbyte.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemyQuality , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 5:
					try
					{
		                // The power coefficients use int.Parse and accept the full int range,
		                // unlike the sbyte columns above.
		                ref_obj.enemy1PowerCoef = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemy1PowerCoef , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 6:
					try
					{
		                ref_obj.enemy2PowerCoef = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemy2PowerCoef , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 7:
					try
					{
		                ref_obj.enemy3PowerCoef = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemy3PowerCoef , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 8:
					try
					{
		                ref_obj.enemy4PowerCoef = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemy4PowerCoef , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				case 9:
					try
					{
		                ref_obj.enemy5PowerCoef = int.Parse(tokenStrs[i]);
					}
					catch (Exception ex)
					{
						UnityEngine.Debug.LogErrorFormat("excel：EnemyGroupData , field：enemy5PowerCoef , value = {0} , Error：{1}", tokenStrs[i].ToString(), ex.ToString());
					}
				break;
				// Each token past index 9 logs one mismatch error. The tokens before it are still
				// assigned.
				default:
					Debug.LogError("資料數量與欄位數量不符");
				break;
			}
		}
    }
}
