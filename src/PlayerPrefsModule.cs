/*
 * Stores local preferences scoped per account. Each simple key is expanded to
 * "key_serverID_playerID", so the game must be logged in, with the player ID set, before any call.
 * Most setters also add the expanded key to a per-player list of keys, saved under its own
 * expanded root key. Array and vector values go through PlayerPrefsX, and the rest go through
 * Unity's PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 從本地端存取，如果要登入重設則自行重設。
/// </summary>
public class PlayerPrefsModule : DataModuleBase
{
    /// <summary>
    /// 登入將key記錄至KEY.
    /// </summary>
    private const string m_const_RecordAccountAllKeys_rootKey = "RecordAccountAllKeys";

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// Simple key轉成不會被外挖修改本地端存檔的Key. (遊戲必須是登入狀態, 綁定帳號存取會在登入後呼叫PlayerPrefsModule.Ins.Get、Pet、Read).
    /// </summary>
    private string SimpleKeyTo_PlayerKey(string iSimpleKey)
    {
        // An empty key, or a call before login, logs an error and returns string.Empty instead of
        // an expanded key.
        if (iSimpleKey == string.Empty)
        {
            Debug.LogError("存取本地存檔的Key，不可為空字串");
            return string.Empty;
        }

        if (!GameProgressModule.IsLogin())
        {
            Debug.LogError("遊戲必須處於登入狀態(登入GameServer)");
            return string.Empty;
        }

        // For example, key "isLoginIapBannerFristOpen" on server 3 for player 1001 becomes
        // "isLoginIapBannerFristOpen_3_1001".
        return iSimpleKey + "_" + Singleton<GameProgressModule>.Ins.LastLoginGameServerID + "_" + Singleton<PlayerModule>.Ins.playerID;
    }

    private string SimpleKeyTo_PlayerKeyRoot(string iSimpleKey)
    {
        if (iSimpleKey == string.Empty)
        {
            Debug.LogError("存取本地存檔的Key，不可為空字串");
            return string.Empty;
        }

        if (!GameProgressModule.IsLogin())
        {
            Debug.LogError("遊戲必須處於登入狀態(登入GameServer)");
            return string.Empty;
        }

        // Builds the same "key_serverID_playerID" form as SimpleKeyTo_PlayerKey, with the same
        // empty-key and login checks. Here it is used for the root key of the key list.
        return string.Format("{0}_{1}_{2}", iSimpleKey, Singleton<GameProgressModule>.Ins.LastLoginGameServerID, Singleton<PlayerModule>.Ins.playerID);
    }

    private List<string> GetAllKeysRecordByPlayer()
    {
        string recordKey = SimpleKeyTo_PlayerKeyRoot(m_const_RecordAccountAllKeys_rootKey);
        return new List<string>(PlayerPrefsX.GetStringArray(recordKey));
    }

    private void SetKeysRecordByPlayer(string iKey)
    {
        // Reads the list, adds the expanded key only if it is absent so duplicates are skipped,
        // then writes the whole list back.
        List<string> allkeyList = GetAllKeysRecordByPlayer();
        string newkey = SimpleKeyTo_PlayerKey(iKey);
        if (!allkeyList.Contains(newkey))
        {
            allkeyList.Add(newkey);
        }
        string recordKey = SimpleKeyTo_PlayerKeyRoot(m_const_RecordAccountAllKeys_rootKey);
        PlayerPrefsX.SetStringArray(recordKey, allkeyList.ToArray());
    }

    public void SetInt(string iKey, int iInt)
    {
        // The key is recorded in the list before the value is written.
        SetKeysRecordByPlayer(iKey);
        PlayerPrefs.SetInt(SimpleKeyTo_PlayerKey(iKey), iInt);
    }

    public int GetInt(string iKey, int iDefaultValue = 0)
    {
        return PlayerPrefs.GetInt(SimpleKeyTo_PlayerKey(iKey), iDefaultValue);
    }

    public void SetBool(string iKey, bool iBool)
    {
        SetKeysRecordByPlayer(iKey);
        int _boolToInt = iBool ? 1 : 0;
        PlayerPrefs.SetInt(SimpleKeyTo_PlayerKey(iKey), _boolToInt);
    }

    public bool GetBool(string iKey, bool iDefaultBoolValue = false)
    {
        // Any stored nonzero value reads as true, and only 0 reads as false.
        int _getInt = PlayerPrefs.GetInt(SimpleKeyTo_PlayerKey(iKey), iDefaultBoolValue ? 1 : 0);
        if (_getInt == 0)
        {
            return false;
        }

        return true;
    }

    public bool SetIntArray(string iKey, params int[] iIntArray)
    {
        SetKeysRecordByPlayer(iKey);
        return PlayerPrefsX.SetIntArray(SimpleKeyTo_PlayerKey(iKey), iIntArray);
    }

    public int[] GetIntArray(string iKey, int iDefaultValue = 0, int iDefaultSize = 0)
    {
        // A default size of 0 calls the PlayerPrefsX overload without defaults. Any other size
        // passes the default value and size through.
        if (iDefaultSize == 0)
        {
            return PlayerPrefsX.GetIntArray(SimpleKeyTo_PlayerKey(iKey));
        }
        return PlayerPrefsX.GetIntArray(SimpleKeyTo_PlayerKey(iKey), iDefaultValue, iDefaultSize);
    }

    public void SetFloat(string iKey, float iFloat)
    {
        SetKeysRecordByPlayer(iKey);
        PlayerPrefs.SetFloat(SimpleKeyTo_PlayerKey(iKey), iFloat);
    }

    public float GetFloat(string iKey, float iDefaultValue = 0.0F)
    {
        return PlayerPrefs.GetFloat(SimpleKeyTo_PlayerKey(iKey), iDefaultValue);
    }

    public bool SetFloatArray(string iKey, params float[] iFloatArray)
    {
        SetKeysRecordByPlayer(iKey);
        return PlayerPrefsX.SetFloatArray(SimpleKeyTo_PlayerKey(iKey), iFloatArray);
    }

    public float[] GetFloatArray(string iKey, float iDefaultValue = 0.0F, int iDefaultSize = 0)
    {
        if (iDefaultSize == 0)
        {
            return PlayerPrefsX.GetFloatArray(SimpleKeyTo_PlayerKey(iKey));
        }
        return PlayerPrefsX.GetFloatArray(SimpleKeyTo_PlayerKey(iKey), iDefaultValue, iDefaultSize);
    }

    public void SetString(string iKey, string iString, bool iIsBindAccount = true)
    {
        // iIsBindAccount does not change the key, so every string is scoped to the account the
        // same way.
        SetKeysRecordByPlayer(iKey);
        PlayerPrefs.SetString(SimpleKeyTo_PlayerKey(iKey), iString);
    }

    public string GetString(string iKey, string iDefaultValue = null)
    {
        return PlayerPrefs.GetString(SimpleKeyTo_PlayerKey(iKey), iDefaultValue);
    }

    public void SetStringArray(string iKey, params string[] iStringArray)
    {
        // Unlike the other setters, this one and SetVector3 write without adding the key to the
        // recorded list.
        PlayerPrefsX.SetStringArray(SimpleKeyTo_PlayerKey(iKey), iStringArray);
    }

    public string[] GetStringArray(string iKey)
    {
        return PlayerPrefsX.GetStringArray(SimpleKeyTo_PlayerKey(iKey));
    }

    public bool SetVector3(string iKey, Vector3 iVector)
    {
        return PlayerPrefsX.SetVector3(SimpleKeyTo_PlayerKey(iKey), iVector);
    }

    public Vector3 GetVector3(string iKey)
    {
        return PlayerPrefsX.GetVector3(SimpleKeyTo_PlayerKey(iKey));
    }
}
