/*
 * Asks the player to pick a display language once. If a language is already set, it hides the
 * panel and closes itself after 0.3 seconds. The language buttons only move the checkmark and
 * remember the choice. The Yes button writes that choice to LanguageModule and then closes. Both
 * paths end in CloseUI, which destroys the view and then runs the callback the caller passed in.
 */
using System;
using UnityEngine;

public class Login_Main_LanguageChoose_UIView : MainUIBase
{
    private Action m_SelectedEndUI_CallBack;
    /// <summary>
    /// Starts at the project default, so pressing Yes without touching any button commits the
    /// default language.
    /// </summary>
    private eLanguageCode mCurrentUI_PlayerSelectLastLanguageCodeEnum = RPS_ProjectSettings.defaultLanguageCode;

    public override void OnCreateUISend(params object[] iObjects)
    {
        // The first argument must be an Action, or the cast throws. A null Action is allowed
        // because CloseUI checks for it.
        m_SelectedEndUI_CallBack = (Action)iObjects[0];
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

    private void Awake()
    {
        // The Simplified Chinese button is hidden, though its click handler is still wired below.
        GetGO("Btn_Simplified").SetActive(false);  //拿掉簡體中文語系
        //如果尚未選擇過語系，就顯示
        if (!LanguageModule.isAlreadySetLanguage())
        {
            GetGO("Language").SetActive(true);
            GetGO("Btn_English").GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(eLanguageCode.enus, OnClick_OneKindOfLanguage);
            GetGO("Btn_Traditional").GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(eLanguageCode.zhtw, OnClick_OneKindOfLanguage);
            GetGO("Btn_Simplified").GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(eLanguageCode.zhcn, OnClick_OneKindOfLanguage);
            GetGO("Btn_Japanese").GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(eLanguageCode.jajp, OnClick_OneKindOfLanguage);
            GetGO("Btn_yes").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnYesClick;
            eLanguageCode _set_DefaultLanguageCodeEnum = RPS_ProjectSettings.defaultLanguageCode;
            if (!LanguageModule.isAlreadySetLanguage())
            {
                _set_DefaultLanguageCodeEnum = RPS_ProjectSettings.defaultLanguageCode;
            }
            else
            {
                _set_DefaultLanguageCodeEnum = LanguageModule.CurrentLanguageCodeEnum;
            }
            // Shows the checkmark for the starting language. Here that is the project default,
            // which matches the field's starting value.
            SetUI_SelectedLanguage(_set_DefaultLanguageCodeEnum);
        }
        else
        {
            GetGO("Language").SetActive(false);
            // Invoke finds the method by its name string, so renaming CloseUI would silently stop
            // this delayed close.
            Invoke("CloseUI", 0.3f);
            return;
        }
    }

    private void OnYesClick()
    {
        // Commits only the last language clicked. Earlier clicks are overwritten.
        LanguageModule.CurrentLanguageCodeEnum = mCurrentUI_PlayerSelectLastLanguageCodeEnum;
        CloseUI();
    }

    private void CloseUI()
    {
        DesrtoyUIView_MySelf();
        // The callback runs after the view requests its own destruction, whether the language was
        // chosen now or already set.
        if (m_SelectedEndUI_CallBack != null) { m_SelectedEndUI_CallBack(); }
    }

    void Start()
    {
        UIInitEnd();
    }

    private void OnClick_OneKindOfLanguage(Boolean iIsClick, eLanguageCode ieLanguageCode)
    {
        mCurrentUI_PlayerSelectLastLanguageCodeEnum = ieLanguageCode;
        SetUI_SelectedLanguage(mCurrentUI_PlayerSelectLastLanguageCodeEnum);
    }

    private void SetUI_SelectedLanguage(eLanguageCode ieLanguageCode)
    {
        // All four checkmarks are cleared first, so at most one is visible.
        CloseAllCheckMark();
        switch (ieLanguageCode)
        {
            case eLanguageCode.enus:
                GetGO("CheckmarkEnglish").SetActive(true);
                break;
            case eLanguageCode.zhtw:
                GetGO("CheckmarkTraditional").SetActive(true);
                break;
            case eLanguageCode.zhcn:
                GetGO("CheckmarkSimplified").SetActive(true);
                break;
            case eLanguageCode.jajp:
                GetGO("CheckmarkJapanese").SetActive(true);
                break;
            // A language code not listed here logs an error and leaves no checkmark shown.
            default:
                Debug.LogError("尚未設定語系enum");
                break;
        }
    }

    private void CloseAllCheckMark()
    {
        GetGO("CheckmarkEnglish").SetActive(false);
        GetGO("CheckmarkTraditional").SetActive(false);
        GetGO("CheckmarkSimplified").SetActive(false);
        GetGO("CheckmarkJapanese").SetActive(false);
    }
}
