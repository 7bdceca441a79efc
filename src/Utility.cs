/*
 * General-purpose static helpers shared across the game: text conversion for spreadsheet and JSON
 * language strings, byte-size and time formatting, UI parenting and child lookup, reflection and
 * delegate adapters, screen quality and frame-rate settings, image loading, DES string encryption,
 * and asset-bundle path building. The methods are independent entry points, but several chain
 * together: JsonConvert2Language feeds GetTextByNewLineSymbol, GetGOs and ShaderMissing_ReInsert
 * rely on DFS_DepthFirstSearchAllChildren, AddChild and AddChild_OnlyMe both end in
 * AddChild_Stretch, and the nested Text class pairs its encrypt and decrypt methods so a value
 * must be decoded by the counterpart of the method that produced it. The only shared state is the
 * fixed epoch field, the readonly path constants, and the caller-owned Hashtable that GetGOs uses
 * as a lookup cache.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using com.teldatia.game.protobuf;

public static class Utility
{
	/// <summary>
	/// Unix epoch in UTC; server times are counted in milliseconds from this instant by
	/// ServerLongToDateTime and DateTimeToServerLong.
	/// </summary>
	static System.DateTime mJavaStartTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);

	/// <summary>
	/// 檢查是否有Shader遺失 重新顯示問號
	/// </summary>
	public static void ShaderMissing_ReInsert(GameObject iGameObject)
	{
		// A null input logs an error and stops before any transform is touched.
		if (iGameObject == null)
		{
			Debug.LogError(" 讀取物件， 是null無法實例化 ");
			return;
		}

		// Collects every descendant first and then the object itself, so each Renderer in the
		// hierarchy is visited once.
		List<Transform> _mTotalShowRendererList = new List<Transform>();

		DFS_DepthFirstSearchAllChildren(iGameObject.transform, ref _mTotalShowRendererList);

		_mTotalShowRendererList.Add(iGameObject.transform);

		foreach (Transform _mTrans in _mTotalShowRendererList)
		{
			// 取出挑選的所有Renderer
			Renderer[] _mChildRenders = _mTrans.gameObject.GetComponents<Renderer>();

			// 針對每個Renerer檢查Shader 是否可以使用
			foreach (Renderer _mTempRenderer in _mChildRenders)
			{
				// 檢查該Renderer使用的Material是否需要特殊定義的Shader
				Material[] _mChildMaterials = _mTempRenderer.sharedMaterials;

				// One slot per material; a null material leaves its slot null rather than shifting
				// later names down.
				string[] _mChieldShaderName = new string[_mChildMaterials.Length];

				for (int i = 0; i < _mChildMaterials.Length; i++)
				{
					if (_mChildMaterials[i] != null)
					{
						_mChieldShaderName[i] = _mChildMaterials[i].shader.name;
					}
				}
			}// end foreach
		}
	}

	/// <summary>
	/// 轉換檔案大小為MB字串
	/// </summary>
	/// <param name="iByesNum">檔案大小(Bytes)</param>
	/// <returns>檔案大小(MB)</returns>
	public static string BytesNumberToShowStr(uint iByesNum, bool iShowAll = false)
	{
		// Splits the count into 1024-based units; the modulo keeps each unit below 1024, and
		// because the input is a uint the GB part can only be 0 to 3.
		uint _mByte = iByesNum % 1024;
		uint _mKB = (iByesNum / 1024) % 1024;
		uint _mMB = (iByesNum / 1048576) % 1024;
		uint _mGB = (iByesNum / 1073741824) % 1024;


		// Full mode concatenates every non-zero unit with no separators, e.g. 1,049,601 bytes
		// gives "1MB1KB1Bytes"; an input of 0 gives an empty string.
		if (iShowAll)
		{
			string _mResult = string.Empty;
			// 算給玩家看得
			if (_mGB > 0)
			{
				_mResult += _mGB + "G";
			}
			if (_mMB > 0)
			{
				_mResult += _mMB + "MB";
			}
			if (_mKB > 0)
			{
				_mResult += _mKB + "KB";
			}
			if (_mByte > 0)
			{
				_mResult += _mByte + "Bytes";
			}
			return _mResult;
		}
		else
		{
			// 算給玩家看得
			if (_mGB > 0)
			{
				// Adds one floored decimal of the next unit, e.g. 1.5 GB gives MB = 512,
				// floor(5120 / 1024) / 10 = 0.5, so 1 + 0.5 prints "1.5 G"; the addition is
				// numeric because both operands are numbers.
				return _mGB + (System.Math.Floor(((float)(_mMB * 10) / 1024)) / 10) + " G";
			}
			if (_mMB > 0)
			{
				// Same one-decimal rule at MB scale: 1,572,864 bytes gives MB = 1 and KB = 512, so
				// the result is "1.5 MB".
				return _mMB + (System.Math.Floor(((float)(_mKB * 10) / 1024)) / 10) + " MB";
			}
			if (_mKB > 0)
			{
				// KB and Bytes are shown as whole numbers only; a zero input in this mode returns
				// "0 Bytes".
				return _mKB + " KB";
			}
			return _mByte + " Bytes";
		}
	}

	/// <summary>
	/// 將Excel檔案上'/r/n'符號,轉換成文字顯示String
	/// </summary>
	/// <param name="iOrgExcelText">原Excel檔案文字</param>
	/// <returns>最後要顯示String</returns>
	public static string GetTextByNewLineSymbol(this string iOrgExcelText)
	{
		// 原文字 轉為新增行符號
		string _mNewExcelText = iOrgExcelText.Replace("#", System.Environment.NewLine);

		// 過濾字串中 RichText格式語
		// 原因： 當Text上為RichText時(顯示顏色格式)，因上面一行要改為新增行符號，導致原本用的 "#" 也被轉換成新增行符號，導致後面本來處理色碼等格式的語法失效
		// 此處理是為了將RichText上的格式語法，還原回 "#" 格式
		Regex regex1 = new Regex(@"<(S*?)[^>]*>.*?|<.*? />");
		// For each tag match, e.g. "<color=#ff0000>", any newline the first pass put inside the
		// tag is turned back into "#", so "A#B<color=#f00>C</color>" ends as "A", newline,
		// "B<color=#f00>C</color>".
		for (Match match1 = regex1.Match(_mNewExcelText); match1.Success; match1 = match1.NextMatch())
		{
			// Replace acts on the whole string, so identical tags elsewhere are restored at the
			// same time; this relies on the replacement having the same text as every other copy
			// of that tag.
			_mNewExcelText = _mNewExcelText.Replace(match1.Value, match1.Value.Replace(System.Environment.NewLine, "#"));
		}

		return _mNewExcelText;

	}

	/// <summary>
	/// 預期指的 要顯示語言類型字串，一定要是 "CODE_ENUS".json
	/// </summary>
	/// <param name="iOrgExcelText"></param>
	/// <returns></returns>
	public static string JsonConvert2Language(string iOrgExcelText)
	{
		// Starts as the raw input so every failure path returns the text unchanged.
		string _mResultNewExcelText = iOrgExcelText;

		try
		{
			// Plain non-JSON text makes this throw, and the catch below returns the input as it
			// was; such text is not passed through GetTextByNewLineSymbol.
			var _mJsonObject = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(iOrgExcelText.Trim());

			// Looks up the entry for the active language code; JObject's indexer yields null when
			// that key is absent.
			var _mLanguageKeyToken = _mJsonObject[LanguageModule.CurrentLanguageCodeString];


			// 沒有找到語言Key時 預設找 endus
			if (_mLanguageKeyToken == null)
			{
				// Falls back to the "enus" entry when the active language has no entry.
				_mLanguageKeyToken = _mJsonObject["enus"];
				if (_mLanguageKeyToken == null)
				{
					// 還是找不到，不該判斷為 Json格式 故....
					// 當作是 原Excel轉換的文字型態

					// 原文字 轉為新增行符號
					_mResultNewExcelText = iOrgExcelText;
				}
				else
				{
					// 反序列出 語言轉換的文字
					string _mLanguageTextString = (string)_mLanguageKeyToken;

					// 原文字 轉為新增行符號
					_mResultNewExcelText = Utility.GetTextByNewLineSymbol(_mLanguageTextString);
				}
			}
			else
			{
				// 反序列出 語言轉換的文字
				string _mLanguageTextString = (string)_mLanguageKeyToken;

				// 原文字 轉為新增行符號
				_mResultNewExcelText = Utility.GetTextByNewLineSymbol(_mLanguageTextString);
			}
		}
		catch (System.Exception e)
		{
			// Any parse error, or a cast of a non-string token that throws, also lands here and
			// returns the original text.
			_mResultNewExcelText = iOrgExcelText;
		}



		return _mResultNewExcelText;
	}
	/// <summary>
	/// 取得資料類型 FieldInfo
	/// </summary>
	/// <param name="iClassType"></param>
	/// <param name="iFieldNames"></param>
	/// <returns></returns>
	public static FieldInfo[] GetFieldInfos_AndCheckFieldNames_Settings(Type iClassType, string[] iFieldNames)
	{

		// The output keeps the order of iFieldNames; a name with no matching public instance field
		// gives a null entry at that index.
		List<FieldInfo> _mFieldList = new List<FieldInfo>();

		foreach (string _mName in iFieldNames)
		{
			// 取得物件FieldInfo
			FieldInfo _mField = iClassType.GetField(_mName);

			// 放入優先搜尋Cache
			_mFieldList.Add(_mField);
		}
		// An empty name array returns an empty FieldInfo array.
		return _mFieldList.ToArray();
	}
	/// <summary>
	/// 針對 某一個Json Key值去找值
	/// </summary>
	/// <param name="iKey"></param>
	/// <param name="iJson"></param>
	/// <returns></returns>
	public static string jsonKeyToValue(string iKey, string iJson)
	{
		// Returns an empty string both when the key is missing and when the JSON cannot be parsed,
		// so callers cannot tell the two cases apart.
		string _mValue = string.Empty;

		try
		{
			var _mJsonObject = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(iJson.Trim());

			var _mKeyToken = _mJsonObject[iKey];

			if (_mKeyToken == null)
			{
				_mValue = string.Empty;
			}
			else
			{
				// Casting a non-string token such as an object throws, which the catch also turns
				// into an empty string.
				_mValue = (string)_mJsonObject[iKey];
			}
		}
		catch (System.Exception e)
		{
			_mValue = string.Empty;
		}

		return _mValue;
	}
	/// <summary>
	/// 將Excel檔案上'/r/n'符號,轉換成文字顯示String
	/// </summary>
	/// <param name="iOrgExcelText">原Excel檔案文字</param>
	/// <returns>最後要顯示String</returns>
	public static string GetTextConvertToNewLineSymbol(string iOrgExcelText) //將Excel檔案上'/r/n'符號,轉換成文字顯示String
	{
		//取代斷行字元
		iOrgExcelText = iOrgExcelText.Replace("\r\n", "#");
        // 取代斷行字元
        iOrgExcelText = iOrgExcelText.Replace("\n", "#");
        return iOrgExcelText;
    }

    /// <summary>
    /// 依 寬度顯示極端長度
    /// </summary>
    /// <param name="iString"></param>
    /// <param name="iFont"></param>
    /// <param name="oLineCount"></param>
    /// <returns></returns>
    public static string GetAutoNewLineString(string iString, float iPixLimit, Font iFont, out int oLineCount) //自動斷行走 寬度變化
	{
		// Character positions covered by rich-text tags; they are copied to the output but left
		// out of the width measurement so markup does not trigger wrapping.
		List<int> _mIgnoreIndexList = new List<int>();

		// 過濾字串中 RichText格式語
		Regex regex1 = new Regex(@"<(S*?)[^>]*>.*?|<.*? />");
		for (Match match1 = regex1.Match(iString); match1.Success; match1 = match1.NextMatch())
		{
			for (int _i = 0; _i < match1.Length; _i++)
			{
				int _mTempIndex = match1.Index;
				_mTempIndex = _mTempIndex + _i;
				_mIgnoreIndexList.Add(_mTempIndex);
			}
		}


		oLineCount = 0;

		// GUIStyle.CalcSize with the given font measures the rendered width of the text built so
		// far on the current line.
		GUIStyle _mStyle = new GUIStyle();
		GUIContent _mContent = new GUIContent();

		_mStyle.font = iFont;                                                                   //賦予字型
		string _mReturnStr = "";
		string _mTempStr = "";
		string _mOnelen = "";
		// Walks one character at a time; _mTempStr holds the current line's output and _mContent
		// holds only the measured, tag-free part of that line.
		for (int i = 0; i < iString.Length; i++)
		{
			_mOnelen = iString.Substring(i, 1);

			if (_mOnelen == "\r\n" || _mOnelen == "\n")
			{
				_mTempStr += _mOnelen;
				oLineCount += 1;
				_mReturnStr += _mTempStr;
				_mTempStr = "";
				_mContent.text = "";
			}
			else
			{
				if (!_mIgnoreIndexList.Contains(i))
				{
					// 過濾字串中 RichText格式語
					_mContent.text += _mOnelen;                                       //在GUIContent加入字元檢測
				}


				// When the new character pushes the line past iPixLimit, a "\r\n" is emitted
				// before it and that character starts the next line; e.g. if three characters fit,
				// "ABCDE" becomes "ABC", line break, "DE" with oLineCount 2.
				if (_mStyle.CalcSize(_mContent).x > iPixLimit)                          //檢測需要的寬度是否大於欄位上限,是的話換行
				{
					_mTempStr += "\r\n";                                               //新增的地方先放換行符號
					oLineCount += 1;
					_mReturnStr += _mTempStr;
					_mTempStr = _mOnelen;                                                //這次溢出的文字先存為暫存文字
					// Measurement restarts from the overflowing character alone, so each new line
					// is measured from its own start.
					_mContent.text = _mOnelen;
				}
				else                                                                                   //如果不大於欄位上限,就對暫存文字加目前字元
				{
					_mTempStr += _mOnelen;
				}
			}



		}
		_mReturnStr += _mTempStr;                                                        //將剩餘的暫存文字存進實際輸出裡 
        // Adds one for the final line, so any input, even an empty one, reports at least one line.
        oLineCount = oLineCount + 1;
        return _mReturnStr;                                                              //回傳輸出文字
		
	}
	/// <summary>
	/// 刪除身上某一Go底下的子Go
	/// </summary>
	/// <param name="iParent"></param>
	public static void DestroyAllChlid(Transform iParent)
	{
		// Destroy is deferred to the end of the frame, so childCount and the indices stay stable
		// while this loop runs.
		if (iParent.childCount > 0)
		{
			for (int i = 0; i < iParent.childCount; i++)
			{
				UnityEngine.Object.Destroy(iParent.GetChild(i).gameObject);
			}
		}
	}

	/// <summary>
	/// 依照GameObject為父母，清除原本的孩子，並增加一個Gameobject為iRoot的孩子，且該孩子會伸展到父GameObject的最大適合大小(除非該GameObject為ROOT的父母)
	/// </summary>
	/// <param name="iChild">孩子GameObject</param>
	/// <param name="iRoot">父母GameObject</param>
	public static void AddChild_OnlyMe(this GameObject iChild, GameObject iRoot)
	{
		// Removes every existing child except iChild itself, so calling this when iChild is
		// already under iRoot keeps it.
		for (int i = 0; i < iRoot.transform.childCount; i++)
		{
			GameObject _mChildGO = iRoot.transform.GetChild(i).gameObject;
			if (_mChildGO != iChild)
			{
				UnityEngine.Object.Destroy(_mChildGO);
			}
		}
		// Passes iEnableStretch as false, so a child with stretched anchors is still reset but
		// logs a warning.
		AddChild_Stretch(iChild, iRoot, false);
	}

	/// <summary>
	/// 依照GameObject為父母，增加一個Gameobject為iRoot的孩子，並根據孩子的上一次顯示的方式來放置孩子的大小
	/// </summary>
	/// <param name="iChild">孩子GameObject</param>
	/// <param name="iRoot">父母GameObject</param>
	/// <param name="iToFirstOneChild">放置到最上層</param>
	public static void AddChild(this GameObject iChild, GameObject iRoot, bool iToFirstOneChild = false)
	{
		// Delegates with stretching reported as unexpected; iToFirstOneChild moves the child to
		// sibling index 0.
		AddChild_Stretch(iChild, iRoot, false, iToFirstOneChild);
	}

	public static void AddChild_FullScreenAnchor(GameObject iChild, GameObject iRoot)
	{
		if (iRoot == null)
		{
			Debug.LogError("Utility腳本中AddChild的方法，傳入的 GameObject iRoot 已經是Null，Child名稱：" + iChild.name);
			return;
		}
		// Parents with the default world-position-stays behaviour, then overwrites the local
		// values below.
		iChild.GetComponent<Transform>().SetParent(iRoot.transform);
		RectTransform _mChildRectTransform = iChild.GetComponent<RectTransform>();
		if (_mChildRectTransform != null)
		{
			// Without a LayoutGroup the child is anchored to all four corners with zero offsets,
			// so it fills the parent's rect exactly.
			if (iRoot.GetComponent<UnityEngine.UI.LayoutGroup>() == null)
			{
				_mChildRectTransform.anchorMin = new Vector2(0, 0);
				_mChildRectTransform.anchorMax = new Vector2(1, 1);
				_mChildRectTransform.offsetMin = new Vector2(0, 0);
				_mChildRectTransform.offsetMax = new Vector2(0, 0);
				_mChildRectTransform.localPosition = new Vector3(_mChildRectTransform.localPosition.x, _mChildRectTransform.localPosition.y, 0);
			}
			else
			{
				// Under a LayoutGroup the group controls size and position, so only the z
				// coordinate is cleared.
				_mChildRectTransform.localPosition = new Vector3(_mChildRectTransform.localPosition.x, _mChildRectTransform.localPosition.y, 0);
			}
		}
		else
		{
			// A plain Transform without a RectTransform is placed at the parent's origin.
			iChild.transform.localPosition = Vector3.zero;
		}
		iChild.transform.localEulerAngles = Vector3.zero;
		iChild.transform.localScale = Vector3.one;

	}

	/// <summary>
	/// 依照GameObject為父母，增加一個Gameobject為iRoot的孩子，並根據孩子的上一次顯示的方式來放置孩子的大小
	/// </summary>
	/// <param name="iChild">孩子GameObject</param>
	/// <param name="iRoot">父母GameObject</param>
	/// <param name="iEnableStretch">伸展</param>
	/// <param name="iToFirstOneChild">放置到最上層</param>
	public static void AddChild_Stretch(GameObject iChild, GameObject iRoot, bool iEnableStretch = true, bool iToFirstOneChild = false)
	{
		if (iRoot == null)
		{
			Debug.LogError("Utility腳本中AddChild的方法，傳入的 GameObject iRoot 已經是Null，Child名稱：" + iChild.name);
			return;
		}
		// Position and size are captured before reparenting because SetParent keeps the world
		// position and changes these local values; they are restored later for custom anchors.
		RectTransform _mChildRectTransform = iChild.GetComponent<RectTransform>();
		Vector2 _mChildRectTransformPos = new Vector2(0, 0);
		Vector2 _mChildRectTransformSizeDelta = new Vector2(0, 0);
		if (_mChildRectTransform != null)
		{
			_mChildRectTransformPos = _mChildRectTransform.localPosition;
			_mChildRectTransformSizeDelta = _mChildRectTransform.sizeDelta;
		}

		iChild.GetComponent<Transform>().SetParent(iRoot.transform);

		if (iToFirstOneChild)
		{
			iChild.transform.SetSiblingIndex(0);
		}
		if (_mChildRectTransform != null)
		{
			if (iRoot.GetComponent<UnityEngine.UI.LayoutGroup>() == null)
			{
				// A single-point anchor is forced to the centre (0.5, 0.5) and the child is placed
				// at the parent's centre.
				if (_mChildRectTransform.anchorMin.x == _mChildRectTransform.anchorMax.x
				   && _mChildRectTransform.anchorMin.y == _mChildRectTransform.anchorMax.y)
				{
					if (_mChildRectTransform.anchorMin.x == 0.5f && _mChildRectTransform.anchorMax.x == 0.5f
					   && _mChildRectTransform.anchorMin.y == 0.5f && _mChildRectTransform.anchorMax.y == 0.5f)
					{
					}
					else
					{
						Debug.LogWarning("使用Utility.AddChild Function時，Child anchor的Min、Min，必須都設定成(0.5 , 0.5),Game object：    " + iChild.name + "，已強制改為(0.5 , 0.5)");
						_mChildRectTransform.anchorMin = new Vector2(0.5f, 0.5f);
						_mChildRectTransform.anchorMax = new Vector2(0.5f, 0.5f);
					}
					_mChildRectTransform.localPosition = new Vector3(_mChildRectTransform.localPosition.x, _mChildRectTransform.localPosition.y, 0);
					_mChildRectTransform.anchoredPosition = new Vector2(0, 0);
				}
				else if (_mChildRectTransform.anchorMin.x == 0 && _mChildRectTransform.anchorMin.y == 0
				   && _mChildRectTransform.anchorMax.x == 1 && _mChildRectTransform.anchorMax.y == 1)
				{
					if (!iEnableStretch)
					{
						Debug.LogWarning("使用Utility.AddChild Function時，Child不能是伸縮座標,Game object：    " + iChild.name);
					}
					_mChildRectTransform.offsetMin = new Vector2(0, 0);
					_mChildRectTransform.offsetMax = new Vector2(0, 0);
					_mChildRectTransform.localPosition = new Vector3(_mChildRectTransform.localPosition.x, _mChildRectTransform.localPosition.y, 0);
				}
				else
				{
					// Any other anchor setup keeps the child's pre-parenting local position and
					// sizeDelta.
					if (!iEnableStretch)
					{
						Debug.LogWarning("使用Utility.AddChild Function時，Child不能是伸縮座標,Game object：    " + iChild.name);
					}
					_mChildRectTransform.localPosition = _mChildRectTransformPos;
					_mChildRectTransform.sizeDelta = _mChildRectTransformSizeDelta;
				}
			}
			else
			{
				_mChildRectTransform.localPosition = new Vector3(_mChildRectTransform.localPosition.x, _mChildRectTransform.localPosition.y, 0);
			}

			// The pivot is always forced to the centre, which can shift a child that used a
			// different pivot.
			if (_mChildRectTransform.pivot != new Vector2(0.5f, 0.5f))
			{
				Debug.LogWarning("使用Utility.AddChild Function時，Child的pivot必須設定成(0.5 , 0.5),Game object：    " + iChild.name + "，已強制改為(0.5 , 0.5)");
				_mChildRectTransform.pivot = new Vector2(0.5f, 0.5f);
			}

		}
		else
		{
			iChild.transform.localPosition = Vector3.zero;
		}
		// Rotation and scale are reset in every branch, so the child never inherits a leftover
		// transform.
		iChild.transform.localEulerAngles = Vector3.zero;
		iChild.transform.localScale = Vector3.one;
	}
	/// <summary>
	/// 建立物件
	/// </summary>
	/// <param name="iClassName"> 物件名稱 </param>
	/// <returns> 該物件實例化 </returns>
	public static System.Collections.IList CreateGenericListWithType(string iClassName)
	{
		// Type.GetType resolves short names only for types in the calling assembly or the core
		// library; other types need an assembly-qualified name.
		System.Type _mType = System.Type.GetType(iClassName);
		// Builds List<T> for the resolved type at runtime, e.g. "System.Int32" yields an empty
		// List<int> returned through the non-generic IList.
		Type listType = typeof(List<>).MakeGenericType(new Type[] { _mType });
		System.Collections.IList _mList = (System.Collections.IList)Activator.CreateInstance(listType);
		return _mList;
	}
	/// <summary>
	/// 取得MD5密碼連
	/// </summary>
	/// <param name="iString">原始字串</param>
	/// <returns></returns>
	public static string GetMD5String(string iString)
	{
		// Hashes the UTF-8 bytes, so the same text always gives the same digest on every platform.
		UTF8Encoding _mTextEncoder = new UTF8Encoding();

		byte[] _mMD5Bytes = _mTextEncoder.GetBytes(iString);
		return GetMD5String(_mMD5Bytes);
	}
	/// <summary>
	/// 取得MD5密碼連
	/// </summary>
	/// <param name="iBytesArray">原始Byte[]字串</param>
	/// <returns></returns>
	public static string GetMD5String(byte[] iBytesArray)
	{
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		byte[] md5data = md5.ComputeHash(iBytesArray);

		//整理md5data
		string _mTemp = string.Empty;
		for (int i = 0; i < md5data.Length; i++)
		{
			// Each byte becomes two lowercase hex digits, with PadLeft keeping a leading zero,
			// e.g. 0x0A gives "0a".
			_mTemp += Convert.ToString(md5data[i], 16).PadLeft(2, '0');
		}
		// Sixteen digest bytes already make 32 characters, so this padding leaves the result as it
		// is.
		string _mMD5Code = _mTemp.PadLeft(32, '0');
		return _mMD5Code;
	}
	/// <summary>
	/// 深度優先搜尋  
	/// </summary>
	/// <param name="iTargetTransform">要搜尋的子集合</param>
	/// <param name="iRef_TransformList">搜尋後 該子集合 的 所有 孫子集合</param>
	public static void DFS_DepthFirstSearchAllChildren(Transform iTargetTransform, ref List<Transform> iRef_TransformList)
	{
		// Pre-order traversal: each child is appended before its own children, and the starting
		// transform itself is not added.
		foreach (Transform _mChild in iTargetTransform)
		{
			// Appends to the caller's list, so repeated calls with the same list accumulate
			// duplicates.
			iRef_TransformList.Add(_mChild);
			DFS_DepthFirstSearchAllChildren(_mChild, ref iRef_TransformList);
		}
	}
	/// <summary>
	/// 找出以 iTargetTransform 為最後u一個節點， 操作過iRootTransform的路徑
	/// </summary>
	/// <param name="iRootTransform"></param>
	/// <param name="iTargetTransform"></param>
	/// <returns> "iRootTransform/某孫子集合/.../iTargetTransform" </returns>
	public static string GetTransformPath(Transform iRootTransform, Transform iTargetTransform)
	{
		string _mPath = string.Empty;
		_GetTransformPath(iRootTransform, iTargetTransform, ref _mPath);
		return _mPath;

	}
	/// <summary>
	/// Builds the path from the target upward by prepending each name; the root's own name is not
	/// included, so root R and target R/A/B give "A/B".
	/// </summary>
	static void _GetTransformPath(Transform iRootTransform, Transform iTargetTransform, ref string iRef_Path)
	{
		// Reaching the root ends the walk; a target equal to the root gives an empty path.
		if (iRootTransform == iTargetTransform) return;
		// Running out of parents means the target is not under the root; the path built up to the
		// top of the hierarchy is kept.
		if (iTargetTransform == null)
		{
			Debug.LogError(iRootTransform + " 與  + iTargetTransform  沒有父子關係");
			return;
		}

		iRef_Path = iTargetTransform.gameObject.name + (iRef_Path == string.Empty ? iRef_Path : ("/" + iRef_Path));
		_GetTransformPath(iRootTransform, iTargetTransform.parent, ref iRef_Path);
	}
	/// <summary>
	///  Action 轉換為 Action<object> 物件
	/// </summary>
	/// <param name="iActionT"></param>
	/// <returns></returns>
	public static Action<object> ConvertActionToActionObj<T>(Action<T> iActionT)
	{
		if (iActionT == null) return null;
		// The returned delegate casts its argument to T on every call, so passing an object of
		// another type throws InvalidCastException at invocation, not here.
		return new Action<object>(o => iActionT((T)o));
	}
	/// <summary>
	///  Action 轉換為 Action<Action , bool> object類型 物件
	/// </summary>
	/// <param name="iActionT"></param>
	/// <returns></returns>
	public static Action<bool, object> ConvertActionToActionObjWithBool<T>(Action<bool, T> iActionT)
	{
		if (iActionT == null) return null;
		// Same adapter with a leading bool that is passed straight through.
		return new Action<bool, object>((b, o) => iActionT(b, (T)o));
	}
	/// <summary>
	///  Action 轉換為 Action<object> 物件
	/// </summary>
	/// <param name="iActionT"></param>
	/// <returns></returns>
	public static Action<object> ConvertActionToActionObjT<T>(Action<T> iActionT)
	{
		if (iActionT == null) return null;
		return new Action<object>(o => iActionT((T)o));
	}
	/// <summary>
	///  Action 轉換為 Action<object> 物件
	/// </summary>
	/// <param name="iActionT"></param>
	/// <returns></returns>
	public static Action<int, object> ConvertActionToActionObjWithInt<T>(Action<int, T> iActionT)
	{
		if (iActionT == null) return null;
		// Same adapter with a leading int that is passed straight through.
		return new Action<int, object>((b, o) => iActionT(b, (T)o));
	}

	/// <summary>
	///  Action 轉換為 Action<Vector2 , float , object> 物件
	/// </summary>
	/// <param name="iActionT"></param>
	/// <returns></returns>
	public static Action<Vector2, float, object> ConvertActionToActionObjWithBoolFloat<T>(Action<Vector2, float, T> iActionT)
	{
		if (iActionT == null) return null;
		// Same adapter with a Vector2 and a float passed straight through ahead of the cast
		// object.
		return new Action<Vector2, float, object>((v, f, o) => iActionT(v, f, (T)o));
	}
	public static int IndexAroundTheBack(int iIndex, int iLength)
	{
		// C# remainder keeps the sign of the dividend, so negatives are wrapped here: index -3
		// with length 5 gives -3, then 5 - 3 = 2; a length of 0 throws DivideByZeroException.
		iIndex = iIndex % iLength;
		if (iIndex < 0) iIndex = iLength - Mathf.Abs(iIndex);
		return iIndex;
	}
	/// <summary>
	/// Object物件，深層複製
	/// </summary>
	/// <param name="source">要複製的物件</param>
	public static T DeepClone<T>(T source)
	{
		// Copies through a JSON round trip, so only members Json.NET serializes survive and a null
		// source returns null.
		string _mJSonString = JsonConvert.SerializeObject(source);
		return JsonConvert.DeserializeObject<T>(_mJSonString);
	}
	/// <summary>
	/// Log 訊息封包內容
	/// </summary>
	/// <param name="iRootPacket"></param>
	/// <param name="iOperation">[收到封包]或者[送出封包]字串</param>
	public static void ShowPacketLog(com.teldatia.game.protobuf.RootPacket iRootPacket, string iOperation)
	{
		// 建立Log文字
		string _mLog = string.Empty;

		// Tutorial check and action IDs are added to the header only when either one is non-zero.
		if (iRootPacket.teachingCheckID != 0 || iRootPacket.teachingActionID != 0)
		{
			// Casting packetID to ePacketFormat_RPS prints the enum member name next to the
			// number, or just the number when no member matches.
			_mLog = string.Format("{0} packetID = {1}         ,({2}),附帶教學CheckID={3},ActionID={4}\n", iOperation, iRootPacket.packetID, (ePacketFormat_RPS)iRootPacket.packetID, iRootPacket.teachingCheckID, iRootPacket.teachingActionID);
		}
		else
		{
			_mLog = string.Format("{0} packetID = {1}         ,({2})\n", iOperation, iRootPacket.packetID, (ePacketFormat_RPS)iRootPacket.packetID);
		}


		// 取得列舉陣列
		string[] _mProps_EnumNameArray = System.Enum.GetNames(typeof(ePacketFormat_RPS));

		// 針對每個列舉去找物件
		for (int i = _mProps_EnumNameArray.Length - 1; i >= 0; i--)
		{

			// Get 實際物件
			object _mTargetPropObj = Utility.GetPropValue(iRootPacket, _mProps_EnumNameArray[i]);

			// 若實際有傳封包
			if (_mTargetPropObj != null)
			{
				_mLog += _mProps_EnumNameArray[i] + "=" + JsonConvert.SerializeObject(_mTargetPropObj) + "\n\n";
			}

		}

		Debug.Log(_mLog);

	}
	/// <summary>
	/// 直接透過反射由物件取得propertyName
	/// </summary>
	/// <param name="iMainObj">要解開的物件，例如 iRootPacket</param>
	/// <param name="iPropName">Property名稱，例如 COMMON</param>
	public static object GetPropValue(object iMainObj, string iPropName)
	{
		try
		{
			// A missing property makes GetProperty return null and the chained call throws; the
			// catch turns that into a null result.
			return iMainObj.GetType().GetProperty(iPropName).GetValue(iMainObj, null);
		}
		catch (System.Exception e)
		{
		}
		return null;
	}

	/// <summary>
	/// 直接透過反射由物件set propertyName
	/// </summary>
	/// <param name="iMainObj">要解開的物件，例如 iRootPacket</param>
	/// <param name="iPropName">Property名稱，例如 playerLevelUp</param>
	/// <param name="iValue"> 設值值為多少</param>
	public static void SetPropValue(object iMainObj, string iPropName, object iValue)
	{
		// Unlike GetPropValue this does not catch, so an unknown property name or a wrong value
		// type throws to the caller.
		iMainObj.GetType().GetProperty(iPropName).SetValue(iMainObj, iValue, null);
	}
	/// <summary>
	/// DateTime轉換
	/// </summary>
	/// <param name="iTime"></param>
	/// <returns></returns>
	public static DateTime ServerLongToDateTime(this long iTime)
	{
		// Treats the value as milliseconds since the Unix epoch and then adds a fixed 8 hours, so
		// 0 becomes 1970-01-01 08:00.
		DateTime _mTime = mJavaStartTime + TimeSpan.FromMilliseconds(iTime);
		return _mTime.AddHours(8);
	}
	/// <summary>
	/// DateTime轉換
	/// </summary>
	/// <param name="dt"></param>
	/// <returns></returns>
	public static long DateTimeToServerLong(DateTime dt)
	{
		// Inverse of ServerLongToDateTime: subtracts the epoch and the same 8 hours, so 1970-01-01
		// 08:00 gives 0; the DateTime's Kind is ignored.
		long nowtime = (long)((new TimeSpan(dt.Ticks) - new TimeSpan(mJavaStartTime.Ticks) - TimeSpan.FromHours(8)).TotalMilliseconds);
		return nowtime;
	}
	/// <summary>
	/// 取得指定路徑或名稱下的Gameobject
	/// </summary>
	/// <param name="iRootTransform">查找的根節點</param>
	/// <param name="iGameObjectNameOrPathArray">要找的子Gameobject陣列，可以為名稱，或者路徑</param>
	/// <returns>找到放回Gameobject陣列，順序跟要找的陣列相同，若找不到則Gameoject為NULL</returns>
	public static GameObject[] GetGOs(Hashtable iFindedCache, Transform iRootTransform, string[] iGameObjectNameOrPathArray)     //複數取得GameObject
	{
		if (iRootTransform == null)
		{
			Debug.LogError("Transfrom is NULL!!!!!");
		}

		// Results line up index for index with the requested names; unfound entries stay as null.
		List<GameObject> _mCheckList = new List<GameObject>();
		// Filled lazily with all descendants the first time a bare name is requested, then reused
		// for later names in the same call.
		List<Transform> _mRootTransformList = new List<Transform>();

		for (int i = 0; i < iGameObjectNameOrPathArray.Length; i++)
		{
			// 有快取有查詢記錄
			if (iFindedCache[iRootTransform.gameObject.GetHashCode().ToString() + iGameObjectNameOrPathArray[i]] != null)
			{
				_mCheckList.Add((GameObject)iFindedCache[iRootTransform.gameObject.GetHashCode().ToString() + iGameObjectNameOrPathArray[i]]);
			}
			else
			{
				// A leading "/" marks a path relative to the root; the slash is stripped before
				// Transform.Find.
				if (iGameObjectNameOrPathArray[i].StartsWith("/"))
				{
					Transform _mTansrom = iRootTransform.Find(iGameObjectNameOrPathArray[i].Remove(0, 1));
					if (_mTansrom == null)
					{
						_mCheckList.Add(null);
					}
					else
					{
						_mCheckList.Add(_mTansrom.gameObject);
					}
				}
				else
				{
					// A name containing "/" anywhere else is also resolved as a relative path.
					if (iGameObjectNameOrPathArray[i].Contains("/"))
					{
						Transform _mTansrom = iRootTransform.Find(iGameObjectNameOrPathArray[i]);
						if (_mTansrom == null)
						{
							_mCheckList.Add(null);
						}
						else
						{
							_mCheckList.Add(_mTansrom.gameObject);
						}
					}
					else
					{
						if (_mRootTransformList.Count == 0)
						{
							DFS_DepthFirstSearchAllChildren(iRootTransform, ref _mRootTransformList);
						}
						int _mSameNameNum = 0;
						Transform _mTansrom = null;
						// A bare name is matched against every descendant, and the match has to be
						// unique.
						foreach (Transform _mX in _mRootTransformList)
						{
							if (_mX.gameObject.name == iGameObjectNameOrPathArray[i])
							{
								_mTansrom = _mX;
								_mSameNameNum = _mSameNameNum + 1;
							}
						}

						// Two or more descendants sharing the name log an error and give null
						// rather than picking one.
						if (_mSameNameNum > 1)
						{
							Debug.LogError("UI [" + iRootTransform.name + "]底下有多個同名的元件:" + iGameObjectNameOrPathArray[i]);
							_mCheckList.Add(null);
						}
						else
						{
							if (_mSameNameNum == 0)
							{
								// Transform.Find covers only direct children, which the search above has seen, so this
								// finds nothing more in a built prefab; a blank placeholder (missing prefab) makes the child.
								_mTansrom = iRootTransform.Find(iGameObjectNameOrPathArray[i]);
								if (_mTansrom == null)
								{
									Debug.LogError("UI [" + iRootTransform.name + "]底下找不到元件:" + iGameObjectNameOrPathArray[i]);
								}
								_mCheckList.Add(_mTansrom == null ? null : _mTansrom.gameObject);
							}
							else
							{
								_mCheckList.Add(_mTansrom.gameObject);
							}
						}
					}


				}
			}

		}

		// Only found objects are cached; misses log an error and are searched again on the next
		// call.
		for (int _mAdd = 0; _mAdd < _mCheckList.Count; _mAdd++)
		{
			if (_mCheckList[_mAdd] == null)
			{
				Debug.LogError(iRootTransform.gameObject.name + "執行GetGameObjects(),底下的物件名稱 [" + iGameObjectNameOrPathArray[_mAdd] + "]Find到的是NULL");
			}
			else
			{
				// Hashtable.Add throws on a duplicate key, so entries already cached are skipped.
				if (iFindedCache[iRootTransform.gameObject.GetHashCode().ToString() + iGameObjectNameOrPathArray[_mAdd]] == null)
				{
					iFindedCache.Add(iRootTransform.gameObject.GetHashCode().ToString() + iGameObjectNameOrPathArray[_mAdd], _mCheckList[_mAdd]);
				}
			}
		}

		return _mCheckList.ToArray();
	}

	/// <summary>
	/// 檢測網路是否可以使用
	/// </summary>
	/// <param name="iTestCompleteCallBack">回覆檢測完成時要執行的回調函數 </param>
	public static void GetNetworkReachability(System.Action<NetworkReachability> iTestCompleteCallBack)
	{
		// Calls back at once with the current reachability value; there is no real network probe
		// or delay.
		iTestCompleteCallBack(Application.internetReachability);
	}
	public static void CloseBestFit(this UnityEngine.UI.Text iText)
	{
		int _mFixSize = 14;

		// Disables best-fit and fixes the font at the former best-fit maximum size; a text without
		// best-fit is left untouched.
		if (iText.resizeTextForBestFit)
		{
			_mFixSize = iText.resizeTextMaxSize;
			iText.resizeTextForBestFit = false;
			iText.fontSize = _mFixSize;
		}
		else
		{
		}
	}
	/// <summary>
	/// Returns the role's job icon asset ID with {ele} filled in with the number of the role's
	/// element type, so that each element of a job gets its own badge icon.
	/// </summary>
	public static string GetJobBadgeAssetID(RoleMain iRoleMain)
	{
		string _mResult = iRoleMain.RoleDataSetting.info.jobType.jobicon;
		string _mElementStr = iRoleMain.RoleDataSetting.element.elementType.ToString();
		// Replaces every occurrence of the "{ele}" token; an icon ID without the token is returned
		// unchanged.
		_mResult = _mResult.Replace("{ele}", _mElementStr);
		return _mResult;
	}
	// 設定螢幕畫質
	public static void SetScreenQuality(int iOrg_ScreenW, int iOrg_ScreenH, int iMode)
	{

		// Mode 0 restores the original resolution, mode 1 scales both sides by 0.75 and mode 2 by
		// 0.5, e.g. 1920x1080 in mode 1 becomes 1440x810.
		switch (iMode)
		{
			case 0: //DEFAULT
				// SetResolution is called only when the current resolution differs from the
				// target, and always in full-screen.
				if (Screen.currentResolution.width != iOrg_ScreenW || Screen.currentResolution.height != iOrg_ScreenH)
				{
					Screen.SetResolution(iOrg_ScreenW, iOrg_ScreenH, true);
				}
				break;
			case 1: //HIGH
				float _mHigh_Ratio = GetScreenQualityRatio(iMode);
				int _mNewHigh_ScreenW = (int)(iOrg_ScreenW * _mHigh_Ratio);
				int _mNewHigh_ScreenH = (int)(iOrg_ScreenH * _mHigh_Ratio);

				if (Screen.currentResolution.width != _mNewHigh_ScreenW || Screen.currentResolution.height != _mNewHigh_ScreenH)
				{
					Screen.SetResolution(_mNewHigh_ScreenW, _mNewHigh_ScreenH, true);
				}
				break;
			case 2: //LOW
				float _mlow_Ratio = GetScreenQualityRatio(iMode);
				int _mNewlow_ScreenW = (int)(iOrg_ScreenW * _mlow_Ratio);
				int _mNewlow_ScreenH = (int)(iOrg_ScreenH * _mlow_Ratio);

				if (Screen.currentResolution.width != _mNewlow_ScreenW || Screen.currentResolution.height != _mNewlow_ScreenH)
				{
					Screen.SetResolution(_mNewlow_ScreenW, _mNewlow_ScreenH, true);
				}
				break;
			default:
				Debug.LogError("該螢幕品質mode尚未定義");
				break;
		}
	}
	/// <summary>
	/// 設定FPS規格
	/// </summary>
	/// <param name="iMode"></param>
	public static void SetScreenFPSLimit(int iMode)
	{
		// Mode 0 sets 30 fps and mode 1 sets 18 fps; any other mode leaves targetFrameRate
		// unchanged.
		switch (iMode)
		{
			case 0: //DEFAULT
				Application.targetFrameRate = 30;
				break;
			case 1: //LOW
				Application.targetFrameRate = 18;
				break;
		}
	}
	private static float GetScreenQualityRatio(int iMode)
	{
		// Unknown modes fall back to 1, the unscaled ratio.
		switch (iMode)
		{
			case 0: //DEFAULT
				return 1;
			case 1: //HIGH
				return 0.75f;
			case 2:
				return 0.5f;
			default:
				return 1;
		}
	}

	public static float ScreenQualityRatio
	{
		get
		{
			// Reads the saved quality mode, defaulting to 0 when nothing is stored, which gives a
			// ratio of 1.
			int _mIndex = UnityEngine.PlayerPrefs.GetInt("ScreenQuality_PlayerPrefsKeyss", 0);
			return GetScreenQualityRatio(_mIndex);
		}
	}


	/// <summary>
	/// 轉換列舉 to 列舉字串陣列物件
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <returns></returns>
	public static string[] EnumToStrArray<T>()
	{
		List<string> _mResult = new List<string>();
		foreach (var _mCountry in Enum.GetNames(typeof(T)))
		{
			if (_mCountry == null) continue;
			string _mCountryStr = _mCountry.ToString().ToLower();
			// Names equal to "none" or "max" in any letter case are skipped; the others keep their
			// original casing and declaration order.
			if (_mCountryStr != "none" && _mCountryStr != "max") _mResult.Add(_mCountry.ToString());
		}
		return _mResult.ToArray();
	}
	/// <summary>
	///	圖片檔案轉 image
	/// </summary>
	/// <param name="FilePath"></param>
	/// <param name="PixelsPerUnit"></param>
	/// <returns></returns>
	public static Sprite PngJpgFilePath_ToSprite(string FilePath, float PixelsPerUnit = 100.0f)
	{
		// Load a PNG or JPG image from disk to a Texture2D, assign this texture to a new sprite and return its reference
		Sprite NewSprite = new Sprite();
		// Returns null when the file is missing or cannot be decoded as an image.
		Texture2D SpriteTexture = LoadTexture(FilePath);
		if (SpriteTexture == null)
		{
			return null;
		}

		// The sprite covers the whole texture with its pivot at the bottom-left corner (0, 0).
		NewSprite = Sprite.Create(SpriteTexture, new Rect(0, 0, SpriteTexture.width, SpriteTexture.height), new Vector2(0, 0), PixelsPerUnit);
		return NewSprite;
	}
	static Texture2D LoadTexture(string FilePath)
	{

		// Load a PNG or JPG file from disk to a Texture2D
		// Returns null if load fails

		if (File.Exists(FilePath))
		{
			byte[] FileData = File.ReadAllBytes(FilePath);
			// The 2x2 size is only a starting size; LoadImage replaces it with the image's real
			// dimensions.
			Texture2D Tex2D = new Texture2D(2, 2);
			if (Tex2D.LoadImage(FileData))           // Load the imagedata into the texture (size is set automatically)
				return Tex2D;                    // If data = readable -> return texture
		}
		return null;                     // Return null if load failed
	}
	/// <summary>
	///	圖片檔案轉 image
	/// </summary>
	/// <param name="FileData"></param>
	/// <param name="PixelsPerUnit"></param>
	/// <returns></returns>
	public static Sprite BytesArray_ToSprite(byte[] FileData, float PixelsPerUnit = 100.0f)
	{
		Texture2D Tex2D = new Texture2D(2, 2);
		// Unlike the file version, a sprite is built whether or not LoadImage succeeds, using the
		// texture's size after the call.
		if (Tex2D.LoadImage(FileData))           // Load the imagedata into the texture (size is set automatically)
		{

		}

		Sprite NewSprite = new Sprite();
		NewSprite = Sprite.Create(Tex2D, new Rect(0, 0, Tex2D.width, Tex2D.height), new Vector2(0, 0), PixelsPerUnit);
		return NewSprite;
	}
	/// <summary>
	/// 包裝輸入文字等字串
	/// </summary>
	public static class Text
	{
		/// <summary>
		/// 加密字串
		/// </summary>
		/// <param name="iSource"></param>
		/// <returns></returns>
		public static string EncryptString(string iSource)
		{
			Byte[] _mSourceByteArray = System.Text.Encoding.UTF8.GetBytes(iSource);
			// UTF-8 bytes are encrypted and then Base64-encoded, so the result is plain ASCII text
			// that DecryptString reverses.
			string _mResult = System.Convert.ToBase64String(EncryptByteArray(_mSourceByteArray));
			return _mResult;
		}
		/// <summary>
		/// 解密字串
		/// </summary>
		/// <param name="iSource"></param>
		/// <returns></returns>
		public static string DecryptString(string iSource)
		{
			// Undoes EncryptString in reverse order; input that is not valid Base64 throws
			// FormatException.
			string _mResult = System.Text.Encoding.UTF8.GetString(DecryptByteArray(System.Convert.FromBase64String(iSource)));
			return _mResult;
		}
		/// <summary>
		/// 確認文字內容是否為Base64密碼
		/// </summary>
		/// <param name="iSource"></param>
		/// <returns></returns>
		public static bool IsBase64CryptString(string iSource)
		{
			// Base64 text always comes in four-character groups, so any other length is rejected;
			// an empty string passes both checks and returns true.
			if (iSource.Length % 4 != 0)
			{
				return false;
			}

			foreach (char _mChar in iSource)
			{
				int _mDecimal = _mChar;
				/*
		 字母A-Z对应： 65-90
		 字母a-z对应： 97-122
		 数字0-9对应： 48-57
		 加号“+”对应： 43
		 斜杠“/”对应： 47
		 等号“=”对应： 61
		  */
				if ((_mDecimal >= 65 && _mDecimal <= 90) || (_mDecimal >= 97 && _mDecimal <= 122) || (_mDecimal >= 48 && _mDecimal <= 57) || (_mDecimal == 43 || _mDecimal == 47 || _mDecimal == 61))
				{
					continue;
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 加密字串
		/// </summary>
		/// <param name="iSource"></param>
		/// <returns></returns>
		public static byte[] EncryptString_ToByteArray(string iSource)
		{
			Byte[] _mSourceByteArray = System.Text.Encoding.UTF8.GetBytes(iSource);
			return EncryptByteArray(_mSourceByteArray);
		}
		/// <summary>
		/// 解密字串
		/// </summary>
		/// <param name="iSource"></param>
		/// <returns></returns>
		public static string DecryptByteArray_ToString(byte[] iSource)
		{
			string _mResult = System.Text.Encoding.UTF8.GetString(DecryptByteArray(iSource));
			return _mResult;
		}
		/// <summary>
		/// 寫到Byte[] 裡 並進行加密
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static byte[] EncryptByteArray(byte[] source)
		{
			// DES needs an 8-byte key and an 8-byte IV; both ciphers use the same ones, so only
			// data encrypted here can be decrypted below.
			DESCryptoServiceProvider _mDescrypt = new DESCryptoServiceProvider();
			byte[] _mKey = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");
			byte[] _mIV = System.Text.Encoding.ASCII.GetBytes("IV__HERE");


			_mDescrypt.Key = _mKey;
			_mDescrypt.IV = _mIV;
			using (MemoryStream _mMemoryStream = new MemoryStream())
			{
				using (CryptoStream _mCryptoStream = new CryptoStream(_mMemoryStream, _mDescrypt.CreateEncryptor(), CryptoStreamMode.Write))
				{
					_mCryptoStream.Write(source, 0, source.Length);
					// FlushFinalBlock writes the padded last block before ToArray reads the
					// stream, so the output is always a multiple of 8 bytes.
					_mCryptoStream.FlushFinalBlock();
					return _mMemoryStream.ToArray();
				}
			}
		}
		/// <summary>
		/// 寫到Byte[] 裡 並進行解密
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public static byte[] DecryptByteArray(byte[] source)
		{
			DESCryptoServiceProvider _mDescrypt = new DESCryptoServiceProvider();
			byte[] _mKey = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");
			byte[] _mIV = System.Text.Encoding.ASCII.GetBytes("IV__HERE");


			_mDescrypt.Key = _mKey;
			_mDescrypt.IV = _mIV;
			using (MemoryStream _mMemoryStream = new MemoryStream())
			{
				using (CryptoStream _mCryptoStream = new CryptoStream(_mMemoryStream, _mDescrypt.CreateDecryptor(), CryptoStreamMode.Write))
				{
					_mCryptoStream.Write(source, 0, source.Length);
					// Removes the padding on the final block; data that was not produced by
					// EncryptByteArray makes this throw CryptographicException.
					_mCryptoStream.FlushFinalBlock();
					return _mMemoryStream.ToArray();
				}
			}
		}
	}
	/// <summary>
	/// 操作目錄路徑用
	/// </summary>
	public static class PathAndFile
	{
		/// <summary>
		/// Unity遊戲再PC的導向位置 完整路徑說明
		/// </summary>
		public static string UnityEditorRoot_FullPath
		{
			get
			{
				// Normalises backslashes so the result can be matched against paths built with
				// forward slashes.
				return Application.dataPath.Replace("\\", "/");
			}
		}
		/// <summary>
		/// 把PC Editor 內的檔案Ful 路徑轉換為Unity AssetPath路徑形式
		/// </summary>
		/// <param name="iPC_FullPath"></param>
		/// <returns></returns>
		public static string PCFullPath_ToAssetPath(string iPC_FullPath)
		{
			// Replaces the project's Assets folder prefix with "Assets", e.g. with dataPath
			// "C:/Proj/Assets", "C:\Proj\Assets\Art\a.png" gives "Assets/Art/a.png".
			return iPC_FullPath.Replace("\\", "/").Replace(UnityEditorRoot_FullPath, "Assets");
		}
		/// <summary>
		/// 取得以AssetPath為格式的路徑
		/// </summary>
		/// <param name="iPC_FullPathRoot"> 要找的路徑 </param>
		/// <returns></returns>
		public static string[] GetAllFilesFullPathList_ToAssetPath(string iPC_FullPathRoot)
		{
			// Recursively lists every file under the root in all subfolders before each path is
			// converted.
			string[] _mAllChildFile = System.IO.Directory.GetFiles(iPC_FullPathRoot + "/", "*.*", System.IO.SearchOption.AllDirectories);

			for (int i = 0; i < _mAllChildFile.Length; i++)
			{
				_mAllChildFile[i] = Utility.PathAndFile.PCFullPath_ToAssetPath(_mAllChildFile[i]);
			}
			return _mAllChildFile;
		}
		/// <summary>
		/// 把檔案完整的路徑 移除左方的前導
		/// </summary>
		/// <param name="iPath"></param>
		/// <returns></returns>
		public static string UnityFilesPathToResourcesLoadPath(string iPath)
		{
			iPath = iPath.Replace("\\", "/");
			string _txtcon = "Resources/";
			// Takes the last "Resources/" so nested Resources folders resolve to the innermost
			// one, e.g. "Assets/Resources/UI/icon.png" gives "UI/icon.png" with the extension
			// kept.
			int _mIndex = iPath.LastIndexOf(_txtcon);
			return iPath.Remove(0, _mIndex + _txtcon.Length);
		}
		/// <summary>
		/// 把檔案完整的路徑 移除左方的前導
		/// </summary>
		/// <param name="iPath"></param>
		/// <returns></returns>
		public static string UnityFilesPathToZhtwLoadPath(string iPath)
		{
			// The whole path is lowercased before matching, so the returned path is lowercase as
			// well.
			iPath = iPath.ToLower();
			iPath = iPath.Replace("\\", "/");
			string _txtcon = "Art/Texture/Language/zhtw/".ToLower();
			int _mIndex = iPath.LastIndexOf(_txtcon);
			return iPath.Remove(0, _mIndex + _txtcon.Length);
		}
		/// <summary>
		/// 取得  .副檔名 前路徑
		/// </summary>
		/// <param name="iPath"></param>
		/// <returns></returns>
		public static string PathRemoveExtension(string iPath)
		{
			// ChangeExtension with an empty extension leaves a trailing period, e.g. "UI/icon.png"
			// becomes "UI/icon.", and the branch below drops that period.
			string _mResult = System.IO.Path.ChangeExtension(iPath, string.Empty);
			if (_mResult.Length != iPath.Length)
			{
				if (_mResult.Contains("."))
				{
					return _mResult.Remove(_mResult.Length - 1, 1);
				}
				else
				{
					return _mResult;
				}
			}
			else
			{
				return _mResult;
			}

		}
	}
	/// <summary>
	/// Assetbundle配合字串
	/// </summary>
	public static class TeldatiaBundle
	{
		/// <summary>
		/// 取得Asset bundle Windows等平台分開存取的字串ID
		/// </summary>
		/// <returns></returns>
		public static string assetBundlePlatFormFolderName()
		{
			return assetBundlePlatFormFolderName(Application.platform);
		}
		/// <summary>
		/// 取得Asset bundle Windows等平台分開存取的字串ID
		/// </summary>
		/// <param name="iPlatform"></param>
		/// <returns></returns>
		public static string assetBundlePlatFormFolderName(RuntimePlatform iPlatform)
		{
			// Maps the runtime platform to its asset-bundle folder name; both the Windows player
			// and editor share "Windows".
			switch (iPlatform)
			{
				case RuntimePlatform.Android:
					return "Android";
				case RuntimePlatform.IPhonePlayer:
					return "iOS";
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
					return "WebPlayer";
				case RuntimePlatform.WebGLPlayer:
					return "WebGLPlayer";
				case RuntimePlatform.WindowsPlayer:
				case RuntimePlatform.WindowsEditor:
					return "Windows";
				case RuntimePlatform.OSXPlayer:
					return "OSX";
				default:
					Debug.LogError("該Asset Bundle的平台資料夾名稱 - 尚未定義：" + iPlatform);
					// Unmapped platforms log an error and get the folder name "None".
					return "None";
			}
		}
		/// <summary>
		/// Asset Bundles 實體資料夾真實路徑
		/// </summary>
		public static string AssetBundleRoot_FullPath
		{
			get
			{
				string _mResult = string.Empty;

				// Built under persistentDataPath with forward slashes, giving
				// "<persistent>/AssetBundles".
				_mResult = Application.persistentDataPath.Replace("\\", "/");
				string RootFolder = Utility.TeldatiaBundle.assetBundleRootFolderName;
				string _mPathString = string.Format("{0}/{1}", _mResult, RootFolder);

				return _mPathString;
			}
		}
		/// <summary>
		/// Settings_AssetBundle 實體資料夾真實路徑
		/// </summary>
		public static string SettingsTextFile_RootFullPath
		{
			get
			{
				string _mResult = string.Empty;

				_mResult = Application.persistentDataPath.Replace("\\", "/");
				string RootFolder = Utility.TeldatiaBundle.assetBundleRootFolderName;
				string _mPlatformFolder = assetBundlePlatFormFolderName();
				string _mAssetBundle_SettingsSourceRoot_FolderName = AssetBundle_SettingsSourceRoot_FolderName;

				// Gives "<persistent>/AssetBundles/<platform>/Settings_AssetBundle", e.g.
				// ".../AssetBundles/Android/Settings_AssetBundle" on Android.
				string _mPathString = string.Format("{0}/{1}/{2}/{3}", _mResult, RootFolder, _mPlatformFolder, _mAssetBundle_SettingsSourceRoot_FolderName);
				return _mPathString;
			}
		}

		/// <summary>
		/// Asset Bundles 實體資料夾路徑
		/// 假設手機是蘋果 則會加上Iphone_放在原始路徑後
		/// </summary>
		public static string AssetBundle_FullPath
		{
			get
			{
				string _mPlatformFolder = assetBundlePlatFormFolderName();

				// The platform folder sits directly under the asset-bundle root, e.g.
				// ".../AssetBundles/iOS".
				string _mTempJoin = string.Format("{0}/{1}", AssetBundleRoot_FullPath, _mPlatformFolder);

				return _mTempJoin;
			}
		}

		/// <summary>
		/// 可下載AB區名稱供WF也用:1_Settings/2_GameDemos/3_NewPlayer/4_HighLevelSystem/
		/// </summary>
		public static readonly List<string> AssetBundle_DownloadPacket = new List<string>()
		{
			"P1_Settings",
			"P2_GameDemos",
			"P3_NewPlayer",
			"P4_HighLevelSystem"
		};
		/// <summary>
		/// 最後資料夾名稱
		/// </summary>
		public readonly static string AssetBundleSourceRoot_FolderName = "Res_AssetBundles";
		/// <summary>
		///  Asset Bundles中的設定瑣檔
		/// </summary>
		public readonly static string AssetBundle_SettingsSourceRoot_FolderName = "Settings_AssetBundle";
		/// <summary>
		/// AB檔副檔名 後綴
		/// </summary>
		public readonly static string assetBundle_PostFixName = "_auerasset";
		/// <summary>
		/// AB檔根目錄名稱
		/// </summary>
		public readonly static string assetBundleRootFolderName = "AssetBundles";

	}
}
