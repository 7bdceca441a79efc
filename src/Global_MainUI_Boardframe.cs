/*
 * Shows a text-entry board. It has a title, a confirm button, a placeholder with the default text
 * and a tip line that tracks how long the typed text is. Awake keeps the input panel hidden.
 * ShowBoardView must be called to store the confirm action, set the tip text and show the panel.
 * Each edit rewrites the tip. Confirm passes the typed text to the stored action, or the
 * placeholder's text when nothing was typed. Back closes the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;



public class Global_MainUI_Boardframe : MainUIBase
{
    #region > -----------Layout-----------
    GameObject[] m_layout_MainGOs;
    /// <summary>
    /// The values index m_layout_MainGOs in the same order as the names in Awake's list.
    /// </summary>
    enum eMain
    {
        Bg_content_post,
        Btn_back,
        Btn_confirm,
        Bg_board
    }
    GameObject Layout(eMain ieLayout)
    {
        return m_layout_MainGOs[(int)ieLayout];
    }
    #endregion

    #region > -----------Private-----------
    InputField m_now_InputField;
    string m_txt_TipContent;
    /// <summary>
    /// Set only by ShowBoardView when it is given a non-null action. Confirm calls it without a
    /// check.
    /// </summary>
    Action<string> m_ClickAction;
    #endregion


    #region > -----------MainUIBase Methods-----------
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        PlaySE("02_ClickBack");
        DesrtoyUIView_MySelf();
    }
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    public override void OnUIMessage(params object[] iObject)
    {
        //Control The UI

    }
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
        //Update UI Status
    }
    #endregion



    void Awake()
    {
        List<string> tLayout = new List<string> { 
            "Bg_content_post", "Btn_back", "Btn_confirm", "Bg_board"
        };
        m_layout_MainGOs = GetGOs(tLayout.ToArray());

        // Hidden until ShowBoardView shows it, so the board cannot be used before it is set up.
        Layout(eMain.Bg_content_post).SetActive(false);

        // Both buttons pass a dummy int 0. The handlers ignore the bool and int they receive.
        Layout(eMain.Btn_back).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, OnLeftView);
        Layout(eMain.Btn_confirm).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, OnConfirmBtnClick);
        m_now_InputField = Layout(eMain.Bg_content_post).GetComponent<InputField>();
        // Each change to the input text refreshes the tip with the new length.
        m_now_InputField.onValueChanged.AddListener(OnEdit_InputField);
    }

    void Start()
    {
        UIInitEnd();
    }

    void OnEdit_InputField(string iTxt_Content)
    {
        OnUpdateTip(iTxt_Content);
    }

    void OnLeftView(bool ibool, int iValue)
    {
        OnEscKeyCalled();
    }

    void OnConfirmBtnClick(bool ibool, int iValue)
    {
        PlaySE("01_ClickInto");
        // An empty input falls back to the placeholder. For example, with nothing typed and the
        // placeholder set to "Hello", the action receives "Hello".
        m_ClickAction(!string.IsNullOrEmpty(m_now_InputField.text) ? m_now_InputField.text : 
            (m_now_InputField.placeholder as Text).text);
    }

    public void ShowBoardView(string iTitle, string iTxt_ConfirmBtn, string iTxt_DefaultContent, string iTxt_TipContent, Action<string> iClickAction)
    {
        if (iClickAction != null)
        {
            m_ClickAction = iClickAction;
        }
        else
        {
            Debug.LogError("Need to delegate action when Btn is be Clicked");
        }

        Layout(eMain.Bg_content_post).SetActive(true);
        (m_now_InputField.placeholder as Text).text = iTxt_DefaultContent;
        // Stored for OnUpdateTip, which puts it into every tip line, so it has to be set before
        // the update call below.
        m_txt_TipContent = iTxt_TipContent;
        // Called with the current input text, so the first count matches what is already typed.
        OnUpdateTip(m_now_InputField.text);

        SetText_GObjChildWithTxtComponent(Layout(eMain.Bg_board), iTitle);
        SetText_GObjChildWithTxtComponent(Layout(eMain.Btn_confirm), iTxt_ConfirmBtn);
    }

    void SetText_GObjChildWithTxtComponent(GameObject iParentGObj, string iTxt)
    {
        // Writes into the child object named "Text" under the given parent.
        ExtendFunction.SetText(GetGO(iParentGObj.transform, "Text"), iTxt);
    }

    void OnUpdateTip(string iTxt_tip)
    {
        GameObject tGo_content = Layout(eMain.Bg_content_post);
        // The format gets the tip text and the current character count. For example, after typing
        // "abc" the count is 3.
        ExtendFunction.SetText(
            GetGO(tGo_content.transform, "Text_tip"),
            GetGameText(eGameText.UIPhrase.Global.format_board_tip, m_txt_TipContent, iTxt_tip.Length)
        );
    }
}
