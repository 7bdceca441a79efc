/*
 * Keeps the player's mail in memory, one Mail per mailID. AddMail and GetMail both go through
 * HasMail, so a mail with a duplicate ID is logged and not added. To claim attachments,
 * GetAllAnnex gathers a capped batch of unread mails that have attachments, and GetMailAnnex marks
 * them read. StorMailByIsRead then moves unread mail ahead of read mail.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class MailModule : DataModuleBase
{
    private List<Mail> m_mail = new List<Mail>();

    #region  功能實作
    /// <summary>
    /// 加信件
    /// </summary>
    /// <param name="iMailID">信件ID</param>
    /// <param name="iSendTime">發信時間</param>
    /// <param name="iIsRead">是否已讀</param>
    /// <param name="iFrom">來自誰</param>
    /// <param name="iIcon">Rouge Member</param>
    /// <param name="iSubject">標題</param>
    /// <param name="iBody">內容</param>
    public void AddMail(int iMailID, string iSendTime, int iIsRead, string iFrom, string iIcon,
        string iSubject, string iBody)
    {
        Mail _iMail;

        // If the ID already exists, the new mail is dropped and the stored one is kept.
        if (HasMail(iMailID, out _iMail) == false)
        {
            _iMail = new Mail(iMailID, iSendTime, iIsRead, iFrom, iIcon,
                iSubject, iBody);

            m_mail.Add(_iMail);
        }
        else
        {
            Debug.LogError("MailID:" + iMailID + "重複");
        }
    }

    /// <summary>
    /// 拿某封信出來,必定有
    /// </summary>
    /// <param name="iMailID"></param>
    public Mail GetMail(int iMailID)
    {
        Mail _iMail;

        // When nothing matches, the error is logged and null is returned, so callers still need a
        // null check.
        if (HasMail(iMailID, out _iMail) == false || _iMail == null)
        {
            Debug.LogError("MailID:" + iMailID + ",找不到信件");
        }

        return _iMail;
    }

    /// <summary>
    /// 檢查是否有這封信
    /// </summary>
    /// <param name="iMailID">信件ID</param>
    public bool HasMail(int iMailID, out Mail oMail)
    {
        List<Mail> _mailList = m_mail.Where(_imail =>
           _imail.mailID == iMailID).ToList();

        oMail = null;

        // With two or more matches, oMail stays null while the method still returns true.
        if (_mailList.Count > 1)
        {
            Debug.LogError("MailID:" + iMailID + ",有兩個!!");
        }
        else if (_mailList.Count == 1)
        {
            oMail = _mailList[0];
        }

        return _mailList.Count >= 1;
    }

    /// <summary>
    /// 有沒有已讀或未讀的信
    /// </summary>
    /// <param name="iIsRead"></param>
    /// <returns></returns>
    public List<Mail> GetIsReadMail(bool iIsRead)
    {
        List<Mail> _mail = new List<Mail>();
        _mail = m_mail.Where(_imail => _imail.IsRead == iIsRead).ToList();
        return _mail;
    }
    public List<Mail> GetAllMail()
    {
        // Returns the live list, so any change the caller makes also changes the store.
        return m_mail;
    }

    /// <summary>
    /// 刪信件
    /// </summary>
    public void DeletAllMail()
    {
        m_mail.Clear();
    }

    /// <summary>
    /// 標記是讀 order用
    /// </summary>
    public void GetMailAnnex(Mail[] iMailArray)
    {
        for (int _i = 0; _i < iMailArray.Length; _i++)
        {
            iMailArray[_i].SetIsRead();
        }
    }

    /// <summary>
    /// 要Mailview已開啟之後才能用
    /// </summary>
    public void StorMailByIsRead()
    {
        // Unread mail sorts before read mail. List.Sort is not stable, so the order within each
        // group may change.
        m_mail.Sort(delegate (Mail a, Mail b)
        {
            if (a == b)
                return 0;

            if (a.IsRead == b.IsRead)
                return 0;

            if (!a.IsRead)
                return -1;

            return 1;
        });
    }

    /// <summary>
    /// 要Mailview已開啟之後才能用
    /// </summary>
    public bool GetAllAnnex(out List<Mail> oMailList)
    {
        oMailList = new List<Mail>();

        int _num = 0;

        foreach (Mail _mail in m_mail)
        {
            if (_mail.HasAnnex() && _mail.IsRead == false)
            {
                oMailList.Add(_mail);

                _num++;

                // 限制數量
                if (_num >= RPS_Const.MAIL_GETALLANNEX_COUNT)
                    break;
            }
        }

        //有東西被加入才做
        if (_num > 0)
        {
            return true;
        }

        return false;

        // 被標記為已讀後，用StorMailByIsRead，正序 未，已
    }
    #endregion

}
