/*
 * Serves the game's settings tables at runtime and checks them for authoring mistakes. Text
 * lookups build a lowercase "type.member" key from an enum value, read one of three inherited text
 * dictionaries, and pass the text through language conversion and newline handling. Row lookups
 * read a whole table from m_AllSettingsHash by class name, or find rows by a field value through
 * m_classFieldReferenceCache, which SetHashRef fills on first use for each table-and-field pair.
 * The SettingsCheck_ methods read tables through these lookups and report problems with
 * Debug.LogError, then carry on. The TeachingData check must run before the TeachingContinueData
 * check, because it fills TeachingDataContinueIDList, which the later check reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Apart from TeachingDataContinueIDList, the tables, text dictionaries and field-lookup cache used
/// here are members this class inherits, not fields it declares.
/// </summary>
public class SettingsModule : SettingsModuleBase {
	/// <summary>
	/// Each access goes through Singleton&lt;SettingsModule&gt;.Ins rather than a field cached on
	/// this class.
	/// </summary>
	public static SettingsModule Ins { get { return Singleton<SettingsModule>.Ins; } }

	/// <summary>
	/// CheckTeaching_ContinuePoint appends the continuePoint target trigger IDs here, and
	/// SettingsCheck_TeachingContinueData reads them. Nothing in this class removes entries, so
	/// running the TeachingData check again adds the same IDs again; Contains still gives the same
	/// answer.
	/// </summary>
	List<int> TeachingDataContinueIDList = new List<int>();
    public SettingsModule()
    {
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }

    /// <summary>
    /// 取得語系文字 DialogSentence", "ReturnTitle
    /// </summary>
    public string GetGameText(eGameText.DialogSentence eDialogSentence)
    {
        // The key is the enum's full type name and its member name, both lowercased and joined by
        // a dot. For example, member Hello of an enum whose full name is Foo.Bar gives
        // "foo.bar.hello". Unlike the object overload, there is no ContainsKey check before
        // indexing.
        var _str = m_GameTextDialogSentence_Dic[eDialogSentence.GetType().ToString().ToLower() +"."+ eDialogSentence.ToString().ToLower()];

        return GameTextProgress(_str);
    }


    /// <summary>
    /// 取得語系文字 GuideSentence", "ReturnTitle
    /// </summary>
    public string GetGameText(eGameText.GuideSentence eGuideSentence)
    {
        // Uses the same key scheme as the DialogSentence overload, but reads only the
        // guide-sentence dictionary.
        var _str = m_GameTextGuideSentence_Dic[eGuideSentence.GetType().ToString().ToLower() + "." + eGuideSentence.ToString().ToLower()];
        return GameTextProgress(_str);
    }
    /// <summary>
    /// 取得語系文字 UIPhrase", "ReturnTitle
    /// </summary>
    public string GetGameText(object eUIPhrase)
    {
        // Stays empty when no dictionary holds the key, so callers get the processed empty string
        // rather than null.
        string _str = String.Empty;
        // The key comes from the runtime type of the argument, so any enum value, or any object
        // whose ToString gives a member-like name, can be passed in. An enum of a nested type
        // gives the type string that Type.ToString produces, lowercased.
        string _key = eUIPhrase.GetType().ToString().ToLower() + "." + eUIPhrase.ToString().ToLower();
        // Dictionaries are searched in this order: UI phrase, then dialog, then guide. If the same
        // key appears in more than one, the earlier dictionary wins.
        if (m_GameTextUIPhrase_Dic.ContainsKey(_key))
        {
            _str =  m_GameTextUIPhrase_Dic[_key];
        }
        else if (m_GameTextDialogSentence_Dic.ContainsKey(_key))
        {
            _str = m_GameTextDialogSentence_Dic[_key];
        }
        else if (m_GameTextGuideSentence_Dic.ContainsKey(_key))
        {
            _str = m_GameTextGuideSentence_Dic[_key];
        }
        else
        {
            // Only logs. Execution continues, so the empty string still reaches GameTextProgress
            // below.
            Debug.LogError("找不到此文字請檢查 KEY = " + _key);
        }

        return GameTextProgress(_str);
    }

    private string GameTextProgress(string iInPutStr) {

        // Language conversion happens only when isSingletonExist reports a LanguageModule
        // instance. Otherwise the text goes on unchanged.
        if (Singleton<LanguageModule>.isSingletonExist()) {

            iInPutStr = Singleton<LanguageModule>.Ins.ConvertToTargetLanguage(iInPutStr);
        }

        // Newline-symbol processing is applied whether or not conversion ran, so every GetGameText
        // result passes through it.
        return Utility.GetTextByNewLineSymbol(iInPutStr);
    }

    /// <summary>
    ///  取得遊戲腳本中的資料
    /// </summary>
    public List<T> GetSettingsData<T>() where T : class, new()
    {

        // Tables are keyed by the short class name, without its namespace, so the stored object
        // must be exactly a List<T> for the cast below to succeed.
        string _refToClassName = typeof(T).Name;
        // A null entry for the class name is the only failure case. It logs and returns null, so
        // callers that iterate the result directly need the table to be present.
        if (m_AllSettingsHash[_refToClassName] != null)
        {
            return (List<T>)m_AllSettingsHash[_refToClassName];
        }
        else
        {
            Debug.LogError("SettingsData not found :" + _refToClassName);
            return null;
        }

    }
    /// <summary>
    /// 取得Settings物件
    /// </summary>
    public T GetSettingsObj_ByPrimaryKey<T>(Enum iExcelFieldEnum, object iKeyValue) where T : class, new()
    {
        Type _getType = typeof(T);
        string _refToClassName = _getType.Name;

        var _keyEnumType = iExcelFieldEnum.GetType();
        // Strips the "ExcelEnum." prefix from the enum's full type name. For an enum whose full
        // name is ExcelEnum.EquipData, this leaves "EquipData", which must equal typeof(T).Name.
        var _tmp = _keyEnumType.ToString().Replace("ExcelEnum.", string.Empty);
        // Stops a field enum from one table being used to query another table. The mismatch is
        // logged and null is returned before any reflection runs.
        if (_tmp != _refToClassName)
        {
            Debug.LogError("Enum iExcelFieldEnum 列舉欄位錯誤");
            return null;
        }


        // The enum member name is used as the field name, so member names must match the public
        // field names of T exactly, including case.
        return GetSettingsObj_ByPrimaryKey<T>(iExcelFieldEnum.ToString(), iKeyValue);
    }

    /// <summary>
    /// 取得Settings物件
    /// </summary>
    private T GetSettingsObj_ByPrimaryKey<T>(string iFieldName, object iKeyValue) where T : class, new()
    {

        Type _type = typeof(T);
        string _refToClassName = _type.Name;

        // Rejects List<...> and other generic types. Single-row lookups need the row class itself;
        // list results come from GetSettingsList_ByKey.
        if (_type.IsGenericType)
        {
            Debug.LogError("傳入的 <T>   , Type 不可以是Array型態 ,請改為呼叫其他方法");
            return null;
        }

       

        // Type.GetField(string) finds only public fields, so a key stored in a property or a
        // non-public field is reported as missing.
        var _fieldInfo = _type.GetField(iFieldName);
        if (_fieldInfo == null)
        {
            Debug.LogError("此Class " + _refToClassName + " 不具有欄位：" + iFieldName);
            return null;
        }

        // Allowed key types: string among reference types, and any value type except float and
        // double, such as int, long or an enum. A null iKeyValue has no runtime type, so GetType
        // throws before any check is logged.
        Type _inputKeyType = iKeyValue.GetType();
        if (_inputKeyType.IsClass)
        {
            if (_inputKeyType != typeof(string))
            {
                Debug.LogError("傳入的參數iKeyValue 型態錯誤");
                return null;
            }
        }
        if (_inputKeyType.IsValueType)
        {
            // Floating-point keys are refused outright. Integral and enum keys pass.
            if (_inputKeyType == typeof(float) || _inputKeyType == typeof(double))
            {
                Debug.LogError("傳入的參數iKeyValue 型態錯誤");
                return null;
            }
        }

        // The cache is indexed by this pair of table name and field name, so each field of each
        // table gets its own lookup table.
        var _keyCheck = new KeyCheckClass() { RefToTableClassName = _refToClassName, RefToTableClassFieldName = iFieldName };

        // The index for a table and field is built lazily on first query. The cast that follows
        // assumes SetHashRef leaves a Hashtable under the same key; otherwise the lookup below
        // fails.
        if (m_classFieldReferenceCache[_keyCheck] == null)
        {
            SetHashRef(_keyCheck);
        }

        Hashtable _tmpHash = (Hashtable)m_classFieldReferenceCache[_keyCheck];

        // Rows are found by the key's string form. An int 1001 looks up "1001", and an enum key
        // looks up its member name. A key whose rows were not stored as a List<object> also yields
        // null here.
        var _queryDatas = _tmpHash[iKeyValue.ToString()] as List<object>;
        if (_queryDatas == null)
        {
            Debug.LogError("excel：" + _refToClassName + "的欄位" + iFieldName + "，並沒有填入" + iKeyValue.ToString() + "的資料可以查詢，可能原因：Server Client Settings不一致");
            return null;
        }


        // Succeeds only for exactly one match. The row is cast to T, so the index must hold rows
        // of the table's own class.
        if (_queryDatas.Count == 1)
        {
            return (T)_queryDatas[0];
        }
        else
        {
            // Reached when the key maps to two or more rows, or to an empty list. Primary-key
            // style lookups therefore need unique values in that field.
            Debug.LogError("Settings Log ：Key對應的值，不是單一筆資料(excel：" + _refToClassName + "的欄位" + iFieldName + ")");
            return null;
        }


    }
    /// <summary>
    /// 取得Settings List<T>
    /// </summary>
    public T GetSettingsList_ByKey<T>(Enum iExcelFieldEnum, object iKeyValue, bool iIsNullLog = true) where T : class, new()
    {
        Type _getType = typeof(T);
        // FullName of a closed List<X> looks like "System.Collections.Generic.List`1[[X,
        // assembly-qualified details]]". Removing the prefix and cutting at the first comma leaves
        // "X", or "Namespace.X" when X has a namespace.
        string _tStr = _getType.FullName;

        _tStr = _tStr.Replace("System.Collections.Generic.List`1[[", string.Empty);
        _tStr = _tStr.Split(',')[0];

        var _keyEnumType = iExcelFieldEnum.GetType();
        var _tmp = _keyEnumType.ToString().Replace("ExcelEnum.", string.Empty);
        // The extracted name is compared with the enum type name minus "ExcelEnum.", so the
        // element class must have no namespace for the names to match.
        if (_tmp != _tStr)
        {
            Debug.LogError("Enum iExcelFieldEnum 列舉欄位錯誤");
            return null;
        }

        // Forwards the enum member name as the field name, with the same exact-match requirement
        // as the single-row lookup.
        return GetSettingsList_ByKey<T>(iExcelFieldEnum.ToString(), iKeyValue, iIsNullLog);
    }

    /// <summary>
    /// 取得Settings List<T>
    /// </summary>
    private T GetSettingsList_ByKey<T>(string iFieldName, object iKeyValue, bool iIsNullLog) where T : class, new()
    {
        Type _getType = typeof(T);
        string _refToClassName = _getType.Name;
        // T must be generic. Its first generic argument becomes the row type whose field is
        // queried, and that row type's short name is the table name.
        if (_getType.IsGenericType)
        {
            var _para = _getType.GetGenericArguments();
            _getType = _para[0];
            _refToClassName = _getType.Name;
        }
        else
        {
            Debug.LogError("傳入的 <T>  , Type 需要是List<xxx>的型態  ,請改為呼叫其他方法");
            return null;
        }

        // The field is looked up on the row type, not on the list type, and must be a public
        // field.
        var _fieldInfo = _getType.GetField(iFieldName);
        if (_fieldInfo == null)
        {
            Debug.LogError("此Class " + _refToClassName + " 不具有欄位：" + iFieldName);
            return null;
        }
        // Applies the same key-type rules as the single-row lookup: string or a non-floating value
        // type, and never null.
        Type _inputKeyType = iKeyValue.GetType();
        if (_inputKeyType.IsClass)
        {
            if (_inputKeyType != typeof(string))
            {
                Debug.LogError("傳入的參數iKeyValue 型態錯誤");
                return null;
            }
        }
        if (_inputKeyType.IsValueType)
        {
            if (_inputKeyType == typeof(float) || _inputKeyType == typeof(double))
            {
                Debug.LogError("傳入的參數iKeyValue 型態錯誤");
                return null;
            }
        }

        var _keyCheck = new KeyCheckClass() { RefToTableClassName = _refToClassName, RefToTableClassFieldName = iFieldName };

        // Shares the lazily built per-field index with the single-row lookup, so a field queried
        // both ways builds its index only once.
        if (m_classFieldReferenceCache[_keyCheck] == null)
        {
            SetHashRef(_keyCheck);
        }

        Hashtable _tmpHash = (Hashtable)m_classFieldReferenceCache[_keyCheck];

        // A missing key returns null in both cases. iIsNullLog only decides whether the miss is
        // logged, so callers probing optional keys can pass false.
        var _queryDatas = _tmpHash[iKeyValue.ToString()] as List<object>;
        if (_queryDatas == null)
        {
            if (iIsNullLog)
            {
                Debug.LogError("excel：" + _refToClassName + "的欄位" + iFieldName + "，並沒有填入" + iKeyValue.ToString() + "的資料可以查詢，可能原因：Server Client Settings不一致、或者改表後RD並未同步修改到程式碼");
            }
            return null;
        }



        // Builds a fresh List<X> through reflection, so callers get a new list on every call. The
        // row objects inside it are the same instances held in the index.
        Type listType = typeof(List<>);
        Type t = listType.MakeGenericType(_getType);
        var TypeObj = Activator.CreateInstance(t);

        // Each stored row goes through List<X>.Add, so a row that is not an X makes Invoke throw.
        // The Add method is looked up again for every item.
        foreach (var _item in _queryDatas)
        {
            var _add = TypeObj.GetType().GetMethod("Add");
            _add.Invoke(TypeObj, new object[] { _item });
        }

        // Casting to T works when T is List<X> itself. A different generic type with the same
        // first argument would fail this cast.
        return (T)TypeObj;
    }
    
    public void Settings_DataLogicCheck()
    {
    }

    /// <summary>
    /// 檢查逐奎 中 的LineUpData 是否都有對應到RoleMainData
    /// </summary>
    private void SettingsCheck_LineUpDataCheck()
    {
        //所有 LineUp中所有的逐奎 的總和，
        //需要能夠逐一對應  【 召喚頁面 】 所需要看到的內容
        //【 召喚頁面 】 所需要看到的內容是 RoleMainData 中 info 欄位不為空 的資料
        //故原則上 逐奎們 都必須連動到 info 掛載資料 的 RoleMainData 資料的其中之一的RoleMainID
        var _roleMain = GetSettingsData<RoleMainData>();
        // Every enemy slot in the lineup tables must resolve, after its quality is added, to a
        // roleMainID present in RoleMainData.
        var _lineUp = GetSettingsData<EnemyLineupData>();

        // roleMainID to row map used by all of the CheckLineUpQuality calls below. Null rows in
        // RoleMainData are skipped.
        Dictionary<int, RoleMainData> _tmpHash_RoleMainInfo = new Dictionary<int, RoleMainData>();

        foreach (var _mainData in _roleMain)
        {
            if (_mainData != null)
            {
                // For a duplicated roleMainID, the first row is kept and each later one is logged,
                // so lookups use the earliest row.
                if (_tmpHash_RoleMainInfo.ContainsKey(_mainData.roleMainID))
                {
                    Debug.LogError(_mainData.roleMainID + " RoleMainID 重父~!!");
                }
                else
                {
                    _tmpHash_RoleMainInfo.Add(_mainData.roleMainID, _mainData);
                }
            }
        }

        // Standalone lineups are checked with no outside quality, so a slot with zero quality is
        // looked up by its bare enemy ID.
        foreach (var _data in _lineUp)
        {
            if (_data != null)
            {
                CheckLineUpQuality(_tmpHash_RoleMainInfo, _data);
            }
        }

        var _group = GetSettingsData<EnemyGroupData>();
        foreach (var _data in _group)
        {
            if (_data != null)
            {
                if (_data.lineupID != null)
                {
                    // Group rows pass their enemyQuality as the outside quality. It is used only
                    // for slots whose own quality is not positive.
                    CheckLineUpQuality(_tmpHash_RoleMainInfo, _data.lineupID, _data.enemyQuality, "來自外部的品質 EnemyGroupData : " + _data.groupID + " 品質 " + _data.enemyQuality);
                }
                else
                {
                    Debug.LogError(_data.groupID + " 的 LineUpData 為空請 大偉檢察~!!");
                }
            }
        }

        // Experiment lineup rows are bucketed by lineupGroup so that each section can check every
        // lineup in its group.
        var _experimentLineUp = GetSettingsData<ExperimentLineupData>();
        Dictionary<int, List<ExperimentLineupData>> _tmpLineUpGroup_hash = new Dictionary<int, List<ExperimentLineupData>>();

        foreach (var _data in _experimentLineUp)
        {
            if (_data != null)
            {
                if (!_tmpLineUpGroup_hash.ContainsKey(_data.lineupGroup))
                {
                    _tmpLineUpGroup_hash.Add(_data.lineupGroup, new List<ExperimentLineupData>());
                }
                _tmpLineUpGroup_hash[_data.lineupGroup].Add(_data);
            }
        }

        var _experimentSectionLineUp = GetSettingsData<ExperimentSectionData>();
        foreach (var _data in _experimentSectionLineUp)
        {
            if (_data != null)
            {
                if (_data.lineupGroup != null)
                {
                    // A section whose group key has no experiment lineup rows is skipped without a
                    // log. Only a null lineupGroup reference is reported.
                    if (_tmpLineUpGroup_hash.ContainsKey(_data.lineupGroup.lineupGroup))
                    {
                        foreach (var _item in _tmpLineUpGroup_hash[_data.lineupGroup.lineupGroup])
                        {
                            if (_item != null)
                            {
                                // enemyLineupID here holds the EnemyLineupData row itself, which
                                // is checked with the section's quality as the outside quality.
                                CheckLineUpQuality(_tmpHash_RoleMainInfo, _item.enemyLineupID, _data.enemyQuality, "來自外部的品質 ExperimentSectionData : " + _data.experimentSectionID + " 品質 " + _data.enemyQuality);
                            }
                        }
                    }
                }
                else
                {
                    Debug.LogError("LineUpSection : " + _data.experimentSectionID + " 的 LineUpGroup 為空");
                }
            }
        }
    }

    /// <summary>
    /// Checks the five enemy slots of one lineup. A slot counts only when its enemy ID is positive.
    /// Its lookup ID is the enemy ID plus the slot quality when that is positive, otherwise plus
    /// iOutQuality when that is positive, otherwise the bare ID. Example: enemyID_1 = 100000,
    /// enemyQuality_1 = 0, iOutQuality = 3 gives 100003; with enemyQuality_1 = 2 it gives 100002
    /// whatever iOutQuality is.
    /// </summary>
    void CheckLineUpQuality(Dictionary<int, RoleMainData> iRoleMainDataHash, EnemyLineupData iLineUp, int iOutQuality = -1, string iOutLog = "") {

        var _mainID = iLineUp.enemyID_1;
        if (_mainID > 0)
        {
            if (iLineUp.enemyQuality_1 > 0)
            {
                _mainID += iLineUp.enemyQuality_1;
            }
            else if (iOutQuality > 0)
            {
                _mainID += iOutQuality;
            }

            if (!iRoleMainDataHash.ContainsKey(_mainID))
            {
                // iOutLog names the outside source (group or section) so the message shows where
                // the added quality came from. It is empty for standalone lineups.
                Debug.LogError(iOutLog + "\n" +
                    iLineUp.enemyLineupID + " : Enemy1 的品質+ID " + _mainID + " 找不到資料 請大偉檢察~!!");
            }
        }

        // Slots 2 to 5 repeat the slot-1 rule independently. Each resets _mainID from its own
        // enemy ID, so an addition from one slot never carries into the next.
        _mainID = iLineUp.enemyID_2;
        if (_mainID > 0)
        {
            if (iLineUp.enemyQuality_2 > 0)
            {
                _mainID += iLineUp.enemyQuality_2;
            }
            else if (iOutQuality > 0)
            {
                _mainID += iOutQuality;
            }

            if (!iRoleMainDataHash.ContainsKey(_mainID))
            {
                Debug.LogError(iOutLog + "\n" +
                    iLineUp.enemyLineupID + " : Enemy2 的品質+ID " + _mainID + " 找不到資料 請大偉檢察~!!");
            }
        }

        _mainID = iLineUp.enemyID_3;
        if (_mainID > 0)
        {
            if (iLineUp.enemyQuality_3 > 0)
            {
                _mainID += iLineUp.enemyQuality_3;
            }
            else if (iOutQuality > 0)
            {
                _mainID += iOutQuality;
            }

            if (!iRoleMainDataHash.ContainsKey(_mainID))
            {
                Debug.LogError(iOutLog + "\n" +
                    iLineUp.enemyLineupID + " : Enemy3 的品質+ID " + _mainID + " 找不到資料 請大偉檢察~!!");
            }
        }

        _mainID = iLineUp.enemyID_4;
        if (_mainID > 0)
        {
            if (iLineUp.enemyQuality_4 > 0)
            {
                _mainID += iLineUp.enemyQuality_4;
            }
            else if (iOutQuality > 0)
            {
                _mainID += iOutQuality;
            }

            if (!iRoleMainDataHash.ContainsKey(_mainID))
            {
                Debug.LogError(iOutLog + "\n" +
                    iLineUp.enemyLineupID + " : Enemy4 的品質+ID " + _mainID + " 找不到資料 請大偉檢察~!!");
            }
        }

        _mainID = iLineUp.enemyID_5;
        if (_mainID > 0)
        {
            if (iLineUp.enemyQuality_5 > 0)
            {
                _mainID += iLineUp.enemyQuality_5;
            }
            else if (iOutQuality > 0)
            {
                _mainID += iOutQuality;
            }

            if (!iRoleMainDataHash.ContainsKey(_mainID))
            {
                Debug.LogError(iOutLog + "\n" +
                    iLineUp.enemyLineupID + " : Enemy5 的品質+ID " + _mainID + " 找不到資料 請大偉檢察~!!");
            }
        }
    }


    private void RoleMainCheck()
    {
        // Every RoleMainData row must link an info row. Rows with a phase-two trigger other than
        // -1 also need both phase-two skill references.
        var _roleMain = GetSettingsData<RoleMainData>();
        foreach (RoleMainData item in _roleMain)
        {
            if (item.info == null)
            {
                Debug.LogError(item.roleMainID + " : ROLE MAIN的 INFO 為空~!!");
            }
            else
            {
                // -1 marks "no phase two". Any other value, including 0, requires p2skillGroup and
                // p2skillVfxGroup to be set.
                if (item.info.phase2Trigger != -1)
                {
                    if (item.info.p2skillGroup == null)
                    {
                        Debug.LogError(item.info.name + " ID = : " + item.info.initialRoleMainID + " : p2skillGroup == NULL~!!");
                    }
                    if (item.info.p2skillVfxGroup == null)
                    {
                        Debug.LogError(item.info.name + " ID = : " + item.info.initialRoleMainID + " : p2skillVfxGroup == NULL~!!");
                    }
                }
            }
        }
    }

    private void SettingsCheck_SkillData()
    {
        // Validates ranges in each SkillData row and logs each bad field separately, so one row
        // can produce several messages.
        var _allskills = GetSettingsData<SkillData>();
        foreach (SkillData _skill in _allskills)
        {
            // A skill with no effects is logged once, and continue skips its range checks.
            if (_skill.skillEffects == null || _skill.skillEffects.Length < 1)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 skillEffects 內容為空~!! 請找志明");
                continue;
            }
            for (int i = 0; i < _skill.skillEffects.Length; i++)
            {
                if (_skill.skillEffects[i] <= 0)
                {
                    Debug.LogError("SkillData : " + _skill.skillID + "的 skillEffects 內容為 -1 ~!! 請找志明");
                }
                break;
            }

            // Accepted ranges: startType 0 to 4, singingTime, keepCount and keepTime 0 or more,
            // targetTeam 0 to 2, and mainTarget and subTarget 0 to 19, all inclusive.
            if (_skill.startType < 0 || _skill.startType > 4)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 startType 內容為 " + _skill.startType + " 已經超出範圍~!! 請找志明");
            }
            if (_skill.singingTime < 0)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 singingTime 內容為 " + _skill.singingTime + " 已經超出範圍~!! 請找志明");
            }
            if (_skill.keepCount < 0)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 keepCount 內容為 " + _skill.keepCount + " 已經超出範圍~!! 請找志明");
            }
            if (_skill.keepTime < 0)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 keepTime 內容為 " + _skill.keepTime + " 已經超出範圍~!! 請找志明");
            }
            if (_skill.targetTeam < 0 || _skill.targetTeam > 2)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 targetTeam 內容為 " + _skill.targetTeam + " 已經超出範圍~!! 請找志明");
            }
            if (_skill.mainTarget < 0 || _skill.mainTarget > 19)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 mainTarget 內容為 " + _skill.mainTarget + " 已經超出範圍~!! 請找志明");
            }
            if (_skill.subTarget < 0 || _skill.subTarget > 19)
            {
                Debug.LogError("SkillData : " + _skill.skillID + "的 subTarget 內容為 " + _skill.subTarget + " 已經超出範圍~!! 請找志明");
            }

        }
    }

    /// <summary>
    /// 檢查技能效果是否異常
    /// </summary>
    private void SettingsCheck_SkillEffectData()
    {
        // Validates each SkillEffectData row. Rows whose extraEffect chain starts with a real ID
        // are also walked through CheckExtraEffect to catch loops and missing IDs.
        var _allSkillEffects = GetSettingsData<SkillEffectData>();
        Dictionary<int, List<int>> _tmpLoopEffect = new Dictionary<int, List<int>>();

        foreach (SkillEffectData _skillEffect in _allSkillEffects)
        {
            if (_skillEffect.effectTargetTeam < 0 || _skillEffect.effectTargetTeam > 2)
            {
                Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 effectTargetTeam 內容為 " + _skillEffect.effectTargetTeam + " 已經超出範圍~!! 請找志明");
            }
            if (_skillEffect.effectTargetType < 0)
            {
                Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 effectTargetType 內容為 " + _skillEffect.effectTargetType + " 已經超出範圍~!! 請找志明");
            }
            else
            {

                // The hundreds part of effectTargetType must not exceed 2. For example, 250 gives
                // 2 and passes, while 310 gives 3 and is logged; negative values are reported by
                // the branch above instead.
                int _targetTeam = Mathf.FloorToInt((float)(((float)_skillEffect.effectTargetType) / 100));
                if (_targetTeam > 2)
                {
                    Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 effectTargetType 內容為 " + _skillEffect.effectTargetType + " 已經超出範圍~!! 請找志明");
                }
            }

            // effectReference must be one of 0, 1, 3, 4, 5, 6, 55, 62 or 63. Any other value is
            // logged.
            if (_skillEffect.effectReference != 63 && _skillEffect.effectReference != 62 && _skillEffect.effectReference != 0 && _skillEffect.effectReference != 1
                && _skillEffect.effectReference != 3 && _skillEffect.effectReference != 4 && _skillEffect.effectReference != 5
                && _skillEffect.effectReference != 6 && _skillEffect.effectReference != 55)
            {
                Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 effectReference 內容為 " + _skillEffect.effectReference + " 已經超出範圍~!! 請找志明");
            }
            if (_skillEffect.effectAttributes < 0 || _skillEffect.effectAttributes > 2)
            {
                //-1 是 VD 填的. 不會影響到卡牌
                if (_skillEffect.effectAttributes != -1)
                {
                    Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 effectAttributes 內容為 " + _skillEffect.effectAttributes + " 已經超出範圍~!! 請找志明");
                }
            }
            // eleAttributes must lie in 0 to 6 inclusive.
            if (_skillEffect.eleAttributes < 0 || _skillEffect.eleAttributes > 6)
            {
                Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 eleAttributes 內容為 " + _skillEffect.eleAttributes + " 已經超出範圍~!! 請找志明");
            }

            if (_skillEffect.effectType == null)
            {
                Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 effectType 內容為 NULL~!! 請找志明");
            }
            else
            {
                // Value checks apply only when the effect type's magnitude is above 100. Smaller
                // magnitudes skip both checks below.
                if (_skillEffect.effectType.effect > 100 || _skillEffect.effectType.effect < -100)
                {
                    int _type = _skillEffect.effectType.effect;
                    // Magnitudes 120 to 152, positive or negative, need a positive
                    // effectValuePercent. For example, -130 with effectValuePercent 0 is logged.
                    if ((_type >= 120 && _type <= 152) || (_type <= -120 && _type >= -152))
                    {
                        if (_skillEffect.effectValuePercent <= 0)
                        {
                            Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 type 內容為 " + _skillEffect.effectType.GetSkillEffectByEnum() + " 但是 effectValuePercent 沒有值~!! 請找志明");
                        }

                    }
                    // Magnitudes 101 to 119 and exactly 153, in either sign, need a positive
                    // effectValue instead.
                    if ((_type >= 100 && _type <= 119) || _type == 153 || (_type <= -100 && _type >= -119) || _type == -153)
                    {

                        if (_skillEffect.effectValue <= 0)
                        {
                            Debug.LogError("SkillEffectData : " + _skillEffect.effectID + "的 type 內容為 " + _skillEffect.effectType.GetSkillEffectByEnum() + " 但是 effectValue 沒有值~!! 請找志明");
                        }
                    }
                }
            }

            if (_skillEffect.extraEffect != null && _skillEffect.extraEffect.Length > 0)
            {
                // A first extraEffect entry of -1 means the row has no chain, and the whole array
                // is ignored.
                if (_skillEffect.extraEffect[0] != -1)
                {
                    // A new visited map for each root effect keeps one root's walk from flagging
                    // effects seen while walking another root.
                    _tmpLoopEffect = new Dictionary<int, List<int>>();
                    CheckExtraEffect(_allSkillEffects, _tmpLoopEffect, _skillEffect);
                }
            }
        }
    }

    /// <summary>
    /// Depth-first walk over extraEffect links. iSkillExtraCache maps each visited effectID to the
    /// IDs it links to. Entries are never removed when a branch returns, so an effect reached twice
    /// within one root's walk is reported, whether through a true cycle or through two branches.
    /// Example: 10 links to 20 and 20 links back to 10; the walk reaches 10 again and logs it with
    /// "20" as the listed link.
    /// </summary>
    void CheckExtraEffect(List<SkillEffectData> iSkillEffectData, Dictionary<int, List<int>> iSkillExtraCache, SkillEffectData iTargetEffect)
    {
        // A revisit ends the walk on this path, so recursion stops on any loop.
        if (iSkillExtraCache.ContainsKey(iTargetEffect.effectID))
        {
            string _log = string.Empty;
            for (int i = 0; i < iSkillExtraCache[iTargetEffect.effectID].Count; i++)
            {
                _log += iSkillExtraCache[iTargetEffect.effectID][i] + "\n";
            }
            Debug.LogError(iTargetEffect.effectID + " : 該技能效果即將進入無線迴圈 效果ID為 : " + iTargetEffect.effectID + "\n前一個效果ID為 : " + _log);
        }
        else
        {
            // The effect is marked before its links are followed, so a link back to it is caught
            // as a revisit.
            iSkillExtraCache.Add(iTargetEffect.effectID, new List<int>());

            // The null check sits in the loop condition, so an effect with no extraEffect array
            // adds no links. Entries equal to -1 are skipped, and the remaining entries are still
            // walked.
            for (int i = 0; iTargetEffect.extraEffect != null && i < iTargetEffect.extraEffect.Length; i++)
            {
                if (iTargetEffect.extraEffect[i] != -1)
                {
                    iSkillExtraCache[iTargetEffect.effectID].Add(iTargetEffect.extraEffect[i]);
                    // Linear search over all effects for each link, so the cost grows with table
                    // size times chain length.
                    var _tmpSkillEffrct = iSkillEffectData.Find(x => x.effectID == iTargetEffect.extraEffect[i]);
                    if (_tmpSkillEffrct == null)
                    {
                        Debug.LogError("填寫了一個不存在的 效果ID ID為 : " + iTargetEffect.extraEffect[i]);
                    }
                    else
                    {
                        CheckExtraEffect(iSkillEffectData, iSkillExtraCache, _tmpSkillEffrct);
                    }

                }
            }
        }
    }

    /// <summary>
    /// 檢察特效
    /// </summary>
    private void SettingsCheck_SkillEffectTypeData()
    {
        // Checks visual effect references in SkillEffectTypeData. "-1" in effectVfx or
        // effectEndVfx means none, and that field is skipped.
        var _allSkillEffectTypes = GetSettingsData<SkillEffectTypeData>();
        foreach (SkillEffectTypeData _skillEffect in _allSkillEffectTypes)
        {

            if (_skillEffect.effectVfx != "-1")
            {
                // When a start effect is set, an anchor of -1 is logged, and the asset lookup in
                // the else branch does not run for that row.
                if (_skillEffect.vfxAnchor == -1)
                {
                    Debug.LogError("SkillEffectTypeData : " + _skillEffect.effectTypeID + "的 Vfx 內容為 " + _skillEffect.effectVfx + " 但是 effectVfx 沒有錨點~!! 請找小美");
                }
                else
                {
                    // Anchors above 3 are logged, but the asset lookup below still runs. Values
                    // below -1 are not range-checked.
                    if (_skillEffect.vfxAnchor > 3)
                    {

                        Debug.LogError("SkillEffectTypeData : " + _skillEffect.effectTypeID + "的 Vfx 內容為 " + _skillEffect.effectVfx + " 但是 effectVfx 錨點 為 " + _skillEffect.vfxAnchor + " 超過範圍~!! 請找小美");
                    }

                    AssetRowModule.eAssetType _tmpEnum = AssetRowModule.eAssetType.None;
                    // The resolver reports through its out parameter. eAssetType.None after the
                    // call means the asset ID resolved to nothing.
                    Singleton<AssetRowModule>.Ins.AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(_skillEffect.effectVfx, out _tmpEnum, false);
                    if (_tmpEnum == AssetRowModule.eAssetType.None)
                    {
                        Debug.LogError("SkillEffectTypeData : " + _skillEffect.effectTypeID + "的 Vfx 內容為 " + _skillEffect.effectVfx + " 找不到資源~!! 請找小美");
                    }
                }
            }

            // The end effect is checked only for asset existence. It has no anchor requirement.
            if (_skillEffect.effectEndVfx != "-1")
            {
                AssetRowModule.eAssetType _tmpEnum = AssetRowModule.eAssetType.None;
                Singleton<AssetRowModule>.Ins.AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(_skillEffect.effectEndVfx, out _tmpEnum, false);
                if (_tmpEnum == AssetRowModule.eAssetType.None)
                {
                    Debug.LogError("SkillEffectTypeData : " + _skillEffect.effectTypeID + "的 effectEndVfx 內容為 " + _skillEffect.effectEndVfx + " 找不到資源~!! 請找小美");
                }
            }
        }
    }

    /// <summary>
    /// 檢查 角色的技能包 是否異常
    /// </summary>
    private void SettingsCheck_SkillGroupData()
    {
        // Each skill group needs normalAtk and critAtk. A group whose eight listed skill slots are
        // all null gets one more message.
        var _skillGroup = GetSettingsData<SkillGroupData>();
        foreach (SkillGroupData _skillG in _skillGroup)
        {

            if (_skillG.normalAtk == null)
            {
                Debug.LogError("SkillGroupData : " + _skillG.skillGroupID + "的 normalAtk 內容為空~!! 請找志明");
            }

            if (_skillG.critAtk == null)
            {
                Debug.LogError("SkillGroupData : " + _skillG.skillGroupID + "的 critAtk 內容為空~!! 請找志明");
            }

            // critAtk is not part of this all-empty test, so a group with only critAtk set is
            // still reported as entirely empty.
            if (_skillG.normalAtk == null && _skillG.loopSkill == null && _skillG.activeSkill == null
                && _skillG.awakeningSkill == null && _skillG.awakeningSubSkill == null && _skillG.phase2 == null
                && _skillG.passive1Skill == null && _skillG.passive2Skill == null)
            {
                Debug.LogError("SkillGroupData : " + _skillG.skillGroupID + "的 技能內容[ 全 ]為空~!! 請找志明");
            }
        }
    }

    private void SettingsCheck_TeachingData()
    {
        // Rows are grouped by teachingTriggerCheck_ID in table order, and that order matters to
        // the index-based checks later.
        var _allSkillEffects = GetSettingsData<TeachingData>();
        Dictionary<int, List<TeachingData>> _ListToDic = new Dictionary<int, List<TeachingData>>();
        //1.先建立family群組資料陣列
        for (int i = 0; i < _allSkillEffects.Count; i++)
        {
            if (_ListToDic.ContainsKey(_allSkillEffects[i].teachingTriggerCheck_ID))
            {
                _ListToDic[_allSkillEffects[i].teachingTriggerCheck_ID].Add(_allSkillEffects[i]);
            }
            else
            {
                _ListToDic.Add(_allSkillEffects[i].teachingTriggerCheck_ID, new List<TeachingData>() { _allSkillEffects[i] });
            }

        }
        //1.5.先跑ContinuePoint資料陣列
        CheckTeaching_ContinuePoint(_allSkillEffects, _ListToDic);

        //2.檢查 家族資料
        foreach (var item in _ListToDic)
        {
            // Each group may also include rows that CheckTeaching_ContinuePoint appended under
            // their continuePoint target ID, so those rows are validated as members of that group.
            CheckTeachingGroup(item.Value, item.Key);
        }
    }

    private void SettingsCheck_TeachingContinueData()
    {
        // Groups TeachingContinueData rows by trigger ID and checks them with rules close to, but
        // looser than, the TeachingData rules.
        var _allSkillEffects = GetSettingsData<TeachingContinueData>();
        Dictionary<int, List<TeachingContinueData>> _ListToDic = new Dictionary<int, List<TeachingContinueData>>();
        //1.先建立family群組資料陣列
        for (int i = 0; i < _allSkillEffects.Count; i++)
        {
            if (_ListToDic.ContainsKey(_allSkillEffects[i].teachingTriggerCheck_ID))
            {
                _ListToDic[_allSkillEffects[i].teachingTriggerCheck_ID].Add(_allSkillEffects[i]);
            }
            else
            {
                _ListToDic.Add(_allSkillEffects[i].teachingTriggerCheck_ID, new List<TeachingContinueData>() { _allSkillEffects[i] });
                // The first row of each trigger group must have a trigger ID that some
                // TeachingData continuePoint targets. This depends on SettingsCheck_TeachingData
                // having filled TeachingDataContinueIDList earlier in this instance.
                if (!TeachingDataContinueIDList.Contains(_allSkillEffects[i].teachingTriggerCheck_ID))
                {
                    Debug.LogErrorFormat("TeachingContinueData settings ，欄位TriggerTeachingCheck_ID={0}，在TeachingData的continuePoint找不到,需要填入唯一一筆的對應", _allSkillEffects[i].teachingTriggerCheck_ID);
                }
            }
        }

        //2.檢查 家族資料
        foreach (var item in _ListToDic)
        {
            CheckTeachingContinueGroup(item.Value, item.Key);
        }
    }

    /// <summary>
    ///  檢查 VFX 資料
    /// </summary>
    private void SettingsCheck_VfxData() {

        // For each effect row: a flying projectile needs a positive speed, and decideTarget 1
        // needs vfxTarget1 to be something other than "-1". Null rows are skipped.
        var _vfxs = GetSettingsData<SkillVFXData>();

        foreach (var _vfx in _vfxs) {

            if (_vfx != null)
            {
                if (_vfx.vfxFlying != "-1")
                {
                    if (_vfx.vfxFlyingSpeed <= 0)
                    {
                        Debug.LogError(_vfx.vfxID + "的飛行道具ID : " + _vfx.vfxFlying + "沒有飛行速度 ~!!");
                    }
                }
                if (_vfx.decideTarget == 1)
                {
                    if (_vfx.vfxTarget1 == "-1")
                    {
                        Debug.LogError(_vfx.vfxID + "的decideTarget : " + _vfx.decideTarget + "沒有CallTarget物件 ~!!");
                    }
                }
            }
        }
    }

    /// <summary>
    /// 檔查 家族教學群組資料,源源不絕(虐)的設定
    /// </summary>
    private void CheckTeachingGroup(List<TeachingData> iTarget_teachingDataList, int iTriggerTeachingCheck_ID)
    {
        // Finds the rows that start a run of story-button inputs, then runs the input and reward
        // checks for the group.
        string _storyBtnInputID = "storybtn";
        List<int> _leadingStoryIndexList = new List<int>();

        //只在 同一個ID下出現  >>同ID除了EnableInputID為StoryBtn 別的都不會在Btn/Input事件觸發時 影響到此筆資料 的資料清單
        for (int i = 0; i < iTarget_teachingDataList.Count; i++)
        {
            string _iEnableInputID = iTarget_teachingDataList[i].enableInputID.ToLower().Trim();
            string _iEnableInputIDBack = string.Empty;
            if (i > 0)
            {
                _iEnableInputIDBack = iTarget_teachingDataList[i - 1].enableInputID.ToLower().Trim();
            }

            // A run starts where the input is "storybtn" and the previous input is not. For inputs
            // [20_1, storybtn, storybtn, 5_2, storybtn], the leading indices are 1 and 4. Index 0
            // can lead because the previous value defaults to empty.
            if (_iEnableInputID == _storyBtnInputID && _iEnableInputIDBack != _storyBtnInputID)
            {
                _leadingStoryIndexList.Add(i);
            }
        }

        // Both checks use the same group order. The leading indices are valid only for this list.
        CheckTeaching_InputID(iTarget_teachingDataList, _leadingStoryIndexList, iTriggerTeachingCheck_ID, _storyBtnInputID);
        CheckTeaching_Reward(iTarget_teachingDataList, iTriggerTeachingCheck_ID);
    }


    /// <summary>
    /// 檢查 教學 InputID 是否異常
    /// </summary>
    private void CheckTeaching_InputID(List<TeachingData> iTarget_teachingDataList, List<int> _leadingStoryIndexList, int iTriggerTeachingCheck_ID, string _storyBtnInputID)
    {

        //連續劇情若有使用 則 此TeachingID 連接此表  應該檢查 連續劇情是否設定名稱了!
        for (int i = 0; i < _leadingStoryIndexList.Count; i++)
        {
            // Leading story rows must name a take and a talk string. The comparison with "-1" is
            // exact here, without lowercasing or trimming.
            if (iTarget_teachingDataList[_leadingStoryIndexList[i]].takeName == "-1")
            {
                Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料是教學對話的開始，必須指定劇情的takeName，不可以寫-1", iTriggerTeachingCheck_ID, _leadingStoryIndexList[i] + 1);
            }

            if (iTarget_teachingDataList[_leadingStoryIndexList[i]].talkStr == "-1")
            {
                Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料是教學對話的開始，talkStr，不可以寫-1", iTriggerTeachingCheck_ID, _leadingStoryIndexList[i] + 1);
            }
        }

        // 因為所有InputID都不要區分大小寫，故先轉小寫存入暫存變數比較穩妥
        for (int i = 0; i < iTarget_teachingDataList.Count; i++)
        {

            // An input ID of "1" is always logged, even though the numeric branch below would
            // accept it as parsable.
            if (iTarget_teachingDataList[i].enableInputID.ToLower().Trim() == "1")
            {
                Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id不可能是1，1是自由輸入 會無法進入下一筆輸入的真測狀態", iTriggerTeachingCheck_ID, i + 1);
            }

            // Purely alphabetic IDs are button IDs. Anything with digits, underscores or other
            // characters, including "-1", takes the pointer branch.
            if (IsEng(iTarget_teachingDataList[i].enableInputID))//只有是纯输入英文（非数字和汉字），IsEng会返回true
            {//例如 storybtn


                //可以用動畫特效 強制繼續劇情的按鈕!~表格 設定的 繼續劇情，
                //劇情編輯器的繼續劇情是storybtn，甚麼時候需要動畫，甚麼時候要送storybtn~ 去劇情編輯器按鈕後方 自己填
             
                if (iTarget_teachingDataList[i].enableInputID.ToLower().Trim() != _storyBtnInputID && iTarget_teachingDataList[i].enableInputID.ToLower().Trim() != TeachingModule.FighttingBtnID)
                {
                    // Button IDs are compared after lowercasing, so TeachingModule.FighttingBtnID
                    // has to be all lowercase to ever match.
                    Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，劇情編輯器的Input id 是{2}，目前填寫錯誤", iTriggerTeachingCheck_ID, i + 1, _storyBtnInputID);
                }
                // Fighting-button rows need repeatable 0 or 2. Trigger ID 890000101 is exempt from
                // this rule.
                if (iTarget_teachingDataList[i].enableInputID.ToLower().Trim() == TeachingModule.FighttingBtnID && iTarget_teachingDataList[i].repeatable != 0 && iTarget_teachingDataList[i].repeatable != 2 && iTarget_teachingDataList[i].teachingTriggerCheck_ID != 890000101)
                {
                    Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id 是{2}，repeatable欄位必填0或2", iTriggerTeachingCheck_ID, i + 1, TeachingModule.FighttingBtnID);
                }
                // Button rows must leave touchSmallTalkStr as "-1".
                if (iTarget_teachingDataList[i].touchSmallTalkStr.ToLower().Trim() != "-1")
                {
                    Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id 是{2}，touchSmallTalkStr欄位必填-1", iTriggerTeachingCheck_ID, i + 1, iTarget_teachingDataList[i].enableInputID);
                }
            }
            else
            {//例如 20_1 , 表示需要被指定InputPointTable 中的指標 。 如顯示出來的話 應該可以看到一個 寶箱~XD
                ///parse 到 int中為-1 (-1是該ID的系統代號)，表示格式錯誤
                int _tmpInt = -1;
                // Underscores are removed before parsing, so "20_1" parses as 201. A failed parse
                // is treated like the sentinel -1.
                if (!int.TryParse(iTarget_teachingDataList[i].enableInputID.ToLower().Trim().Replace("_", string.Empty), out _tmpInt))
                    _tmpInt = -1;
                // "-1" itself parses to -1, so it lands here together with malformed IDs such as
                // "a_1" combined with digits.
                if (_tmpInt == -1)
                {
                    // Only the first row of a group may use -1 or an unparsable ID, and then its
                    // reward must be set. Every later row is reported as a format error.
                    if (i == 0)//第一筆可以為Null
                    {
                        if (iTarget_teachingDataList[i].reward == null)
                        {
                            Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id 是{2}，reward欄位應該不是-1", iTriggerTeachingCheck_ID, i + 1, iTarget_teachingDataList[i].enableInputID.ToLower().Trim());
                        }
                    }
                    else {
                        Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id 是{2}，目前填寫的格式錯誤，應該是類似 [數字_數字] 的填寫方式", iTriggerTeachingCheck_ID, i + 1, iTarget_teachingDataList[i].enableInputID.ToLower().Trim());
                    }
                }
                // Pointer rows must set both takeName and talkStr to "-1". Either one set is
                // enough to log.
                if (iTarget_teachingDataList[i].takeName.ToLower().Trim() != "-1" || iTarget_teachingDataList[i].talkStr.ToLower().Trim() != "-1")
                {
                    Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，請玩家點選畫面上的指標時，欄位takeName與talkStr都要填寫為-1", iTriggerTeachingCheck_ID, i + 1);
                }
            }
        }
    }

    /// <summary>
    /// 檢查 教學 InputID 是否異常
    /// </summary>
    private void CheckTeachingContinueGroup(List<TeachingContinueData> iTarget_teachingDataList, int iTriggerTeachingCheck_ID)
    {
        // Applies the same leading-story detection as CheckTeachingGroup, but for
        // TeachingContinueData rows. No reward check follows.
        string _storyBtnInputID = "storybtn";
        List<int> _leadingStoryIndexList = new List<int>();

        //只在 同一個ID下出現  >>同ID除了EnableInputID為StoryBtn 別的都不會在Btn/Input事件觸發時 影響到此筆資料 的資料清單
        for (int i = 0; i < iTarget_teachingDataList.Count; i++)
        {
            string _iEnableInputID = iTarget_teachingDataList[i].enableInputID.ToLower().Trim();
            string _iEnableInputIDBack = string.Empty;
            if (i > 0)
            {
                _iEnableInputIDBack = iTarget_teachingDataList[i - 1].enableInputID.ToLower().Trim();
            }

            if (_iEnableInputID == _storyBtnInputID && _iEnableInputIDBack != _storyBtnInputID)
            {
                _leadingStoryIndexList.Add(i);
            }
        }

        CheckTeachingContinueDataRule(iTarget_teachingDataList, _leadingStoryIndexList, iTriggerTeachingCheck_ID, _storyBtnInputID);
    }
  /// <summary>
    /// 檢查 教學續接繼續類型 InputID 是否異常
    /// </summary>
  private void CheckTeachingContinueDataRule(List<TeachingContinueData> iTarget_teachingDataList, List<int> _leadingStoryIndexList, int iTriggerTeachingCheck_ID, string _storyBtnInputID)
    {

        //連續劇情若有使用 則 此TeachingID 連接此表  應該檢查 連續劇情是否設定名稱了!
        for (int i = 0; i < _leadingStoryIndexList.Count; i++)
        {
            if (iTarget_teachingDataList[_leadingStoryIndexList[i]].takeName == "-1")
            {
                Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料是教學對話的開始，必須指定劇情的takeName，不可以寫-1", iTriggerTeachingCheck_ID, _leadingStoryIndexList[i] + 1);
            }

            if (iTarget_teachingDataList[_leadingStoryIndexList[i]].talkStr == "-1")
            {
                Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料是教學對話的開始，talkStr，不可以寫-1", iTriggerTeachingCheck_ID, _leadingStoryIndexList[i] + 1);
            }
        }

        // 因為所有InputID都不要區分大小寫，故先轉小寫存入暫存變數比較穩妥
        for (int i = 0; i < iTarget_teachingDataList.Count; i++)
        {

            if (iTarget_teachingDataList[i].enableInputID.ToLower().Trim() == "1")
            {
                Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id不可能是1，1是自由輸入 會無法進入下一筆輸入的真測狀態", iTriggerTeachingCheck_ID, i + 1);
            }

            // In continue data, alphabetic IDs must be exactly "storybtn". The fighting-button ID
            // accepted in TeachingData is logged here.
            if (IsEng(iTarget_teachingDataList[i].enableInputID))//只有是纯输入英文（非数字和汉字），IsEng会返回true
            {//例如 storybtn


                //可以用動畫特效 強制繼續劇情的按鈕!~表格 設定的 繼續劇情，
                //劇情編輯器的繼續劇情是storybtn，甚麼時候需要動畫，甚麼時候要送storybtn~ 去劇情編輯器按鈕後方 自己填
             
                if (iTarget_teachingDataList[i].enableInputID.ToLower().Trim() != _storyBtnInputID)
                {
                    Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，劇情編輯器的Input id 是{2}，目前填寫錯誤", iTriggerTeachingCheck_ID, i + 1, _storyBtnInputID);
                }

                if (iTarget_teachingDataList[i].touchSmallTalkStr.ToLower().Trim() != "-1")
                {
                    Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id 是{2}，touchSmallTalkStr欄位必填-1", iTriggerTeachingCheck_ID, i + 1, iTarget_teachingDataList[i].enableInputID);
                }
            }
            else
            {//例如 20_1 , 表示需要被指定InputPointTable 中的指標 。 如顯示出來的話 應該可以看到一個 寶箱~XD
                ///parse 到 int中為-1 (-1是該ID的系統代號)，表示格式錯誤
                int _tmpInt = -1;
                if (!int.TryParse(iTarget_teachingDataList[i].enableInputID.ToLower().Trim().Replace("_", string.Empty), out _tmpInt))
                    _tmpInt = -1;
                // Unlike TeachingData, the first row gets no exception. A -1 or unparsable pointer
                // ID is logged at any index.
                if (_tmpInt == -1)
                {
                        Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，Input id 是{2}，目前填寫的格式錯誤，應該是類似 [數字_數字] 的填寫方式", iTriggerTeachingCheck_ID, i + 1,iTarget_teachingDataList[i].enableInputID.ToLower().Trim());
                }
                if (iTarget_teachingDataList[i].takeName.ToLower().Trim() != "-1" || iTarget_teachingDataList[i].talkStr.ToLower().Trim() != "-1")
                {
                    Debug.LogErrorFormat("TeachingContinueData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，請玩家點選畫面上的指標時，欄位takeName與talkStr都要填寫為-1", iTriggerTeachingCheck_ID, i + 1);
                }
            }
        }
    }

    /// <summary>
    /// 檢查 教學 獎勵
    /// </summary>
    private void CheckTeaching_Reward(List<TeachingData> iTarget_teachingDataList, int iTriggerTeachingCheck_ID)
    {

        // Only the first row of a group may carry a reward. That row must then be a bare reward
        // row: repeatable 0 or 2, and input, talk and take all exactly "-1".
        string _notUseStr = "-1";
        for (int i = 0; i < iTarget_teachingDataList.Count; i++)
        {
            if (iTarget_teachingDataList[i].reward != null)
            {
                if (i == 0)
                {
                    // && binds tighter than ||, so this logs when repeatable is neither 0 nor 2,
                    // or when any of the three text fields differs from "-1". The comparisons are
                    // case-sensitive and untrimmed.
                    if (iTarget_teachingDataList[i].repeatable != 0 && iTarget_teachingDataList[i].repeatable != 2
                        || iTarget_teachingDataList[i].enableInputID != _notUseStr
                        || iTarget_teachingDataList[i].talkStr != _notUseStr
                        || iTarget_teachingDataList[i].takeName != _notUseStr)
                    {
                        Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，如果reward欄位不是null，則repeatable必填0或2，enableInputID必填-1,talkStr必填-1，takeName必填-1", iTriggerTeachingCheck_ID, i + 1);

                    }
                }
                else
                {
                    // Any reward on a later row is logged, whatever its other fields hold.
                    Debug.LogErrorFormat("TeachingData settings ，第一個欄位TriggerTeachingCheck_ID={0}中的第{1}筆資料，一個group內(同teachingTriggerCheck_ID)，只有第一筆的reward欄位可能不是null，其他的都只能是Null", iTriggerTeachingCheck_ID, i + 1);
                }

            }
        }
    }

    //不看村 小類觸發 看村 大類觸發
    void CheckTeaching_ContinuePoint(List<TeachingData> iTarget_teachingDataList, Dictionary<int, List<TeachingData>> _ListToDic)
    {

        // Runs over the whole TeachingData table, not over one group, so every index check here (i
        // == 0, scanning downward) uses table order.
        for (int i = 0; i < iTarget_teachingDataList.Count; i++)
        {
            if (iTarget_teachingDataList[i].continuePoint != null)
            {
                // Only the first continuePoint element supplies the target trigger ID.
                int _thisID = iTarget_teachingDataList[i].continuePoint[0].teachingTriggerCheck_ID;
                int _thisActionID = iTarget_teachingDataList[i].teachingAction_ID;

                // The target ID must not match any existing group. That includes every
                // TeachingData trigger ID and any earlier continuePoint target. A collision still
                // appends the row to that group before logging.
                if (_ListToDic.ContainsKey(_thisID))
                {
                    _ListToDic[_thisID].Add(iTarget_teachingDataList[i]);
                    Debug.LogErrorFormat("TeachingData settings ，teachingAction_ID={0}中的資料，在TeachingData的continuePoint欄位ID都要有唯一一筆的對應,不可能重覆", _thisActionID);
                }
                else
                {
                    _ListToDic.Add(_thisID, new List<TeachingData>() { iTarget_teachingDataList[i] });
                    // New target IDs are recorded for SettingsCheck_TeachingContinueData to
                    // confirm later.
                    TeachingDataContinueIDList.Add(iTarget_teachingDataList[i].continuePoint[0].teachingTriggerCheck_ID);
                }

                // The first row of the whole table may not have a continuePoint.
                if (i == 0)
                {
                    Debug.LogErrorFormat("TeachingData settings ，teachingAction_ID={0}中的資料，在TeachingData的第1筆不可能有continuePoint ID", _thisActionID);
                }

                // From this row downward, including itself, some row with the same trigger ID must
                // have repeatable 0 or 2.
                if (IsCheckRepeatableDown(i, iTarget_teachingDataList) == false)
                {
                    Debug.LogErrorFormat("TeachingData settings ，teachingAction_ID={0}中的資料，TeachingData中，同一個觸發ID系列的教學，有continuePoint的該筆資料往下找(包含自己)，找不到一筆repeatable為0或2的資料", _thisActionID);
                }
            }

            // Each repeatable-0 row needs exactly one later row with its trigger ID and repeatable
            // 2.
            if (iTarget_teachingDataList[i].repeatable == 0)
            {
                if (IsCheckRepeatableEnd(i, iTarget_teachingDataList) == false)
                {
                    Debug.LogErrorFormat("TeachingData settings ，teachingAction_ID={0}中的資料，TeachingData中，同一個觸發ID系列的教學，如果清單中repeatable出現為0的，一定存在某[唯一]一筆repeatable=2,且2一定出現在0之後", iTarget_teachingDataList[i].teachingAction_ID);
                }

            }
        }

        // Runs once after the per-row checks, on the whole table.
        IsCheckRepeatableUp(iTarget_teachingDataList);
    }
    /// <summary>
    /// Scans from index num to the end and returns true at the first row that shares num's trigger
    /// ID and has repeatable 0 or 2. The row at num itself counts.
    /// </summary>
    bool IsCheckRepeatableDown(int num, List<TeachingData> iTarget_teachingDataList)
    {
        for (int i = num; i < iTarget_teachingDataList.Count; i++)
        {
            if (iTarget_teachingDataList[i].teachingTriggerCheck_ID == iTarget_teachingDataList[num].teachingTriggerCheck_ID)
            {
                if (iTarget_teachingDataList[i].repeatable == 0 || iTarget_teachingDataList[i].repeatable == 2)
                {
                    return true;
                }
            }
        }
        return false;
    }
    ///往回找代表 找到所有的繼續點 有包含自己
    void IsCheckRepeatableUp(List<TeachingData> iTarget_teachingDataList)
    {
        // If the table's last row has input "fighttingResult" (exact case), the only check is that
        // its repeatable is 2, and the continue-point scan is skipped.
        if (iTarget_teachingDataList[iTarget_teachingDataList.Count - 1].enableInputID == "fighttingResult")
        {
            if (iTarget_teachingDataList[iTarget_teachingDataList.Count - 1].repeatable != 2) {
                Debug.LogErrorFormat("TeachingData settings ，teachingAction_ID={0}中的資料，最後一筆資料enableInputID為fighttingResult,repeatable一定要是2", iTarget_teachingDataList[iTarget_teachingDataList.Count - 1].teachingAction_ID);
            }
            return;
        }
        List<int> _continueIndex = new List<int>();
        for (int i = iTarget_teachingDataList.Count - 1; i >= 0; i--)
        {
            // && binds tighter than ||, so a row qualifies when its input is not "-1" and
            // repeatable is 0, or when repeatable is 2 whatever its input. Indices are collected
            // from the end, so the list is in descending order.
            if (iTarget_teachingDataList[i].enableInputID != "-1" && iTarget_teachingDataList[i].repeatable == 0 || iTarget_teachingDataList[i].repeatable == 2)
            {
                _continueIndex.Add(i);
            }
        }

        // Each pair of neighbouring qualifying indices is scanned inclusively for a continuePoint.
        // For indices 9, 6 and 2, the ranges are 9 to 6 and 6 to 2; the lowest index has no pair.
        // Only a count of zero is logged.
        for (int ii = 0; ii < _continueIndex.Count; ii++)
        {
            if ((ii + 1) < _continueIndex.Count)
            {
                int _ifHasCont = 0;
                for (int i = _continueIndex[ii]; i >= _continueIndex[ii + 1]; i--)
                {
                    if (iTarget_teachingDataList[i].continuePoint != null)
                    {
                        _ifHasCont++;
                    }
                }
                if (_ifHasCont == 0)
                {
                    Debug.LogErrorFormat("TeachingData settings ，teachingAction_ID={0}中的資料，TeachingData中，同一個觸發ID系列的教學，某一筆資料repeatable為0或2，往上找(包含自己)在下一個repeatable為0的資料出現之前，一定會找到唯一的一筆資料的continuePoint有值", iTarget_teachingDataList[_continueIndex[ii]].teachingAction_ID);
                }
            }
        }
    }

    /// <summary>
    /// Counts later rows with the same trigger ID and repeatable 2. For repeatable values [1, 0, 1,
    /// 2] checked from index 1, the count is 1 and the check passes; [0, 2, 2] gives 2 and fails.
    /// </summary>
    bool IsCheckRepeatableEnd(int num, List<TeachingData> iTarget_teachingDataList)
    {
        int _checkHasRepeatable2Count = 0;
        for (int i = num; i < iTarget_teachingDataList.Count; i++)
        {
            if (iTarget_teachingDataList[i].teachingTriggerCheck_ID == iTarget_teachingDataList[num].teachingTriggerCheck_ID)
            {
                if (i > num && iTarget_teachingDataList[i].repeatable == 2)
                {
                    _checkHasRepeatable2Count++;
                }
            }
        }

        // True only for a count of exactly one.
        if (_checkHasRepeatable2Count > 0 && _checkHasRepeatable2Count <= 1)
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// True only for a non-empty string of ASCII letters, so the empty string, digits, underscores,
    /// spaces and non-Latin letters all return false. A new Regex is built on each call.
    /// </summary>
    bool IsEng(string str)
    {
        System.Text.RegularExpressions.Regex rex = new System.Text.RegularExpressions.Regex(@"^[A-Za-z]+$");
        return rex.IsMatch(str);
    }

    private void SettingsCheck_LoginReWardData()
    {

        // Collects the reward IDs of both login reward tables and checks that each one exists in
        // the table its ID range selects.
        var _newPlayers = GetSettingsData<LoginReWardNewPlayerData>();
        var _loops = GetSettingsData<LoginReWardLoopData>();

        List<int> _list1 = new List<int>();
        List<int> _list2 = new List<int>();
        

        for (int i = 0; i < _newPlayers.Count; i++)
        {
            _list1.Add(_newPlayers[i].reward);
        }

        for (int i = 0; i < _loops.Count; i++)
        {
            _list2.Add(_loops[i].reward);
        }

        // The list name is passed only to label the log messages.
        Check_LoginReWardData(_list1, "LoginReWardNewPlayerData");
        Check_LoginReWardData(_list2, "LoginReWardLoopData");
    }

    /// <summary>
    /// 檢查靠北版面表格內是否都有對應到 道具 - 裝備 - 角色 - 服裝
    /// </summary>
    private void Check_LoginReWardData(List<int> iLoginReWardIdList, string iListNameStr)
    {

        // The target tables are fetched on each call, and each reward ID is matched by a linear
        // FirstOrDefault.
        var _items = GetSettingsData<ItemData>();
        var _equips = GetSettingsData<EquipData>();
        var _roles = GetSettingsData<RoleMainData>();
        var _costumes = GetSettingsData<CostumesData>();

        for (int i = 0; i < iLoginReWardIdList.Count; i++)
        {
            // The ID is classified by the first matching predicate, in this order: item, equip,
            // role main, costume, gem. An ID matched by several predicates is checked only against
            // the first of those tables.
            if (ExtendFunction.IsItem(iLoginReWardIdList[i]))//道具
            {
                if (_items.FirstOrDefault(_iAct => _iAct.itemID == iLoginReWardIdList[i]) == null)
                {
                    Debug.LogError(iListNameStr + ": ItemData 沒有對應此ID的資料 : " + iLoginReWardIdList[i]);
                }
            }
            else if (ExtendFunction.IsEquip(iLoginReWardIdList[i]))//裝備
            {
                if (_equips.FirstOrDefault(_iAct => _iAct.equipID == iLoginReWardIdList[i]) == null)
                {
                    Debug.LogError(iListNameStr + ": EquipData 沒有對應此ID的資料 : " + iLoginReWardIdList[i]);
                }
            }
            else if (ExtendFunction.IsRoleMain(iLoginReWardIdList[i]))//角色
            {
                if (_roles.FirstOrDefault(_iAct => _iAct.roleMainID == iLoginReWardIdList[i]) == null)
                {
                    Debug.LogError(iListNameStr + ": RoleMainData 沒有對應此ID的資料 : " + iLoginReWardIdList[i]);
                }
            }
            else if (ExtendFunction.IsCostumes(iLoginReWardIdList[i]))//服裝
            {
                if (_costumes.FirstOrDefault(_iAct => _iAct.costumesID == iLoginReWardIdList[i]) == null)
                {
                    Debug.LogError(iListNameStr + ": CostumesData 沒有對應此ID的資料 : " + iLoginReWardIdList[i]);
                }
            }
            else if (ExtendFunction.IsGem(iLoginReWardIdList[i]))//寶珠
			{
				// Gem rewards are logged whenever they are reached, since there is no gem table
				// lookup here.
				Debug.LogError("目前無寶珠資料");
            }
            else
            {
                // IDs that match none of the categories are logged as unknown.
                Debug.LogError(iListNameStr + ": Settings 沒有對應此ID的資料: " + iLoginReWardIdList[i]);
            }
        }
    }
    /// <summary>
    /// 檢查緣分表姻緣是否與類型名稱相對應
    /// </summary>
    private void SettingsCheck_RoleDestiny()
    {
        // Each destiny row must be consistent: a role link needs a Role type and an equip link
        // needs an Equip type, and each type needs its matching link.
        var _lstRoleDestiny = GetSettingsData<RoleDestinyData>();
        for (int i = 0, iMax = _lstRoleDestiny.Count; i < iMax; i++)
        {
            RoleDestinyData _roleDestinyData = _lstRoleDestiny[i];
            if (_roleDestinyData.roleID1 != null)
            {
                // The role-type requirement applies only when the derived Destiny1RoleMainID falls
                // in the role-main ID range.
                if (ExtendFunction.IsRoleMain(_roleDestinyData.Destiny1RoleMainID))
                {
                    if (_roleDestinyData.DestinyType != eDestinyType.Role)
                    {
                        Debug.LogError("RoleDestinyData Id : " + _roleDestinyData.roleDestinyID + "，destinyType 數值異常! 為角色緣份但設定卻為裝備緣份");
                    }
                }
            }

            // A row with both roleID1 and equipID1 set fails one of the two type checks whatever
            // its type.
            if (_roleDestinyData.equipID1 != null)
            {
                if (_roleDestinyData.DestinyType != eDestinyType.Equip)
                {
                    Debug.LogError("RoleDestinyData Id : " + _roleDestinyData.roleDestinyID + "，destinyType 數值異常! 為裝備緣份但設定卻為角色緣份 ");
                }
            }

            if (_roleDestinyData.DestinyType == eDestinyType.Role)
            {
                if (!ExtendFunction.IsRoleMain(_roleDestinyData.Destiny1RoleMainID))
                {
                    Debug.LogError("DestinyData Id : " + _roleDestinyData.roleDestinyID + "，roleID1 : "+ (_roleDestinyData.roleID1 != null ? _roleDestinyData.roleID1.roleID.ToString() : "null") + ", 所關聯到的初始召喚角色ID : " + _roleDestinyData.Destiny1RoleMainID + " 異常, 請企劃確認");
                }
            }
            else if (_roleDestinyData.DestinyType == eDestinyType.Equip)
            {
                if (_roleDestinyData.equipID1 == null)
                {
                    Debug.LogError("RoleDestinyData Id : " + _roleDestinyData.roleDestinyID + "，equipID1 數值異常 ");
                }
            }
        }
    }

	/// <summary>
	/// 檢查EquipFragmentData碎片道具的移轉目標, ItemData的itemID是否異常
	/// </summary>
	private void SettingsCheck_ItemDataAndEquipFragmentData()
	{
        // Collects items whose useType is pieces. Each one must be the itemID of exactly one
        // EquipFragmentData row.
        var _lstItemData = new List<ItemData>(GetSettingsData<ItemData>().Where(iItem => iItem.useType == (int)eItemUseType.pieces));

        for (int i = 0, iMax = _lstItemData.Count; i < iMax; i++)
		{
            // The result is discarded. Any failure is reported by the logging inside
            // GetSettingsObj_ByPrimaryKey.
            GetSettingsObj_ByPrimaryKey<EquipFragmentData>(ExcelEnum.EquipFragmentData.itemID, _lstItemData[i].itemID);
		}
	}

    /// <summary>
    /// 檢查聖典表的對於獎勵道具是否異常
    /// </summary>
    private void SettingsCheck_Ceremony()
    {
        // Checks each ceremony quest's reward pack, then limits each quest group to at most three
        // distinct ceremony pages.
        var _lstCeremonyQuestData = GetSettingsData<CeremonyQuestData>();
        Dictionary<int, List<int>> _CeremonyRewardDic = new Dictionary<int, List<int>>();
            
        for (int i = 0, iMax = _lstCeremonyQuestData.Count; i < iMax; i++)
        {
            CeremonyQuestData _questData = _lstCeremonyQuestData[i];
            if (_questData.rewardPack != null)
            {
                // Each reward must be an item and must have a fixed amount, with minAmount equal
                // to maxAmount.
                for (int ii = _questData.rewardPack.Count, II = 0; II < ii; II++)
                {
                    OtherRewardData _othrewarData = _questData.rewardPack[II];
                    if (ExtendFunction.IsItem(_othrewarData.chgToObjID) == false)
                    {
                        Debug.LogError("設定給CeremonyQuestDataID : " + _questData.ceremonyQuestID + "的rewardPack欄位OtherRewardDataID : " + _othrewarData.otherRewardID + " 異常 獎勵物品不是道具，請確認是否填錯or為企劃需求變更");
                    }
                    if (_othrewarData.maxAmount != _othrewarData.minAmount)
                    {
                        Debug.LogError("設定給CeremonyQuestDataID : " + _questData.ceremonyQuestID + "的rewardPack欄位OtherRewardDataID : " + _othrewarData.otherRewardID + " 異常，獎勵物品最大最小數量不一致");
                    }
                }
            }
            else
            {
                Debug.LogError("設定給CeremonyQuestDataID : " + _questData.ceremonyQuestID + "的 rewardPack欄位異常，可能是OtherRewardData無對應ID");
            }

            // Builds questGroupID to distinct ceremonyPageID lists. Quests without a ceremonyPage
            // are logged and left out of the count.
            int _rewardGroupID = _questData.questGroupID;
            List<int> _rewardIds;
            if (_CeremonyRewardDic.TryGetValue(_rewardGroupID, out _rewardIds) && _questData.ceremonyPage != null)
            {
                int _rewardID = _questData.ceremonyPage.ceremonyPageID;
                if (_rewardIds.Contains(_rewardID) == false)
                {
                    _rewardIds.Add(_rewardID);
                }
            }
            else if (_questData.ceremonyPage != null)
            {
                _rewardIds = new List<int>() { _questData.ceremonyPage.ceremonyPageID };
                _CeremonyRewardDic.Add(_rewardGroupID, _rewardIds);
            }
            else
            {
                Debug.LogError("設定給CeremonyQuestDataID : " + _questData.ceremonyQuestID + "的 ceremonyPage欄位異常，無關聯建立，可能為CeremonyPageData無對應ID");
            }
        }

        foreach (var _rewardGroupID in _CeremonyRewardDic.Keys)
        {
            List<int> _rewardPageIDs;
            if (_CeremonyRewardDic.TryGetValue(_rewardGroupID, out _rewardPageIDs))
            {
                // Four or more distinct pages in one group are logged. For example, group 7 with
                // pages 1, 2, 3 and 4 logs "1, 2, 3, 4, ".
                if (_rewardPageIDs.Count > 3)
                { 
                    string _rewardPageStr = string.Empty;
                    foreach (int _pageID in _rewardPageIDs)
                    {
                        _rewardPageStr = _rewardPageStr + _pageID + ", ";
                    }
                    Debug.LogError("聖典任務 GroupID : " + _rewardGroupID + "異常，目前每天只能有三種不同的任務，Setting已超過此設定，Page分別為 : " + _rewardPageStr);
                }
            }
        }
    }

    /// <summary>
    /// 檢查召喚表的對於獎勵道具是否異常
    /// </summary>
    private void SettingsCheck_DrawMachineData()
    {
        // Checks each draw machine's fields and featured IDs, then confirms that every draw ID it
        // references exists in DrawSingleData.
        var _drawMachines = GetSettingsData<DrawMachineData>();
        var _rewardIds = new HashSet<int>();

        for (int i = 0, iMax = _drawMachines.Count; i < iMax; i++)
        {
            DrawMachineData _drawMachineData = _drawMachines[i];
            // The HashSet keeps each draw ID once, so an ID shared by several machines is checked
            // and logged only once.
            _rewardIds.Add(_drawMachineData.drawSinglePhase1);
            _rewardIds.Add(_drawMachineData.drawSinglePhase2);
            _rewardIds.Add(_drawMachineData.drawSinglePhase3);
            _rewardIds.Add(_drawMachineData.drawTenReward);
            if (_drawMachineData.phase3UpperBound < 0)
            {
                Debug.LogError("DrawMachineData drawMachineID : " + _drawMachineData.drawMachineID + "該筆的 phase3UpperBound 欄位異常，數值不得小於0");
            }
            // -1 entries in featureList are skipped. The other entries are routed by ID range:
            // role info, equip or item.
            for (int ii = _drawMachineData.featureList.Length, II = 0; II < ii; II++)
            {
                int _featureID = _drawMachineData.featureList[II];
                if (_featureID != -1)
                {
                    try
                    {
                        if (ExtendFunction.IsRoleInfo(_featureID))
                        {
                            RoleInfoData _roleInfoData = GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleID, _featureID);
                            // A failed role info lookup returns null after logging, so reading
                            // initialRoleMainID throws and control jumps to the catch below.
                            if (_roleInfoData.initialRoleMainID < 0)
                            {
                                Debug.LogError("RoleInfoData roleID : " + _roleInfoData.roleID + "該筆的 initialRoleMainID 欄位小於0，將造成遊戲中引用DrawMachineData drawMachineID: " + _drawMachineData.drawMachineID + "的featureList欄位時，產生異常狀況");
                            }
                            else
                            {
                                GetSettingsObj_ByPrimaryKey<RoleMainData>(ExcelEnum.RoleMainData.roleMainID, _roleInfoData.initialRoleMainID);
                            }
                        }
                        else if (ExtendFunction.IsEquip(_featureID))
                        {
                            GetSettingsObj_ByPrimaryKey<EquipData>(ExcelEnum.EquipData.equipID, _featureID);
                        }
                        else if (ExtendFunction.IsItem(_featureID))
                        {
                            GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, _featureID);
                        }
                    }
                    catch
                    {
                        // The catch adds its own message only for role info IDs. Equip and item
                        // failures return null without throwing, so they rely on the lookup's own
                        // log.
                        if (ExtendFunction.IsRoleInfo(_featureID))
                        {
                            Debug.LogError("DrawMachineData drawMachineID : " + _drawMachineData.drawMachineID + " 的 featureList 欄位設定異常，可能為RoleInfoData無此ID(" + _featureID + ") 或是 RoleInfoData的initialRoleMainID欄位有問題");
                        }
                    }
                }
            }
        }

        var _allSingleRewardData = GetSettingsData<DrawSingleData>();
        foreach (var _singleRewardDrawID in _rewardIds)
        {
            // Linear Find over DrawSingleData for each collected draw ID.
            if (_allSingleRewardData.Find(iSingleReward => iSingleReward.drawID == _singleRewardDrawID) == null)
            {
                Debug.LogError("DrawSingleData表不存在 drawID : " + _singleRewardDrawID + "請確認是DrawSingleData表遺失該ID設定還是DrawMachineData設定異常DrawSingleData的drawID");
            }
        }
    }

    /// <summary>
    /// 檢查召喚獎勵設定的對象ID是否異常
    /// </summary>
    private void SettingsCheck_DrawSingleData()
    {
        // Each DrawSingleData objectID must resolve in the table its ID range selects. An objectID
        // matching none of the ranges is not checked.
        var _allSingleRewardData = GetSettingsData<DrawSingleData>();
        for (int i = 0, iMax = _allSingleRewardData.Count; i < iMax; i++)
        {
            DrawSingleData _singleRewardData = _allSingleRewardData[i];
            try
            {
                if (ExtendFunction.IsEquip(_singleRewardData.objectID))
                {
                    // Reading .equipID on a failed lookup throws, which sends control to the
                    // catch. A bad ID therefore yields the lookup's log plus the catch's log.
                    int _equipId = GetSettingsObj_ByPrimaryKey<EquipData>(ExcelEnum.EquipData.equipID, _singleRewardData.objectID).equipID;
                }
                else if (ExtendFunction.IsItem(_singleRewardData.objectID))
                {
                    int _equipId = GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, _singleRewardData.objectID).itemID;
                }
                else if (ExtendFunction.IsRoleMain(_singleRewardData.objectID))
                {
                    RoleMainData _roleMainId = GetSettingsObj_ByPrimaryKey<RoleMainData>(ExcelEnum.RoleMainData.roleMainID, _singleRewardData.objectID);
                    if (_roleMainId != null)
                    {
                        if (_roleMainId.info == null)
                        {
                            Debug.LogError("DrawSingleData drawID : " + _singleRewardData.drawID + " 的 objectID 欄位設定異常，RoleMainDate的Info欄關聯是Null");
                        }
                    }
                    else
                    {
                        // A role main lookup is null-checked, so this explicit throw routes a
                        // missing row to the same catch message.
                        throw new Exception();
                    }

                }
                else if (ExtendFunction.IsRoleInfo(_singleRewardData.objectID))
                {
                    int _roleInfomId = GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleID, _singleRewardData.objectID).roleID;
                }
                else if (ExtendFunction.IsGem(_singleRewardData.objectID))
                {
                    int _stoneId = GetSettingsObj_ByPrimaryKey<GemstoneData>(ExcelEnum.GemstoneData.stoneID, _singleRewardData.objectID).stoneID;
                }
            }
            catch
            {
                // Gives one combined message for any failure in the branches above, naming the
                // draw ID and the objectID.
                Debug.LogError("DrawSingleData drawID : " + _singleRewardData.drawID + " 的 objectID 欄位設定異常，objectID所對應的表找不到此objectID : " + _singleRewardData.objectID + " 的值");
            }
        }
    }

    /// <summary>
    /// 檢查角色碎片設定的角色是否異常
    /// </summary>
    private void SettingsCheck_RolePieceItem()
    {
        // Items whose useType is rolePieces must each be the roleShred of exactly one RoleInfoData
        // row. The lookup's own log reports any failure.
        var _lstItemData = new List<ItemData>(GetSettingsData<ItemData>().Where(iItem => iItem.useType == (int)eItemUseType.rolePieces));
        for (int i = 0, iMax = _lstItemData.Count; i < iMax; i++)
        {
            GetSettingsObj_ByPrimaryKey<RoleInfoData>(ExcelEnum.RoleInfoData.roleShred, _lstItemData[i].itemID);
        }
    }

    /// <summary>
    /// 檢查競技場NPC等級是否有大於0
    /// </summary>
    private void SettingsCheck_PvPTrainerData()
    {
        var _NPCDatas = GetSettingsData<PVPTrainerData>();
        foreach (PVPTrainerData _npc in _NPCDatas)
        {
            // Both trainer level and star count must be at least 1.
            if (_npc.trainerLV <= 0)
            {
                Debug.LogError("PVPTrainerData 的 pvpTrainerID : " + _npc.pvpTrainerID + " 的trainerLV 欄位值不能為 : " + _npc.trainerLV);
            }
            if (_npc.trainerStar <= 0)
            {
                Debug.LogError("PVPTrainerData 的 pvpTrainerID : " + _npc.pvpTrainerID + " trainerStar 欄位值不能為 : " + _npc.trainerStar);
            }
        }
    }

    /// <summary>
    /// 檢查每日任務表是否設定正確
    /// </summary>
    private void SettingsCheck_DailyMissionData()
    {
        var _dailyMissionDatas = GetSettingsData<DailyMissionData>();
        foreach (DailyMissionData _dailyMission in _dailyMissionDatas)
        {
            // count must be positive, and actionID must have a length of exactly 6.
            if (_dailyMission.count <= 0)
            {
                Debug.LogError("DailyMissionData 的 dmID : " + _dailyMission.dmID + " count 欄位值不能為 : " + _dailyMission.count);
            }
            if (_dailyMission.actionID.Length != 6)
            {
                Debug.LogError(string.Format("DailyMissionData 的 dmID : " + _dailyMission.dmID + " 其中actionID : " + _dailyMission.actionID + ", 其字串組成長度必須等於6, 請確認是否填錯"));
                // Besides the log, a one-button dialog shows the same message on screen through
                // GlobalUIModule.
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog("UNITY時期測試檢查", string.Format("DailyMissionData 的 dmID : " + _dailyMission.dmID + " 其中actionID : " + _dailyMission.actionID + ", 其字串組成長度必須等於6, 請確認是否填錯"), null);
            }
            if (_dailyMission.reward == null)
            {
                Debug.LogError("DailyMissionData 的 dmID : " + _dailyMission.dmID + " 其中 reward 欄位值為Null，請檢察是否有異常");
            }
        }
    }

    /// <summary>
    /// 檢查裝備晉升卡片是否正確
    /// </summary>
    private void SettingsCheck_EquipData()
    {
        var _equipDatas = GetSettingsData<EquipData>();
        foreach (var _equipData in _equipDatas)
        {
            try
            {
                // Only positive nextRankID values are followed. Each must be the equipID of
                // exactly one EquipData row; otherwise the null result throws into the catch.
                if (_equipData.nextRankID > 0)
                {
                    int _nextRankId = GetSettingsObj_ByPrimaryKey<EquipData>(ExcelEnum.EquipData.equipID, _equipData.nextRankID).equipID;
                }
            }
            catch
            {
                Debug.LogError(string.Format("EquipData表中的equipID欄位找不到 equipID : {0} 的 nextRankID 欄位值 : {1}", _equipData.equipID, _equipData.nextRankID));
            }
        }
    }

    /// <summary>
    /// 檢查角色的進化升品是否異常
    /// </summary>
    private void SettingsCheck_RoleMain()
    {
        var _roleMainDatas = GetSettingsData<RoleMainData>();
        foreach (var _roleMainData in _roleMainDatas)
        {
            // A row's qualityUpRoleSubID must not point back to its own roleMainID.
            if (_roleMainData.roleMainID == _roleMainData.qualityUpRoleSubID)
            {
                Debug.LogError(string.Format("RoleMainData表中的roleMainID : " + _roleMainData.roleMainID + ", 其qualityUpRoleSubID : "+ _roleMainData.qualityUpRoleSubID + "不得與roleMainID相同"));
            }
        }

    }

    private void SettingsCheck_Recommend()
    {
        // IsLogin is cleared before any program is built, then each RecommendData row is turned
        // into a program and its condition is checked.
        RecommendProgram.IsLogin = false;
        var _list = GetSettingsData<RecommendData>();
        foreach (var _settingData in _list)
        {
            var _recommendProgram = RecommendProgram.CreateBy(_settingData);
            _recommendProgram.CheckCondition();
        }
    }
}
