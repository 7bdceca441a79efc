/*
 * Shows the login terms dialog as text pages that the player flips through, or, in Subscription
 * mode, a single subscription notice filled in with the account name. OnCreateUISend must run
 * before Start, because the mode it reads decides what the coroutine builds. The coroutine
 * downloads the terms URL and returns early on any error, even in Subscription mode where the
 * downloaded text is never used. Otherwise it splits the JSON "pages" array into one string per
 * page and hands the list to ShowGameTermsContract_UI. That method stores the pages and wires the
 * buttons. Ticking the checkbox is what lets the agree toggle be used, and agreeing closes the
 * view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Login_Contract_Page_UIView : MainUIBase
{
    private List<String> m_allContractTerms = new List<String>();
    private bool m_isOnlyAShow;
    private eShowContractType m_showContractType;
    private int m_currentContractPage_index;

    public override void OnCreateUISend(params object[] iObjects)
    {
        if (iObjects.Length > 0)
        {
            // The first argument must unbox as Int32; with no arguments the mode keeps the enum's
            // default value.
            m_showContractType = (eShowContractType)(Int32)iObjects[0];
        }
        //限定時間購買畫面
        if (m_showContractType == eShowContractType.Subscription)
        {
            // Subscription mode is display-only: the checkbox is pre-ticked once loading ends, and
            // no terms hash is saved on agree.
            m_isOnlyAShow = true;
        }
        else
        {
            m_isOnlyAShow = false;
        }
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
    }

    public override void OnEscKeyCalled()
    {
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    void Start()
    {
        StartCoroutine(Progress_LoadGameTermsContract());
    }

    IEnumerator Progress_LoadGameTermsContract()
    {
        String _terms_Url = RPS_ProjectSettings.Terms_Url;
        using (WWW _www_terms = new WWW(_terms_Url))
        {
            yield return _www_terms;
            if (_www_terms.error != null)
            {
                Debug.LogError("URL：" + _terms_Url + "\nError：" + _www_terms.error);
                yield break;
            }
            List<String> _allTerms = new List<String>();
            if (m_showContractType == eShowContractType.Subscription)
            {
                // The account type comes from the last login packet sent. Only Teldatia and
                // Facebook accounts replace the localized "none" text below.
                eAccountType _accountType = (eAccountType)Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccountType;
                GetGO("contract_title").SetText(GetGameText(eGameText.UIPhrase.Iap.contract_title));
                String _loginAccount = GetGameText(eGameText.UIPhrase.Global.none);
                if (_accountType == eAccountType.TeldatiaAccount)
                {
                    _loginAccount = Singleton<AccountModule>.Ins.LastSend_AccountClientInfoLoginPacket_ClientForm.socialAccount;
                }
                else if (_accountType == eAccountType.FaceBook)
                {
                    // If no Facebook name has been stored yet, the name is an empty string.
                    _loginAccount = PlayerPrefs.GetString("LastFbName_Key", string.Empty);
                }
                String _subscriptionContent = GetGameText(eGameText.GuideSentence.subscription_content_android);
                // The localized sentence's {0} placeholder receives the account name.
                String _subscriptionFormat = String.Format(_subscriptionContent, _loginAccount);
                _allTerms.Add(_subscriptionFormat);

                // The close button is shown only in Subscription mode, and it closes the view
                // without running the buy callbacks.
                GetGO("Close_Btn").SetActive(true);
                GetGO("Close_Btn").AddComponent<BtnClickEvent>().OnBtnClickCall = delegate ()
                {
                    this.DesrtoyUIView_MySelf();
                };
            }
            else
            {
                // Expects a JSON object whose "pages" array holds one entry per page. The text of
                // each entry becomes one page, in array order.
                JObject _allTermsJson = JsonConvert.DeserializeObject<JObject>(_www_terms.text.Trim());
                JToken _allJtoken = _allTermsJson["pages"];
                int _Max = _allJtoken.Count();
                for (int i = 0; i < _Max; i++)
                {
                    _allTerms.Add(_allJtoken[i].ToString());
                }
            }
            ShowGameTermsContract_UI(_allTerms);
        }
        // Runs only if the download succeeded. It ticks the checkbox in code and calls its
        // handler, so the agree toggle works without a click.
        if (m_isOnlyAShow)
        {
            GetGO("Toggle_CheckBox").transform.GetComponent<Toggle>().isOn = true;
            OnContractCheckBoxClick(true, 0);
        }
    }

    /// <summary>
    /// This is a multicast delegate: each call to OnBuySubscriptionAction adds one more handler,
    /// and the handlers run together after agree.
    /// </summary>
    private System.Action BuySubscriptionAction;

    public void OnBuySubscriptionAction(Action OnBuyAction)
    {
        this.BuySubscriptionAction += OnBuyAction;

    }

    private void OnContractAgreeClick(Boolean iBtnStatus, Int32 iUseless)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        // Unticking the agree toggle does nothing.
        if (iBtnStatus == false) { return; }
        if (m_isOnlyAShow) { }
        else
        {
            // Saves the module's current terms hash under the module's own PlayerPrefs key.
            PlayerPrefs.SetString(Singleton<Login_Contract_PageModule>.Ins.lastContarctHash_PlayerPrefsKey, Singleton<Login_Contract_PageModule>.Ins.currentTermsHashValue);
        }
        // The view asks to close before the subscription callbacks run.
        DesrtoyUIView_MySelf();

        if (m_showContractType == eShowContractType.Subscription)
        {
            if (this.BuySubscriptionAction != null)
            {
                this.BuySubscriptionAction();
            }
        }

    }

    private void OpenContractPage()
    {
        GetGO("contract_Page").SetActive(true);
        this.UIInitEnd();
    }

    private void ShowGameTermsContract_UI(List<String> iAllTerms)
    {
        m_allContractTerms = iAllTerms;
        OpenContractPage();
        // The index starts at 0, so the first page is shown first.
        GetGO("Content_Text").GetComponent<Text>().text = iAllTerms[m_currentContractPage_index];
        GetGO("Btn_right").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnContractClickRightPage;
        GetGO("Btn_left").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnContractClickLeftPage;
        // The 0 passed as the custom object is unused by both handlers.
        GetGO("Toggle_CheckBox").GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(0, OnContractCheckBoxClick);
        GetGO("Toggle_agree").GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(0, OnContractAgreeClick);
        //一開始一定是false
        GetGO("Toggle_agree").GetComponent<Toggle>().enabled = false;
        UpdateContractPageNum(m_currentContractPage_index);
        GetGO(GetGO("Toggle_agree_Background").transform, "Text").GetComponent<Text>().text = GameText_BeforeLoadSettings.login_message_agree;
    }

    private void OnContractClickRightPage()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        // Moves forward only while a next page exists. For example, with 3 pages and index 2, the
        // check is 3 <= 2, which is false, so nothing changes.
        if (m_currentContractPage_index + 1 <= m_allContractTerms.Count - 1)
        {
            ++m_currentContractPage_index;
            GetGO("Content_Text").GetComponent<Text>().text = m_allContractTerms[m_currentContractPage_index];
            UpdateContractPageNum(m_currentContractPage_index);
        }
    }

    private void OnContractClickLeftPage()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        // Stops at the first page. Index 0 gives -1 >= 0, which is false.
        if (m_currentContractPage_index - 1 >= 0)
        {
            --m_currentContractPage_index;
            GetGO("Content_Text").GetComponent<Text>().text = m_allContractTerms[m_currentContractPage_index];
            UpdateContractPageNum(m_currentContractPage_index);
        }
    }

    private void UpdateContractPageNum(Int32 iCurrentPageIndex)
    {
        // Shows a one-based page number. For example, index 0 of 3 pages displays "1 / 3".
        GetGO("numberCount").GetComponent<Text>().text = (iCurrentPageIndex + 1) + " / " + m_allContractTerms.Count;
    }

    private void OnContractCheckBoxClick(Boolean iBtnStatus, Int32 iUseless)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
        // The agree toggle mirrors the checkbox, and its background takes clicks only while the
        // box is ticked.
        GetGO("Toggle_agree").GetComponent<Toggle>().isOn = iBtnStatus;
        GetGO("Toggle_agree_Background").GetComponent<Image>().raycastTarget = iBtnStatus;
    }
}
