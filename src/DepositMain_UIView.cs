/*
 * Builds one tab per deposit or spend type whose activity is open, and, for the chosen tab, one
 * row per mission with its goal, rewards and a claim button. CreatUI finds the objects and calls
 * SetTabBtn, which selects the first tab; SetActivityTypeData fetches missing data through
 * DepositModule before SetListUI draws the rows and UpdateBtn sets the button states and tab red
 * dots. Claiming refreshes through UpdateBtn, and ResetData tears the tabs down and rebuilds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 活動頁面的儲值/消費活動(每日儲值、每日消費、累積儲值、累積消費)：每個開放中的類型一個頁籤，
/// 列出目標金額與獎勵，達成後可領取
/// </summary>
public class DepositMain_UIView : SubUIBase, IActivitySubUI
{
    /// <summary>
    /// Each deposit type's tab appears only while its mapped activity is open, as checked by
    /// GetOpenDepositTypes.
    /// </summary>
    private static readonly Dictionary<eDepositType, eActivityType> const_DepositActivity = new Dictionary<eDepositType, eActivityType>()
    {
        { eDepositType.EveryDayDeposit, eActivityType.EveryDayDeposit },
        { eDepositType.EveryDayConsume, eActivityType.EveryDayConsume },
        { eDepositType.AccumulateDeposit, eActivityType.AccumulateDeposit },
        { eDepositType.AccumulateConsume, eActivityType.AccumulateConsume },
    };

    /// <summary>
    /// Null until CreatUI runs; ResetData uses that to skip work before the view is built.
    /// </summary>
    private DepositModule m_depositModule;

    private GameObject m_nowSpendText;
    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject m_btnListMain;
    private GameObject m_btnListSample;

    /// <summary>
    /// Parallel lists: index i in both refers to the same tab, filled together in SetTabBtn and
    /// cleared together in ResetData.
    /// </summary>
    private List<eDepositType> m_btnTabTypelist = new List<eDepositType>();
    private List<GameObject> m_btnTablist = new List<GameObject>();
    /// <summary>
    /// None until a tab is chosen, so after a reset a click on any tab counts as a switch.
    /// </summary>
    private eDepositType m_eDepositType = eDepositType.None;

    /// <summary>
    /// 活動開放中的儲值/消費類型
    /// </summary>
    public static List<eDepositType> GetOpenDepositTypes()
    {
        return const_DepositActivity
            .Where(_iPair => Singleton<ActivityModule>.Ins.getActivityOpenOrClose((int)_iPair.Value))
            .Select(_iPair => _iPair.Key)
            .ToList();
    }

    #region IActivitySubUI
    public void CreatUI(GameObject iActivityParents)
    {
        m_depositModule = Singleton<DepositModule>.Ins;

        m_nowSpendText = GetGO("TextValue");
        m_listMain = GetGO(GetGO("SteamStart_Mask").transform, "content");
        m_listSample = GetGO(GetGO("SteamStart_Mask").transform, "ListCopy");
        m_btnListMain = GetGO(GetGO("Sort_Mask").transform, "content");
        m_btnListSample = GetGO(GetGO("Sort_Mask").transform, "Button");

        GetGO("TimeText").SetText(GetGameText(eGameText.UIPhrase.Deposit.TimeTextName));
        // Set on the sample row, so every row cloned from it carries this text.
        GetGO(m_listSample.transform, "Text_titlemission2").SetText(GetGameText(eGameText.UIPhrase.Deposit.GetGif));

        SetTabBtn();
    }

    public void UpdateUI()
    {
        UpdateBtn();
    }
    #endregion

    /// <summary>
    /// 資料被清除後(儲值、廣播)重新取得並重建頁籤
    /// </summary>
    public void ResetData()
    {
        // Skipped when CreatUI has not run yet, since the objects and module would be null.
        if (m_depositModule == null)
        {
            return;
        }
        for (int i = 0; i < m_btnListMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_btnListMain.transform.GetChild(i).gameObject);
        }
        m_btnTabTypelist.Clear();
        m_btnTablist.Clear();
        m_eDepositType = eDepositType.None;
        SetTabBtn();
    }

    private void SetTabBtn()
    {
        // AddRange appends, which is why ResetData clears both lists before calling here.
        m_btnTabTypelist.AddRange(GetOpenDepositTypes());
        foreach (eDepositType _type in m_btnTabTypelist)
        {
            GameObject _btn_go = GameObject.Instantiate<GameObject>(m_btnListSample);
            Utility.AddChild(_btn_go, m_btnListMain);
            _btn_go.SetActive(true);
            GetGO(_btn_go.transform, "Text").SetText(m_depositModule.GetDepositName(_type));
            _btn_go.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(_type, OnTabBtnClick);
            m_btnTablist.Add(_btn_go);
        }

        if (m_btnTabTypelist.Count > 0)
        {
            SetActivityTypeData(m_btnTabTypelist[0]);
        }
    }

    private void OnTabBtnClick(bool iBtnStatus, eDepositType iDepositType)
    {
        if (m_eDepositType == iDepositType)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        SetActivityTypeData(iDepositType);
    }

    private void SetActivityTypeData(eDepositType iDepositType)
    {
        // The type is stored before any request, so the reply can tell whether the player has
        // moved to another tab meanwhile.
        m_eDepositType = iDepositType;
        for (int i = 0; i < m_btnTablist.Count; i++)
        {
            GetGO(m_btnTablist[i].transform, "Checkmark").SetActive(m_btnTabTypelist[i] == iDepositType);
        }

        // Only the two consume types use the NowCountSpend text; the other types use NowCountIap.
        bool _isConsume = iDepositType == eDepositType.EveryDayConsume || iDepositType == eDepositType.AccumulateConsume;
        GetGO("NowSpendText").SetText(GetGameText(_isConsume ? eGameText.UIPhrase.Deposit.NowCountSpend : eGameText.UIPhrase.Deposit.NowCountIap));

        // Data is requested only when the module has none for this type; otherwise the list is
        // drawn at once.
        if (m_depositModule.GetDepositDataByType(iDepositType) == null)
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            m_depositModule.RequestDepositGetReceiveStatePacket(iDepositType, () =>
            {
                // A reply for a tab the player has left only closes the loading view; on failure
                // the loading view closes and the list is not redrawn.
                if (m_eDepositType == iDepositType)
                {
                    SetListUI();
                    UpdateBtn();
                }
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }, () =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
        }
        else
        {
            SetListUI();
            UpdateBtn();
        }
    }

    private void SetListUI()
    {
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }
        m_listMain.transform.localPosition = Vector3.zero;

        NewIAPDepositData _nowData = m_depositModule.GetDepositDataByType(m_eDepositType);
        // Without data the rows stay cleared and the amount text keeps its previous value.
        if (_nowData == null)
        {
            return;
        }
        m_nowSpendText.SetText(_nowData.nowAmount.ToString());

        foreach (DepositMissionClass _mission in m_depositModule.GetDepositSettingsData(m_eDepositType))
        {
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);

            GameObject _infoList = _listObj.transform.Find("TitleInfo").gameObject;
            GetGO(_infoList.transform, "Text_titlemission").SetText(_nowData.name);
            GetGO(_infoList.transform, "NumText").SetText(_mission.goalValue.ToString());

            GameObject _iconRoot = GetGO(_listObj.transform.Find("FlagBg"), "IconContent");
            foreach (int _rewardID in _mission.rewardID)
            {
                ExtendFunction.ShowItemOrRole(_rewardID, _iconRoot, false, true, true, false, null);
            }
        }
    }

    private void UpdateBtn()
    {
        NewIAPDepositData _nowData = m_depositModule.GetDepositDataByType(m_eDepositType);
        List<DepositMissionClass> _missions = m_depositModule.GetDepositSettingsData(m_eDepositType);
        // Rows are matched to missions by index, so button states are set only when data exists
        // and the row count equals the mission count; tab red dots are set in every case.
        if (_nowData != null && _missions.Count == m_listMain.transform.childCount)
        {
            for (int i = 0; i < _missions.Count; i++)
            {
                SetListBtn(m_listMain.transform.GetChild(i).gameObject, _nowData, _missions[i]);
            }
        }

        for (int i = 0; i < m_btnTablist.Count; i++)
        {
            GetGO(m_btnTablist[i].transform, "redPoint").SetActive(m_depositModule.CheckDepositCanReceiveByType(m_btnTabTypelist[i]));
        }
    }

    private void SetListBtn(GameObject iObj, NewIAPDepositData iData, DepositMissionClass iMission)
    {
        GameObject _btn_Recieved = iObj.transform.Find("Recieved").gameObject;
        GameObject _btn_On = iObj.transform.Find("Btn_On").gameObject;
        GameObject _btn_Off = iObj.transform.Find("Btn_Off").gameObject;
        GetGO(_btn_On.transform, "Strengthen_Text").SetText(GetGameText(eGameText.UIPhrase.Mail.receive));

        bool _isReceived = m_depositModule.IsReceived(iData, iMission.dc_id);
        // The three buttons are exclusive: received, else claimable when the goal is at most the
        // current amount, else off; goal 300 with 500 reached shows Btn_On, while goal 600 shows
        // Btn_Off.
        bool _isCanReceive = !_isReceived && iMission.goalValue <= iData.nowAmount;
        _btn_Recieved.SetActive(_isReceived);
        _btn_On.SetActive(_isCanReceive);
        _btn_Off.SetActive(!_isReceived && !_isCanReceive);

        // Assigning the handler replaces any earlier one, so repeated UpdateBtn calls leave one
        // claim action per row.
        _btn_On.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            OnReceiveClick(iMission.dc_id);
        };
    }

    private void OnReceiveClick(int iDcID)
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        Singleton<LoadingViewModule>.Ins.Loading(true);
        m_depositModule.RequestDepositReceiveGiftPacket(m_eDepositType, iDcID, () =>
        {
            UpdateBtn();
            // The activity red dot is switched off under EveryDayDeposit only when no tab has a
            // reward left to claim.
            if (!m_btnTabTypelist.Any(m_depositModule.CheckDepositCanReceiveByType))
            {
                Singleton<ActivityModule>.Ins.SetActivityRedDot(eActivityType.EveryDayDeposit, eRedDotState.Off);
            }
            Singleton<LoadingViewModule>.Ins.Loading(false);
        }, () =>
        {
            // On failure only the loading view closes; the buttons keep their state.
            Singleton<LoadingViewModule>.Ins.Loading(false);
        });
    }
}
