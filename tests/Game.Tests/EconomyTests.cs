// Tests of the economy: draws, the store, purchases, mail, missions, VIP, month card, login rewards
// and activities, driven the way the game drives them: a request through NetWorkModule on the
// Virtual Server, and the server's reply handed back through NetWorkModule's own receive path.
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EconomyTests
{
	const int const_DiamondID = 200000001;
	const int const_EnergyID = 200000002;
	const int const_ShardID = 200100011;
	const int const_StoreID = 990501;

	/// <summary>
	/// The first scene's root holds the start component, as the player makes it.
	/// </summary>
	static EconomyTests()
	{
		SceneManager.sceneLoaded += (Scene iScene, LoadSceneMode iMode) =>
		{
			if (iScene.name == SceneModule.const_FirstSceneName && UnityEngine.Object.FindObjectOfType<DataModuleManager>() == null)
			{
				iScene.GetRootGameObjects()[0].AddComponent<DataModuleManager>();
			}
		};
	}

	/// <summary>
	/// Starts the game, loads the settings and connects to the Virtual Server.
	/// </summary>
	public EconomyTests()
	{
		EngineRunner.Reset();
		SceneManager.LoadScene(SceneModule.const_FirstSceneName);
		Assert.True(EngineRunner.RunUntil(() => Singleton<DataModuleManager>.isSingletonExist() && DataModuleManager.Ins.isAllModuleReady, 30f));
		float _progress = 0f;
		DataModuleManager.Ins.CreateSettingsModule_and_LoadSettings(iProgress => _progress = iProgress);
		Assert.True(EngineRunner.RunUntil(() => _progress == 1f, 30f));

		bool _isConnected = false;
		Singleton<NetWorkModule>.Ins.Connect(NetWorkModule.VirtualServer_IP, NetWorkModule.VirtualServer_Port, false, (iIsSuccess, iMessage) => _isConnected = iIsSuccess);
		Assert.True(_isConnected);
	}

	/// <summary>
	/// LoginModule fills the modules from a login reply holding one role and the given items.
	/// </summary>
	static void Login(GetObjClass iItems)
	{
		RoleClass _leader = new RoleClass() { roleSid = 1001, roleID = 130000001, roleStar = 1, skillsLV = new SkillClass() };
		LoginRes _login = new LoginRes()
		{
			playerInitClass = new PlayerInitClass() { playerID = 7, loginDays = 1, isTodayFristLogin = 1 },
			myIconInfo = new IconClass() { leaderRole = _leader },
			goddessInitClass = new GoddessClass(),
		};
		_login.roleInitClass.Add(_leader);
		_login.itemInitClass.AddRange(iItems.itemList);
		Singleton<LoginModule>.Ins.InitPlayerProperty(new RootPacket() { LoginRes = _login });
	}

	/// <summary>
	/// Items as the server gives them: pairs of item ID and the new amount in the bag.
	/// </summary>
	static GetObjClass Items(params int[] iIDAndAmount)
	{
		GetObjClass _obj = new GetObjClass();
		for (int i = 0; i < iIDAndAmount.Length; i += 2)
		{
			_obj.itemList.Add(new ItemClass() { itemSid = i + 1, itemID = iIDAndAmount[i], itemAmount = iIDAndAmount[i + 1] });
		}
		return _obj;
	}

	static int Amount(int iItemID)
	{
		return Singleton<ItemModule>.Ins.GetItem(iItemID).amount;
	}

	/// <summary>
	/// The game server answers the request that is waiting: the reply goes through NetWorkModule's
	/// receive path to the module's callback.
	/// </summary>
	static void ServerAnswers(ePacketFormat_RPS iPacketID, Action<RootPacket> iSetReply)
	{
		RootPacket _reply = new RootPacket() { packetID = (int)iPacketID };
		iSetReply(_reply);
		Singleton<NetWorkModule>.Ins.OnReceive_Virtual_RootPacket(_reply);
	}

	static void WaitFor(Func<bool> iDone)
	{
		Assert.True(EngineRunner.RunUntil(iDone, 5f));
	}

	#region Draw
	const int const_DrawMachineID = 990611;	// diamonds: one draw 100, ten draws 900; one free draw a day

	static List<DrawMachine> LoadDrawMachines(DrawMachineNewDataClass iMachine)
	{
		List<DrawMachine> _machines = null;
		Singleton<DrawCardModule>.Ins.RequestDrawMachineData(iLzt => _machines = iLzt);
		ServerAnswers(ePacketFormat_RPS.GetDrawMachineDataNewRes, iReply =>
		{
			iReply.GetDrawMachineDataNewRes = new GetDrawMachineDataNewRes();
			iReply.GetDrawMachineDataNewRes.drawMachineDataClass.Add(iMachine);
		});
		WaitFor(() => _machines != null);
		return _machines;
	}

	[Fact]
	public void Draw_TenDraw_SpendsTheDiamonds_AndGivesTheRolesAndItems()
	{
		Login(Items(const_DiamondID, 1000));
		DateTime _lastDraw = Singleton<TimeModule>.Ins.ServerTime.AddHours(-1);
		DrawMachine _machine = LoadDrawMachines(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, drawCount = 0, lastDrawTime = Utility.DateTimeToServerLong(_lastDraw), targetCount = -1 })[0];
		// today's free draw waits for its day to pass
		Assert.False(_machine.IsCanFreeDraw());

		DrawExpense _expense = DrawMachineUI.Create_N_DrawExpense(_machine, (DrawCard_New2UIView)null);
		Assert.Equal(900, _expense.DrawCost);
		GetObjClass _gain = null;
		Singleton<DrawCardModule>.Ins.RequestDrawReward(_expense, iGain => _gain = iGain, () => { });
		ServerAnswers(ePacketFormat_RPS.DrawNewRes, iReply =>
		{
			DrawNewRes _res = new DrawNewRes() { drawMachineDataClass = new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, drawCount = 0, lastDrawTime = Utility.DateTimeToServerLong(_lastDraw), targetCount = -1 } };
			GetObjClass _get = Items(const_ShardID, 30);
			_get.roleList.Add(new RoleClass() { roleSid = 1011, roleID = 130000011, roleStar = 1, skillsLV = new SkillClass() });
			_res.getList.Add(_get);
			_res.costList.Add(Items(const_DiamondID, 100));
			iReply.DrawNewRes = _res;
		});
		WaitFor(() => _gain != null);

		Assert.Equal(100, Amount(const_DiamondID));
		Assert.Equal(30, Amount(const_ShardID));
		Assert.NotNull(Singleton<RoleMainModule>.Ins.GetRoleBySerialID(1011));
		Assert.Equal(1011, _gain.roleList.Single().roleSid);
		Assert.Equal(30, _gain.itemList.Single(x => x.itemID == const_ShardID).itemAmount);
		Assert.Equal(new[] { 130000011 }, _expense.UnknowBox.ToNewRoleLzt().Select(x => x.RoleMainID));
	}
	[Fact]
	public void Draw_FreeDraw_ShowsTheHomeRedDot_WhenLoadedFree_OrOnceItsCooldownEnds()
	{
		Login(Items(const_DiamondID, 0));
		DateTime _now = Singleton<TimeModule>.Ins.ServerTime;
		RedDotModule _redDot = Singleton<RedDotModule>.Ins;

		// drawn 23 hours ago: the free draw comes back in an hour
		DrawMachine _machine = LoadDrawMachines(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, lastDrawTime = Utility.DateTimeToServerLong(_now.AddHours(-23)), targetCount = -1 })[0];
		EngineRunner.RunFrame();
		Assert.False(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now.AddHours(1).AddSeconds(1)));
		EngineRunner.RunFrame();
		Assert.True(_machine.IsCanFreeDraw());
		Assert.True(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));

		// the free draw used up: no red dot; loaded when the day has passed: at once
		_redDot.RemoveHomePageRedDot(eSystemIDData.DrawCard);
		_machine = LoadDrawMachines(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, drawCount = 1, lastDrawTime = Utility.DateTimeToServerLong(_now), targetCount = -1 })[0];
		EngineRunner.RunFrame();
		Assert.False(_machine.IsCanFreeDraw());
		Assert.False(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));
		LoadDrawMachines(new DrawMachineNewDataClass() { drawMachineID = const_DrawMachineID, lastDrawTime = Utility.DateTimeToServerLong(_now.AddDays(-2)), targetCount = -1 });
		Assert.True(_redDot.IsNeedRedDot_HomePage(eSystemIDData.DrawCard));
	}
	#endregion

	#region Purchase
	[Fact]
	public void IAP_UnpaidPurchase_IsRefused_AndGrantsNothing()
	{
		Login(Items(const_DiamondID, 100));
		IAPModule _iap = Singleton<IAPModule>.Ins;
		// the diamond pack as the store's list reply gives it, its first purchase doubled
		_iap.SetCashItemClassList(new List<CashItemClass>() { new CashItemClass() { serialID = 5, identifier = "diamond_100", price = "30", price_nt = "30", amount = 100, isDouble = 1 } });
		CashItemClass _pack = _iap.m_cashItemClassList.Single();

		// billing answers unpaid; the store still hands its answer to the server, which checks it
		bool? _isPaid = null;
		string _confirm = null, _billing = null;
		_iap.BuyProduct(_pack.identifier, int.Parse(_pack.price_nt), _pack.amount, (iIsPaid, iConfirm, iBilling) => { _isPaid = iIsPaid; _confirm = iConfirm; _billing = iBilling; });
		WaitFor(() => _isPaid != null);
		Assert.False(_isPaid.Value);

		bool _isUpdated = false, _isClosed = false;
		Singleton<IAPStoreNetWorkModule>.Ins.RequestPurchasePacket(_pack, _confirm, _billing, () => _isUpdated = true, () => _isClosed = true);
		ServerAnswers(ePacketFormat_RPS.PurchaseRes, iReply => iReply.PurchaseRes = new PurchaseRes() { errorCode = -2 });
		WaitFor(() => _isClosed);
		EngineRunner.RunFor(0.5f);

		Assert.False(_isUpdated);
		Assert.Equal(100, Amount(const_DiamondID));
		// the first purchase's double diamonds and gift are still to come
		Assert.True(_iap.OnFirstBuyStates(0));
		Assert.Equal(0, _iap.isReceiveFristGift);
		Assert.True(Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Global_TextDialog_UIView)) || UnityEngine.Object.FindObjectOfType<Global_TextDialog_UIView>() != null);
	}
	#endregion

	#region Store
	static Store ListStore(params ProductClass[] iProducts)
	{
		bool _isListed = false;
		Singleton<StoreNetWorkModule>.Ins.RequestStoreProductList(const_StoreID, () => _isListed = true);
		GetStoreListRes _res = new GetStoreListRes() { resetCount = 2 };
		_res.productList.AddRange(iProducts);
		ServerAnswers(ePacketFormat_RPS.GetStoreListRes, iReply => iReply.GetStoreListRes = _res);
		WaitFor(() => _isListed);
		return Singleton<StoreModule>.Ins.GetStoreTypeProductList(const_StoreID)[0];
	}

	[Fact]
	public void Store_Buy_SpendsTheCoins_GivesTheItem_AndTheRowIsRefreshedWithTheNewCount()
	{
		Login(Items(RPS_Const.COINS_ID, 1000, const_EnergyID, 10));
		Store _store = ListStore(new ProductClass() { productSID = 11, itemID = const_EnergyID, itemSet = 5, maxBuyCount = 1, currencyType = RPS_Const.COINS_ID, price = 300, condition = "-1" });
		Assert.Equal(2, Singleton<StoreModule>.Ins.GetStoreHaveResetCount(const_StoreID));

		int _shownBuyCount = -1;
		bool _isDone = false;
		Singleton<StoreNetWorkModule>.Ins.RequestStoreBuyProductPacket(_store, () => _shownBuyCount = _store.nowBuyCount, null, () => _isDone = true);
		ServerAnswers(ePacketFormat_RPS.BuyProductRes, iReply =>
		{
			iReply.BuyProductRes = new BuyProductRes() { nowBuyCount = 1 };
			iReply.BuyProductRes.itemList.Add(Items(const_EnergyID, 15));
			iReply.BuyProductRes.costList.Add(Items(RPS_Const.COINS_ID, 700));
		});
		WaitFor(() => _isDone);

		Assert.Equal(700, Amount(RPS_Const.COINS_ID));
		Assert.Equal(15, Amount(const_EnergyID));
		Assert.Equal(1, _store.nowBuyCount);
		// the row's refresh already sees the sold-out count
		Assert.Equal(1, _shownBuyCount);
	}
	#endregion
}
