/*
 * Hosts each currency counter as a named child object. Awake hides all the children, Start
 * attaches the matching counter component to each one, and SetCurrency hides them all again before
 * showing only the requested kinds. Because the children are inactive when the components are
 * added, Unity defers each counter's Awake, with its UI lookups and first text write, until
 * SetCurrency first activates that child. For example, SetCurrency(Coin, Diamond) leaves only the
 * money and diamond children visible.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

public class Global_Currency_Content : UIViewBase
{
    private void Awake()
    {
        // Hiding the children here, before Start adds the components, is what defers each
        // counter's Awake until that counter is shown.
        CloseAllCurrency();
    }

    private void Start()
    {
        // Each named child must exist under this view, since every line here calls a component
        // method on the result of GetGO.
        GetGO("currency_Money").AddComponent<Global_Currency_Coin>();
        GetGO("currency_Diamond").AddComponent<Global_Currency_Diamond>();
        GetGO("currency_Energy").AddComponent<Global_Currency_Energy>();
        GetGO("currency_LV").AddComponent<Global_Currency_LV>();
        GetGO("currency_HV").AddComponent<Global_Currency_HV>();
        // The Tear counter lives on the "currency_Spar" child, and SetCurrency maps Tear to that
        // same name.
        GetGO("currency_Spar").AddComponent<Global_Currency_Tear>();
        GetGO("currency_Coin_Ancient").AddComponent<Global_Currency_Coin_Ancient>();
        GetGO("currency_Coin_Experiment").AddComponent<Global_Currency_Coin_Experiment>();
        GetGO("currency_Coin_drawCard").AddComponent<Global_Currency_Coin_drawCard>();
        GetGO("currency_Coin_WorldBoss").AddComponent<Global_Currency_Coin_WorldBoss>();
        GetGO("currency_Coin_PVP").AddComponent<Global_Currency_Coin_PVP>();
        GetGO("currency_Coin_Alliance").AddComponent<Global_Currency_Coin_Alliance>();
        // The Costume counter is attached to the "currency_Coin_SkinShop" child, matching the
        // Coin_Costume case below.
        GetGO("currency_Coin_SkinShop").AddComponent<Global_Currency_Coin_Costume>();
        GetGO("currency_Coin_Activity").AddComponent<Global_Currency_Coin_Activity>();
    }

    private void CloseAllCurrency()
    {
        // The child count is read once before the loop; the loop only deactivates children and
        // never adds or removes them.
        for (int i = 0, max = transform.childCount; i < max; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void SetCurrency(params eCurrencyType[] iObject)
    {
        // Each call replaces the visible set rather than adding to it, and a type listed twice is
        // simply activated twice.
        CloseAllCurrency();

        foreach (eCurrencyType _enum in iObject)
        {
            switch (_enum)
            {
                //銅錢
                case eCurrencyType.Coin:
                    GetGO("currency_Money").SetActive(true);
                    break;
                //玉璽
                case eCurrencyType.Diamond:
                    GetGO("currency_Diamond").SetActive(true);
                    break;
                //體力
                case eCurrencyType.Energy:
                    GetGO("currency_Energy").SetActive(true);
                    break;
                //等級
                case eCurrencyType.Hv:
                    // The HV counter is shown only when the VIP setting is on; otherwise it is
                    // explicitly kept hidden.
                    GetGO("currency_HV").SetActive(RPS_ProjectSettings.Get_VipState);
                    break;
                //等級
                case eCurrencyType.Lv:
                    GetGO("currency_LV").SetActive(true);
                    break;
                //時光碎片
                case eCurrencyType.Tear:
                    GetGO("currency_Spar").SetActive(true);
                    break;
                // 特殊商城幣 古幣
                case eCurrencyType.Coins_Ancient:
                    GetGO("currency_Coin_Ancient").SetActive(true);
                    break;
                // 特殊商城幣 實物
                case eCurrencyType.Coin_Experiment:
                    GetGO("currency_Coin_Experiment").SetActive(true);
                    break;
                // 特殊商城幣 招募
                case eCurrencyType.Coin_drawCard:
                    GetGO("currency_Coin_drawCard").SetActive(true);
                    break;
                // 特殊商城幣 世界王
                case eCurrencyType.Coin_WorldBoss:
                    GetGO("currency_Coin_WorldBoss").SetActive(true);
                    break;
                // 特殊商城幣 競技場
                case eCurrencyType.Coin_PVP:
                    GetGO("currency_Coin_PVP").SetActive(true);
                    break;
                // 特殊商城幣 公會幣
                case eCurrencyType.Coin_Alliance:
                    GetGO("currency_Coin_Alliance").SetActive(true);
                    break;
                // 特殊商城幣 換裝幣
                case eCurrencyType.Coin_Costume:
                    GetGO("currency_Coin_SkinShop").SetActive(true);
                    break;
                // 特殊商城幣 活動幣
                case eCurrencyType.Coin_Activity:
                    GetGO("currency_Coin_Activity").SetActive(true);
                    break;
                default:
                    // An unmatched type is logged and skipped, while the remaining entries are
                    // still processed.
                    Debug.LogError("沒有這種貨幣顯示類型：" + _enum.ToString());
                    break;
            }
        }
    }

    public void OnTriggerEnergyRecover()
    {
        // Must be called after Start has added the Energy component, or GetComponent finds nothing
        // to call.
        GetGO("currency_Energy").GetComponent<Global_Currency_Energy>().OnTriggerRecover();
    }
}
