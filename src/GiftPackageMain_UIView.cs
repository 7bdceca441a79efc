/*
 * The gift-package page of the activity screen. CreatUI fetches the gift list; then, if the gift
 * feature is on, SetTypeTabs builds the tabs and picks the start type. SetListUI clears the list
 * and fills it with the current type's gifts. Each row opens the store window on the UI stack for
 * its gift and passes that gift to SetNoShowNewGiftIDListInPlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 活動頁面的禮包：每個禮包類型一個頁籤(GiftPackageNetModule 取回的禮包依類型分組)，列出該類型的禮包，
/// 點選後開啟購買視窗(Global_MainUI_Activity_Store)。從橫幅開啟時先選橫幅指定的類型
/// </summary>
public class GiftPackageMain_UIView : SubUIBase, IActivitySubUI
{
    private GiftPackageNetModule m_giftModule;
    private GiftPackageTypeData m_nowType;
    /// <summary>
    /// The type to select first. If no type has this ID, the first type by typeID is used.
    /// </summary>
    private int m_startTypeID;

    private GameObject m_listMain;
    private GameObject m_listSample;

    /// <summary>
    /// 一開始要選的禮包類型(LoginReWardModule.m_SelectGiftPackageTypeId)，0 為第一個
    /// </summary>
    public void SetStartType(int iTypeID)
    {
        m_startTypeID = iTypeID;
    }

    #region IActivitySubUI
    public void CreatUI(GameObject iActivityParents)
    {
        m_giftModule = Singleton<GiftPackageNetModule>.Ins;
        m_listMain = GetGO(GetGO("Gift_Mask").transform, "content");
        m_listSample = GetGO(GetGO("Gift_Mask").transform, "ListCopy");

        // The alpha loading covers the wait and is cleared in the reply, whether or not tabs are
        // built.
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
        m_giftModule.Request_GetGiftListPacket(() =>
        {
            // 禮包功能關閉的版本不取得清單，頁籤是空的
            if (RPS_ProjectSettings.Get_GiftPackageState)
            {
                SetTypeTabs();
            }
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        });
    }

    public void UpdateUI()
    {
        SetListUI();
    }
    #endregion

    private void SetTypeTabs()
    {
        GameObject _tabMain = GetGO(GetGO("Type_Mask").transform, "content");
        GameObject _tabSample = GetGO(GetGO("Type_Mask").transform, "Button");
        // Sorting by typeID makes both the tab order and the fallback type independent of the
        // module's list order.
        List<GiftPackageTypeData> _types = m_giftModule.GetLzt_GiftPackageType().OrderBy(_iType => _iType.typeID).ToList();
        // For example, with types 3, 5 and 9 and a start ID of 0 or 7, type 3 is selected. With no
        // types at all, m_nowType stays null and the list stays empty.
        m_nowType = _types.FirstOrDefault(_iType => _iType.typeID == m_startTypeID) ?? _types.FirstOrDefault();

        foreach (GiftPackageTypeData _type in _types)
        {
            GameObject _tab = GameObject.Instantiate<GameObject>(_tabSample);
            Utility.AddChild(_tab, _tabMain);
            _tab.SetActive(true);
            GetGO(_tab.transform, "Text").SetText(_type.name);
            GetGO(_tab.transform, "redPoint").SetActive(m_giftModule.GetGiftPackageTypeRedDot(_type));
            // Each tab's handler keeps its own type through this local.
            GiftPackageTypeData _clickType = _type;
            _tab.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
                m_nowType = _clickType;
                SetListUI();
            };
        }
        SetListUI();
    }

    private void SetListUI()
    {
        // Destroy takes effect at the end of the frame, so no child leaves the list during this
        // index loop.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }
        // Without a selected type, for example before the tabs are built, the list stays cleared.
        if (m_nowType == null)
        {
            return;
        }

        foreach (GiftPackageNetModule.GiftPackage _gift in m_giftModule.GetLzt_GiftPackageBy(m_nowType))
        {
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);

            GetGO(_listObj.transform, "Name_Text").SetText(_gift.GetName());
            GetGO(_listObj.transform, "Price_Text").SetText(_gift.GetPrice());
            GetGO(_listObj.transform, "BuyCount_Text").SetText(_gift.GetTxt_CanBuyCount());
            GetGO(_listObj.transform, "NewTip").SetActive(_gift.IsShowNew);

            GiftPackageNetModule.GiftPackage _clickGift = _gift;
            _listObj.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                Singleton<LoadingViewModule>.Ins.Loading(true);
                // Loading stays on until the store window exists, and the gift is marked only
                // then.
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Activity_Store>("Global_MainUI_Activity_Store", (iUIView) =>
                {
                    iUIView.SetUIContent(_clickGift);
                    m_giftModule.SetNoShowNewGiftIDListInPlayerPrefs(_clickGift);
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
            };
        }
    }
}
