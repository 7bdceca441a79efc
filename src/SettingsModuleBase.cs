using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 讀取所有設定表(Settings)的基底，SettingsModule 繼承此類別。
/// 1. 每一張表是一個資料類別(有 InstantiateObjBySwitchCaseEnumAll 的類別，或 ExcelEnum 列舉所指的類別)，
///    文字檔為 Resources/Settings_AssetBundle/&lt;類別名稱&gt;.txt(由 AssetCreatorModule.LoadSettingsTextFile 讀取)，
///    解析後以 List&lt;類別&gt; 存入 m_AllSettingsHash[類別名稱]。
/// 2. 解析時留為 null 的「參照其他表」欄位，在全部讀完後依原始文字連結到被參照表的資料列。
/// 3. 三張遊戲文字表 GameTextDialogSentence / GameTextGuideSentence / GameTextUIPhrase
///    存入以「列舉完整名稱.成員」小寫為 Key 的字典。
/// </summary>
public abstract class SettingsModuleBase : DataModuleBase
{
	/// <summary>
	/// Key: table class name; value: List&lt;table class&gt; of every row.
	/// </summary>
	protected Hashtable m_AllSettingsHash = new Hashtable();

	/// <summary>
	/// Key: KeyCheckClass (table, field); value: Hashtable from the field's text value to the
	/// List&lt;object&gt; of rows holding it. Built on first use by SetHashRef.
	/// </summary>
	protected Hashtable m_classFieldReferenceCache = new Hashtable();

	/// <summary>
	/// Key: "egametext.dialogsentence.member" (the enum's full name, a dot and the member, lowercased).
	/// </summary>
	protected Dictionary<string, string> m_GameTextDialogSentence_Dic = new Dictionary<string, string>();
	protected Dictionary<string, string> m_GameTextGuideSentence_Dic = new Dictionary<string, string>();
	protected Dictionary<string, string> m_GameTextUIPhrase_Dic = new Dictionary<string, string>();

	/// <summary>
	/// Raw text of each loaded table, kept until the references are linked.
	/// </summary>
	Dictionary<Type, string> m_loadedTableText = new Dictionary<Type, string>();

	/// <summary>
	/// Reads every settings table, a few per frame, then links the references and fills the game
	/// text dictionaries. iProgress gets the share of tables read (0 to 1) after each step and
	/// exactly 1 once everything is ready.
	/// </summary>
	public IEnumerator LoadAllSettings(Action<float> iProgress)
	{
		m_AllSettingsHash = new Hashtable();
		m_classFieldReferenceCache = new Hashtable();
		m_loadedTableText = new Dictionary<Type, string>();

		List<Type> _tableTypes = GetAllSettingsTableTypes();
		const int _tablesPerFrame = 10;

		for (int i = 0; i < _tableTypes.Count; i++)
		{
			LoadTable(_tableTypes[i]);

			if ((i + 1) % _tablesPerFrame == 0 && i + 1 < _tableTypes.Count)
			{
				if (iProgress != null)
				{
					iProgress((float)(i + 1) / (_tableTypes.Count + 1));
				}
				yield return null;
			}
		}

		LinkAllReferences();
		SetGameTextDictionary();
		m_loadedTableText.Clear();

		if (iProgress != null)
		{
			iProgress(1f);
		}
	}

	/// <summary>
	/// 讀取一張設定表：檔案不存在或解析失敗時記錄錯誤，該表為空的 List。
	/// </summary>
	void LoadTable(Type iTableType)
	{
		string _text = Singleton<AssetCreatorModule>.Ins.LoadSettingsTextFile(iTableType.Name + ".txt");

		IList _list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(iTableType));
		if (_text != string.Empty)
		{
			try
			{
				object[] _rows = SettingsTextParser.Parse(iTableType, _text);
				if (_rows != null)
				{
					foreach (object _row in _rows)
					{
						_list.Add(_row);
					}
				}
				m_loadedTableText[iTableType] = _text;
			}
			catch (Exception e)
			{
				Debug.LogErrorFormat("Settings：{0} 解析失敗，Error：{1}", iTableType.Name, e.ToString());
			}
		}

		m_AllSettingsHash[iTableType.Name] = _list;
	}

	/// <summary>
	/// Every class of this assembly that is a settings table: it has a public static
	/// InstantiateObjBySwitchCaseEnumAll(string), or an enum of namespace ExcelEnum names it.
	/// Sorted by name, so tables load in the same order every time.
	/// </summary>
	static List<Type> GetAllSettingsTableTypes()
	{
		Assembly _assembly = typeof(SettingsModuleBase).Assembly;
		SortedDictionary<string, Type> _result = new SortedDictionary<string, Type>();

		foreach (Type _type in _assembly.GetTypes())
		{
			if (_type.IsEnum && _type.Namespace == "ExcelEnum" && _type.DeclaringType == null)
			{
				Type _tableType = _assembly.GetType(_type.Name);
				if (_tableType != null && _tableType.IsClass)
				{
					_result[_tableType.Name] = _tableType;
				}
			}
			else if (_type.IsClass && _type.Namespace == null && _type.DeclaringType == null)
			{
				MethodInfo _instantiate = _type.GetMethod("InstantiateObjBySwitchCaseEnumAll", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(string) }, null);
				if (_instantiate != null)
				{
					_result[_type.Name] = _type;
				}
			}
		}

		return new List<Type>(_result.Values);
	}

	#region 參照欄位連結
	/// <summary>
	/// 解析時「參照其他表」的欄位(型態為另一張表的類別、其 List 或陣列)留為 null；
	/// 這裡依該欄位的原始文字連結到被參照表的資料列：
	/// 被參照的表若有與此欄位同名的欄位，以該欄位比對(例：lineupGroup、rewardID)，
	/// 否則(或參照自己的表時)以被參照表的第一個欄位(主鍵)比對。
	/// 單一參照取第一筆相符的資料列；List/陣列取每個值(以 settingsSplitterOfArraySymbol 分隔)相符的全部資料列。
	/// "NULL"、"-1" 或空白表示沒有參照。
	/// </summary>
	void LinkAllReferences()
	{
		foreach (KeyValuePair<Type, string> _table in m_loadedTableText)
		{
			IList _rows = (IList)m_AllSettingsHash[_table.Key.Name];
			if (_rows == null || _rows.Count == 0)
			{
				continue;
			}

			List<string> _lines = SettingsTextParser.ParseToLines(_table.Value);
			string[] _header = _lines[0].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());

			for (int _column = 0; _column < _header.Length; _column++)
			{
				FieldInfo _field = _table.Key.GetField(_header[_column].Trim());
				if (_field == null)
				{
					continue;
				}

				Type _refType = GetReferencedTableType(_field.FieldType);
				if (_refType == null)
				{
					continue;
				}

				for (int _rowIndex = 0; _rowIndex < _rows.Count && _rowIndex + 1 < _lines.Count; _rowIndex++)
				{
					string[] _tokens = _lines[_rowIndex + 1].Split(RPS_ProjectSettings.settingsSplitterOfFieldSymbol.ToCharArray());
					if (_column >= _tokens.Length)
					{
						continue;
					}

					object _value = ResolveReference(_field, _refType, _tokens[_column]);
					if (_value != null)
					{
						_field.SetValue(_rows[_rowIndex], _value);
					}
				}
			}
		}
	}

	/// <summary>
	/// The table class a field refers to (the field's type, its List element or array element),
	/// or null when the field holds no settings rows.
	/// </summary>
	Type GetReferencedTableType(Type iFieldType)
	{
		Type _elementType = iFieldType;
		if (iFieldType.IsArray)
		{
			_elementType = iFieldType.GetElementType();
		}
		else if (iFieldType.IsGenericType && iFieldType.GetGenericTypeDefinition() == typeof(List<>))
		{
			_elementType = iFieldType.GetGenericArguments()[0];
		}

		if (_elementType.IsClass && m_AllSettingsHash.ContainsKey(_elementType.Name) && m_AllSettingsHash[_elementType.Name].GetType().GetGenericArguments()[0] == _elementType)
		{
			return _elementType;
		}

		return null;
	}

	object ResolveReference(FieldInfo iField, Type iRefType, string iToken)
	{
		// A reference to the same table (next section, next mission...) names a row by its primary
		// key; so does a same-named field that is itself a reference.
		FieldInfo _keyField = iRefType.GetField(iField.Name);
		if (_keyField != null && (iRefType == iField.DeclaringType || GetReferencedTableType(_keyField.FieldType) != null))
		{
			_keyField = null;
		}
		if (_keyField == null)
		{
			FieldInfo[] _fields = iRefType.GetFields(BindingFlags.Public | BindingFlags.Instance);
			if (_fields.Length == 0)
			{
				return null;
			}
			_keyField = _fields[0];
		}

		KeyCheckClass _keyCheck = new KeyCheckClass() { RefToTableClassName = iRefType.Name, RefToTableClassFieldName = _keyField.Name };
		if (m_classFieldReferenceCache[_keyCheck] == null)
		{
			SetHashRef(_keyCheck);
		}
		Hashtable _index = (Hashtable)m_classFieldReferenceCache[_keyCheck];

		bool _isMany = iField.FieldType.IsArray || iField.FieldType.IsGenericType;
		string[] _keys = _isMany ? iToken.Split(RPS_ProjectSettings.settingsSplitterOfArraySymbol.ToCharArray(), StringSplitOptions.RemoveEmptyEntries) : new string[] { iToken };

		List<object> _found = new List<object>();
		foreach (string _rawKey in _keys)
		{
			string _key = _rawKey.Trim();
			if (_key == string.Empty || _key.ToUpper() == "NULL" || _key == "-1")
			{
				continue;
			}

			List<object> _matchRows = _index[_key] as List<object>;
			if (_matchRows == null)
			{
				Debug.LogErrorFormat("excel：{0} 的欄位 {1}，參照的 {2} 沒有 {3} = {4} 的資料", iField.DeclaringType.Name, iField.Name, iRefType.Name, _keyField.Name, _key);
				continue;
			}

			if (_isMany)
			{
				_found.AddRange(_matchRows);
			}
			else
			{
				return _matchRows[0];
			}
		}

		if (!_isMany || _found.Count == 0)
		{
			return null;
		}

		if (iField.FieldType.IsArray)
		{
			Array _array = Array.CreateInstance(iRefType, _found.Count);
			for (int i = 0; i < _found.Count; i++)
			{
				_array.SetValue(_found[i], i);
			}
			return _array;
		}

		IList _list = (IList)Activator.CreateInstance(iField.FieldType);
		foreach (object _row in _found)
		{
			_list.Add(_row);
		}
		return _list;
	}
	#endregion

	/// <summary>
	/// 建立 (表, 欄位) 的索引：欄位值的文字 → 擁有此值的資料列 List&lt;object&gt;，存入 m_classFieldReferenceCache。
	/// </summary>
	protected void SetHashRef(KeyCheckClass iKeyCheck)
	{
		Hashtable _index = new Hashtable();

		IList _rows = m_AllSettingsHash[iKeyCheck.RefToTableClassName] as IList;
		if (_rows != null && _rows.Count > 0)
		{
			FieldInfo _field = _rows[0].GetType().GetField(iKeyCheck.RefToTableClassFieldName);
			foreach (object _row in _rows)
			{
				object _value = _field.GetValue(_row);
				if (_value == null)
				{
					continue;
				}

				string _key = _value.ToString();
				List<object> _sameKeyRows = _index[_key] as List<object>;
				if (_sameKeyRows == null)
				{
					_sameKeyRows = new List<object>();
					_index.Add(_key, _sameKeyRows);
				}
				_sameKeyRows.Add(_row);
			}
		}

		m_classFieldReferenceCache[iKeyCheck] = _index;
	}

	/// <summary>
	/// 遊戲文字表的 enumName 欄位為列舉完整名稱加成員，例：eGameText.DialogSentence.btn_ok；Key 為其小寫。
	/// </summary>
	void SetGameTextDictionary()
	{
		m_GameTextDialogSentence_Dic = new Dictionary<string, string>();
		m_GameTextGuideSentence_Dic = new Dictionary<string, string>();
		m_GameTextUIPhrase_Dic = new Dictionary<string, string>();

		IList _dialog = m_AllSettingsHash[typeof(GameTextDialogSentence).Name] as IList;
		if (_dialog != null)
		{
			foreach (GameTextDialogSentence _row in _dialog)
			{
				AddGameText(m_GameTextDialogSentence_Dic, _row.enumName, _row.text);
			}
		}

		IList _guide = m_AllSettingsHash[typeof(GameTextGuideSentence).Name] as IList;
		if (_guide != null)
		{
			foreach (GameTextGuideSentence _row in _guide)
			{
				AddGameText(m_GameTextGuideSentence_Dic, _row.enumName, _row.text);
			}
		}

		IList _uiPhrase = m_AllSettingsHash[typeof(GameTextUIPhrase).Name] as IList;
		if (_uiPhrase != null)
		{
			foreach (GameTextUIPhrase _row in _uiPhrase)
			{
				AddGameText(m_GameTextUIPhrase_Dic, _row.enumName, _row.text);
			}
		}
	}

	void AddGameText(Dictionary<string, string> iDic, string iEnumName, string iText)
	{
		if (string.IsNullOrEmpty(iEnumName))
		{
			return;
		}

		string _key = iEnumName.Trim().ToLower();
		if (iDic.ContainsKey(_key))
		{
			Debug.LogError("遊戲文字 KEY 重複：" + iEnumName);
			return;
		}
		iDic.Add(_key, iText);
	}
}
