/*
 * Updates files for one soft-update node in two steps that share the fields below. IsNeedUpdate
 * downloads the node's list, records its version, and records each file whose saved md5 differs,
 * then reports whether any differ and their total bytes. DownloadAll then fetches exactly those
 * files into persistentDataPath/node{ID}, so it must follow a check. A new check or a game restart
 * clears that state. Each file's md5 is saved in PlayerPrefs under its node and file name, so a
 * later check skips files that are already current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 軟更新：比對軟更新節點的檔案清單(list/{節點}.txt)與本機已下載的檔案，下載有變動的檔案
/// 清單格式：第一行為版本，之後每行「檔名 \t md5 \t 位元組數」
/// </summary>
public class SoftUpdateModule : DataModuleBase
{
    private class NodeFile
    {
        public string fileName;
        public string md5;
        public long byteSize;
    }

    private const string const_VersionKey = "SoftUpdate_Version";
    private const string const_FileMd5Key = "SoftUpdate_{0}_{1}";

    private int m_checkedNodeID = -1;
    private string m_checkedNodeVersion = string.Empty;
    private List<NodeFile> m_lzt_NeedDownloadFile = new List<NodeFile>();

    /// <summary>
    /// 目前已套用的軟更新版本，沒有時為空字串
    /// </summary>
    public string CurrentVersion
    {
        // Stays empty until a DownloadAll for the project's own node finishes all its files.
        get { return PlayerPrefs.GetString(const_VersionKey, string.Empty); }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        m_checkedNodeID = -1;
        m_checkedNodeVersion = string.Empty;
        m_lzt_NeedDownloadFile.Clear();
    }

    /// <summary>
    /// 檢查節點是否需要更新，回傳是否需要與需下載的位元組數；清單取不到時視為不需更新
    /// </summary>
    public void IsNeedUpdate(int iSoftUpdateNodeID, Action<bool, long> iCallBack)
    {
        StartCoroutine(IEnumerator_IsNeedUpdate(iSoftUpdateNodeID, iCallBack));
    }

    private IEnumerator IEnumerator_IsNeedUpdate(int iSoftUpdateNodeID, Action<bool, long> iCallBack)
    {
        m_checkedNodeID = iSoftUpdateNodeID;
        m_checkedNodeVersion = string.Empty;
        m_lzt_NeedDownloadFile.Clear();

        string _listUrl = string.Format("{0}/list/{1}.txt", RPS_ProjectSettings.softUpdateUrl, iSoftUpdateNodeID);
        using (WWW _www = new WWW(_listUrl))
        {
            yield return _www;

            // If the list can't be fetched, the answer is (false, 0), so the game goes on with the
            // files it has.
            if (!string.IsNullOrEmpty(_www.error))
            {
                Debug.LogWarning("軟更新清單下載失敗，使用目前的資源 : " + _listUrl + " , " + _www.error);
                iCallBack(false, 0);
                yield break;
            }

            long _totalSize = 0;
            // Removing \r lets lists with CRLF line endings parse. For example, the line
            // "a.bundle\t{md5}\t2048" gives a file of 2048 bytes.
            string[] _lines = _www.text.Replace("\r", string.Empty).Split('\n');
            for (int i = 0; i < _lines.Length; i++)
            {
                if (i == 0)
                {
                    m_checkedNodeVersion = _lines[i].Trim();
                    continue;
                }

                string[] _tokens = _lines[i].Split('\t');
                long _size;
                // Lines with fewer than three tab fields or a non-numeric size are skipped, such
                // as a trailing empty line.
                if (_tokens.Length < 3 || !long.TryParse(_tokens[2], out _size))
                {
                    continue;
                }

                NodeFile _file = new NodeFile() { fileName = _tokens[0], md5 = _tokens[1], byteSize = _size };
                // A file with no saved md5 reads as empty, so it counts as needed.
                if (PlayerPrefs.GetString(string.Format(const_FileMd5Key, iSoftUpdateNodeID, _file.fileName), string.Empty) != _file.md5)
                {
                    m_lzt_NeedDownloadFile.Add(_file);
                    _totalSize += _file.byteSize;
                }
            }

            iCallBack(m_lzt_NeedDownloadFile.Count > 0, _totalSize);
        }
    }

    /// <summary>
    /// 下載最後一次 IsNeedUpdate 檢查出的所有檔案
    /// </summary>
    public void DownloadAll(Action<bool> iCompletedCallBack, Action<string> iErrorCallBack, Action<SoftUpdateProgressInfo> iProgressCallBack)
    {
        StartCoroutine(IEnumerator_DownloadAll(iCompletedCallBack, iErrorCallBack, iProgressCallBack));
    }

    private IEnumerator IEnumerator_DownloadAll(Action<bool> iCompletedCallBack, Action<string> iErrorCallBack, Action<SoftUpdateProgressInfo> iProgressCallBack)
    {
        SoftUpdateProgressInfo _progress = new SoftUpdateProgressInfo();
        foreach (var _file in m_lzt_NeedDownloadFile)
        {
            // The total counts only the files still pending at the start. After a failed run, a
            // retry reports progress against the remaining files.
            _progress.totalNeedDownLoadBytes += _file.byteSize;
        }

        string _nodeDirectory = Path.Combine(Application.persistentDataPath, "node" + m_checkedNodeID);
        // The loop works on a copy because each finished file is removed from the shared list, and
        // removing from the list being enumerated would throw.
        List<NodeFile> _lzt_File = new List<NodeFile>(m_lzt_NeedDownloadFile);
        foreach (var _file in _lzt_File)
        {
            string _fileUrl = string.Format("{0}/node{1}/{2}", RPS_ProjectSettings.softUpdateUrl, m_checkedNodeID, _file.fileName);
            using (WWW _www = new WWW(_fileUrl))
            {
                yield return _www;

                if (!string.IsNullOrEmpty(_www.error))
                {
                    // Stops at the first failed file. Files already written keep their saved md5,
                    // and the rest stay in the list for the next DownloadAll.
                    iErrorCallBack(_fileUrl + " , " + _www.error);
                    iCompletedCallBack(false);
                    yield break;
                }

                Directory.CreateDirectory(_nodeDirectory);
                File.WriteAllBytes(Path.Combine(_nodeDirectory, _file.fileName), _www.bytes);
            }

            // The md5 is saved only after the bytes are written, so a file cut off mid-write is
            // downloaded again.
            PlayerPrefs.SetString(string.Format(const_FileMd5Key, m_checkedNodeID, _file.fileName), _file.md5);
            m_lzt_NeedDownloadFile.Remove(_file);

            _progress.currentAlreadyDownLoadedBytes += _file.byteSize;
            iProgressCallBack(_progress);
        }

        // The version is saved only after every file succeeds, only for the node the project
        // settings name, and only when the list's first line held a version.
        if (m_checkedNodeID == RPS_ProjectSettings.GetSettings_SoftUpdateNodeID() && m_checkedNodeVersion != string.Empty)
        {
            PlayerPrefs.SetString(const_VersionKey, m_checkedNodeVersion);
        }
        iCompletedCallBack(true);
    }
}
