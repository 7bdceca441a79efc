/*
 * Shows the count of whichever item PlayerModule currently names as the activity coin. Every
 * frame, SetUI checks whether that id has changed. On a change it reloads the item, rebinds the
 * info button's tip popup and swaps the icon. SetText then refreshes the number. An item with
 * serialID -1 is dropped on an unchanged read, so it is fetched again on the next frame.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 2017_05_11 銅錢幣 活動代幣 圖示;
///            2017_09_14 非聯盟挑戰器類型也能帶用此參數
/// </summary>
public class Global_Currency_Coin_Activity : Global_Currency_Base
{
    Global_MainUI_LongPress_Tip_Item m_TipView; //物品詳細 view

    /// <summary>
    /// Starts at -1, so the first SetUI loads the item unless PlayerModule also reports -1.
    /// </summary>
    int m_itemID = -1; // item id

    GameObject m_iconRoot; // icon

    #region unity 主要方法

    private void Awake()
    {
        InitBase();
        Init();
    }

    private void Update()
    {
        // SetUI runs before SetText so that a changed id loads the new item before its amount is
        // read.
        SetUI();

        SetText();
    }

    private void Init()
    {
        m_text = GetGO(transform, "Diamond_Text");
        m_addBtn = GetGO(transform, "EnergyAdd_Btn");
        m_infoBtn = GetGO(transform, "Info_Btn");
        m_iconRoot = GetGO(transform, "icon_root");

        m_infoBtn.SetActive(true);
        m_addBtn.SetActive(false);
        // Only adds the component here; its click handler is assigned in SetUI each time the id
        // changes.
        m_infoBtn.AddComponent<BtnClickEvent>();

        SetUI();
        SetText();
        InitPosScale();
    }
    #endregion

    // 設定 字串
    public void SetText()
    {
        // Refetches after a serialID -1 item was cleared on an earlier frame, while a real id is
        // known.
        if (m_item == null && m_itemID != -1)
        {
            m_item = Singleton<ItemModule>.Ins.GetItem(m_itemID);
        }

        //2017/5/23挑戰遊戲使用m_item.serialID == -1的方式判斷Activity_Coin不存在. 不能擅自把判斷代换掉
        if (m_amount == m_item.amount)
        {
            // Clearing the item makes the next frame fetch it again from ItemModule, so the count
            // can pick up once the item exists.
            if (m_item.serialID == -1)
            {
                m_item = null;
            }
            return;
        }

        // An item with serialID -1 is kept when its amount differs from the cached one; it is
        // cleared only on an unchanged read.
        m_amount = m_item.amount;
        m_text.GetComponent<Text>().text = (m_item.amount).ToString();
    }

    /// <summary>
    /// 設定UI
    /// </summary>
    public void SetUI()
    {
        if (m_itemID != Singleton<PlayerModule>.Ins.activityCoinItemID)
        {
            m_itemID = Singleton<PlayerModule>.Ins.activityCoinItemID;
            m_item = Singleton<ItemModule>.Ins.GetItem(m_itemID);

            m_infoBtn.GetComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_MainUI_LongPress_Tip_Item>("Global_MainUI_LongPress_Tip", delegate (Global_MainUI_LongPress_Tip_Item iTipUI)
                {
                    // Looked up when the popup is created, so the tip shows the amount current at
                    // that moment for the id then held.
                    Item _item = Singleton<ItemModule>.Ins.GetItem(m_itemID); //改由用 需要獲取的ItemID
                    m_TipView = iTipUI;
                    iTipUI.SetDataForCurrency(_item.Name, _item.amount.ToString(), RPSUtility.Logic.GetItemDescription(_item), gameObject);
                });
            };

            // Removes only the first existing child; the new icon arrives later through the
            // asynchronous create callback.
            if (m_iconRoot.transform.childCount > 0) Destroy(m_iconRoot.transform.GetChild(0).gameObject);
            string _iconID = m_item.ItemDataSetting.uiAssetID;
            // The string "-1" means no UI asset is set, so the item's icon asset is used instead.
            if (_iconID == "-1") _iconID = m_item.ItemDataSetting.iconAssetID; //特休活動用 uiAssetID
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(_iconID, delegate (GameObject _obj) 
            {
                Utility.AddChild(_obj, m_iconRoot);
            });
        }
    }

    //使用道具
    private void OnCurrencyBtnClick(bool iBtnStatus, eCurrencyType iEnumOnClick)
    {
        switch (iEnumOnClick)
        {
            case eCurrencyType.Diamond:
                Debug.Log("-----------------------------add Diamond");
                break;
            default:
                break;
        }
    }
}
