/*
 * Keeps the client's account state for the login flow. The last successful login is saved as a
 * JSON record in PlayerPrefs, and a visitor account and sid are saved under two more PlayerPrefs
 * keys. The last login request and response are held as client-form classes converted from
 * protobuf. The server-name and multi-server queries read the stored response, so
 * Set_LastRes_AccountClientInfoLoginRes must run before them. Each web login method starts a
 * WebLoginService coroutine and passes the caller's callback through unchanged, so results arrive
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography; 
using com.teldatia.game.protobuf;

public sealed class AccountModule : DataModuleBase
{
    #region Property
	//比較特殊的屬性，存放目前使用的登入資訊（登出可刪除）
	public AccountRecordInfo UserCurrent_ManualWantToUse_AccountInfo = new AccountRecordInfo()
	{
			AccountType = eAccountType.None,
			TeldatiaWebLoginAccountName = string.Empty,
			SocialOpenId = string.Empty,
			TeldatiaWebLogin_sid = string.Empty,
			TeldatiaWebLogin_token = string.Empty,
	};

	/// <summary>
	/// Both fields stay null until their Set_ methods run, and the getters below return them as
	/// they are.
	/// </summary>
	private AccountClientInfoLoginPacket_ClientForm m_LastSend_AccountClientInfoLoginPacket_ClientForm;
	private AccountClientInfoLoginRes_ClientForm m_LastRes_AccountClientInfoLoginRes;
	/// <summary>
	/// The PlayerPrefs key for the JSON login record; the key text differs from the constant's
	/// name, and changing the text leaves records saved under the old key unread.
	/// </summary>
	const string m_lastSuccessAccLogin_AccountInfoKey = "m_lastSuccessAccLogin_AccountTypeKey";
	#endregion

	#region Account
    /// <summary>
    /// Reads the persisted record, not UserCurrent_ManualWantToUse_AccountInfo, so it is an empty
    /// string when nothing is saved or the saved JSON fails to parse.
    /// </summary>
    public string Account {
        get {
			return GetLastSuccess_AccLogin_AccountInfo().TeldatiaWebLoginAccountName;
        }
    }
    #endregion

    #region ServerID
	/// <summary>
	/// 最後登入的ServerID，-1為線上尚未有資料
	/// </summary>
    public int ServerID {
        get {
            // Nothing in this class writes this key. The -1 default flows into MyServerName, which
            // gives "S_-1" unless a listed server has that ID.
            return PlayerPrefs.GetInt("LasetLodgin_Serveid_key", -1);
        }
    }
    #endregion

    #region ServerName
    public string MyServerName {
        get {
            return GetServerName(ServerID);
        }
    }

    /// <summary>
    /// 取得Server的簡稱，截掉空白鍵之後的字，例如：雪山 (內網)，只會擷取出雪山
    /// </summary>
    public string GetServerName(int iServerID) {
        // Throws NullReferenceException if no response has been stored yet. The first server with
        // a matching ID wins. Example: "North Gate" becomes "North", and a name without a space is
        // returned whole.
        foreach (ServerListClass_ClientForm iServerListClass in LastRes_AccountClientInfoLoginRes.allServerList) {
            if (iServerListClass.serverID == iServerID) {
                return iServerListClass.serverName.Split(' ')[0];
            }
        }

        // Fallback when the ID is not in the list: ID 7 gives "S_7".
        return "S_" + iServerID;
    }
    #endregion

    #region IsMultipleSever
    /// <summary>
    /// 是否是多個server
    /// </summary>
    /// <returns></returns>
    public bool IsMultipleSever() {
        // Counts every listed server, whatever its serverState.
        return LastRes_AccountClientInfoLoginRes.allServerList.Count > 1;
    }
    #endregion

    #region 取得ClientLoginSocket線上存在的LastSend_AccountClientInfoLoginPacket_ClientForm、LastRes_AccountClientInfoLoginRes

    public AccountClientInfoLoginPacket_ClientForm LastSend_AccountClientInfoLoginPacket_ClientForm {
        get {
            return m_LastSend_AccountClientInfoLoginPacket_ClientForm;
        }
    }

    public void Set_LastSend_AccountClientInfoLoginPacket(AccountClientInfoLoginPacket iAccountClientInfoLoginPacket) {
        // Stores the converted form, replacing any earlier value, so later reads use the
        // client-form fields rather than the protobuf packet.
        m_LastSend_AccountClientInfoLoginPacket_ClientForm = RPSUtility.Convert.AccountClientInfoLoginPacket_To_ClientForm(iAccountClientInfoLoginPacket);
    }

    public AccountClientInfoLoginRes_ClientForm LastRes_AccountClientInfoLoginRes {
        get {
            return m_LastRes_AccountClientInfoLoginRes;
        }
    }

    public void Set_LastRes_AccountClientInfoLoginRes(AccountClientInfoLoginRes iAccountClientInfoLoginRes) {
        // Replaces the previous response; every server query in this class reads whatever was
        // stored last.
        m_LastRes_AccountClientInfoLoginRes = RPSUtility.Convert.AccountClientInfoLoginRes_To_ClientForm(iAccountClientInfoLoginRes);
    }
    #endregion


    #region 取得PlayerPrefs存在的紀錄：LastSuccess_AccLogin_AccountInfo
    public AccountRecordInfo GetLastSuccess_AccLogin_AccountInfo()
    {
        // Defaults returned when no record is saved.
        AccountRecordInfo result = new AccountRecordInfo() {
            AccountType = eAccountType.None,
            TeldatiaWebLoginAccountName = string.Empty,
            SocialOpenId = string.Empty,
            TeldatiaWebLogin_sid = string.Empty,
            TeldatiaWebLogin_token = string.Empty
        };

		string m_lastSuccessAccLogin_AccountInfo_Json = PlayerPrefs.GetString(m_lastSuccessAccLogin_AccountInfoKey, string.Empty);

		try
		{
            // An empty stored string, from ClearLastSuccess_AccLogin_AccountInfo or a missing key,
            // skips deserialization and keeps the defaults.
            if (m_lastSuccessAccLogin_AccountInfo_Json != string.Empty)
            {
				result = Newtonsoft.Json.JsonConvert.DeserializeObject<AccountRecordInfo>(m_lastSuccessAccLogin_AccountInfo_Json);
            }
		}
		catch (System.Exception)
		{
			// Malformed JSON gives the same defaults instead of an exception.
			result = new AccountRecordInfo() {
				AccountType = eAccountType.None,
				TeldatiaWebLoginAccountName = string.Empty,
				SocialOpenId = string.Empty,
				TeldatiaWebLogin_sid = string.Empty,
				TeldatiaWebLogin_token = string.Empty
			};
		}

		//單機版舊紀錄的資料中，會沒有Password，故設定一個新的
		if (result.PassWord == null) {
			result.PassWord = string.Empty;
		}

		// Each call re-reads PlayerPrefs and builds a new object. Changes to the returned instance
		// are not saved until it is passed to SetLastSuccess_AccLogin_AccountInfo.
		return result;
    }

    public void SetLastSuccess_AccLogin_AccountInfo(AccountRecordInfo iAccountInfo)
    {
        // Serializes every public field of AccountRecordInfo, including PassWord, sid and token,
        // as JSON text.
        string dataString = Newtonsoft.Json.JsonConvert.SerializeObject(iAccountInfo);

		// This method does not call PlayerPrefs.Save, so persistence to disk depends on Unity's
		// own save timing.
		PlayerPrefs.SetString(m_lastSuccessAccLogin_AccountInfoKey, dataString);
    }

    // 清除登入紀錄（因為visitor一般登入不需要有紀錄後續可自動登入）
	public void ClearLastSuccess_AccLogin_AccountInfo()
	{
        // Writes an empty string instead of deleting the key, and
        // GetLastSuccess_AccLogin_AccountInfo treats that as no record.
        PlayerPrefs.SetString(m_lastSuccessAccLogin_AccountInfoKey, string.Empty);
	}
    #endregion


    

	#region 有關Visitor的一些運作
	/// <summary>
	/// The visitor account name and sid are kept under their own keys, apart from the last-login
	/// record.
	/// </summary>
	string m_PrefVisitorAccountKey = "PlayerPrefsGetVisitorAccountKey";
	string m_PrefVisitorSidKey = "PlayerPrefsGetVisitorSidKey";

	private void Start()
	{
        // Reports that initialization is complete once Unity calls Start; the callback is
        // optional.
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
	}

    public override void OnDataModuleMessage(params object[] iObjects)
    {

    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {

    }

	/// <summary>
	/// Calls back with (success, sid, account). With an account already stored, the callback runs
	/// inside this call; otherwise it runs later, when the web request finishes.
	/// </summary>
	public void GetLastUseVisitorAccount_OrCreateNew(Action<bool, string, string> iCallBack)
	{
		string _visitorAccount = PlayerPrefs.GetString(m_PrefVisitorAccountKey, string.Empty);
		string _visitorSid = PlayerPrefs.GetString(m_PrefVisitorSidKey, string.Empty);

        // Only the account name decides whether a new account is requested; a stored account with
        // an empty sid is returned as it is.
        if (_visitorAccount == string.Empty)
        {
            CreateRandomAccount_FromWebLoginServer((bool iResult, string iSid, string iTeldatiaAcc) =>
            {
                if (iResult)
                {
                    _visitorAccount = iTeldatiaAcc;
					_visitorSid = iSid;

					// Both values are saved only on success, so after a failure the keys stay
					// empty and the next call requests again.
					PlayerPrefs.SetString(m_PrefVisitorAccountKey, _visitorAccount);
					PlayerPrefs.SetString(m_PrefVisitorSidKey, _visitorSid);

					if (iCallBack != null) {
						iCallBack(true, _visitorSid, _visitorAccount);
					}
                }
                else
                {
                    if (iCallBack != null)
                    {
                        iCallBack(false, string.Empty, string.Empty);
                    }
                }
            });
        }
        else {
            if (iCallBack != null)
            {
                iCallBack(true, _visitorSid, _visitorAccount);
            }
        }
	}
	#endregion

	#region Call WebLoginServer API
    /// <summary>
    /// 建立一個亂數的帳號
    /// </summary>
    private void CreateRandomAccount_FromWebLoginServer(Action<bool, string, string> iCallBack)
    {
        // The coroutine runs on this component, so it stops if this module's GameObject is
        // deactivated. HttpAddTryAccount reports in the order (result, sid, account).
        StartCoroutine(WebLoginService.Inst.HttpAddTryAccount(
			(bool iResult, string iSid, string iTeldatiaAcc) =>
			{
				if (iCallBack != null) {
					iCallBack(iResult, iSid, iTeldatiaAcc);
				}
			}));
    }

    /// <summary>
    /// 一般帳號登入(UI)
    /// </summary>
    public void WebLoginServer_GeustAccountLogin(string iAccountName, Action<bool, string, string> iCallBack) {
		StartCoroutine(WebLoginServer_GeustAccountLogin_Coroutine(iAccountName, iCallBack));
    }

	private IEnumerator WebLoginServer_GeustAccountLogin_Coroutine(string iAccountName, Action<bool, string, string> iCallBack) {
		// Yielding on the nested coroutine makes this wrapper end when the service call ends; the
		// result reaches the caller only through iCallBack.
		yield return StartCoroutine(WebLoginService.Inst.HttpTryLogin(iAccountName, iCallBack));
	}

    /// <summary>
    /// 建立FB帳號(UI)
    /// </summary>
    public void WebLoginServer_FbCreateAccount(string iFB_id, Action<bool, string, string, string> iCallBack) {
		StartCoroutine(WebLoginServer_FbCreateAccount_Coroutine(iFB_id, iCallBack));
    }

	private IEnumerator WebLoginServer_FbCreateAccount_Coroutine(string iFB_id, Action<bool, string, string, string> iCallBack) {
		// Sends the literal type code "1", the same code WebLoginServer_BindingFB_SocialAccount
		// uses for binding.
		yield return StartCoroutine(WebLoginService.Inst.HttpAddFastAccount("1", iFB_id, iCallBack));
	}

    /// <summary>
    /// FB帳號登入(UI)
    /// </summary>
    public void WebLoginServer_FbLogin(string iTeldatiaAcc, string iFB_id, Action<bool, string, string, string> iCallBack) {
		StartCoroutine(WebLoginServer_FbLogin_Coroutine(iTeldatiaAcc, iFB_id, iCallBack));
    }

	private IEnumerator WebLoginServer_FbLogin_Coroutine(string iTeldatiaAcc, string iFB_id, Action<bool, string, string, string> iCallBack) {
		yield return StartCoroutine(WebLoginService.Inst.HttpFBFastLogin(iTeldatiaAcc, iFB_id, iCallBack));
	}

    /// <summary>
    /// 建立RPS帳號，或是取得帳號資訊(UI)
    /// </summary>
    public void WebLoginServer_TeldatiaAcc_CreateOrGetAccount(string iEmail, string iPassWord, Action<bool, string, string> iCallBack) {
		StartCoroutine(WebLoginServer_TeldatiaAcc_CreateOrGetAccount_Coroutine(iEmail, iPassWord, iCallBack));
    }

	private IEnumerator WebLoginServer_TeldatiaAcc_CreateOrGetAccount_Coroutine(string iEmail, string iPassWord, Action<bool, string, string> iCallBack) {
		// Sends the literal code "3" with an empty last argument, matching the code used by
		// WebLoginServer_BindingTeldatiaAcc_SocialAccount.
		yield return StartCoroutine(WebLoginService.Inst.HttpAddAccount(iEmail, iPassWord, "3", string.Empty, iCallBack));
	}

    /// <summary>
    /// RPS帳號登入(UI)
    /// </summary>
    public void WebLoginServer_TeldatiaAcc_Login(string iEmail, string iPassWord, Action<bool, string, string> iCallBack) {
		StartCoroutine(WebLoginServer_TeldatiaAcc_Login_Coroutine(iEmail, iPassWord, iCallBack));
    }

	private IEnumerator WebLoginServer_TeldatiaAcc_Login_Coroutine(string iEmail, string iPassWord, Action<bool, string, string> iCallBack) {
		yield return StartCoroutine(WebLoginService.Inst.HttpLogin(iEmail, iPassWord, iCallBack));
	}

    /// <summary>
    ///遊客 綁定FB帳號 -----也需要做4種Type綁定(UI)
    /// </summary>
    public void WebLoginServer_BindingFB_SocialAccount(string iLastKeyInAccount_Sid, string iFB_id, Action<int> iCallBack) {
		StartCoroutine(WebLoginServer_BindingFB_SocialAccount_Coroutine(iLastKeyInAccount_Sid, iFB_id, iCallBack));
    }

	private IEnumerator WebLoginServer_BindingFB_SocialAccount_Coroutine(string iLastKeyInAccount_Sid, string iFB_id, Action<int> iCallBack) {
		// The sid names the account being bound, and the outcome reaches the caller only as an int
		// code.
		yield return StartCoroutine(WebLoginService.Inst.HttpOpenidBinding(iLastKeyInAccount_Sid, "1", iFB_id, iCallBack));
	}

    /// <summary>
    /// 綁定RPS帳號(UI)
    /// </summary>
    public void WebLoginServer_BindingTeldatiaAcc_SocialAccount(string iLastKeyInAccount_Sid, string iEmail, string iPw, Action<int> iCallBack) {
		StartCoroutine(WebLoginServer_BindingTeldatiaAcc_SocialAccount_Coroutine(iLastKeyInAccount_Sid, iEmail, iPw, iCallBack));
    }

	private IEnumerator WebLoginServer_BindingTeldatiaAcc_SocialAccount_Coroutine(string iLastKeyInAccount_Sid, string iEmail, string iPw, Action<int> iCallBack) {
		yield return StartCoroutine(WebLoginService.Inst.HttpAccountBinding(iLastKeyInAccount_Sid, iEmail, iPw, "3", string.Empty, iCallBack));
	}

    /// <summary>
    ///變更密碼(menu name:changePW)
    /// </summary>
    public void WebLoginServer_ChangePassword_Coroutine(string account, string old_password, string new_password, Action<int> iCallBack)
    {
        // Despite its name, this method returns void and starts the service coroutine directly,
        // with no wrapper coroutine.
        StartCoroutine(WebLoginService.Inst.HttpChangePassword(account, old_password, new_password, iCallBack));
    }
    #endregion

	/// <summary>
	/// Joins "guest_", the first five characters of the MD5 helper's output for the device
	/// identifier, and a new GUID. Two calls on one device differ only in the GUID part.
	/// </summary>
	private string CreateRandomAccount()
    {
        string deviceID = Utility.GetMD5String(SystemInfo.deviceUniqueIdentifier).Substring(0, 5);
        string rondom = Guid.NewGuid().ToString();
        return string.Format("guest_{0}_{1}", deviceID, rondom);
    }

    public void DeleteVisitorAccount()
    {
        // Goes through the singleton rather than this. The saved login record is reset only when
        // it belongs to a guest, so other account kinds stay remembered.
        if (Singleton<AccountModule>.Ins.GetLastSuccess_AccLogin_AccountInfo().AccountType == eAccountType.Guest) {
            // A new AccountRecordInfo serializes with default field values, which read back as
            // AccountType None.
            Singleton<AccountModule>.Ins.SetLastSuccess_AccLogin_AccountInfo(new AccountRecordInfo());
        }

		// With both keys removed, the next GetLastUseVisitorAccount_OrCreateNew requests a fresh
		// visitor account.
		PlayerPrefs.DeleteKey(m_PrefVisitorAccountKey);
		PlayerPrefs.DeleteKey(m_PrefVisitorSidKey);
    }
}

#region 一些需要自訂義的class
/// <summary>
/// Saved as JSON under the last-login key. Every field has a non-null default, and a PassWord
/// missing from older saves is set to empty after loading.
/// </summary>
public class AccountRecordInfo {
	public eAccountType AccountType = eAccountType.None;
	public string TeldatiaWebLoginAccountName = string.Empty;
	public string SocialOpenId = string.Empty;
	public string TeldatiaWebLogin_sid = string.Empty;
	public string TeldatiaWebLogin_token = string.Empty;
    public string PassWord = string.Empty;
}

/// <summary>
/// Client-side form of the login packet, filled by RPSUtility.Convert from the protobuf type.
/// </summary>
public class AccountClientInfoLoginPacket_ClientForm
{
    public string deviceID;                // 設備編號
    public int socialAccountType;                // 社交帳號類型
    public string passWord;                // 密碼
    public string customAccount;               // 客製化帳號編號
    public string socialAccount;               // 社交帳號編號
    public string deviceModel;             // 設備型號
    public string osVersion;               // 作業系統版本
    public string clientVersion;               // client 版號
    public int channelPlatformType;          // 渠道平台種類
    public string advertisementID; // 廣告ID
    public int createAccountType;               // 泛用帳號類型
}

/// <summary>
/// allServerList must be non-null for GetServerName and IsMultipleSever to work.
/// </summary>
public class AccountClientInfoLoginRes_ClientForm
{
    public int errorCode;                // error code
    public int accountID;                // account id
    public List<ServerListClass_ClientForm> allServerList;                // 全部的server list
    public ServerListClass_ClientForm suggestedServer;              // 推薦server
    public List<ServerListClass_ClientForm> lastLoginedServerList;             // 最後登入的server
    public int backendDevelopMode;           // 後台開發機制
}

public class ServerListClass_ClientForm
{
    public int serverID;                 // server的唯一id
    /// <summary>
    /// The backing field starts as an empty string, so GetServerName can split it unless it has
    /// been set to null.
    /// </summary>
    public string serverName {
		set {
			m_serverName = value;
		}
        get {
			return m_serverName;
        }
    }     // server的名稱

	private string m_serverName = string.Empty;

    public int serverState;                  // server的狀態
    public string serverNote;                // server的備註
}
#endregion
