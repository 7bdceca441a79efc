/*
 * Gives the language choice, stored in PlayerPrefs, and a translation table loaded from Resources
 * for that language. The table is loaded lazily by its getter, and again whenever the stored
 * language no longer matches the language it was built for. Setting the language through the
 * property also reloads it at once. Lookups that find no translation give back the source text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多語系模塊：遊戲原文為繁體中文(zhtw)。
/// 選擇的語系存於 PlayerPrefs(systemLanguagePlayerPrefsKey)，未選過時使用 RPS_ProjectSettings.defaultLanguageCode。
/// 其他語系的翻譯表為 Resources/Language/&lt;語系代碼&gt;，每一行為「原文|譯文」，以 settingsEndOfLineSymbol 結尾；
/// ConvertToTargetLanguage 以原文查表，查不到時傳回原文。
/// </summary>
public class LanguageModule : DataModuleBase
{
	public static LanguageModule Ins { get { return Singleton<LanguageModule>.Ins; } }

	public static string systemLanguagePlayerPrefsKey = "systemLanguagePlayerPrefsKey";

	/// <summary>
	/// Translation resources sit under this Resources folder, one per language code.
	/// </summary>
	public const string const_LanguageResourcesFolder = "Language";

	/// <summary>
	/// 目前語系：讀取 PlayerPrefs，未設定時為預設語系。設定時存入 PlayerPrefs，並重新讀取翻譯表。
	/// </summary>
	public static eLanguageCode CurrentLanguageCodeEnum
	{
		get
		{
			// When nothing has been saved, the default is returned but not saved, so
			// isAlreadySetLanguage stays false.
			if (isAlreadySetLanguage())
			{
				return (eLanguageCode)PlayerPrefs.GetInt(systemLanguagePlayerPrefsKey);
			}

			return RPS_ProjectSettings.defaultLanguageCode;
		}
		set
		{
			PlayerPrefs.SetInt(systemLanguagePlayerPrefsKey, (int)value);
			PlayerPrefs.Save();

			// The reload happens here only if the module already exists. Otherwise the getter's
			// language check loads the table later.
			if (Singleton<LanguageModule>.isSingletonExist())
			{
				Singleton<LanguageModule>.Ins.LoadLanguageDictionary();
			}
		}
	}

	/// <summary>
	/// 目前語系代碼字串，例：zhtw、enus
	/// </summary>
	public static string CurrentLanguageCodeString { get { return CurrentLanguageCodeEnum.ToString(); } }

	/// <summary>
	/// 玩家是否已選擇過語系
	/// </summary>
	public static bool isAlreadySetLanguage()
	{
		return PlayerPrefs.HasKey(systemLanguagePlayerPrefsKey);
	}

	Hashtable m_CurrentLanguageDictionaryHash = null;
	eLanguageCode m_DictionaryLanguageCode;

	/// <summary>
	/// 目前語系的翻譯表：Key 為原文，Value 為譯文(原文語系時為空表)
	/// </summary>
	public Hashtable CurrentLanguageDictionaryHash
	{
		get
		{
			// Comparing against the stored code also picks up a language changed straight in
			// PlayerPrefs.
			if (m_CurrentLanguageDictionaryHash == null || m_DictionaryLanguageCode != CurrentLanguageCodeEnum)
			{
				LoadLanguageDictionary();
			}
			return m_CurrentLanguageDictionaryHash;
		}
	}

	/// <summary>
	/// 將原文(繁體中文)轉為目前語系的文字，翻譯表中沒有時傳回原文
	/// </summary>
	public string ConvertToTargetLanguage(string iOrgStr)
	{
		if (iOrgStr == null)
		{
			return iOrgStr;
		}

		// A missing key gives null from the Hashtable, so the source text is returned.
		string _translated = CurrentLanguageDictionaryHash[iOrgStr] as string;
		return _translated ?? iOrgStr;
	}

	void LoadLanguageDictionary()
	{
		m_DictionaryLanguageCode = CurrentLanguageCodeEnum;
		m_CurrentLanguageDictionaryHash = new Hashtable();

		// zhtw is the source language, so its table stays empty and every lookup returns the
		// source text.
		if (m_DictionaryLanguageCode == eLanguageCode.zhtw)
		{
			return;
		}

		TextAsset _textAsset = Resources.Load(const_LanguageResourcesFolder + "/" + m_DictionaryLanguageCode.ToString()) as TextAsset;
		if (_textAsset == null)
		{
			// The empty table stays in place and is not non-null-checked again, so it is not
			// retried until the language changes.
			Debug.LogError("語系翻譯表不存在：" + m_DictionaryLanguageCode);
			return;
		}

		foreach (string _line in SettingsTextParser.ParseToLines(_textAsset.text))
		{
			int _splitIndex = _line.IndexOf(RPS_ProjectSettings.settingsSplitterOfFieldSymbol);
			// Lines without the splitter give -1 and are skipped. Lines that start with it give 0
			// and are skipped too, since the key would be empty.
			if (_splitIndex <= 0)
			{
				continue;
			}

			string _org = _line.Substring(0, _splitIndex);
			// When a source text appears twice, the first line wins.
			if (m_CurrentLanguageDictionaryHash.ContainsKey(_org) == false)
			{
				// With splitter "|", the line "ab|cd" splits at index 2 into the key "ab" and the
				// value "cd". Any later splitters stay part of the value.
				m_CurrentLanguageDictionaryHash.Add(_org, _line.Substring(_splitIndex + RPS_ProjectSettings.settingsSplitterOfFieldSymbol.Length));
			}
		}
	}
}
