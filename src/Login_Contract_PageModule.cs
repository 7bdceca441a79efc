/*
 * Decides whether the user must agree to the terms again. It downloads a JSON file of terms hashes
 * and compares the hash for this game's terms file with the last agreed hash stored in local
 * preferences. The result goes to a caller's callback once the coroutine finishes.
 */
using System;
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class Login_Contract_PageModule : DataModuleBase
{
    /// <summary>
    /// The PlayerPrefs key read here is not scoped to the player, unlike keys stored through
    /// PlayerPrefsModule.
    /// </summary>
    public readonly string lastContarctHash_PlayerPrefsKey = "lastTermsHashKey";
    public string currentTermsHashValue = string.Empty;

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// 檢查是否需要使用者再同意.
    /// </summary>
    public void CheckIsNeedContractAgreement_ByCallBack(Action<bool> iResultCallBack)
    {
        // Returns at once, and the callback fires later from the coroutine.
        StartCoroutine(isNeed_an_Agreement(iResultCallBack));
    }

    private IEnumerator isNeed_an_Agreement(Action<bool> iResultCallBack)
    {
        string _terms_MD5_Url = RPS_ProjectSettings.Terms_MD5_Url;
        Debug.Log("Terms Node URL = " + _terms_MD5_Url);
        using (WWW _www = new WWW(_terms_MD5_Url))
        {
            yield return _www;
            if (_www.error != null)
            {
                Debug.LogError("使用者條款檔案下載錯誤：" + _www.error);
                Debug.LogError("URL：" + _terms_MD5_Url);
                // A failed download reports true, which asks for agreement instead of skipping it.
                iResultCallBack.Invoke(true);
                yield break;
            }

            // Space characters are removed from the whole text, not only its ends, before parsing.
            string _textAll = _www.text.Replace(" ", string.Empty);
            _textAll = _textAll.Replace("　", string.Empty);
            _textAll = _textAll.Replace(" ", string.Empty);
            JObject nodeContainFileList_JObject = JsonConvert.DeserializeObject<JObject>(_textAll.Trim());
            Debug.Log(RPS_ProjectSettings.termsFileName);
            JToken termsHashJObj = nodeContainFileList_JObject[RPS_ProjectSettings.termsFileName];
            string _lastAgreeTermsHash = PlayerPrefs.GetString(lastContarctHash_PlayerPrefsKey, string.Empty);
            // The second element of the entry for termsFileName is taken as the hash. It is kept
            // in the field as well as used for the comparison.
            currentTermsHashValue = termsHashJObj[1].ToString();
            if (_lastAgreeTermsHash != currentTermsHashValue)
            {
                iResultCallBack.Invoke(true);
            }
            else
            {
                iResultCallBack.Invoke(false);
            }
        }
    }
}
