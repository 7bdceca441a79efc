/*
 * Counter for the costume token. Every step is guarded on m_itemID, which starts at -1 and is not
 * set anywhere in this class. With -1, Init returns before looking up its UI objects, wiring the
 * info button or calling InitPosScale, and SetText returns on every frame. With a real id, it
 * would follow the same lazy lookup and refresh pattern as the fixed-id coin counters.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 換裝代幣圖示
/// </summary>
public class Global_Currency_Coin_Costume : Global_Currency_Base
{
    Global_MainUI_LongPress_Tip_Item m_TipView; //物品詳細 view

    /// <summary>
    /// -1 disables both Init and SetText through the guards below.
    /// </summary>
    int m_itemID = -1; // item id

    #region unity 主要方法

    private void Awake()
    {
        InitBase();
        Init();
    }

    private void Update()
    {
        SetText();
    }

    private void Init()
    {
        // With -1, the UI lookups, button setup and InitPosScale are all skipped, leaving m_text
        // unset.
        if (m_itemID == -1) { return; }
        m_text = GetGO(transform, "Diamond_Text");
        m_addBtn = GetGO(transform, "EnergyAdd_Btn");
        m_infoBtn = GetGO(transform, "Info_Btn");

        m_infoBtn.SetActive(true);
        m_addBtn.SetActive(false);
        m_infoBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_MainUI_LongPress_Tip_Item>("Global_MainUI_LongPress_Tip", delegate (Global_MainUI_LongPress_Tip_Item iTipUI)
            {
                // The tip reads the item when the popup is created, using the current m_itemID.
                Item _item = Singleton<ItemModule>.Ins.GetItem(m_itemID); //改由用 需要獲取的ItemID
                m_TipView = iTipUI;
                iTipUI.SetDataForCurrency(_item.Name, _item.amount.ToString(), RPSUtility.Logic.GetItemDescription(_item), gameObject);
            });
        };

        SetText();
        InitPosScale();
    }
    #endregion

    // 設定 字串
    public void SetText()
    {
        // The same guard as Init; without it, m_text would be unset here whenever Init had
        // returned early.
        if (m_itemID == -1) { return; }

        if (m_item == null)
        {
            m_item = Singleton<ItemModule>.Ins.GetItem(m_itemID);
        }

        //2017/5/23挑戰遊戲使用m_item.serialID == -1的方式判斷Activity_Coin不存在. 不能擅自把判斷代换掉
        if (m_amount == m_item.amount)
        {
            // A serialID -1 item is cleared on an unchanged read, so it is fetched again next
            // frame.
            if (m_item.serialID == -1)
            {
                m_item = null;
            }
            return;
        }
        
        // The cache is set before the text write, so later frames skip the write until the amount
        // changes.
        m_amount = m_item.amount;
        m_text.GetComponent<Text>().text = (m_item.amount).ToString();
    }

    //使用道具
    private void OnCurrencyBtnClick(bool iBtnStatus, eCurrencyType iEnumOnClick)
    {
        switch (iEnumOnClick)
        {
            default:
                break;
        }
    }
}
