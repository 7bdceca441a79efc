/*
 * Shows one mail with its sender, time, subject, body and annex icons, and lets the player take
 * the annex. OnCreateUISend stores the mail and the list view that opened it, and Start reads them
 * to fill the texts. Awake wires the buttons, and Start builds the icons and decides whether the
 * receive button shows. Taking the annex sends MailOpenParcel, and its reply hides the button and
 * refreshes the list through OnCloseSetting, the same call used when the view closes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 信件內容(Mail_close2)：寄件者、時間、標題、內文與附件，有附件時可領取
/// OnCreateUISend：信件(Mail)、開啟它的信件列表(Mail_UIView)
/// </summary>
public class MailContent_UIView : ClosableMainUIBase
{
    private Mail m_mail;
    private Mail_UIView m_mailUI;

    private GameObject m_receiveBtn;

    /// <summary>
    /// Index 0 is the mail and index 1 is the list view. A missing argument, or one of the wrong
    /// type, leaves its field null, and Start and OnCloseSetting both skip a null field.
    /// </summary>
    public override void OnCreateUISend(params object[] iObject)
    {
        if (iObject.Length > 0)
        {
            m_mail = iObject[0] as Mail;
        }
        if (iObject.Length > 1)
        {
            m_mailUI = iObject[1] as Mail_UIView;
        }
    }

    void Awake()
    {
        m_receiveBtn = GetGO("Receive_Btn");
        GetGO(m_receiveBtn.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Mail.receive));
        m_receiveBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnReceiveClick;
        GetGO("Close_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    void Start()
    {
        if (m_mail != null)
        {
            GetGO("From_Text").SetText(m_mail.from);
            GetGO("Time_Text").SetText(m_mail.sendTime);
            GetGO("Title_Text").SetText(m_mail.subject);
            GetGO("Content_Text").SetText(Utility.GetTextByNewLineSymbol(m_mail.body));

            SetAnnexIcons();
            // 沒有附件的信，讀了就算已讀；有附件的在領取後才算
            if (!m_mail.HasAnnex())
            {
                Singleton<MailModule>.Ins.GetMailAnnex(new Mail[] { m_mail });
            }
            // The button shows only for a mail that has an annex and is not yet read. For example,
            // a read mail with an annex, or a mail with no annex, gets no button.
            m_receiveBtn.SetActive(m_mail.HasAnnex() && !m_mail.IsRead);
        }
        // This runs even when no mail was given, so the view still completes its start-up.
        this.UIInitEnd();
    }

    /// <summary>
    /// 關閉時更新信件列表的已讀狀態與按鈕
    /// </summary>
    protected override void OnCloseSetting()
    {
        if (m_mailUI != null)
        {
            m_mailUI.UpdateBtnStatus();
        }
    }

    private void SetAnnexIcons()
    {
        GameObject _iconRoot = GetGO("IconContent");
        foreach (Item _item in m_mail.GetItemListAnnex())
        {
            // The amount is copied out of the item before the icon arrives through the callback,
            // and it becomes the number shown on that icon.
            int _amount = _item.amount;
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_item, (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(_amount);
                Utility.AddChild(iItemIcon.gameObject, _iconRoot);
            });
        }
        foreach (Equip _equip in m_mail.GetEquipListAnnex())
        {
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(_equip, (Equip iEquip, EquipIcon iEquipIcon) =>
            {
                Utility.AddChild(iEquipIcon.gameObject, _iconRoot);
            });
        }
        foreach (RoleMain _role in m_mail.GetRoleMainListAnnex())
        {
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_role, (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon) =>
            {
                Utility.AddChild(iRoleMainIcon.gameObject, _iconRoot);
            }, false);
        }
        foreach (Costume _costume in m_mail.GetCostumeListAnnex())
        {
            Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_costume, (Costume iCostume, CostumeIcon iCostumeIcon) =>
            {
                Utility.AddChild(iCostumeIcon.gameObject, _iconRoot);
            });
        }
    }

    private void OnReceiveClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Singleton<MailNetWorkModule>.Ins.MailOpenParcel(new Mail[] { m_mail }, () =>
        {
            m_receiveBtn.SetActive(false);
            // The list view is refreshed right away, so its read state is updated even if the
            // player keeps this mail open.
            OnCloseSetting();
        });
    }
}
