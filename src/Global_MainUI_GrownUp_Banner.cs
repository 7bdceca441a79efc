/*
 * Shows a purchase banner for the GrownUp product and closes itself once the product is owned.
 * Awake wires the buy, close and "don't show" buttons and hides some of them in special cases.
 * OnCreateUISend then sets whether the close button shows, fills in the price text and ends
 * initialisation. OnBuyClick sends a purchase through a VIP check, then a diamond check, then
 * GrownUpModule.BuyProduct. The canClose flag it shares with OnUpdateUI decides when the banner
 * may dismiss itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Global_MainUI_GrownUp_Banner : MainUIBase
{
    Image bannerSprite;

    /// <summary>
    /// Starts as the module's IsAlreadyBuy value and becomes true after the player confirms the
    /// purchase-success dialog. OnUpdateUI dismisses the banner only while this flag and
    /// IsAlreadyBuy are both true.
    /// </summary>
    private bool canClose;

    /// <summary>
    /// Each member name is turned into a string with ToString and passed to GetGO, so it must match
    /// a child object's name exactly.
    /// </summary>
    enum grown_up_ui
    {
        BannerBg,
        Iap_Btn,
        Text,
        Close_Btn,
        Text_Cost,
        MAX,
    }
    void Awake()
    {
        canClose = Singleton<GrownUpModule>.Ins.IsAlreadyBuy;

        bannerSprite = GetGO(grown_up_ui.BannerBg.ToString()).GetComponent<Image>();
        GameObject _buyBtn = GetGO(grown_up_ui.Iap_Btn.ToString());
        if (_buyBtn!= null)
        {
            BtnClickEvent _btKEvent = _buyBtn.GetComponent<BtnClickEvent>();
            if(_btKEvent == null)
            {
                _btKEvent = _buyBtn.AddComponent<BtnClickEvent>();
            }
            _btKEvent.OnBtnClickCall = OnBuyClick;
            
        }



        ExtendFunction.SetText(GetGO(grown_up_ui.Text.ToString()), GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_now));
        GetGO(grown_up_ui.Close_Btn.ToString()).AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        GetGO(grown_up_ui.Close_Btn.ToString()).GetComponent<BtnClickEvent>().InputID = "1";

        ExtendFunction.SetText(GetGO("Display_Text"), GetGameText(eGameText.UIPhrase.Global.today_not_show));
        GameObject _checkBtn = GetGO("Check");
        // The check mark's state is read back from the PlayerPrefs key
        // isLoginGroupUpBannerFristOpen: a stored 1 shows it, and any other value, or the default
        // 0, hides it.
        _checkBtn.SetActive(Singleton<PlayerPrefsModule>.Ins.GetInt("isLoginGroupUpBannerFristOpen", 0) == 1);
        GameObject _displayBtn = GetGO("Display");
        // Each click flips the check mark, stores the new state as 1 or 0 under the same key, then
        // closes the banner.
        _displayBtn.AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            _checkBtn.SetActive(!_checkBtn.activeSelf);
            int _checkIntValue = _checkBtn.activeSelf ? 1 : 0;
            Singleton<PlayerPrefsModule>.Ins.SetInt("isLoginGroupUpBannerFristOpen", _checkIntValue);

            OnEscKeyCalled();
        };
        _displayBtn.GetComponent<BtnClickEvent>().InputID = "1";

        if (Singleton<TeachingModule>.Ins.isTeachingID_CanBeTrigger(890000014))//新手教學
        {
            _buyBtn.SetActive(false);
            _displayBtn.SetActive(false);
        }

        // If a VIPGrownUp_UIView already exists in the scene, the option to stop showing the
        // banner is hidden.
        VIPGrownUp_UIView _VIPGrownUp_UIView = GameObject.FindObjectOfType<VIPGrownUp_UIView>();
        if (_VIPGrownUp_UIView != null)
        {
            _displayBtn.SetActive(false);
        }

    }

    void OnOpenFinished()
    {
        UIInitEnd();
    }

    private void OnBuyClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("05_ClickToUse2");

        OtherSettingsData _data170 = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 170);

        // Three outcomes in order: a VIP level below the value of settings row 170 opens a dialog
        // offering the IAP store; too few diamonds opens the diamond purchase window; otherwise
        // the purchase runs. For example, with a price of 300 and 250 diamonds the diamond window
        // opens, while with exactly 300 the purchase goes ahead, because only a strictly higher
        // price blocks it.
        if (Singleton<PlayerModule>.Ins.vip < _data170.value)
        {
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog_full(true,
                GetGameText(eGameText.UIPhrase.VIPGrownthUp.hv_not_enough_title),
            string.Format(GetGameText(eGameText.UIPhrase.VIPGrownthUp.hv_not_enough), _data170.value),
            GetGameText(eGameText.UIPhrase.VIPGrownthUp.goto_iap), () =>
            {

            }, () =>
            {
                // The loading overlay stays up until the IAP store view's creation callback runs.
                Singleton<LoadingViewModule>.Ins.Loading(true);

                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<IAPStore_UIView>("Gift_Main", (iap) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                });
            });
        }
        else if (Singleton<GrownUpModule>.Ins.GetProductPrice() > Singleton<PlayerModule>.Ins.diamond.amount)
        {
            Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
        }
        else
        {
            // Only a successful result shows the success dialog and, once it is confirmed, sets
            // canClose. A failed purchase leaves the banner open with no message from this code.
            Singleton<GrownUpModule>.Ins.BuyProduct((bSuccess) =>
            {
                if (bSuccess == true)
                {
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_success_title),
                        GetGameText(eGameText.UIPhrase.VIPGrownthUp.buy_success_message), () =>
                        {
                            canClose = true;
                        });
                }
            });
        }
    }

    public override void OnCreateUISend(params object[] iObject)
    {
        if (iObject != null)
        {
            if (iObject.Length > 0)
            {
                // The optional first argument is unboxed directly to bool and decides whether the
                // close button is shown. Without arguments the button keeps its prefab state.
                bool _bShowExitBtn = (bool)iObject[0];
                GetGO(grown_up_ui.Close_Btn.ToString()).SetActive(_bShowExitBtn);
            }
        }

        int _price = Singleton<GrownUpModule>.Ins.GetProductPrice();
        ExtendFunction.SetText(GetGO(grown_up_ui.Text_Cost.ToString()), _price.ToString());

        // UIInitEnd runs here through OnOpenFinished, after the cost text is filled.
        OnOpenFinished();
    }

    public override void OnDirectlyCloseThisUI()
    {

    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        // Checked on every stack update, so a banner opened after the product was already bought
        // closes itself on the next update.
        if (Singleton<GrownUpModule>.Ins.IsAlreadyBuy && canClose)
        {
            OnEscKeyCalled();
        }
    }
}
