/*
 * Lists the month cards on the activity page, with buy and receive buttons. CreatUI finds the list
 * root and the row template, then calls ResetData. ResetData uses the module's cached card list if
 * it has one, or fetches it from the server behind the alpha loading screen. SetListUI rebuilds
 * every row from the template, and SetListBtn picks each row's button state and wires its buy and
 * receive actions. A successful receive marks the card locally, updates the activity red dot and
 * rebuilds the list.
 */
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 活動頁面的月卡：列出月卡(MonthCardModule 依 listOrder 排好)，未啟用的可前往購買，已啟用且今日未領的可領取
/// </summary>
public class MonthCardMain_UIView : SubUIBase, IActivitySubUI
{
    private MonthCardModule m_monthCardModule;

    private GameObject m_listMain;
    private GameObject m_listSample;

    #region IActivitySubUI
    /// <summary>
    /// This must be called first. Until then the module field is null, so ResetData does nothing
    /// and SetListUI would have no list root.
    /// </summary>
    public void CreatUI(GameObject iActivityParents)
    {
        m_monthCardModule = Singleton<MonthCardModule>.Ins;
        m_listMain = GetGO(GetGO("MonthCard_Mask").transform, "content");
        m_listSample = GetGO(GetGO("MonthCard_Mask").transform, "ListCopy");
        ResetData();
    }

    public void UpdateUI()
    {
        SetListUI();
    }
    #endregion

    /// <summary>
    /// 月卡資料被清除時(購買、廣播)重新向Server取得
    /// </summary>
    public void ResetData()
    {
        if (m_monthCardModule == null)
        {
            return;
        }
        // A list that is not empty is reused as it is. An empty list, including one the server
        // sent back empty, asks the server again on each call.
        if (m_monthCardModule.GetMonthInfoClassList().Count > 0)
        {
            SetListUI();
            return;
        }

        // The loading overlay goes on before the request and comes off only in the reply callback.
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        Singleton<MonthCardNetWorkModule>.Ins.RequestGetMonthInfoListPacket(() =>
        {
            SetListUI();
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        }, false);
    }

    private void SetListUI()
    {
        // Destroy removes objects only at the end of the frame, so childCount stays the same while
        // this loop runs and every old row is removed.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        foreach (MonthInfoClass _monthInfo in m_monthCardModule.GetMonthInfoClassList())
        {
            MonthCardData _monthCardData = m_monthCardModule.GetMonthCardData(_monthInfo.monthInfoID);
            // A card with no settings data for its ID gets no row.
            if (_monthCardData == null)
            {
                continue;
            }

            // The template is copied and then activated, so it can stay hidden itself.
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);

            GetGO(_listObj.transform, "Title_Text").SetText(_monthCardData.name);
            GetGO(_listObj.transform, "Info_Text").SetText(Utility.GetTextByNewLineSymbol(_monthCardData.monthCardDescribe));
            // The remaining days show only while the card is active (isActivity 1).
            GetGO(_listObj.transform, "Day_Text").SetText(_monthInfo.isActivity == 1 ? _monthInfo.days.ToString() : string.Empty);

            GameObject _iconRoot = GetGO(_listObj.transform, "IconContent");
            foreach (OtherRewardData _reward in _monthCardData.cardRewardID)
            {
                ExtendFunction.ShowItemOrRole(_reward.otherRewardID, _iconRoot, false, true, true, false, null);
            }

            SetListBtn(_listObj, _monthInfo, _monthCardData);
        }
    }

    private void SetListBtn(GameObject iObj, MonthInfoClass iMonthInfo, MonthCardData iMonthCardData)
    {
        GameObject _btn_Buy = GetGO(iObj.transform, "Btn_Buy");
        GameObject _btn_Receive = GetGO(iObj.transform, "Btn_On");
        GameObject _btn_Recieved = GetGO(iObj.transform, "Recieved");

        // There are three states. A card that is not active shows Buy. An active card with
        // isReceive 0 shows Receive. An active card with isReceive 1 shows Received. An active
        // card with any other isReceive value shows neither of the last two.
        bool _isActivity = iMonthInfo.isActivity == 1;
        _btn_Buy.SetActive(!_isActivity);
        _btn_Receive.SetActive(_isActivity && iMonthInfo.isReceive == 0);
        _btn_Recieved.SetActive(_isActivity && iMonthInfo.isReceive == 1);

        GetGO(_btn_Receive.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Mail.receive));
        GetGO(_btn_Buy.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Global.buy));

        _btn_Buy.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            // Loading is turned off in the callback once the store view has its content.
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Activity_Store>("Global_MainUI_Activity_Store", (iUIView) =>
            {
                iUIView.SetUIContent(iMonthCardData.name, iMonthInfo);
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        };

        _btn_Receive.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<SoundModule>.Ins.PlaySE("05_ClickToUse2", string.Empty);
            Singleton<LoadingViewModule>.Ins.Loading(true);
            // If the reply has an error code, the network module turns loading off and does not
            // call back, so the row stays as it was.
            Singleton<MonthCardNetWorkModule>.Ins.RequestGetMonthInfoReceive(iMonthInfo.monthInfoID, () =>
            {
                m_monthCardModule.SetIsReceive(iMonthInfo.monthInfoID);
                // The red dot is turned off only when no other card can still be received.
                if (m_monthCardModule.IsCanReceiveStauts() != eRedDotState.On)
                {
                    Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.MonthCard, eRedDotState.Off);
                }
                SetListUI();
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        };
    }
}
