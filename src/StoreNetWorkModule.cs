/*
 * Sends the store's network requests and applies each reply: loading a store's product list,
 * buying a product, resetting a store's stock and claiming an ad reward. Each public Request
 * method builds a packet and passes it to the NetWorkModule singleton with a reply delegate. That
 * delegate hands the RootPacket to a private Set…Res handler, then runs any loading-close
 * callback. Handlers cast the reply's errorCode to a local enum, write reset counts, products and
 * buy counts into StoreModule and apply currency changes through Logic, then either run the
 * UI-refresh callback or show a system dialog. The list and reset replies share AddStoreListRes to
 * fill StoreModule's product list.
 */
using System;
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using ExcelEnum;
using RPSUtility;
/// <summary>
/// The class keeps no fields, so all store state it reads or writes lives in StoreModule and
/// PlayerPrefsModule. The private enums below are cast directly from the raw reply integers, so
/// each member's number must match the value the server sends, and a code missing from an enum
/// matches no case.
/// </summary>
public class StoreNetWorkModule : DataModuleBase
{
    /// <summary>
    /// 取得商店內容回覆錯誤狀態碼
    /// </summary>
    private enum eStoreListResErrorCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        complete = 0,
        /// <summary>
        /// DataError
        /// </summary>
        dataError = -1,        
        /// <summary>
        /// 商店不存在
        /// </summary>
        notExist = -2,
    }
    /// <summary>
    /// 購買商品回覆錯誤狀態碼
    /// </summary>
    private enum eStoreBuyProductResErrorCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        complete = 0,
        /// <summary>
        /// 商店商品不存在
        /// </summary>
        notExist = -1,
        /// <summary>
        /// 購買等級或vip等級不足
        /// </summary>
        buyLvLimit = -2,
        /// <summary>
        /// 幣別不足
        /// </summary>
        moneyNotEnough = -3,
        /// <summary>
        /// 次數達上限
        /// </summary>
        buyTimeMax = -4,

    }
    /// <summary>
    /// 刷新商店回覆錯誤狀態碼
    /// </summary>
    private enum eResetStoreBuyCountErrorCode
    {
        /// <summary>
        /// 成功
        /// </summary>
        complete = 0,
        /// <summary>
        /// DataError
        /// </summary>
        dataError = -1,
        /// <summary>
        /// 幣別不足
        /// </summary>
        moneyNotEnough = -3,
        /// <summary>
        /// 刷新次數不足
        /// </summary>
        resetCountNotEnough = -5,

    }
    public override void OnDataModuleMessage(params object[] iObjects)
    {
        throw new NotImplementedException();
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Request Store List Packet.
    /// 取得商店資訊
    /// </summary>
    /// <param name="iStoreID">商店ID</param>
    /// <param name="iUpdateUiCallBack">回來刷UI</param>
    /// <param name="iCloseLoadingCallBack">回來關閉Loading</param>
    public void RequestStoreProductList(int iStoreID, Action iUpdateUiCallBack, Action iCloseLoadingCallBack = null)
    {
		// The reply delegate calls SetStoreListRes before the optional loading callback, so the
		// stored list and the UI refresh are done while the loading view is still open. A null
		// iCloseLoadingCallBack is skipped.
		Singleton<NetWorkModule>.Ins.SendPacket(new GetStoreListPacket
		{
			storeType = iStoreID
		}, delegate (RootPacket iResPackt)
		{
			this.SetStoreListRes(iResPackt, iStoreID, iUpdateUiCallBack);
			if (iCloseLoadingCallBack != null)
			{
				iCloseLoadingCallBack();
			}
		}, false);
    }

    /// <summary>
    /// Request Store List Res Callback Method
    /// 取得商店資訊回覆後處理
    /// </summary>
    /// <param name="iRootPacket">response</param>
    /// <param name="iStoreID">商店ID</param>
    /// <param name="iUpdateUiCallBack">回來刷UI</param>
    private void SetStoreListRes(RootPacket iRootPacket, int iStoreID, Action iUpdateUiCallBack)
    {
        // The reset count is stored before the error switch, so StoreModule takes the server's
        // value even when the list request itself failed.
        int errorCode = iRootPacket.GetStoreListRes.errorCode;
        // 同步刷新次數
        Singleton<StoreModule>.Ins.SetStoreHaveResetCount(iStoreID, iRootPacket.GetStoreListRes.resetCount);

        // Only codes 0, -1 and -2 have cases. Any other value matches none, so the product list is
        // not stored and iUpdateUiCallBack is never run.
        switch ((eStoreListResErrorCode)errorCode)
        {
            //成功
            case eStoreListResErrorCode.complete:
                //加存商店資訊
                AddStoreListRes(iRootPacket.GetStoreListRes.productList, iStoreID);
                //刷新UI
                iUpdateUiCallBack();
                break;
            //資料異常
            case eStoreListResErrorCode.dataError:
                // Both error dialogs pass iUpdateUiCallBack as the OK action, so the UI is still
                // refreshed from what StoreModule already holds once the player closes the
                // message.
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_data_error),
                        iUpdateUiCallBack);
                break;
            //商店不存在
            case eStoreListResErrorCode.notExist:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_this_store),
                        iUpdateUiCallBack);
                break;
        }

    }

    /// <summary>
    /// Add Store List Res Data to Store class
    /// 加存商店資訊
    /// </summary>
    /// <param name="iProductList">productList from response</param>
    /// <param name="iStoreID">商店ID</param>
    private void AddStoreListRes(List<ProductClass> iProductList, int iStoreID)
    {
        // Adds the products in reply order, and an empty list adds nothing. Nothing is removed
        // here, so a caller that wants a fresh list must clear the store first, as the reset
        // handler does with RemoveProductList.
        for (int i = 0; i < iProductList.Count; i++)
        {
            ProductClass iProductData = iProductList[i];
            Singleton<StoreModule>.Ins.AddStoreProduct(iStoreID, iProductData.productSID, iProductData.itemID, iProductData.itemSet,
                iProductData.nowBuyCount, iProductData.maxBuyCount, iProductData.currencyType, iProductData.price, iProductData.condition,
                iProductData.shelfType, iProductData.productPromo);
        }

    }

    /// <summary>
    /// Request Store Buy Product Packet
    /// 購買商品
    /// </summary>
    /// <param name="iStore">商店那一行data</param>
    /// <param name="iCallBack">回來刷UI</param>
    /// <param name="iCommand">購買成功後再回來的彈跳視窗按鈕方法</param>
    /// <param name="iCloseLoadingCallBack">回來關閉Loading</param>
    public void RequestStoreBuyProductPacket(Store iStore, Action iCallBack, Action iCommand, Action iCloseLoadingCallBack)
    {
		// Only productSID goes into the packet. The whole Store row stays in the closure so the
		// handler can read its storeID, condition and currencyType. iCloseLoadingCallBack is
		// invoked without a null check, so callers must supply one.
		Singleton<NetWorkModule>.Ins.SendPacket(new BuyProductPacket
		{
			productSID = iStore.productSID
		}, delegate (RootPacket iResPackt)
		{
			this.SetStoreBuyProductRes(iResPackt, iStore, iCallBack, iCommand);
			iCloseLoadingCallBack();
		}, false);
    }

    /// <summary>
    /// Request Store Buy Product Res Callback Method
    /// 購買商品
    /// </summary>
    /// <param name="iRootPacket">response</param>
    /// <param name="iStore">商店那一行data</param>
    /// <param name="iCallBack">回來刷UI</param>
    /// <param name="iCommand">購買成功後再回來的彈跳視窗按鈕方法</param>
    private void SetStoreBuyProductRes(RootPacket iRootPacket, Store iStore, Action iCallBack, Action iCommand)
    {
        // Each case below shows its own UI. The sound played after the switch depends only on
        // whether errorCode is zero.
        int errorCode = iRootPacket.BuyProductRes.errorCode;

        // On success the reward frame opens with iCommand as its button action and the spent
        // costList is applied. The reply's nowBuyCount then replaces the product's count in the
        // list found by iStore.storeID, and only after that does iCallBack refresh the UI.
        switch ((eStoreBuyProductResErrorCode)errorCode)
        {
            //成功
            case eStoreBuyProductResErrorCode.complete:
                //恭喜獲得
                Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(
                        RPSUtility.Convert.GetObjClassMany_to_One(iRootPacket.BuyProductRes.itemList), true, iCommand);
                //本機端資料更新
                Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iRootPacket.BuyProductRes.costList));
                //存購買次數
                Singleton<StoreModule>.Ins.SetProductBuyCount(Singleton<StoreModule>.Ins.GetStoreTypeProductList(iStore.storeID), iStore.productSID,
                    iRootPacket.BuyProductRes.nowBuyCount);
                //刷新UI
                iCallBack();


                break;
            //找不到該商品
            case eStoreBuyProductResErrorCode.notExist:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_this_product));
                break;
            //等級不足
            case eStoreBuyProductResErrorCode.buyLvLimit:
                // The server sends one code for both kinds of limit, so the row's condition text
                // picks the message. A condition containing "vip" gets the VIP dialog, one
                // containing "player" gets the level dialog, and any other gets the generic
                // purchase-level message. A condition holding both words takes the VIP branch.
                if (iStore.condition.Contains("vip"))
                {
                    //VIP等級不足
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_vip_not_enough));
                }
                else if (iStore.condition.Contains("player"))
                {
                    //等級不足
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_lv_not_enough));
                }
                else
                {
                    //商品等級限制
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_buy_lv_limit));
                }

                break;
            //幣別不足
            case eStoreBuyProductResErrorCode.moneyNotEnough:
                //鑽石不足
                if (iStore.currencyType == 200000001)
                {
                    // A product priced in the first currency ID opens the Diamond purchase window
                    // instead of a dialog, and the second opens the Coin window. Every other
                    // currencyType gets the plain not-enough message.
                    Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                }//金幣不足
                else if (iStore.currencyType == 200000050)
                {
                    Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                }
                else
                {
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_money_not_enough));
                }

                break;
            //購買次數已到達上限
            case eStoreBuyProductResErrorCode.buyTimeMax:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_buy_time_max));
                break;
            //未知錯誤
            default:
                // Codes outside the enum are cast to the shared eErrorCodeType and handed to
                // Logic's common error handler.
                Logic.UniversalErrorCode((eErrorCodeType)errorCode);
                break;
        }

        //購買失敗聲音
        if (errorCode != 0)
        {
            // Any non-zero code plays the failure sound after its dialog or window has been
            // opened, including codes passed to the common handler.
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
        }//購買成功聲音
        else
        {
            Singleton<SoundModule>.Ins.PlaySE("19_BuyingSuccess");
        }

    }

    /// <summary>
    /// Request Reset Store Buy Count
    /// 網路端處理刷新商店
    /// </summary>
    /// <param name="iStoreID">商店ID</param>
    /// <param name="iCallBack">回來刷UI</param>
    /// <param name="iCloseLoadingCallBack">關閉Loading</param>
    public void RequestResetStoreBuyCount(int iStoreID, Action iCallBack, Action iCloseLoadingCallBack)
    {
		// iCloseLoadingCallBack is called without a null check, and only after the reset handler
		// has finished.
		Singleton<NetWorkModule>.Ins.SendPacket(new StoreResetPacket
		{
			storeType = iStoreID
		}, delegate (RootPacket iResPackt)
		{
			this.SetResetStoreBuyCountRes(iResPackt, iStoreID, iCallBack);
			iCloseLoadingCallBack();
		}, false);
    }

    /// <summary>
    /// Set Reset Store Buy Count
    /// 網路端處理刷新商店的Res
    /// </summary>
    /// <param name="iRootPacket">response</param>
    /// <param name="iStoreID">商店ID</param>
    /// <param name="iCallBack">回來刷UI</param>
    public void SetResetStoreBuyCountRes(RootPacket iRootPacket, int iStoreID, Action iCallBack)
    {
        //取得response的錯誤符號
        int errorCode = iRootPacket.StoreResetRes.errorCode;
        // 同步刷新次數
        Singleton<StoreModule>.Ins.SetStoreHaveResetCount(iStoreID, iRootPacket.StoreResetRes.resetCount);

        // As with the list reply, the reset count was stored before this switch. Codes other than
        // 0, -1, -3 and -5 reach no case and leave the UI unrefreshed.
        switch ((eResetStoreBuyCountErrorCode)errorCode)
        {
            //成功
            case eResetStoreBuyCountErrorCode.complete:
                //提示已衝新成功，減鑽石
                Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iRootPacket.StoreResetRes.itemList));
                // itemList is applied first and costList second, both through the same data-module
                // update, before the local product list is rebuilt.
                Logic.SetToDataModule_ReturnDiff(RPSUtility.Convert.GetObjClassMany_to_One(iRootPacket.StoreResetRes.costList));
                //刷低本機端Store class資料
                Singleton<StoreModule>.Ins.RemoveProductList(iStoreID);
                // The store's products are removed before the reply's list is added, so the new
                // stock replaces the old entries instead of joining them. An empty productList
                // leaves the store with no products.
                AddStoreListRes(iRootPacket.StoreResetRes.productList, iStoreID);
                //提示已衝新成功
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.store_d_001));
                //刷新UI
                iCallBack();
                break;
            //資料異常
            case eResetStoreBuyCountErrorCode.dataError:
                //提示出問題了請聯繫客服
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_data_error));
                break;
            //幣別不足
            case eResetStoreBuyCountErrorCode.moneyNotEnough:
                //商品對應的幣別不足
                int currencyType = Singleton<StoreModule>.Ins.GetResetItemID(iStoreID);

                //鑽石不足
                if (currencyType == 200000001)
                {
                    // The currency checked here is the store's reset item from StoreModule, not
                    // any product's currency. It gets the same Diamond, Coin or plain-message
                    // split as a failed purchase.
                    Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                }//金幣不足
                else if (currencyType == 200000050)
                {
                    Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                }
                else
                {
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                            Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_money_not_enough));
                }
                break;
            //刷新次數不足
            case eResetStoreBuyCountErrorCode.resetCountNotEnough:
                //提示刷新次數達上限
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system),
                        Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_refresh_times_is_full));
                break;
        }

    }

    /// <summary>
    /// Request Ad Packer
    /// 領取廣告獎勵
    /// </summary>
    /// <param name="iStoreID">商店ID</param>
    /// <param name="iProductSID">商品ID</param>
    /// <param name="Callback">關閉恭賀時回來刷UI的Command</param>
    /// <param name="CallbackForEditer">編輯器Loading關閉</param>
    public void RequestGetCFRewardPacket(int iStoreID, int iProductSID, Action Callback, Action CallbackForEditer = null)
    {
		// Only productSID goes into the packet. iStoreID stays in the closure to find the product
		// list when the reply arrives.
		Singleton<NetWorkModule>.Ins.SendPacket(new GetCFRewardPacket
		{
			productSID = iProductSID
		}, delegate (RootPacket iResPackt)
		{
			UnityEngine.Debug.Log("=============廣告封包回覆=============");
			// Only a reply without error counts the click, shows the rewards and starts the cooldown.
			if (iResPackt.GetCFRewardRes.errorCode == 0)
			{
				// The reply's nowClickCount is stored in the product's buy-count field, so ad
				// claims are counted the same way as purchases.
				Singleton<StoreModule>.Ins.SetProductBuyCount(Singleton<StoreModule>.Ins.GetStoreTypeProductList(iStoreID), iProductSID, iResPackt.GetCFRewardRes.nowClickCount);
				Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(RPSUtility.Convert.GetObjClassMany_to_One(iResPackt.GetCFRewardRes.itemList), true, Callback);
				// The cooldown length in seconds comes from an OtherSettingsData row looked up by
				// its primary key.
				int value = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 127).value;
				// The cooldown end is ServerTime plus that many seconds, turned into the server's
				// long time form and saved as a string under "isAdCdTime". For example, a value of
				// 300 stores the moment five minutes after the reply.
				Singleton<PlayerPrefsModule>.Ins.SetString("isAdCdTime", Utility.DateTimeToServerLong(Singleton<TimeModule>.Ins.ServerTime.AddSeconds((double)value)).ToString(), true);
			}
			else
			{
				// On failure no count, reward frame or cooldown is written, and the code goes to
				// the common error handler.
				Logic.UniversalErrorCode((eErrorCodeType)iResPackt.GetCFRewardRes.errorCode);
			}
			// The optional loading callback runs after either branch.
			if (CallbackForEditer != null)
			{
				UnityEngine.Debug.Log("=============廣告封包回覆關閉Loading=============");
				CallbackForEditer();
			}
		}, false);
    }

}
