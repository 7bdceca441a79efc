/*
 * Lists the backpack items for the chosen tab, where each tab gathers several use types from
 * const_TabUseTypes sorted by item ID. SetItemList rebuilds the tab marks, the rows and the detail
 * pane, and keeps the selection while that item is still listed. SetItemDetail shows the selected
 * item and only the buttons that apply to it. Using, opening a self-selected box and selling each
 * send a packet under the loading cover. Each then sets the changed counts in ItemModule from the
 * known amounts and rebuilds the list, either directly or once the reward frame is done.
 * OnUpdateUI also rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 背包(Role0_Backpack_New)：依頁籤列出背包內的道具，選取後顯示說明，可使用(開啟)或賣出
/// </summary>
public class Backpack_MainUI : ClosableMainUIBase
{
    /// <summary>
    /// 頁籤與它包含的道具類型
    /// </summary>
    private static readonly eItemUseType[][] const_TabUseTypes =
    {
        new eItemUseType[] { eItemUseType.normal, eItemUseType.use, eItemUseType.open, eItemUseType.playerExp, eItemUseType.playerHVExp, eItemUseType.SelectedSelf },
        new eItemUseType[] { eItemUseType.expbooks, eItemUseType.composebooks },
        new eItemUseType[] { eItemUseType.pieces, eItemUseType.rolePieces },
    };

    /// <summary>
    /// Index into both const_TabUseTypes and m_tabBtns. It starts at 0, so the first tab shows
    /// first.
    /// </summary>
    private int m_nowTab;
    /// <summary>
    /// The item shown in the detail pane and acted on by the use and sell buttons. It is null when
    /// the tab has no items.
    /// </summary>
    private Item m_selectItem;

    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject m_useBtn;
    private GameObject m_sellBtn;
    private GameObject[] m_tabBtns;

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        SetItemList();
    }

    void Awake()
    {
        m_listMain = GetGO(GetGO("Backpack_Mask").transform, "content");
        m_listSample = GetGO(GetGO("Backpack_Mask").transform, "ItemCopy");
        m_useBtn = GetGO("Use_Btn");
        m_sellBtn = GetGO("Sell_Btn");
        m_useBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnUseClick;
        m_sellBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnSellClick;

        // One button per tab row, so objects named Tab_0 up to Tab_2 must exist.
        m_tabBtns = new GameObject[const_TabUseTypes.Length];
        for (int i = 0; i < m_tabBtns.Length; i++)
        {
            m_tabBtns[i] = GetGO("Tab_" + i);
            // The tab index i is passed as the custom object and arrives in OnTabClick as iTab.
            m_tabBtns[i].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(i, OnTabClick);
        }
        CreateReturnButton_AndAutoAddParent();
    }

    void Start()
    {
        SetItemList();
        this.UIInitEnd();
    }

    private void OnTabClick(bool iBtnStatus, int iTab)
    {
        // Clicking the current tab plays no sound and rebuilds nothing.
        if (iTab == m_nowTab)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        m_nowTab = iTab;
        // Cleared so that SetItemList selects the first item of the new tab.
        m_selectItem = null;
        SetItemList();
    }

    private List<Item> GetTabItems()
    {
        // Example: tab 1 gathers all expbooks and then all composebooks, and the sort by itemID
        // mixes the two types together.
        return const_TabUseTypes[m_nowTab].SelectMany(_iType => Singleton<ItemModule>.Ins.GetItems(_iType)).OrderBy(_iItem => _iItem.itemID).ToList();
    }

    private void SetItemList()
    {
        for (int i = 0; i < m_tabBtns.Length; i++)
        {
            GetGO(m_tabBtns[i].transform, "Checkmark").SetActive(i == m_nowTab);
        }
        // Unity destroys objects at the end of the frame, so childCount stays stable through this
        // loop.
        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        List<Item> _items = GetTabItems();
        // 選取的道具用完或賣完時，改選第一個
        if (m_selectItem == null || !_items.Exists(_iItem => _iItem.itemID == m_selectItem.itemID))
        {
            // FirstOrDefault gives null for an empty tab, and SetItemDetail then shows the
            // not-selected text with both buttons hidden. The match is by itemID, so a selection
            // that is still listed keeps its old Item reference.
            m_selectItem = _items.FirstOrDefault();
        }

        foreach (Item _item in _items)
        {
            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);

            // The closures below capture this per-row copy.
            Item _clickItem = _item;
            // The icon comes back through a callback and is attached to its row only then.
            Singleton<GlobalIconModule>.Ins.GetItemIcon(_item, (Item iItem, ItemIcon iItemIcon) =>
            {
                iItemIcon.SetNum(_clickItem.amount);
                Utility.AddChild(iItemIcon.gameObject, _listObj);
            });
            _listObj.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                m_selectItem = _clickItem;
                SetItemDetail();
            };
        }
        SetItemDetail();
    }

    private void SetItemDetail()
    {
        bool _isSelect = m_selectItem != null;
        GetGO("Name_Text").SetText(_isSelect ? m_selectItem.Name : GetGameText(eGameText.UIPhrase.Backpack.not_select));
        GetGO("Info_Text").SetText(_isSelect ? RPSUtility.Logic.GetItemDescription(m_selectItem) : string.Empty);
        GetGO("Num_Text").SetText(_isSelect ? m_selectItem.amount.ToString() : string.Empty);
        // The use button appears only for items that can be opened or items of the use type.
        m_useBtn.SetActive(_isSelect && (m_selectItem.IsCanOpen() || m_selectItem.eUseType == eItemUseType.use));
        m_sellBtn.SetActive(_isSelect && m_selectItem.IsCanSell);
    }

    /// <summary>
    /// 使用一個：自選寶箱先在選擇視窗(Global_MainUI_Activity_Store)選內容；其他直接使用，得到的物品加入背包並顯示
    /// </summary>
    private void OnUseClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("05_ClickToUse2");
        // Captured so the replies act on the clicked item even if the selection changes before
        // they arrive.
        Item _item = m_selectItem;
        // Self-selected boxes send nothing here. The store window calls OpenSelectBox with the
        // player's choice, and the loading cover stays up until that window is created.
        if (_item.IsSelectedSelfBox())
        {
            Singleton<LoadingViewModule>.Ins.Loading(true);
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Activity_Store>("Global_MainUI_Activity_Store", (iUIView) =>
            {
                iUIView.SetUIContent(_item, 1, (IconBase iIcon, int iAmount) => OpenSelectBox(_item, iIcon, iAmount));
                Singleton<LoadingViewModule>.Ins.Loading(false);
            });
            return;
        }

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new UseItemPacket() { itemID = _item.itemID }, (RootPacket iRootPacket) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            UseItemRes _res = iRootPacket.UseItemRes;
            // A negative code is shown through UniversalErrorCode, and the counts are left
            // unchanged.
            if (_res.errorCode < 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }
            // The local count drops by one, for example from 5 to 4, without reading the count
            // back from the server.
            Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemID = _item.itemID, itemSid = _item.serialID, itemAmount = _item.amount - 1 });
            // The rewards are merged into one list for the frame. SetItemList is passed as its
            // callback, so the list rebuilds after the frame.
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(_res.addList), true, SetItemList);
        });
    }

    /// <summary>
    /// 開啟自選寶箱，得到選擇的內容 (iIcon 為選擇視窗中選取的道具、裝備或角色)
    /// </summary>
    private void OpenSelectBox(Item iBox, IconBase iIcon, int iAmount)
    {
        // The chosen ID is the role main ID for a role icon, the equip ID for an equip icon, and
        // for any other icon it is cast to ItemIcon for its item ID.
        int _objID = iIcon is RoleMainIcon ? ((RoleMainIcon)iIcon).GetRoleData().RoleMainID
            : iIcon is EquipIcon ? ((EquipIcon)iIcon).GetEquipData().equipID : ((ItemIcon)iIcon).GetItemID();
        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(new SelectBoxPacket() { amount = iAmount, getObjClass = new UseSelectBoxGetObj(_objID).AassignObj }, (RootPacket iRootPacket) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            SelectBoxRes _res = iRootPacket.SelectBoxRes;
            if (_res.errorCode < 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)_res.errorCode);
                return;
            }
            // The box count drops by the amount opened, for example from 3 to 1 when 2 are opened.
            Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemID = iBox.itemID, itemSid = iBox.serialID, itemAmount = iBox.amount - iAmount });
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(_res.addList), true, SetItemList);
        });
    }

    /// <summary>
    /// 賣出一個，得到它的售價
    /// </summary>
    private void OnSellClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
        Item _item = m_selectItem;
        SellPacket _packet = new SellPacket();
        // Exactly one item is sold per click.
        _packet.itemClass.Add(new ItemClass() { itemID = _item.itemID, itemSid = _item.serialID, itemAmount = 1 });
        // BatchSellAmount is set to 1 before sending; the reply handler later adds
        // BatchSellGainMoney to the coins.
        _item.BatchSellAmount = 1;

        Singleton<LoadingViewModule>.Ins.Loading(true);
        Singleton<NetWorkModule>.Ins.SendPacket(_packet, (RootPacket iRootPacket) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false);
            // Unlike the use replies, any nonzero code counts as an error here.
            if (iRootPacket.SellRes.errorCode != 0)
            {
                RPSUtility.Logic.UniversalErrorCode((eErrorCodeType)iRootPacket.SellRes.errorCode);
                return;
            }
            Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemID = _item.itemID, itemSid = _item.serialID, itemAmount = _item.amount - 1 });
            Item _coin = Singleton<ItemModule>.Ins.GetItem(RPS_Const.COINS_ID);
            // Coins are updated locally, for example 100 coins plus a gain of 20 gives 120.
            Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemID = _coin.itemID, itemSid = _coin.serialID, itemAmount = _coin.amount + _item.BatchSellGainMoney() });
            // If the last one was sold, the item leaves the list and SetItemList selects the first
            // remaining item.
            SetItemList();
        });
    }
}
