/*
 * Shows the player's mail in a recycling vertical scroll list, filling each visible row from the
 * mail list taken from MailModule, and lets the player open a mail, claim one mail's attachment,
 * or claim every attachment at once. Start reads the list, builds the loop scroll with
 * OnListUpdate as its row callback and fills it, and each row fill rewrites that row's widgets,
 * the count text and the red dot. Row widgets are also stored in the flat m_listObj, so
 * UpdateBtnStatus, passed as the callback of MailOpenParcel, can restyle on-screen rows without a
 * refill. Leaving through the back button or Escape calls MailModule.DeletAllMail and then
 * destroys the view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class Mail_UIView
{
    #region 內部元件
    /// <summary>順序要對照 str_scrollRectContent 的順序</summary>
    enum scrollRectContent
    {
        img_reward,
        icon_default,
        text_Mail_title,
        text_Mail_from,
        text_Mail_time,
        btnOn_read,//未讀狀態有拿附件版btn
        btnOff_read,//已讀狀態btn
        textOn_read,//未讀狀態有拿附件版text
        textOff_read,//已讀狀態text
    }

    /// <summary>
    /// Flat list of every row's children, nine per row, written at the row's data index each time a row is filled;
    /// UpdateBtnStatus indexes it as row index times the name count plus the enum value.
    /// </summary>
    private List<GameObject> m_listObj = new List<GameObject>();
    /// <summary>
    /// Child names looked up inside each row; their count, nine, is the stride used to place a
    /// row's widgets in m_listObj.
    /// </summary>
    string[] str_scrollRectContent = new string[]
    {
        "Mail_Icon",
        "Mail_Icon_img",
        "Mail_theme_Text",
        "Mail_player_Text",
        "Mail_time_Text",
        "read_onBtn",
        "read_offBtn",
        "read_onText",
        "read_offText"
    };
    #endregion
}
public partial class Mail_UIView : MainUIBase
{
    GameObject btn_close, btn_getAll, m_redDot;
    Text text_mailCount;
    GameObject mail_listRoot;
    GameObject mail_listObj;
    /// <summary>
    /// The list currently shown. Start takes it from MailModule.GetAllMail and OnRefillScroll
    /// replaces it, and rows are matched to it both by scroll index and by IndexOf.
    /// </summary>
    List<Mail> m_mailList;
    GameObject btn_noMailOff;
    GameObject mail_listScrollRect;
    LoopVerticalScrollRect m_loop_ListElmt;

    #region 內部方法
    public override void OnCreateUISend(params object[] iObjects)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        // Destroys the view's GameObject at once, without the dismiss step that OnEscKeyCalled
        // goes through.
        GameObject.Destroy(this.gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        // Sets the shared currency bar to diamonds, energy and coins, hides the home screen's info
        // objects and calls VipModule.ShowVipLevelUp.
        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetCurrency, eCurrencyType.Diamond, eCurrencyType.Energy, eCurrencyType.Coin);
        Singleton<Home_UIView>.Ins.OnUIMessage(new object[] { Home_UIView.eHomeUIMessage.CloseHomeInfoObjs });
        Singleton<VipModule>.Ins.ShowVipLevelUp();
    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        // DeletAllMail runs before the dismiss starts; the view destroys itself only in the
        // dismiss completion callback.
        Singleton<MailModule>.Ins.DeletAllMail();
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }
    #endregion
    void Awake()
    {
        mail_listScrollRect = GetGO("Mail_ScrollRect");
        mail_listRoot = GetGO("content");
        mail_listObj = GetGO("list");
        text_mailCount = GetGO("mail_numText").GetComponent<Text>();
        btn_getAll = GetGO("OneKey_Btn");
        btn_close = GetGO("Btn_back");
        m_redDot = GetGO("Global_RedPoint");
        btn_noMailOff = GetGO("OneKey_BtnOff");

        // Starts hidden; UpdateRedDot sets the real state once the first row is filled.
        m_redDot.SetActive(false);
        {//按鈕與事件
            // The back button takes the same path as Escape, so both play the back sound and call
            // DeletAllMail before dismissing.
            btn_close.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { OnEscKeyCalled(); };
            btn_close.GetComponent<BtnClickEvent>().InputID = "32_03";

            btn_getAll.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { GetAllBtnClick(); };
            btn_getAll.GetComponent<BtnClickEvent>().InputID = "32_02";
        }
        {//Text set
            GetGO("Tilte").GetComponent<Text>().text = Singleton<SystemOpenModule>.Ins.GetSystemIDName(eSystemIDData.Mail);
            GetGO(btn_getAll.transform, "OneKey_Text").GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Mail.all_receive);
        }

    }
    void Start()
    {
        m_mailList = Singleton<MailModule>.Ins.GetAllMail();
        // The shared fraction phrase gets the mail count and RPS_Const.MAIL_COUNT as its two
        // arguments.
        text_mailCount.text = string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), m_mailList.Count, RPS_Const.MAIL_COUNT);

        // The loop scroll must exist before OnRefillScroll sets its totalCount; it calls
        // OnListUpdate with a row transform and a data index for each row it shows.
        m_loop_ListElmt = mail_listScrollRect.AddComponent<LoopVerticalScrollRect>().InitLoopScrollRect(mail_listObj, OnListUpdate);
        OnRefillScroll(m_mailList);

        UIInitEnd();
    }

    public void UpdateAllContentUI()
    {
        // Refills from the list already held; MailModule is not read again here.
        OnRefillScroll(m_mailList);
    }

    private void OnListUpdate(Transform iElmtTrans, int iScrollIdx)
    {
        // Indices past the end of m_mailList are ignored, so a row the scroll asks for after the
        // list shrank keeps its old content.
        if (iElmtTrans.gameObject != null && m_mailList.Count > iScrollIdx)
        {
            OnListUpdate(iElmtTrans.gameObject, m_mailList[iScrollIdx]);
        }
    }

    /// <summary>
    /// Every fill re-activates the row, rewrites it and recomputes the count text and red dot, so
    /// those stay current on each scroll step, at the cost of repeating the same work for every
    /// row.
    /// </summary>
    private void OnListUpdate(GameObject iElmtGo, Mail iMailData)
    {
        if (!iElmtGo.activeSelf)
        {
            iElmtGo.SetActive(true);
        }
        SetMailDataList(iElmtGo, iMailData);
        text_mailCount.text = string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), m_mailList.Count, RPS_Const.MAIL_COUNT);
        UpdateRedDot();
    }

    private void OnRefillScroll(List<Mail> iMailListData)
    {
        // The given list becomes the current one because rows and UpdateBtnStatus index
        // m_mailList; totalCount must be set before RefillCells so the scroll knows how many rows
        // exist.
        m_mailList = iMailListData;
        m_loop_ListElmt.totalCount = iMailListData.Count;
        m_loop_ListElmt.RefillCells();
    }

    private void SetMailDataList(GameObject iGobj, Mail iMailData)
    {
        // The children come back in the order of str_scrollRectContent, which is the enum's order,
        // so casting an enum value picks the right slot.
        GameObject[] _obj_scrollRectContent = GetGOs(iGobj.transform, str_scrollRectContent);
        // Example: the mail at list index 3 with nine names gives base 27, so its widgets occupy
        // slots 27 to 35.
        int _baseIdx = m_mailList.IndexOf(iMailData) * str_scrollRectContent.Length;
        // Pads with nulls until the row's nine slots exist; for base 27 the list must reach 36
        // entries.
        while (m_listObj.Count < _baseIdx + _obj_scrollRectContent.Length)
        {
            m_listObj.Add(null);
        }
        for (int j = 0; j < _obj_scrollRectContent.Length; j++)
        {
            m_listObj[_baseIdx + j] = _obj_scrollRectContent[j];
        }
        //是否有圖，有圖就拿圖沒圖就拿預設
        if (iMailData.icon != RPS_Const.NullDataOnSetting.ToString())
        {
            // An icon other than the setting's null marker is loaded as a prefab into img_reward
            // with the default icon hidden; otherwise the default icon is shown.
            _obj_scrollRectContent[(int)scrollRectContent.icon_default].SetActive(false);

            // The prefab arrives later; if img_reward has been destroyed by then (Unity's null
            // check is true for destroyed objects), the new prefab is destroyed instead of being
            // parented.
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iMailData.icon, iCreatePrefabGObj =>
            {
                if (_obj_scrollRectContent[(int)scrollRectContent.img_reward] == null && iCreatePrefabGObj != null)
                {
                    GameObject.DestroyObject(iCreatePrefabGObj);
                    return;
                }
                Utility.AddChild_OnlyMe(iCreatePrefabGObj, _obj_scrollRectContent[(int)scrollRectContent.img_reward]);
            }, false);
        }
        else
        {
            _obj_scrollRectContent[(int)scrollRectContent.icon_default].SetActive(true);
        }
        _obj_scrollRectContent[(int)scrollRectContent.text_Mail_from].GetComponent<Text>().text = iMailData.from;
        _obj_scrollRectContent[(int)scrollRectContent.text_Mail_title].GetComponent<Text>().text = iMailData.subject;
        _obj_scrollRectContent[(int)scrollRectContent.text_Mail_time].GetComponent<Text>().text = iMailData.sendTime;
        // Exactly one read button is active: btnOn_read for unread mail, btnOff_read for read
        // mail.
        _obj_scrollRectContent[(int)scrollRectContent.btnOn_read].SetActive(!iMailData.IsRead);
        _obj_scrollRectContent[(int)scrollRectContent.btnOff_read].SetActive(iMailData.IsRead);
        //判斷讀取按鈕是否有東西
        if (_obj_scrollRectContent[(int)scrollRectContent.btnOn_read].GetComponent<BtnClickEvent>() == null)
        {
            // Added only once per row object, since recycled rows keep the component between
            // fills.
            _obj_scrollRectContent[(int)scrollRectContent.btnOn_read].AddComponent<BtnClickEvent>();
        }
        // The handler is rebound only for unread mail; for read mail btnOn_read is hidden, so its
        // older handler is not reachable.
        if (!iMailData.IsRead)
        {
            if (iMailData.HasAnnex())
            {
                // Unread mail with an attachment claims it through GetAnnex; unread mail without
                // one opens the mail, as a row click does.
                _obj_scrollRectContent[(int)scrollRectContent.btnOn_read].GetComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(iMailData, GetAnnex);
            }
            else
            {
                _obj_scrollRectContent[(int)scrollRectContent.btnOn_read].GetComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(iMailData, ReadBtnClick);
            }
        }

        //字串設定
        if (iMailData.HasAnnex() && !iMailData.IsRead)
        {
            // The four attachment and read combinations pick the text: unread with attachment gets
            // receive, read with attachment Is_Receive, unread without not_read, read without
            // is_read, and each writes only the text of the button shown in that state.
            _obj_scrollRectContent[(int)scrollRectContent.textOn_read].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Mail.receive);
        }
        else if (iMailData.HasAnnex() && iMailData.IsRead)
        {
            _obj_scrollRectContent[(int)scrollRectContent.textOff_read].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Deposit.Is_Receive);
        }
        if (!iMailData.HasAnnex() && !iMailData.IsRead)
        {
            _obj_scrollRectContent[(int)scrollRectContent.textOn_read].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Mail.not_read);
        }
        else if (!iMailData.HasAnnex() && iMailData.IsRead)
        {
            _obj_scrollRectContent[(int)scrollRectContent.textOff_read].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Mail.is_read);
        }

        if (iGobj.GetComponent<BtnClickEvent>() == null)
        {
            iGobj.AddComponent<BtnClickEvent>();
        }
        // A click anywhere on the row opens the mail; rebinding on every fill makes a recycled row
        // open the mail it now shows.
        iGobj.GetComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(iMailData, ReadBtnClick);
    }

    public void UpdateBtnStatus()
    {
        //有讀取的話做個裝飾性
        for(int i=0;i<m_mailList.Count;i++)
        {
            // Rows not on screen are skipped because their m_listObj slots may hold widgets of a
            // row object that has since been recycled to show another mail.
            var _unit = m_loop_ListElmt.GetDataIndexObject(i);
            if(!_unit.IsExistOnScreen())
            {
                continue;
            }
            // Example: row i = 2 gives base 18, so btnOn_read is slot 23, btnOff_read 24,
            // textOn_read 25 and textOff_read 26.
            int _fixObjBaseCount = i* str_scrollRectContent.Length;
            int _read_cant = (int)scrollRectContent.btnOn_read+_fixObjBaseCount;
            int _read_can = (int)scrollRectContent.btnOff_read + _fixObjBaseCount;
            m_listObj[_read_cant].SetActive(!m_mailList[i].IsRead);
            m_listObj[_read_can].SetActive(m_mailList[i].IsRead);

            //字串設定
            int _textID_Got = (int)scrollRectContent.textOn_read + _fixObjBaseCount;
            int _textID_Got_Off = (int)scrollRectContent.textOff_read + _fixObjBaseCount;
            // Same four-way text choice as SetMailDataList, applied to the stored widgets.
            if (m_mailList[i].HasAnnex() && !m_mailList[i].IsRead)
            {
                m_listObj[_textID_Got].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Mail.receive);
            }
            if (m_mailList[i].HasAnnex() && m_mailList[i].IsRead)
            {
                m_listObj[_textID_Got_Off].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Deposit.Is_Receive);
            }
            if (!m_mailList[i].HasAnnex() && !m_mailList[i].IsRead)
            {
                m_listObj[_textID_Got].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Mail.not_read);
            }
            else if (!m_mailList[i].HasAnnex() && m_mailList[i].IsRead)
            {
                m_listObj[_textID_Got_Off].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Mail.is_read);
            }
        }


        //如果全部都讀完的話就k掉
        UpdateRedDot();
    }

    #region 一鍵領取電子信件
    void GetAllBtnClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        List<Mail> _allAnnexMail;
        // GetAllAnnex reports whether any mail with an attachment remains and fills the list;
        // nothing is sent when it returns false.
        bool _haveAnnexMail = Singleton<MailModule>.Ins.GetAllAnnex(out _allAnnexMail);
        if (_haveAnnexMail)
        {
            // UpdateBtnStatus is the completion callback, so on-screen rows and the red dot are
            // restyled without a refill.
            Singleton<MailNetWorkModule>.Ins.MailOpenParcel(_allAnnexMail.ToArray(), UpdateBtnStatus);
        }
    }

    private void UpdateRedDot()
    {
        List<Mail> _allAnnexMail;
        bool haveAnnex = Singleton<MailModule>.Ins.GetAllAnnex(out _allAnnexMail);
        // The view's red dot and the home page red dot both follow whether any attachment remains.
        m_redDot.SetActive(haveAnnex);
        if (haveAnnex)
        {
            Singleton<RedDotModule>.Ins.AddHomePageRedDot(eSystemIDData.Mail);
            // OneKey_BtnOff is hidden while an attachment remains and shown once none do.
            btn_noMailOff.SetActive(false);
        }
        else
        {
            Singleton<RedDotModule>.Ins.RemoveHomePageRedDot(eSystemIDData.Mail);
            btn_noMailOff.SetActive(true);
        }
    }

    /// <summary>一鍵領取全部按鈕的設定</summary>
    /// <param name="iStatic">是原本的狀態還是灰色的</param>
    private void SetOneKeyBtnColor(bool iStatic)
    {
        Image OneKeyBtn = btn_getAll.GetComponent<Image>();
        Text OneKeyText = GetGO(btn_getAll.transform, "OneKey_Text").GetComponent<Text>();

        // True restores full colour and lets the image and text take raycasts; false greys both
        // and turns raycasts off so the button stops taking clicks.
        if (iStatic)
        {
            OneKeyBtn.raycastTarget = true;
            OneKeyText.raycastTarget = true;
            OneKeyBtn.color = new Color(1f, 1f, 1f);
            // Channels are written as 0 to 255 values divided by 255 because Unity's Color takes
            // components from 0 to 1.
            OneKeyText.color = new Color((float)255 / (float)(255), (float)(245) / (float)(255), (float)(178) / (float)(255));
        }
        else
        {
            OneKeyBtn.raycastTarget = false;
            OneKeyText.raycastTarget = false;
            OneKeyBtn.color = new Color((float)146 / (float)(255), (float)(146) / (float)(255), (float)(146) / (float)(255));

            OneKeyText.color = new Color((float)150 / (float)(255), (float)(140) / (float)(255), (float)(100) / (float)(255));
        }


    }
    #endregion

    #region 讀取信件詳細內容
    void ReadBtnClick(bool iBtnStatus, Mail mailData)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // MailContent_UIView is pushed on the UI stack with the mail and this view as arguments;
        // the loading overlay shown above is cleared in the creation callback.
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<MailContent_UIView>("Mail_close2", amt =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
        }, mailData, this);
    }

    void GetAnnex(bool iBtnStatus, Mail mailData)
    {
        // Claims one mail's attachment through the same request and refresh path as claim-all.
        Singleton<MailNetWorkModule>.Ins.MailOpenParcel(new Mail[] { mailData }, UpdateBtnStatus);
    }
    #endregion
}
