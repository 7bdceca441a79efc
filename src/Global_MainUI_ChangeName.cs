/*
 * Shows a name-entry dialog in one of three modes. In changeName mode it pre-fills a name, shows
 * the rename cost or a free tip, and checks the input before it is accepted. Alliance mode hides
 * the cancel button. inviteCode mode hides the tips and the input's hint text. Confirm either
 * shows a warning dialog or passes the text to the stored action and closes. OpenMySelf opens the
 * dialog in changeName mode and sends the chosen name through AccountNetworkModule. On success it
 * updates the local player name and the global player info.
 */
using UnityEngine;
using System;
using UnityEngine.UI;



public class Global_MainUI_ChangeName : MainUIBase
{
    #region > -----------Layout-----------
    #endregion

    #region > -----------Private-----------
    InputField m_contentInputField;
    /// <summary>
    /// Set by ShowChangeNameView. Only changeName mode turns on the input checks in
    /// OnConfirmBtnClick.
    /// </summary>
    eChangeNameType m_currentType;
    Action<string> m_ClickAction;
    #endregion



    #region > -----------MainUIBase Methods-----------
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
    }


    void CancelBtnClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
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
        // Cancel first runs the teaching check for point 890000001, the same point that OpenMySelf
        // checks after a name change succeeds or fails.
        GetGO("Btn_cancel").AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000001, null, false);
            CancelBtnClick();
        };

        ExtendFunction.SetText(
            GetGO(GetGO("Btn_cancel").transform, "Text"),
            GetGameText(eGameText.UIPhrase.Global.Cancel_text)
        );

        m_contentInputField = GetGO("Bg_blackcontent").GetComponent<InputField>();

        GetGO("Btn_random").AddComponent<BtnClickEvent>().OnBtnClickCall = OnRandomBtnClick;
        // The input field is passed as the custom object, so OnConfirmBtnClick reads the text from
        // its parameter.
        GetGO("Btn_confirm").AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(m_contentInputField, OnConfirmBtnClick);

        ExtendFunction.SetText(GetGO(GetGO("Bg_blackcontent").transform, "Text"),
            GetGameText(eGameText.UIPhrase.AccountUI.tip_keyin));
    }

    void Start()
    {
        UIInitEnd();
    }

    void OnConfirmBtnClick(bool ibool, InputField iContentInputField)
    {
        // 數值調整
        int name_num = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
            ExcelEnum.OtherSettingsData.otherSettingsID, 104).value;

        // The limit comes from the OtherSettingsData row keyed 104. Only changeName mode checks
        // it, and the warning text includes the limit.
        if (m_currentType == eChangeNameType.changeName && iContentInputField.text.Length > name_num)
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                GetGameText(eGameText.DialogSentence.title_change_name),
                string.Format(GetGameText(eGameText.DialogSentence.message_change_name), name_num),
                null
            );
        }
        else if (m_currentType == eChangeNameType.changeName && iContentInputField.text != iContentInputField.text.Trim())
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                GetGameText(eGameText.DialogSentence.title_change_name_empty),
                GetGameText(eGameText.DialogSentence.message_change_name_empty),
                null
            );
        }
        else if (m_currentType == eChangeNameType.changeName && string.IsNullOrEmpty(iContentInputField.text))
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                GetGameText(eGameText.DialogSentence.title_change_name_empty),
                GetGameText(eGameText.DialogSentence.message_change_name_empty),
                null
            );
        }
        else
        {
            // Any other mode, or a changeName input that passes every check, goes to the action.
            // The dialog then closes through CancelBtnClick, which also plays the back sound.
            m_ClickAction(iContentInputField.text);
            CancelBtnClick();
        }
    }

    public void ShowChangeNameView(string iTitle, string iTxt_ConfirmBtn, string iTxt_DefaultContent, eChangeNameType iType, Action<string> iClickAction)
    {
        if (iClickAction != null)
        {
            m_ClickAction = iClickAction;
        }
        else
        {
            Debug.LogError("Need to delegate action when Btn is be Clicked");
        }

        GetGO("TitleText").GetComponent<Text>().text = iTitle;

        switch (iType)
        {
            case eChangeNameType.alliance:
                SetTips(true);
                m_currentType = eChangeNameType.alliance;
                CloseCancelBtn();
                break;
            case eChangeNameType.changeName:
                SetTips(true);
                // The input is pre-filled with the current player name, or with a generated
                // nickname when the name is empty.
                m_contentInputField.text = Singleton<PlayerModule>.Ins.Name == string.Empty
                    ? Singleton<NickNameModule>.Ins.GetNickName() : Singleton<PlayerModule>.Ins.Name;

                int diamond_cost = 0;

                // A player who is already named pays the cost from settings row 40. An unnamed
                // player gets a random nickname, which overwrites the pre-fill, and a free-rename
                // tip with the cost number and icon hidden.
                if (Singleton<PlayerModule>.Ins.isNamed)
                {
                    diamond_cost = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(
                        ExcelEnum.OtherSettingsData.otherSettingsID, 40).value;

                    GetGO("Text_tip").GetComponent<Text>().text = GetGameText(eGameText.DialogSentence.ui_tip_rename_cost);
                }
                else
                {
                    OnRandomBtnClick();

                    GetGO("Text_tip").GetComponent<Text>().text = GetGameText(eGameText.DialogSentence.ui_tip_rename_free);
                    GetGO("Text_number").SetActive(false);
                    GetGO("Icon").SetActive(false);
                }

                // This is set in both branches. For an unnamed player it reads "x0", but that
                // object was hidden just above.
                GetGO("Text_number").GetComponent<Text>().text = "x" + diamond_cost;

                m_currentType = eChangeNameType.changeName;
                break;
            case eChangeNameType.inviteCode:
                SetTips(false);
                GetGO("Tip").SetActive(false);
                // Hides the hint text child of the input, which Awake filled with the key-in tip.
                GetGO("Bg_blackcontent").transform.Find("Text").gameObject.SetActive(false);
                m_currentType = eChangeNameType.inviteCode;
                break;
        }

        (m_contentInputField.placeholder as Text).text = iTxt_DefaultContent;
        SetText_GObjChildWithTxtComponent(GetGO("Btn_confirm"), iTxt_ConfirmBtn);
        GetGO("Btn_confirm").GetComponent<BtnClickEvent>().InputID = "1";
        GetGO("Btn_cancel").GetComponent<BtnClickEvent>().InputID = "1";
        GetGO("Btn_random").GetComponent<BtnClickEvent>().InputID = "1";
    }

    void CloseCancelBtn()
    {
        GetGO("Btn_cancel").SetActive(false);
    }

    void OnRandomBtnClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);

        m_contentInputField.text = Singleton<NickNameModule>.Ins.GetNickName();
    }

    void SetText_GObjChildWithTxtComponent(GameObject iParentGObj, string iTxt)
    {
        (GetGO(iParentGObj.transform, "Text").GetComponent<Text>()).text = iTxt;
    }

    void SetTips(bool bi)
    {
        // Shows or hides the cost tip, the diamond icon, the cost number and the random-name
        // button together.
        GetGO("Text_tip").SetActive(bi);
        GetGO("Icon_diamond_Root").SetActive(bi);
        GetGO("Text_number").SetActive(bi);
        GetGO("Btn_random").SetActive(bi);
    }


    public static void OpenMySelf()
    {
        // This add of -1 and the Sub call at the end of the setup callback adjust the loading
        // counter around the dialog's creation.
        Singleton<LoadingViewModule>.Ins.Tip_LoadingCount_Add(-1);

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_ChangeName>("Global_MainUI_ChangeName",
      (iUIView) =>
      {
          iUIView.ShowChangeNameView(
              Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.AccountUI.change_player_name),
              Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.Confirm_text),
              string.Empty,
              eChangeNameType.changeName,
              (iContentText) =>
              {
                  // 設定名稱
                  Singleton<AccountNetworkModule>.Ins.SetNickname(iContentText,
                  () =>
                  {
                      Singleton<PlayerModule>.Ins.Name = iContentText;
                      Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.ResetPlayerInfo);
                      Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000001, null, false);
                  }, () =>
                  {
                      Singleton<TeachingModule>.Ins.CheckTeachingPoint_And_Trigger(890000001, null, false);
                  });
              }
          );

          Singleton<LoadingViewModule>.Ins.Tip_LoadingCount_Sub();
      }
      , new object[] { });
    }
}
