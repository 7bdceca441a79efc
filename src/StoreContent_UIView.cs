/*
 * Drives one store entry in a scrolling shop list. Init stores the Store record and calls
 * SetUIData, which finds the entry's child objects by name and fills in the purchase-condition
 * label, the item icon and name, the price or ad text, and the buy button. updateNowBuyCount works
 * out how many purchases remain and swaps between the buy and sold-out buttons; it runs at the end
 * of SetUIData and again after an ad reward request reports back. For ad shelves, Update checks
 * the ad cooldown every frame and shows a countdown read from the "isAdCdTime" player-prefs
 * string, which this class also resets to "0". Clicks go to OnOpenBuyDetailClick, which either
 * requests the ad reward or opens a purchase detail dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Collections.Generic;

public class StoreContent_UIView : MainUIBase {

	#region Override
	public override void OnCreateUISend(params object[] iObject)
	{
		throw new System.NotImplementedException();
	}

	public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
	{
		throw new System.NotImplementedException();
	}

	public override void OnEscKeyCalled()
	{
		throw new System.NotImplementedException();
	}

	public override void OnUIMessage(params object[] iObject)
	{
		throw new System.NotImplementedException();
	}

	public override void OnDirectlyCloseThisUI()
	{
		GameObject.Destroy(this.gameObject);
	}
	#endregion

	#region Type Define
	/// <summary>
	/// Each value is an index into str_scrollRectContent and m_scrollRectObj, so the order here
	/// must match that array's order.
	/// </summary>
	enum eScrollRectContent : int
	{
		itemName = 0,
		itemIcon,
		buyBtn,
		price,
		buyTime,
		buyTimeText,
		buyLimit,
		moneyTypeIcon,
		soldOutBtn,
		limitImage,
		buyCdOffBtn
	}

	/// <summary>
	/// These values are compared against Store.shelfType; 1 marks an ad shelf.
	/// </summary>
	enum eAdType : int
	{
		notAd = 0,
		isAd = 1
	}
	#endregion

	#region UI變數
	/// <summary>
	/// Child object names are looked up by position, so buyBtn (2) is "btn_on" and buyCdOffBtn (10)
	/// is "btncd_off"; Update's hard-coded [2] and [10] refer to these two buttons.
	/// </summary>
	string[] str_scrollRectContent = new string[]
	{
		"List_Text1",
		"Icon_root",
		"btn_on",
		"btn_Text",
		"number_Text2",
		"number_Text1",
		"List_Text2",
		"btn_root",
		"btn_off",
		"Image",
		"btncd_off"
	};
	#endregion

	/// <summary>
	/// Filled by SetUIData. Init must run before the first Update, because Update reads both this
	/// array and m_store.
	/// </summary>
	private GameObject[] m_scrollRectObj;
	private Store m_store;
	private int isAdRewardState = -1; // -1 = 初始值,代表沒有幹事
	public int m_storeNum;
	public int m_level;
	public int m_levelLimitType;
	private int m_storeListNum;
	/// <summary>
	/// Stays true while a detail dialog is being created, so repeated clicks do not open a second
	/// one.
	/// </summary>
	private bool m_canPressBtn = false;
	System.Action doSetAction;

	void Start () 
	{

	}

	public void Init( Store iStore, int iStoreNum, int iStoreListNum )
	{
		m_store = iStore;
		m_storeNum = iStoreNum;
		m_storeListNum = iStoreListNum;
		SetUIData();
	}

	/// <summary>
	/// Only ad shelves do anything here; the ad cooldown state is checked again on every frame.
	/// </summary>
	void Update(){
		if (m_store.shelfType == (int)eAdType.isAd) 
		{
			if( Singleton<StoreModule>.Ins.IsAdCdTimeOn() )
			{
				// While the cooldown runs, the buy button is hidden and the cooldown button is
				// shown, even on frames where nothing changed.
				m_scrollRectObj [2].SetActive (false);
				m_scrollRectObj [10].SetActive (true);

				// The stored end time is a numeric string in server time; the remaining time is
				// that end time minus the current server time.
				System.DateTime timeEndAdRewardTime = Utility.ServerLongToDateTime( Convert.ToInt64( Singleton<PlayerPrefsModule>.Ins.GetString( "isAdCdTime", null  )));
                System.TimeSpan timeCost = timeEndAdRewardTime - Singleton<TimeModule>.Ins.ServerTime;
				// Only the Hours, Minutes and Seconds parts are formatted, so 1:05:30 remaining
				// gives 1, 5 and 30.
				string time = string.Format (GetGameText (eGameText.UIPhrase.Global.time_text), timeCost.Hours, timeCost.Minutes, timeCost.Seconds);
				ExtendFunction.SetText(GetGO("btn_cdOffText") ,time);

				// When the remaining time reaches zero or less, the stored end time is cleared to
				// "0", the free-get text is restored and the buttons swap back.
				if (timeCost.TotalSeconds <= 0) {
					Singleton<PlayerPrefsModule>.Ins.SetString ("isAdCdTime", "0", true);
					string gtmp = GetGameText (eGameText.UIPhrase.Store.freeGet);
					ExtendFunction.SetText(GetGO("btn_cdText") , gtmp);
					m_scrollRectObj [2].SetActive (true);
					m_scrollRectObj [10].SetActive (false);
				}
			}
			else
			{
				// doSetAction runs only once the cooldown is off and the state differs from -1;
				// the state then goes back to -1 so the action runs once.
				if( isAdRewardState != -1 )
				{
					Debug.Log ("=================廣告獎勵doSetAction==============");
					if (doSetAction != null) 
					{
						Debug.Log ("=================廣告doSetAction==============");
						doSetAction ();
						isAdRewardState = -1;
					}
				}
			}
		}
	}

	/// <summary>
	/// 這支是初始化資料的
	/// </summary>
	private void SetUIData(){
		//ScrollRect控件的子控件
		m_scrollRectObj = GetGOs(str_scrollRectContent);

		// A condition holding "-1" means there is no condition. Otherwise the text after the first
		// dot is parsed as the level, e.g. "vip.3" gives m_level 3 and type 1. If there is no dot,
		// IndexOf returns -1 and the whole string is parsed.
		if (!m_store.condition.Contains ("-1")) 
		{
			m_scrollRectObj [(int)eScrollRectContent.buyLimit].SetActive (true);
			string cLimit = string.Empty;
			string limit = m_store.condition.Substring (m_store.condition.IndexOf (".") + 1);
			m_level = int.Parse (limit);
			if (m_store.condition.Contains ("vip"))
			{
				// The VIP label shows only when the project's VIP state is on, but the limit image
				// below is turned on anyway.
				m_scrollRectObj [(int)eScrollRectContent.buyLimit].SetActive (RPS_ProjectSettings.Get_VipState);
				m_levelLimitType = 1;
				cLimit = string.Format (GetGameText (eGameText.UIPhrase.Global.vip_text), m_level);
			} else if (m_store.condition.Contains ("player")) 
			{
				m_levelLimitType = 2;
				cLimit = string.Format (GetGameText (eGameText.UIPhrase.Global.lv_text), m_level);
			} else if (m_store.condition.Contains ("rank")) 
			{
				m_levelLimitType = 3;
				List<WorldBossRankData> iData = Singleton<SettingsModule>.Ins.GetSettingsData<WorldBossRankData>();
				int rId = m_level;
				// The rank index is capped at the last table entry, so 12 with 10 entries uses
				// index 9.
				if( rId >= iData.Count ) rId = iData.Count - 1;
				string tmp = Singleton<SettingsModule>.Ins.GetSettingsData<WorldBossRankData>()[rId].worldBossRankName;
				cLimit = tmp;
			}
			m_scrollRectObj [(int)eScrollRectContent.limitImage].SetActive (true);
			ExtendFunction.SetText (m_scrollRectObj [(int)eScrollRectContent.buyLimit], cLimit);
		}
		else if( !m_store.productPromo.Contains("-1") )
		{
			// With no condition but a promo string, the promo text takes the limit slot.
			m_scrollRectObj [(int)eScrollRectContent.limitImage].SetActive (true);
			m_scrollRectObj [(int)eScrollRectContent.buyLimit].SetActive (true);
			ExtendFunction.SetText(m_scrollRectObj [(int)eScrollRectContent.buyLimit], m_store.productPromo);
		}
		else
		{
			m_scrollRectObj [(int)eScrollRectContent.limitImage].SetActive (false);
			m_scrollRectObj [(int)eScrollRectContent.buyLimit].SetActive (false);
		}
			
		//設置物品icon與名稱
		SetIcon (m_store, m_scrollRectObj [(int)eScrollRectContent.itemIcon]);

		// These defaults apply to normal shelves: the "bought" title and the numeric price.
		string pTitle = GetGameText (eGameText.UIPhrase.Store.haveBuy); //已購買
		string price = m_store.price.ToString();
		GameObject redPoint = GetGO ("redPoint");
		// For ad shelves, the price label is hidden, the free-get text goes to btn_cdText, the red
		// point is shown, and the buy or cooldown button is picked the same way Update picks it.
		if (m_store.shelfType == (int)eAdType.isAd) 
		{
			pTitle = GetGameText (eGameText.UIPhrase.Store.adLook); //廣告
			price = GetGameText (eGameText.UIPhrase.Store.freeGet); //免費
			m_scrollRectObj [(int)eScrollRectContent.price].SetActive (false);
			GetGO ("btn_cdText").SetActive (true);
			redPoint.SetActive (true);
			bool isOn = Singleton<StoreModule>.Ins.IsAdCdTimeOn();
			m_scrollRectObj [2].SetActive (!isOn);
			m_scrollRectObj [10].SetActive (isOn);
		} else 
		{
			m_scrollRectObj [(int)eScrollRectContent.price].SetActive (true);
			GetGO ("btn_cdText").SetActive (false);
			redPoint.SetActive (false);
			//設定貨幣Icon
			string currencyIcon = Singleton<ItemModule>.Ins.GetItem (m_store.currencyType).ItemDataSetting.uiAssetID;
			// "-1" or null means the currency has no icon asset.
			if (currencyIcon != "-1" && currencyIcon != null) {
				// The prefab arrives through a callback. If the icon slot has been destroyed by
				// then, the new prefab is destroyed instead of attached.
				Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab (currencyIcon, (GameObject iCreatePrefabGObj) => {
					if (m_scrollRectObj [(int)eScrollRectContent.moneyTypeIcon] == null && iCreatePrefabGObj != null) {
						GameObject.DestroyObject (iCreatePrefabGObj);
						return;
					}
					iCreatePrefabGObj.AddChild_OnlyMe (m_scrollRectObj [(int)eScrollRectContent.moneyTypeIcon]);
				}, false);
			}
		}

		ExtendFunction.SetText(m_scrollRectObj [(int)eScrollRectContent.buyTimeText], pTitle);
		ExtendFunction.SetText(m_scrollRectObj [(int)eScrollRectContent.price], price);					//要花「多少」礦石or金幣
		// btn_cdText gets the price in both branches; on ad shelves this is the free-get text.
		ExtendFunction.SetText (GetGO ("btn_cdText"), price);
		// The component is added only once, so calling SetUIData again does not stack handlers.
		// updateNowBuyCount needs it to exist.
		if (m_scrollRectObj [(int)eScrollRectContent.buyBtn].GetComponent<BtnClickEvent> () == null) {
			m_scrollRectObj [(int)eScrollRectContent.buyBtn].AddComponent<BtnClickEvent> ();
		}
		//判斷該產品是否達到極限, 如有則改變UI
		updateNowBuyCount(m_store);
	}

	/// <summary>
	/// The ID is tested as item, equipment, gem, role and costume, in that order. The gem, role and
	/// missing-data cases return early, so the name label keeps its old text. An ID that matches
	/// nothing sets an empty name.
	/// </summary>
	private void SetIcon(Store iStoreData, GameObject iIconUI ){
		int itemID = iStoreData.itemID;
		string name = String.Empty;
		if (ExtendFunction.IsItem (itemID))
		{
			Item _data = new Item (itemID, iStoreData.itemSet );

			if (_data.ItemDataSetting == null) {
				Debug.LogWarning ("Item=>沒有對應此ID的資料 : " + itemID);
				return;	
			}

			name = _data.ItemDataSetting.name;
			// The icon arrives through a callback. If the target slot is gone by then, the icon is
			// destroyed instead of attached.
			Singleton<GlobalIconModule>.Ins.GetItemIcon(_data, (Item iItem, ItemIcon iItemIcon) =>{
				if (iIconUI == null && iItemIcon.gameObject != null) {
					GameObject.DestroyObject(iItemIcon.gameObject);
					return;
				}
				// The count shown comes from the amount built from the store's itemSet.
				iItemIcon.SetNum(_data.amount);
				iItemIcon.Set_FateStatus(Singleton<RoleMainModule>.Ins.IsShowFateTip(_data));
				iItemIcon.gameObject.AddChild_OnlyMe(iIconUI);	
			});
		}
		else if(ExtendFunction.IsEquip(itemID))
		{
			Equip _data = new Equip (itemID, 1);
			if (_data.EquipDataSetting == null) {
				Debug.LogWarning ("裝備=>沒有對應此ID的資料 : " + itemID);
				return;	
			}
	
			name = _data.EquipDataSetting.name;
			Singleton<GlobalIconModule>.Ins.GetEquipIcon(_data, (Equip iEquip, EquipIcon iEquipIcon) =>{
				if (iIconUI == null && iEquipIcon.gameObject != null) {
					GameObject.DestroyObject(iEquipIcon.gameObject);
					return;
				}
				iEquipIcon.Set_FateStatus(Singleton<RoleMainModule>.Ins.IsShowFateTip(_data));
				iEquipIcon.gameObject.AddChild_OnlyMe(iIconUI);		
			});
		}
		else if(ExtendFunction.IsGem(itemID))
		{
			Debug.LogWarning ("目前無寶珠資料");
			return;
		}
		else if(ExtendFunction.IsRoleMain(itemID))
		{
			Debug.LogWarning ("不會直接給一整隻角色,只會給碎片!");
			return;

		}
		else if(ExtendFunction.IsCostumes(itemID))
		{
			Costume _data = Singleton<CostumeModule>.Ins.GetCostume(itemID);
			if (_data.CostumesDataSetting == null) {
				Debug.LogWarning ("時裝=>沒有對應此ID的資料 : " + itemID);
				return;	
			}

			name = _data.CostumesDataSetting.name;
			Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_data, (Costume iCostume, CostumeIcon iCostumeIcon) =>{
				if (iIconUI == null && iCostumeIcon.gameObject != null) {
					GameObject.DestroyObject(iCostumeIcon.gameObject);
					return;
				}
				iCostumeIcon.gameObject.AddChild_OnlyMe(iIconUI);		
			});
		}
		else
		{
			Debug.LogWarning ("沒有對應此ID的資料 : " + itemID);
		}
		ExtendFunction.SetText(m_scrollRectObj[(int)eScrollRectContent.itemName], name);
	}

	/// <summary>
	/// 买的数量变化，更新UI
	/// </summary>
	/// <param name="iStore">I store.</param>
	public void updateNowBuyCount(Store iStore)
	{
		// Replaces the cached record, so later clicks and Update see the new counts.
		m_store = iStore;
		// Sold out only when the counts are exactly equal. With max 5 and 2 bought, the label
		// shows 3 of 5 through the fraction format.
		bool sellout = m_store.nowBuyCount == m_store.maxBuyCount ? true : false;
		int count = m_store.maxBuyCount - m_store.nowBuyCount;
		
		m_scrollRectObj[(int)eScrollRectContent.buyTime ].SetActive(true);
		m_scrollRectObj[(int)eScrollRectContent.buyTimeText].SetActive(true);
		
		ExtendFunction.SetText(m_scrollRectObj[(int)eScrollRectContent.buyTime ], string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), count, m_store.maxBuyCount));
		
		if(sellout){
			// The texts just written are read back and wrapped in the purple color format, so this
			// must come after the SetText calls above.
			string colorStr = string.Format(GetGameText(eGameText.UIPhrase.TextColor.PurpleDark), m_scrollRectObj[(int)eScrollRectContent.buyTime].GetComponent<UnityEngine.UI.Text>().text);
			string colorStr1 = string.Format(GetGameText(eGameText.UIPhrase.TextColor.PurpleDark), m_scrollRectObj[(int)eScrollRectContent.buyTimeText].GetComponent<UnityEngine.UI.Text>().text);
			
			ExtendFunction.SetText(m_scrollRectObj[(int)eScrollRectContent.buyTime ], colorStr);
			ExtendFunction.SetText(m_scrollRectObj[(int)eScrollRectContent.buyTimeText], colorStr1);
		}
		
		m_scrollRectObj[(int)eScrollRectContent.buyBtn].SetActive(!sellout);
		m_scrollRectObj[(int)eScrollRectContent.soldOutBtn].SetActive(sellout);

		// The click is bound again on every refresh, so the handler always receives the current
		// store record.
		m_scrollRectObj[(int)eScrollRectContent.buyBtn].GetComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<Store>(m_store,OnOpenBuyDetailClick, "-1");
		//如果广告购买完毕，减少cd时间
		string gtmp = GetGameText (eGameText.UIPhrase.Store.soldOut);
		// When an ad shelf sells out, the cooldown end time is cleared to "0" and the label reads
		// "finish" instead of "sold out".
		if (m_store.shelfType == (int)eAdType.isAd) {
			gtmp = GetGameText (eGameText.UIPhrase.Store.finish);
			if (sellout) {
				Singleton<PlayerPrefsModule>.Ins.SetString ("isAdCdTime", "0", true);
			}
		}
		ExtendFunction.SetText(GetGO("SoldOut_Text"), gtmp);
	}

	/// <summary>
	/// Raises the open buy detail click event.
	/// </summary>
	/// <param name="iBool">If set to <c>true</c> i bool.</param>
	/// <param name="iStore">I store.</param>
	private void OnOpenBuyDetailClick(bool iBool, Store iStore){
		//廣告購買進來
		if (iStore.shelfType == (int)eAdType.isAd) {
			Singleton<SoundModule>.Ins.PlaySE ("01_ClickInto", String.Empty);
			// On an ad shelf, clicks are ignored while the cooldown runs. Otherwise the loading
			// view is shown and the reward is requested. The first callback refreshes the counts
			// and the second hides the loading view.
			if (!Singleton<StoreModule>.Ins.IsAdCdTimeOn()) {
				Singleton<LoadingViewModule>.Ins.Loading( true , true );
				Singleton<StoreNetWorkModule>.Ins.RequestGetCFRewardPacket (iStore.storeID, iStore.productSID, () => {
					updateNowBuyCount (iStore);
				}, () => {
					Singleton<LoadingViewModule>.Ins.Loading( false , false );
				});
			}
		} else {
			// The flag is reset and the loading view hidden only in the dialog's creation
			// callback. The store record and this view are passed to the dialog.
			if (m_canPressBtn == false) {
				Singleton<LoadingViewModule>.Ins.Loading (true, false);
				m_canPressBtn = true;
				Singleton<SoundModule>.Ins.PlaySE ("01_ClickInto", String.Empty);
				Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<StoreBuyDetail_UIView>("Store_MessageBox", (StoreBuyDetail_UIView sd) => {
					m_canPressBtn = false;
					Singleton<LoadingViewModule>.Ins.Loading (false, false);
				}, iStore, this);
			}
		}
	}
}
