/*
 * Shows the count of the experiment coin, whose item id comes from a constant. Every frame,
 * SetText looks the item up if needed and rewrites the text only when the amount has moved. The
 * add button is hidden, and an info button opens a tip popup describing the item. A serialID -1
 * item is cleared on an unchanged read, so it is looked up again on the next frame.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Describe : 銅錢幣 技能研究所 圖示
/// </summary>
public class Global_Currency_Coin_Experiment : Global_Currency_Base
{
    Global_MainUI_LongPress_Tip_Item m_TipView; //物品詳細 view

    /// <summary>
    /// The constant id is used both for the lazy lookup in SetText and for the tip popup.
    /// </summary>
    int m_itemID = RPS_Const.EXPERIMENT_COIN_ID; // item id

    #region unity 主要方法

    private void Awake()
    {
        InitBase();
        // The order matters: InitBase resets the cache that the SetText call inside Init compares
        // against.
        Init();
    }

    private void Update()
    {
        SetText();
    }

    private void Init()
    {
        m_text = GetGO(transform, "Diamond_Text");
        m_addBtn = GetGO(transform, "EnergyAdd_Btn");
        m_infoBtn = GetGO(transform, "Info_Btn");

        m_infoBtn.SetActive(true);
        m_addBtn.SetActive(false);
        // The popup is created only on click, and the item is fetched inside its callback so its
        // amount is current.
        m_infoBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_MainUI_LongPress_Tip_Item>("Global_MainUI_LongPress_Tip", delegate (Global_MainUI_LongPress_Tip_Item iTipUI)
            {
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
        // Lookup on first use and again after the clear below.
        if (m_item == null)
        {
            m_item = Singleton<ItemModule>.Ins.GetItem(m_itemID);
        }

        //2017/5/23挑戰遊戲使用m_item.serialID == -1的方式判斷Activity_Coin不存在. 不能擅自把判斷代换掉
        if (m_amount == m_item.amount)
        {
            // Clearing a serialID -1 item makes the next frame query ItemModule again rather than
            // keep the same object.
            if (m_item.serialID == -1)
            {
                m_item = null;
            }
            return;
        }
        
        // The text changes only when the amount differs from the value last written.
        m_amount = m_item.amount;
        m_text.GetComponent<Text>().text = (m_item.amount).ToString();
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
