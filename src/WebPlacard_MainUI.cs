/*
 * Shows a web notice inside the web_size area of this UI. OnCreateUISend chooses the URL, Start
 * shows the page one frame later, and both close paths shut the web view before the UI goes away.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 網頁公告(Placard_MainUI)：在畫面的網頁區塊開啟網址，關閉時收起網頁
/// OnCreateUISend 的第一個參數為網址，沒有時開啟首頁活動網頁(RPS_ProjectSettings.HomeActivityWebViewURL)
/// </summary>
public class WebPlacard_MainUI : MainUIBase
{
    /// <summary>
    /// 今天是否還沒看過公告(登入後為 true，開啟公告後為 false)
    /// </summary>
    public static bool IsOpenThisDay = false;

    private string m_url;
    private GameObject m_webSize;

    public override void OnCreateUISend(params object[] iObject)
    {
        // A first argument that is not a string becomes null through "as", and null or empty falls
        // back to the home activity URL.
        m_url = (iObject.Length > 0) ? iObject[0] as string : null;
        if (string.IsNullOrEmpty(m_url))
        {
            m_url = RPS_ProjectSettings.HomeActivityWebViewURL;
        }
    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        TeldatiaInlineWebViewController.CloseWebView();
        this.DesrtoyUIView_MySelf();
    }

    /// <summary>
    /// Closes the web view before destroying, so the page does not stay on screen without this UI.
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        TeldatiaInlineWebViewController.CloseWebView();
        Destroy(gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
    }

    void Awake()
    {
        m_webSize = GetGO("web_size");
        GetGO("Close_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    void Start()
    {
        // Cleared whenever this view starts, whatever URL it shows.
        IsOpenThisDay = false;
        UIInitEnd();

        StartCoroutine(DelayShowWeb());
    }

    IEnumerator DelayShowWeb()
    {
        // 等一個frame，讓網頁區塊的大小先排好
        yield return null;
        // Passes this object's name and the method name OnDeeplink to the web view controller,
        // along with the canvas and the web_size rect that sets the page's area.
        TeldatiaInlineWebViewController.Show(m_url, GetComponent<Canvas>(), m_webSize.GetComponent<RectTransform>(), this.name, "OnDeeplink");
    }

    void OnDeeplink()
    {
    }
}
