/*
 * Builds SkillEffectTypeData records from a pipe-style text table and gives typed views of some of
 * their integer columns. InstantiateObjBySwitchCaseEnumAll splits the text into lines and reads
 * the first line as the header. It then runs SetField once per following line, and SetField maps
 * each token to a field by its column position. For text columns, SetField can replace the raw
 * token with a translated string when the current language is not zhtw. The getters cast the
 * stored ints to enums, and Clone copies a loaded record field by field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class SkillEffectTypeData
{
    // ________________________________________________________________________________
    //原始field

    public int effectTypeID; //效果類型ID

    /// <summary>
    /// Raw integer that GetSkillEffectByEnum casts to eSkillEffectTypeData; no range check is made
    /// when it is loaded.
    /// </summary>
    public int effect; //效果

    /// <summary>
    /// Kept as text straight from column 2; nothing in this class turns it into an enum value.
    /// </summary>
    public string effectEnum;

    /// <summary>[效果說明]對此技能的效果進行說明</summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string content;

    /// <summary>[顯示字串]可在效果發生時顯示的字串</summary>
    [LanguageCheck(LanguageCheckAttribute.LanguageType._language)]
    public string showWord;

    /// <summary>[效果特效]可顯示於效果發生時</summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string effectVfx;

    /// <summary>[效果終止特效]可顯示於效果終止時</summary>
    [AssetIDCheck(AssetIDCheckAttribute.AssetIDType._assetID)]
    public string effectEndVfx;

    /// <summary>[特效機點]特效顯示位置</summary>
    public int vfxAnchor;

    /// <summary>[特效消失時間]sec</summary>
    public int vfxDelTime;

    /// <summary>[動作中斷]暈眩狀態所讀取的動畫段數</summary>
    public int actionBreak;

    /// <summary>[技能組]紀錄此技能供給技能腳本的分類</summary>
    public int skillGroup;

    /// <summary>[多次計算技能效果]0=堆疊,1=回充</summary>
    public int skillStackType;

    /// <summary>[icon名稱]用於buff的icon名稱</summary>
    public string buffIcon;

    /// <summary>[技能效果命中判定]總傷害,力命中判定,魔法命中判定</summary>
    public int[] skillHitAssort;

    // ________________________________________________________________________________
    //自定義field&function

    /// <summary>
    /// 多次計算技能效果類型
    /// </summary>
    public enum eSkillStackType : int
    {
        /// <summary>堆疊</summary>
        Stack = 0,
        /// <summary>回充</summary>
        Recover = 1,
    }

    /// <summary>
    /// 此技能使用的效果枚舉類
    /// </summary>
    public eSkillEffectTypeData GetSkillEffectByEnum ()
    {
        if ( this != null )
        {
            // The cast is unchecked, so an effect number with no matching member still yields an
            // eSkillEffectTypeData holding that number.
            return ( eSkillEffectTypeData )this.effect;
        }
        else
        {
            return eSkillEffectTypeData.Dmg;
        }
    }

    /// <summary>
    /// 取得此技能特效位置
    /// </summary>
    public eVfxAnchor GetVfxAnchor ()
    {
        // Plain cast of the stored column value: if the table holds 3, this returns the eVfxAnchor
        // member whose value is 3, or an unnamed value if none exists.
        return ( eVfxAnchor )this.vfxAnchor;
    }

    /// <summary>
    /// //多次計算技能效果 (0:堆疊 / 1:回充)
    /// </summary>  
    public eSkillStackType GetSkillStackType()
    {
        if (this != null)
        {
            // 0 gives Stack and 1 gives Recover; any other number, e.g. 2, passes through as an
            // unnamed eSkillStackType value.
            return (eSkillStackType)this.skillStackType;
        }
        else
        {
            return eSkillStackType.Stack;
        }
    }

    // ________________________________________________________________________________
    //實作function

    /// <summary>
    /// 用原本field準備要instantiate的物件
    /// </summary>
    public static SkillEffectTypeData[] InstantiateObjBySwitchCaseEnumAll ( string iAllDataText )
    {
        // Gets one entry per data line, in the same order as the lines in the text.
        List<SkillEffectTypeData> _appliedList = new List<SkillEffectTypeData> ();

        //將全部的字串內容先分行(切除#與/n)
        string[] _datasLines = SettingsTextParser.ParseToLines ( iAllDataText ).ToArray ();
        //將表格最上面一行的欄位名稱以pipe符號切開排成一line
        string[] _fieldNames = _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );
        //取得欄位集合資訊,判斷casing
        FieldInfo[] _fieldInfos = Utility.GetFieldInfos_AndCheckFieldNames_Settings ( typeof ( SkillEffectTypeData ), _datasLines[ 0 ].Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () ) );

        //一行一行處理各自的資料
        for ( int _dataLIndex = 1 ; _dataLIndex < _datasLines.Length ; _dataLIndex++ )
        {
            // A fresh object per row, so columns missing from a short row keep their defaults (0
            // for ints, null for strings and the array).
            SkillEffectTypeData _newObj = new SkillEffectTypeData ();

            // SetField only writes into the object's fields, so the instance added on the next
            // line is the one that was filled.
            SetField ( ref _newObj, _fieldNames, _fieldInfos, _datasLines[ _dataLIndex ] );

            _appliedList.Add ( _newObj );
        }

        // Duplicate effectTypeID values are not merged; each row becomes its own array entry.
        return _appliedList.ToArray ();
    }

    /// <summary>
    /// 給予field資料並指派
    /// </summary>
    private static void SetField ( ref SkillEffectTypeData ref_obj, string[] iFieldNames, FieldInfo[] iFieldInfos, string iTokenStrOneLine )
    {
        //將此行各欄位資訊分隔進行初始化賦值
        string[] _tokensOfData = iTokenStrOneLine.Split ( RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray () );

        // Loops over the tokens in the row, not over the fields: each token past index 13 reaches
        // default and logs a mismatch, and a row with fewer tokens leaves the later fields unset.
        for ( int _tFieldIndex = 0 ; _tFieldIndex < _tokensOfData.Length ; _tFieldIndex++ )
        {
            // Only the column position picks the target field and header names are not read here,
            // so the table's column order must match this case order.
            switch ( _tFieldIndex )
            {

                case 0://effectTypeID
                    // A failed int.Parse (empty text, letters, or a value beyond the int range) is
                    // caught and logged with the raw token; the field stays 0 and parsing goes on
                    // with the next column.
                    try { ref_obj.effectTypeID = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：effectTypeID , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 1://effect
                    try { ref_obj.effect = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：effect , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 2://effectEnum
                    try
                    {
                        // The raw text is assigned first so it remains when no conversion happens:
                        // the language is zhtw, the token is NULL or -1, or the FieldInfo has no
                        // LanguageCheckAttribute.
                        ref_obj.effectEnum = _tokensOfData[ _tFieldIndex ];
                        //語系轉換,不過如果欄位資料是NULL則略過找語系資料
                        if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
                        {
                            //繁體中文不需要轉換，直接省略。
                        }
                        else
                        {
                            // The attribute check uses the iFieldInfos entry at the same index as
                            // the column, so the FieldInfo order from Utility must line up with
                            // the column order for the right fields to be translated.
                            foreach ( Attribute _attr in Attribute.GetCustomAttributes ( iFieldInfos[ _tFieldIndex ] ) )
                            {
                                // ToUpper makes the NULL test case-insensitive, so 'null' and
                                // 'Null' also skip the lookup and keep the raw token.
                                if ( _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "NULL" ) || _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "-1" ) )
                                {
                                    continue;
                                }

                                if ( _attr.GetType () == typeof ( LanguageCheckAttribute ) )
                                {
                                    // Overwrites the raw token with the converted text; if the
                                    // conversion throws, the catch below logs it and the raw token
                                    // stays in effectEnum.
                                    ref_obj.effectEnum = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage ( _tokensOfData[ _tFieldIndex ] );
                                }
                            }
                        }

                    }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：effectEnum , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 3://content
                    try
                    {
                        // Same pattern as effectEnum: the raw token first, then a conversion only
                        // outside zhtw and only for a LanguageCheckAttribute field.
                        ref_obj.content = _tokensOfData[ _tFieldIndex ];
                        //語系轉換,不過如果欄位資料是NULL則略過找語系資料
                        if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
                        {
                            //繁體中文不需要轉換，直接省略。
                        }
                        else
                        {
                            foreach ( Attribute _attr in Attribute.GetCustomAttributes ( iFieldInfos[ _tFieldIndex ] ) )
                            {
                                if ( _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "NULL" ) || _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "-1" ) )
                                {
                                    continue;
                                }

                                if ( _attr.GetType () == typeof ( LanguageCheckAttribute ) )
                                {
                                    ref_obj.content = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage ( _tokensOfData[ _tFieldIndex ] );
                                }
                            }
                        }

                    }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：content , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 4://showWord
                    try
                    {
                        // The text shown when the effect fires goes through the same conversion
                        // rules as content.
                        ref_obj.showWord = _tokensOfData[ _tFieldIndex ];
                        //語系轉換,不過如果欄位資料是NULL則略過找語系資料
                        if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
                        {
                            //繁體中文不需要轉換，直接省略。
                        }
                        else
                        {
                            foreach ( Attribute _attr in Attribute.GetCustomAttributes ( iFieldInfos[ _tFieldIndex ] ) )
                            {
                                if ( _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "NULL" ) || _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "-1" ) )
                                {
                                    continue;
                                }

                                if ( _attr.GetType () == typeof ( LanguageCheckAttribute ) )
                                {
                                    ref_obj.showWord = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage ( _tokensOfData[ _tFieldIndex ] );
                                }
                            }
                        }

                    }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：showWord , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 5://effectVfx
                    try
                    {
                        // The same conversion path also runs for this asset column, but the
                        // declared effectVfx field has AssetIDCheckAttribute and not
                        // LanguageCheckAttribute, so with a matching FieldInfo order the raw asset
                        // text is kept.
                        ref_obj.effectVfx = _tokensOfData[ _tFieldIndex ];
                        //語系轉換,不過如果欄位資料是NULL則略過找語系資料
                        if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
                        {
                            //繁體中文不需要轉換，直接省略。
                        }
                        else
                        {
                            foreach ( Attribute _attr in Attribute.GetCustomAttributes ( iFieldInfos[ _tFieldIndex ] ) )
                            {
                                if ( _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "NULL" ) || _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "-1" ) )
                                {
                                    continue;
                                }

                                if ( _attr.GetType () == typeof ( LanguageCheckAttribute ) )
                                {
                                    ref_obj.effectVfx = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage ( _tokensOfData[ _tFieldIndex ] );
                                }
                            }
                        }

                    }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：effectVfx , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 6://effectEndVfx
                    try
                    {
                        // Same as effectVfx: the AssetIDCheckAttribute on the declared field keeps
                        // the attribute loop from changing the token.
                        ref_obj.effectEndVfx = _tokensOfData[ _tFieldIndex ];
                        //語系轉換,不過如果欄位資料是NULL則略過找語系資料
                        if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
                        {
                            //繁體中文不需要轉換，直接省略。
                        }
                        else
                        {
                            foreach ( Attribute _attr in Attribute.GetCustomAttributes ( iFieldInfos[ _tFieldIndex ] ) )
                            {
                                if ( _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "NULL" ) || _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "-1" ) )
                                {
                                    continue;
                                }

                                if ( _attr.GetType () == typeof ( LanguageCheckAttribute ) )
                                {
                                    ref_obj.effectEndVfx = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage ( _tokensOfData[ _tFieldIndex ] );
                                }
                            }
                        }

                    }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：effectEndVfx , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 7://vfxAnchor
                    // Any int is accepted here; whether it matches an eVfxAnchor member only
                    // matters when GetVfxAnchor casts it.
                    try { ref_obj.vfxAnchor = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：vfxAnchor , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 8://vfxDelTime
                    // Whole seconds only: a token such as 1.5 fails int.Parse, gets logged, and
                    // leaves vfxDelTime at 0.
                    try { ref_obj.vfxDelTime = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：vfxDelTime , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 9://actionBreak
                    try { ref_obj.actionBreak = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：actionBreak , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 10://skillGroup
                    try { ref_obj.skillGroup = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：skillGroup , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 11://skillStackType
                    // The value is stored without a range check, so a 2 in the table is kept and
                    // later comes out of GetSkillStackType as an unnamed enum value.
                    try { ref_obj.skillStackType = int.Parse ( _tokensOfData[ _tFieldIndex ] ); }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：skillStackType , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 12://buffIcon
                    try
                    {
                        // buffIcon has no attribute in its declaration, so a translated value
                        // appears only if the FieldInfo at this index carries
                        // LanguageCheckAttribute.
                        ref_obj.buffIcon = _tokensOfData[ _tFieldIndex ];
                        //語系轉換,不過如果欄位資料是NULL則略過找語系資料
                        if ( LanguageModule.CurrentLanguageCodeEnum == eLanguageCode.zhtw )
                        {
                            //繁體中文不需要轉換，直接省略。
                        }
                        else
                        {
                            foreach ( Attribute _attr in Attribute.GetCustomAttributes ( iFieldInfos[ _tFieldIndex ] ) )
                            {
                                if ( _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "NULL" ) || _tokensOfData[ _tFieldIndex ].ToUpper ().Equals ( "-1" ) )
                                {
                                    continue;
                                }

                                if ( _attr.GetType () == typeof ( LanguageCheckAttribute ) )
                                {
                                    ref_obj.buffIcon = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage ( _tokensOfData[ _tFieldIndex ] );
                                }
                            }
                        }

                    }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：buffIcon , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                case 13://skillHitAssort
                    try
                    {
                        //獲取array的每個value
                        string[] _stackList_StrArray = _tokensOfData[ _tFieldIndex ].Split ( RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray () );
                        //將array的每個value由string轉換成指定的資料型態
                        int[] _stackList_Array = new int[ _stackList_StrArray.Length ];
                        // Every element must parse, and one bad element leaves the loop by an
                        // exception, which skips the assignment below so skillHitAssort stays null
                        // on a new object. An empty token splits into one empty string and fails
                        // in the same way.
                        for ( int p = 0 ; p < _stackList_StrArray.Length ; p++ )
                        {
                            _stackList_Array[ p ] = int.Parse ( _stackList_StrArray[ p ] );
                        }
                        //將array轉換得到的值組合成新的array
                        ref_obj.skillHitAssort = _stackList_Array;
                    }
                    catch ( Exception ex ) { UnityEngine.Debug.LogErrorFormat ( "excel：SkillEffectTypeData , field：skillHitAssort , value = {0} , Error：{1}", _tokensOfData[ _tFieldIndex ].ToString (), ex.ToString () ); }
                    break;
                default:
                    // Logged once for every extra token: a row with 16 tokens logs this twice, for
                    // indexes 14 and 15.
                    UnityEngine.Debug.LogError ( "資料數量與欄位數量不符" );
                    break;

            }
        }
    }


    /// <summary>
    /// 一鍵複製
    /// </summary>
    public SkillEffectTypeData Clone ()
    {
        // Ints and string references are copied one to one, but skillHitAssort copies only the
        // array reference, so changing an element through the clone also changes the original.
        return new SkillEffectTypeData ()
        {
            effectTypeID = this.effectTypeID,
            effect = this.effect,
            effectEnum = this.effectEnum,
            content = this.content,
            showWord = this.showWord,
            effectVfx = this.effectVfx,
            effectEndVfx = this.effectEndVfx,
            vfxAnchor = this.vfxAnchor,
            vfxDelTime = this.vfxDelTime,
            actionBreak = this.actionBreak,
            skillGroup = this.skillGroup,
            skillStackType = this.skillStackType,
            buffIcon = this.buffIcon,
            skillHitAssort = this.skillHitAssort,
        };
    }

}
