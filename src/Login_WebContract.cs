using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Login_WebContract : MainUIBase
{
    public System.Action<bool> OnCloseCallback;
    public string Url;
    private GameObject webSize;

    public override void OnCreateUISend(params object[] iObject)
    {
        if (iObject.Length > 0)
        {
            Url = iObject[0] as string;
        }
    }

    public override void OnDirectlyCloseThisUI()
    {
        TeldatiaInlineWebViewController.CloseWebView();
        Destroy(gameObject);
    }

    public override void OnEscKeyCalled()
    {

    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {

    }


    void Awake()
    {
        webSize = GetGO("web_size");
        ExtendFunction.SetText(GetGO(GetGO("Btn_OK").transform, "Text"), "同意");
        ExtendFunction.SetText(GetGO(GetGO("Btn_Cancel").transform, "Text"), "不同意");
        BtnClickEvent iBtnClickEvent = GetGO("Btn_OK").GetComponent<BtnClickEvent>();
        if (iBtnClickEvent == null) iBtnClickEvent = GetGO("Btn_OK").AddComponent<BtnClickEvent>();
        iBtnClickEvent.OnBtnClickCall = OnOkClick;
        iBtnClickEvent = GetGO("Btn_Cancel").GetComponent<BtnClickEvent>();
        if (iBtnClickEvent == null) iBtnClickEvent = GetGO("Btn_Cancel").AddComponent<BtnClickEvent>();
        iBtnClickEvent.OnBtnClickCall = OnCancelClick;
    }


    void Start()
    {
        UIInitEnd();

        StartCoroutine(DelayShowWeb());
    }


    IEnumerator DelayShowWeb()
    {
        yield return null;
#if UNITY_EDITOR
        Application.OpenURL(Url);
#else
        TeldatiaInlineWebViewController.Show(Url, GetComponent<Canvas>(), webSize.GetComponent<RectTransform>(), this.name, "OnDeeplink");
#endif
    }

    void OnDeeplink()
    {
    }

    public void OnOkClick()
    {
        if (OnCloseCallback == null)
        {
            return;
        }
        OnCloseCallback(true);
        OnDirectlyCloseThisUI();
    }

    public void OnCancelClick()
    {
        if (OnCloseCallback == null)
        {
            return;
        }
        OnCloseCallback(false);
        OnDirectlyCloseThisUI();
    }

}
