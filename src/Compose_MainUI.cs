/*
 * Lists the recipes of the chosen compose tab, shows the chosen recipe's material counts and a
 * compose count, and sends the compose request. SetResultList rebuilds the tabs and rows and picks
 * a selection, then calls SetResultDetail, which draws the materials and ends in SetComposeCount;
 * all three read the shared m_selectResult and m_composeCount. After a successful compose the list
 * is rebuilt through the reward frame's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 合成(Combine_main)：依合成類型列出配方(ComposeModule)，選取配方後顯示材料的持有/需要數量，
/// 選擇合成次數後送出合成，材料與結果更新到背包
/// </summary>
public class Compose_MainUI : ClosableMainUIBase
{
    /// <summary>
    /// Tab order: index i here matches m_tabBtns[i], and each tab object is found by "Tab_" plus
    /// the enum name, such as "Tab_General".
    /// </summary>
    private static readonly eComposeType[] const_Tabs = { eComposeType.General, eComposeType.Rare, eComposeType.Equip, eComposeType.RoleTransfer, eComposeType.Imporve };

    private eComposeType m_nowType = eComposeType.General;
    private ComposeResult m_selectResult;
    private int m_composeCount = 1;

    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject m_resourceMain;
    private GameObject m_resourceSample;
    private GameObject m_composeBtn;
    private GameObject[] m_tabBtns;

    /// <summary>
    /// Ignores both arguments and rebuilds the whole list, so counts and red dots follow changes
    /// made elsewhere.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        SetResultList();
    }

    void Awake()
    {
        m_listMain = GetGO(GetGO("Combine_Mask").transform, "content");
        m_listSample = GetGO(GetGO("Combine_Mask").transform, "ListCopy");
        m_resourceMain = GetGO(GetGO("Resource").transform, "content");
        m_resourceSample = GetGO(GetGO("Resource").transform, "ResourceCopy");
        m_composeBtn = GetGO("Compose_Btn");
        GetGO(m_composeBtn.transform, "Text").SetText(GetGameText(eGameText.UIPhrase.ComposeUI.compose));
        m_composeBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnComposeClick;
        GetGO("Add_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => { SetComposeCount(m_composeCount + 1); };
        GetGO("Sub_Btn").GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () => { SetComposeCount(m_composeCount - 1); };

        m_tabBtns = new GameObject[const_Tabs.Length];
        for (int i = 0; i < const_Tabs.Length; i++)
        {
            m_tabBtns[i] = GetGO("Tab_" + const_Tabs[i]);
            m_tabBtns[i].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(const_Tabs[i], OnTabClick);
        }
        CreateReturnButton_AndAutoAddParent();
    }

    /// <summary>
    /// Runs after Awake has found every object, so the first SetResultList can use them; UIInitEnd
    /// follows the first draw.
    /// </summary>
    void Start()
    {
        SetResultList();
        this.UIInitEnd();
    }

    private void OnTabClick(bool iBtnStatus, eComposeType iType)
    {
        // Clicking the current tab does nothing, not even the sound.
        if (iType == m_nowType)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        m_nowType = iType;
        // Clearing the selection makes SetResultList pick the new tab's first recipe.
        m_selectResult = null;
        SetResultList();
    }

    private void SetResultList()
    {
        ComposeModule _composeModule = Singleton<ComposeModule>.Ins;
        for (int i = 0; i < m_tabBtns.Length; i++)
        {
            GetGO(m_tabBtns[i].transform, "Checkmark").SetActive(const_Tabs[i] == m_nowType);
            GetGO(m_tabBtns[i].transform, "redPoint").SetActive(_composeModule.IsRedDotBy(const_Tabs[i]));
        }
        // Destroy is deferred until the end of the frame, so childCount and GetChild stay valid
        // while this loop runs.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        // OfType keeps only the ComposeResult entries of the module's list for this tab.
        List<ComposeResult> _results = _composeModule.GetLzt_ComposeReviewBy(m_nowType).OfType<ComposeResult>().ToList();
        // A selection still present in the rebuilt list is kept; otherwise the first recipe is
        // chosen, or null when the tab has none.
        if (m_selectResult == null || !_results.Contains(m_selectResult))
        {
            m_selectResult = _results.FirstOrDefault();
        }

        foreach (ComposeResult _result in _results)
        {
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);
            GetGO(_listObj.transform, "Name_Text").SetText(_result.Name);
            GetGO(_listObj.transform, "redPoint").SetActive(_result.IsRedDot());

            ComposeResult _clickResult = _result;
            _listObj.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                m_selectResult = _clickResult;
                m_composeCount = 1;
                SetResultDetail();
            };
        }
        // With an empty tab m_selectResult is null here, so the detail only clears and hides the
        // compose button.
        SetResultDetail();
    }

    private void SetResultDetail()
    {
        for (int i = 0; i < m_resourceMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_resourceMain.transform.GetChild(i).gameObject);
        }
        if (m_selectResult == null)
        {
            m_composeBtn.SetActive(false);
            return;
        }
        m_composeBtn.SetActive(true);

        m_selectResult.OnSetResourceObjs();
        GetGO("ResultName_Text").SetText(m_selectResult.Name);
        foreach (ComposeResult.ResourceObj _resource in m_selectResult.GetLzt_ResourceObj())
        {
            GameObject _resourceObj = GameObject.Instantiate<GameObject>(m_resourceSample);
            Utility.AddChild(_resourceObj, m_resourceMain);
            _resourceObj.SetActive(true);
            GetGO(_resourceObj.transform, "Name_Text").SetText(_resource.PreviewObj.ToString());
            // Shows owned over needed, with needed scaled by the count: 3 per compose at count 2
            // shows the owned count over 6.
            GetGO(_resourceObj.transform, "NumText").SetText(string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), _resource.CurrentCount, _resource.ComposeRequestCount * m_composeCount));
        }
        SetComposeCount(m_composeCount);
    }

    /// <summary>
    /// 合成次數介於 1 與目前材料能合成的最大次數之間
    /// </summary>
    private void SetComposeCount(int iCount)
    {
        if (m_selectResult == null)
        {
            return;
        }
        // The upper bound is at least 1: with a maximum of 4, an input of 7 becomes 4 and 0
        // becomes 1; with a maximum of 0 every input becomes 1.
        int _max = Mathf.Max(1, m_selectResult.GetMaxComposeCount());
        m_composeCount = Mathf.Clamp(iCount, 1, _max);
        GetGO("Count_Text").SetText(m_composeCount.ToString());
    }

    private void OnComposeClick()
    {
        // Checked again at click time, because the count can be 1 while the recipe's maximum is 0.
        if (m_selectResult.GetMaxComposeCount() < m_composeCount)
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
            HintViewMessge(eGameText.UIPhrase.ComposeUI.tip_resource_not_enough);
            return;
        }

        Singleton<SoundModule>.Ins.PlaySE("05_ClickToUse2");
        ComposeReq _composeReq = new ComposeReq(m_selectResult, m_composeCount);
        // The loading view opens before sending and closes first thing in the reply, on error and
        // success alike.
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(_composeReq.Packet, (RootPacket iRootPacket) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            MixItemsRes _res = iRootPacket.MixItemsRes;
            // Only negative error codes count as failure; they go to the shared error handler and
            // nothing else changes.
            if (_res.errorCode < 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }
            GetObjClass _gain = RPSUtility.Logic.AddGetObjBeforeCostObj(_res.getList, _res.costList);
            _composeReq.OnSetResourceObjs();
            _composeReq.OnUpdateCount_ResultObj();
            // SetResultList is handed to the reward frame as its callback, so the list, red dots
            // and counts are redrawn through it.
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(_gain, false, SetResultList);
        });
    }
}
