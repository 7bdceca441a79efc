/*
 * Shows the account page's support questions with their answers and sends new ones. Awake finds
 * the list container, the row template and the input field, and hooks up the send button. Start
 * fetches the list. Each successful send clears the input and fetches the list again, so the list
 * is always rebuilt from the server's reply rather than edited in place.
 */
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 帳號頁面的客服問答：列出已提出的問題與回覆，輸入新問題送出
/// </summary>
public class AccountInfo_QandA_SubUIView : SubUIBase
{
    private GameObject m_listMain;
    private GameObject m_listSample;
    private InputField m_inputField;

    void Awake()
    {
        m_listMain = GetGO(GetGO("QandA_Mask").transform, "content");
        m_listSample = GetGO(GetGO("QandA_Mask").transform, "ListCopy");
        m_inputField = GetGO("InputField").GetComponent<InputField>();
        GetGO("Send_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnSendClick;
    }

    void Start()
    {
        RequestQuestionList();
    }

    private void RequestQuestionList()
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<AccountNetworkModule>.Ins.GetQuestion((List<ServiceQuestionClass> iQuestions) =>
        {
            SetList(iQuestions);
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays fixed while this loop runs
    /// and every old row is removed; new rows follow in the order the server returns them.
    /// </summary>
    private void SetList(List<ServiceQuestionClass> iQuestions)
    {
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        foreach (ServiceQuestionClass _question in iQuestions)
        {
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);
            GetGO(_listObj.transform, "Question_Text").SetText(_question.question);
            GetGO(_listObj.transform, "Answer_Text").SetText(_question.answer);
        }
    }

    private void OnSendClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        string _question = m_inputField.text.Trim();
        // A blank or whitespace-only entry only shows a hint; no request is sent and the loading
        // view is never turned on.
        if (_question == string.Empty)
        {
            HintViewMessge(eGameText.UIPhrase.HintTip.tip_input_keyword);
            return;
        }

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<AccountNetworkModule>.Ins.PutQuestion(_question, () =>
        {
            m_inputField.text = string.Empty;
            // Loading is turned off here and at once back on by RequestQuestionList, which turns
            // it off again when the new list arrives.
            Singleton<LoadingViewModule>.Ins.Loading(false);
            RequestQuestionList();
        });
    }
}
