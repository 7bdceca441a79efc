/*
 * Fetches the mailbox from the server and claims mail attachments. OpenMailUI shows loading and
 * requests the list. MailGetListRes stores each mail in MailModule with its attachments and icon,
 * then opens or refreshes Mail_UIView and hides loading. MailOpenParcel keeps the chosen mails and
 * the callback in fields and sends their IDs; MailOpenParcelRes shows the rewards, lets MailModule
 * take the attachments, runs the callback and clears the stored mails. A second claim sent before
 * the reply arrives overwrites those fields.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;

public class MailNetWorkModule : DataModuleBase
{
    /// <summary>
    /// Reply codes for the claim request. Only 0 and -2 have cases; every other code goes to the
    /// shared error handler.
    /// </summary>
    private enum eErroCode
    {
        complete = 0,
        notExist = -1,
        received = -2,
        itemFull = -199,
        equipFull = -198,
        gemstonFull = -197
    }

    /// <summary>
    /// Mails in the pending claim request. UpdateUIdata reads them when the reply arrives, and the
    /// field is set back to null after every reply.
    /// </summary>
    private Mail[] m_getAnnexMails;
    /// <summary>
    /// Callback for the pending claim. It runs only after MailModule has taken the attachments.
    /// </summary>
    private System.Action m_callBack;

    #region

    // 請求收件夾列表

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// Each mail in the reply is added to MailModule, with an empty string as the fifth argument.
    /// It is then fetched back by ID so its attachments can be set kind by kind from every addList
    /// entry.
    /// </summary>
    private void MailGetListRes(RootPacket iRootPacket)
    {
        for (int index = 0; index < iRootPacket.MailGetListRes.mailList.Count; index++)
        {
            MailClass iMailClass = iRootPacket.MailGetListRes.mailList[index];
            Singleton<MailModule>.Ins.AddMail(iMailClass.mailID, iMailClass.sendTime, iMailClass.isRead,
                iMailClass.message.from, string.Empty, iMailClass.message.subject, iMailClass.message.body);
            Mail Mail = Singleton<MailModule>.Ins.GetMail(iMailClass.mailID);
            foreach (GetObjClass iGetObjClass in iMailClass.message.addList)
            {
                if (iGetObjClass.roleList.Count > 0)
                {
                    Mail.SetSetMailRoleMainList(RPSUtility.Convert.ToRoleMain_ExpConstruct(iGetObjClass.roleList));
                }
                if (iGetObjClass.costumeList.Count > 0)
                {
                    Mail.SetSetMailCostumeList(RPSUtility.Convert.ToCostumeList(iGetObjClass.costumeList));
                }
                if (iGetObjClass.equipList.Count > 0)
                {
                    Mail.SetSetMailEquipList(RPSUtility.Convert.ToEquipList(iGetObjClass.equipList));
                }

                if (iGetObjClass.itemList.Count > 0)
                {
                    Mail.SetMailItemList(RPSUtility.Convert.ToItemList(iGetObjClass.itemList));
                }

                if (iGetObjClass.gemList.Count > 0)
                {
                    Mail.SetSetMailGemstonList(RPSUtility.Convert.ToGemstoneList(iGetObjClass.gemList));
                }
            }
            // The icon is chosen after all attachments are set, because MailIcon reads them.
            Mail.SetMailIcon(MailIcon(Mail));
        }

        //有無存在則重整,沒有則創建
        if (GameObject.FindObjectOfType<Mail_UIView>() == null)
        {
            // Loading is hidden only when CreateUI_OnStack reports back, so the overlay stays up
            // while the view is built.
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Mail_UIView>("Mail_close1", (amt) =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
        else
        {
            GameObject.FindObjectOfType<Mail_UIView>().UpdateAllContentUI();
            Singleton<LoadingViewModule>.Ins.Loading(false);
        }
    }

    /// <summary>
    /// The icon comes from the first attachment found, checked in the order role, costume,
    /// equipment, item, gemstone. A mail with no attachments gets the string "-1".
    /// </summary>
    private string MailIcon(Mail iMail)
    {
        if (iMail.GetRoleMainListAnnex().Count > 0)
            return RPSUtility.Logic.RoleMainData_ToIconAssetId(iMail.GetRoleMainListAnnex()[0].RoleDataSetting);
        else if (iMail.GetCostumeListAnnex().Count > 0)
            return iMail.GetCostumeListAnnex()[0].CostumesDataSetting.iconID;
        else if (iMail.GetEquipListAnnex().Count > 0)
            return iMail.GetEquipListAnnex()[0].EquipDataSetting.iconAssetID;
        else if (iMail.GetItemListAnnex().Count > 0)
            return iMail.GetItemListAnnex()[0].ItemDataSetting.iconAssetID;
        else if (iMail.GetGemstoneListAnnex().Count > 0)
            return iMail.GetGemstoneListAnnex()[0].Setting.icon;
        else
            return "-1";
    }

    public void OpenMailUI()
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        MailGetListPacket Packet = new MailGetListPacket();
        Singleton<NetWorkModule>.Ins.SendPacket(Packet, MailGetListRes);
    }
    #endregion

    #region 請求提取信件附件

    public void MailOpenParcel(Mail[] iGetAnnexMails, System.Action iCallBack)
    {
        // A request with more than MAIL_GETALLANNEX_COUNT mails is logged and rejected before
        // loading shows or any field changes, and iCallBack is never run.
        if (iGetAnnexMails.Length > RPS_Const.MAIL_GETALLANNEX_COUNT)
        {
            Debug.LogError("超過取得最大數量:" + RPS_Const.MAIL_GETALLANNEX_COUNT);
            return;
        }

        Singleton<LoadingViewModule>.Ins.Loading(true);
        m_getAnnexMails = iGetAnnexMails;
        m_callBack = iCallBack;
        MailOpenParcelPacket packet = new MailOpenParcelPacket();
        for (int index = 0; index < iGetAnnexMails.Length; index++)
        {
            packet.mailIDList.Add(iGetAnnexMails[index].mailID);
        }

        Singleton<NetWorkModule>.Ins.SendPacket(packet, MailOpenParcelRes);
    }

    private void MailOpenParcelRes(RootPacket iRootPacket)
    {
        int iErrorCode = iRootPacket.MailOpenParcelRes.errorCode;

        // Loading is hidden for every reply code, before the switch.
        Singleton<LoadingViewModule>.Ins.Loading(false);

        switch (iErrorCode)
        {
            case (int)eErroCode.complete:
                ShowCongratulationIcomUIView(iRootPacket.MailOpenParcelRes);
                UpdateUIdata();
                break;
            // Code -2 is handled exactly like success: any items in the reply are shown,
            // MailModule is updated and the callback runs.
            case (int)eErroCode.received:
                ShowCongratulationIcomUIView(iRootPacket.MailOpenParcelRes);
                UpdateUIdata();
                break;
            default:
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iErrorCode);
                break;
        }
        // Cleared after UpdateUIdata has used it. On other codes the mails are dropped without
        // MailModule or m_callBack being called.
        m_getAnnexMails = null;
    }

    private void ShowCongratulationIcomUIView(MailOpenParcelRes iMailOpenParcelRes)
    {
        // The reward frame is skipped when no entry carries any item, equipment, gem, costume or
        // role, which includes an empty addList.
        if (checkListCount(iMailOpenParcelRes.addList) == true)
        {
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(iMailOpenParcelRes.addList), true);
        }
    }

    /// <summary>
    /// 檢查這個gameObjectClassList中是否沒有內容
    /// true : 數量存在
    /// false : 數量少於等於0
    /// </summary> 
    private bool checkListCount(List<GetObjClass> iGetObjClassList)
    {
        foreach (GetObjClass iGetObjClass in iGetObjClassList)
        {
            if (iGetObjClass.itemList.Count > 0 || iGetObjClass.equipList.Count > 0 || iGetObjClass.gemList.Count > 0 || iGetObjClass.costumeList.Count > 0 || iGetObjClass.roleList.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    private void UpdateUIdata()
    {
        // This must run before MailOpenParcelRes clears m_getAnnexMails. m_callBack runs
        // afterwards, so the caller sees MailModule already updated.
        Singleton<MailModule>.Ins.GetMailAnnex(m_getAnnexMails);
        m_callBack();
    }
    #endregion
}
