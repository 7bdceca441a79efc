/*
 * Maps lowercase asset IDs to either a Resources path or an AssetBundle name, using lookup tables
 * built from pipe-separated text tables. Start clears the tables and fills the native ones: Net
 * native from a file under the bundle directory, Resources native and language pictures from
 * Resources text assets. StartLoadAssetRow_AfterSoftUpdate later adds the patched Net and
 * Resources tables. Lookups prefer a bundle over a Resources path, and a patched entry over a
 * native one. Each text row goes through AssetRowData, which fills its fields by column position.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using Firebase.Messaging;


//==============================================
//<繼承類別>
public class AssetRowData
{
    /// <summary>
    /// Lookups lowercase the requested ID before searching, and the Hashtable keys are compared as
    /// stored, so table IDs must already be lowercase to be found.
    /// </summary>
    public string assetID; //全小寫
    public string assetPath; //_自如為分隔符號

    public AssetRowData()
    {

    }

    /// <summary>
    /// Splits one row on '|' and assigns tokens by position. For example, "icon_a|ui/icon_a" gives
    /// assetID "icon_a" and assetPath "ui/icon_a".
    /// </summary>
    public void SetValueTypeField(string iInstanceStr)
    {//解析CSV字串

        string[] _tokenArray = iInstanceStr.Split('|');

        //依據欄位順序進行解析
        for (int iFieldIndex = 0; iFieldIndex < _tokenArray.Length; iFieldIndex++)
        {
            SetValueTypeField(iFieldIndex, _tokenArray[iFieldIndex]);
        }
    }

    private void SetValueTypeField(int iFieldIndex, string iToken)
    {
        // A token spelled "null" in any letter case leaves its field unassigned, so it stays null.
        if (iToken.ToLower().Equals("null")) { return; }

        switch (iFieldIndex)
        {
            case 0:
                assetID = iToken;
                break;
            case 1:
                assetPath = iToken;
                break;
            // A row with more than two columns logs this error once per extra column, but the
            // first two fields are still kept.
            default:
                UnityEngine.Debug.LogError("傳入的欄位index，與Class資料結構不相符");
                break;
        }
    }
}
//</繼承類別>
//==============================================

public class AssetRowModule : DataModuleBase
{
    //==============================================
    //檔名
    public const string AssetRowLanguagePic_FileName = "AssetRowLanguagePicResources";
    public const string AssetRowResourcesNative_FileName = "AssetRowResourcesNative";
    public const string AssetRowResources_FileName = "AssetRowResources";

    public const string AssetRowNetNative_FileName = "AssetRowNetNative";
    public const string AssetRowNet_FileName = "AssetRowNet";
    //==============================================
    //Hash表
    Hashtable m_AssetID_To_AssetRowResourcesNativePath = new Hashtable();
    Hashtable m_AssetID_To_AssetRowNetNativePath = new Hashtable();
    Hashtable m_AssetID_To_AssetRowResourcesPath = new Hashtable();
    Hashtable m_AssetID_To_AssetRowNetPath = new Hashtable();
    Hashtable m_AssetID_To_AssetRowLanguagePicResourcesPath = new Hashtable();

    //==============================================
    private void ClearAllAssetRow()
    {
        // Each table is replaced with a new instance rather than emptied, so any reference taken
        // earlier keeps the old entries.
        m_AssetID_To_AssetRowResourcesNativePath = new Hashtable();
        m_AssetID_To_AssetRowNetNativePath = new Hashtable();
        m_AssetID_To_AssetRowResourcesPath = new Hashtable();
        m_AssetID_To_AssetRowNetPath = new Hashtable();
        m_AssetID_To_AssetRowLanguagePicResourcesPath = new Hashtable();
    }
    //==============================================
    IEnumerator Start()
    {
        //讀取靜態Native資訊：
        {
            // Runs before the native reads so that entries from an earlier load do not make every
            // row look like a duplicate.
            ClearAllAssetRow();

            Stopwatch _timeStopwatch = new Stopwatch();

            //讀取素材來自StreamingAsset的AssetBundle資訊
            _timeStopwatch.Start();
            ReadAssetRowNetNativeTXT(ref m_AssetID_To_AssetRowNetNativePath);
            ReadAssetRowResourcesNativeTXT(ref m_AssetID_To_AssetRowResourcesNativePath);
            ReadAssetRowLanguagePicResourcesTXT(ref m_AssetID_To_AssetRowLanguagePicResourcesPath);
            _timeStopwatch.Stop();

            UnityEngine.Debug.LogFormat("載入AssetRowNative資訊，耗時{0}ms, AssetRowResourcesNative.txt資源筆數{1} , AssetRowNetNative.txt資源筆數{2}",
                _timeStopwatch.ElapsedMilliseconds,
                m_AssetID_To_AssetRowResourcesNativePath.Count,
                m_AssetID_To_AssetRowNetNativePath.Count);
        }

        //呼叫初始化完成CallBack
        if (InitComplete_OutCallBack != null)
        {
            // The callback fires only after all three native tables are filled, so lookups made
            // from it already see native entries.
            InitComplete_OutCallBack();
        }

        yield return null;
    }

    /// <summary>
    /// The patched tables are not cleared first. If this runs twice, every row already present is
    /// logged as a duplicate and keeps its first value. The callback runs synchronously after both
    /// reads.
    /// </summary>
    public IEnumerator StartLoadAssetRow_AfterSoftUpdate(Action iInitComplete_OutCallBack)
    {
        //讀取Patch下來的靜態Assetbundle資訊
        {
            Stopwatch _timeStopwatch = new Stopwatch();

            _timeStopwatch.Start();
            ReadAssetRowNetTXT(ref m_AssetID_To_AssetRowNetPath);
            ReadAssetRowResourcesTXT(ref m_AssetID_To_AssetRowResourcesPath);
            _timeStopwatch.Stop();

            UnityEngine.Debug.LogFormat("載入AssetRow資訊，耗時{0}ms, AssetRowResources資源筆數{1} , AssetRowNet資源筆數{2}",
                _timeStopwatch.ElapsedMilliseconds,
                m_AssetID_To_AssetRowResourcesPath.Count,
                m_AssetID_To_AssetRowNetPath.Count);
        }

        //呼叫初始化完成CallBack
        if (iInitComplete_OutCallBack != null)
        {
            iInitComplete_OutCallBack();
        }

        yield return null;
    }

    private void ReadAssetRowNetNativeTXT(ref Hashtable iAssetID_Hash)
    {
        //1.載入囊包檔
        string _assetBundlePatchFileDirectory = Utility.TeldatiaBundle.AssetBundle_FullPath;
        string _assetBundlePatchFileName = AssetRowNetNative_FileName + ".txt";
        string _assetBundleFileDestPath = Path.Combine(_assetBundlePatchFileDirectory, _assetBundlePatchFileName).Replace("\\", "/");

        // A missing file leaves the table empty, and the lookups then fall through to other tables
        // or to string.Empty.
        if (File.Exists(_assetBundleFileDestPath) == false) { return; } //免得不進行Patch時，在讀Hash表的時候當掉
        var _textFile = File.ReadAllText(_assetBundleFileDestPath);
        TextToAssetIDHash(_textFile, ref iAssetID_Hash);
    }
    private void ReadAssetRowNetTXT(ref Hashtable iAssetID_Hash)
    {
        //1.載入囊包檔
        string _assetBundlePatchFileDirectory = Utility.TeldatiaBundle.AssetBundle_FullPath;
        string _assetBundlePatchFileName = AssetRowNet_FileName + ".txt";
        string _assetBundleFileDestPath = Path.Combine(_assetBundlePatchFileDirectory, _assetBundlePatchFileName).Replace("\\", "/");

        if (File.Exists(_assetBundleFileDestPath) == false) { return; } //免得不進行Patch時，在讀Hash表的時候當掉
        var _textFile = File.ReadAllText(_assetBundleFileDestPath);
        TextToAssetIDHash(_textFile, ref iAssetID_Hash);
    }
    /// <summary>
    /// Rows are added in file order, so for duplicate IDs the first row wins and later ones are
    /// only logged.
    /// </summary>
    private void TextToAssetIDHash(string iText, ref Hashtable iAssetID_Hash)
    {
        // Index 0 of this list is the header row, which is why the loop starts at 1.
        List<string> _lineList = SettingsTextParser.ParseToLines(iText);
        //第一行為標題，故省略
        for (int iAssetRowLineIndex = 1; iAssetRowLineIndex < _lineList.Count; iAssetRowLineIndex++)
        {
            AssetRowData _AssetRowData_Instance = new AssetRowData();
            _AssetRowData_Instance.SetValueTypeField(_lineList[iAssetRowLineIndex]);

            // The indexer returns null for an absent key, so this also lets through an earlier row
            // whose stored path was null.
            if (iAssetID_Hash[_AssetRowData_Instance.assetID] != null)
            {
                UnityEngine.Debug.LogError("素材檔名重複，檔名：" + _AssetRowData_Instance.assetID);
                continue;
            }

            iAssetID_Hash.Add(_AssetRowData_Instance.assetID, _AssetRowData_Instance.assetPath); //換id素材時，丟此訊息量不大。
        }
    }

    private void ReadAssetRowResourcesNativeTXT(ref Hashtable iAssetID_Hash)
    {
        // The name has no extension and is resolved by Resources.Load relative to a Resources
        // folder.
        TextAsset _textAsset = Resources.Load(AssetRowResourcesNative_FileName) as TextAsset;               //Load是最耗時的部分。
        string _text = _textAsset.text;

        TextToAssetIDHash(_text, ref iAssetID_Hash);
    }
    private void ReadAssetRowLanguagePicResourcesTXT(ref Hashtable iAssetID_Hash)
    {
        TextAsset _textAsset = Resources.Load(AssetRowLanguagePic_FileName) as TextAsset;               //Load是最耗時的部分。
        string _text = _textAsset.text;

        TextToAssetIDHash(_text, ref iAssetID_Hash);
    }
    private void ReadAssetRowResourcesTXT(ref Hashtable iAssetID_Hash)
    {
        TextAsset _textAsset = Resources.Load(AssetRowResources_FileName) as TextAsset;               //Load是最耗時的部分。
        string _text = _textAsset.text;

        TextToAssetIDHash(_text, ref iAssetID_Hash);
    }

    /// <summary>
    /// Both overrides are empty, so module messages and restart preparation leave the tables
    /// unchanged.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects) { }
    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack) { }
    //==============================================
    //</內部函式>
    //==============================================
    public enum eAssetType { None, ResourcesLoad, AssetBundle }

    /// <summary>
    /// 將資源ID翻譯為資源相對路徑或AB檔名
    /// </summary>
    /// <param name="iAssetID"></param>
    /// <returns></returns>
    public string AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(string iAssetID, out eAssetType iAssetType,bool iMute = false)
    {
        // Lowercased because every table is keyed by lowercase ID.
        iAssetID = iAssetID.ToLower();

        bool _result_ResourcesDirectoryPath = false;
        // Both lookups run before either result is checked. A bundle name always wins when both
        // exist.
        string _resourcesDirectoryPath = GetResourcesDirectoryPath(iAssetID, out _result_ResourcesDirectoryPath);
        string _assetBundleName = GetAssetBundleName(iAssetID);

        // GetAssetBundleName signals a miss with string.Empty, so a bundle entry stored as an
        // empty path is treated as absent.
        if (_assetBundleName != string.Empty)
        {
            iAssetType = eAssetType.AssetBundle;
            return _assetBundleName;
        }

        if (_result_ResourcesDirectoryPath == true)
        {
            iAssetType = eAssetType.ResourcesLoad;
            return _resourcesDirectoryPath;
        }

        iAssetType = eAssetType.None;

        if (iMute == false)
        {
            // "-1" is never reported, even when iMute is false. Any other missing ID logs an error
            // and returns string.Empty with eAssetType.None.
            if (iAssetID != "-1") { UnityEngine.Debug.LogError("資源id不存在，資源id = " + iAssetID); }
        }

        return string.Empty;
    }
    /// <summary>
    /// Checks the patched Resources table first and the native one second. Both branches of the
    /// inner check return the patched path, so a native entry is used only when the patched table
    /// lacks the ID.
    /// </summary>
    private string GetResourcesDirectoryPath(string iAssetID, out bool out_result)
    {
        if (m_AssetID_To_AssetRowResourcesPath[iAssetID] != null)
        {
            if (m_AssetID_To_AssetRowResourcesNativePath[iAssetID] != null)
            {
                out_result = true;
                return m_AssetID_To_AssetRowResourcesPath[iAssetID] as string;
            }
            else
            {
                out_result = true;
                return m_AssetID_To_AssetRowResourcesPath[iAssetID] as string;
            }
        }
        else if (m_AssetID_To_AssetRowResourcesNativePath[iAssetID] != null)
        {
            out_result = true;
            return m_AssetID_To_AssetRowResourcesNativePath[iAssetID] as string;
        }
        else
        {
            out_result = false;
            return string.Empty;
        }
    }
    /// <summary>
    /// Only the language picture table is searched, so an ID present only in the other tables
    /// reports false here.
    /// </summary>
    public string GetLanguagePicRelativePath(string iAssetID, out bool out_result)
    {
        iAssetID = iAssetID.ToLower();

        if (m_AssetID_To_AssetRowLanguagePicResourcesPath[iAssetID] == null)
        {
            out_result = false;
            return string.Empty;
        }
        else
        {
            out_result = true;
            return m_AssetID_To_AssetRowLanguagePicResourcesPath[iAssetID] as string;
        }
    }   

    /// <summary>
    /// Uses the same precedence as GetResourcesDirectoryPath: a patched Net entry wins, then native
    /// Net, then string.Empty. Callers must pass an already lowercased ID.
    /// </summary>
    private string GetAssetBundleName(string iAssetID)
    {
        if (m_AssetID_To_AssetRowNetPath[iAssetID] != null)
        {
            if (m_AssetID_To_AssetRowNetNativePath[iAssetID] != null)
            {
                return m_AssetID_To_AssetRowNetPath[iAssetID] as string;
            }
            else
            {
                return m_AssetID_To_AssetRowNetPath[iAssetID] as string;
            }
        }
        else if (m_AssetID_To_AssetRowNetNativePath[iAssetID] != null)
        {
            return m_AssetID_To_AssetRowNetNativePath[iAssetID] as string;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Returns true for any ID that resolves to a bundle name in either Net table. Resources
    /// entries are not considered.
    /// </summary>
    public bool isAssetBundleScene(string iAssetID)
    {
        iAssetID = iAssetID.ToLower();
        string _assetBundleName = GetAssetBundleName(iAssetID);

        if (_assetBundleName == string.Empty)
        {
            return false;
        }

        return true;
    }
}
