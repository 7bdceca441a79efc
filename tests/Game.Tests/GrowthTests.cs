// Tests of role growth and what feeds it: the growth views and the requests they make, answered by
// the Virtual Server where it answers and otherwise by the server's reply handed to NetWorkModule's
// own receive path, and the modules that keep the state.
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameStart;

public class GrowthTests
{
	const int const_AriaSid = GameStart.const_AriaSid;
	const int const_SwordSid = DomainTests.const_SwordSid;
	const int const_SpareSwordSid = 502;
	const int const_SkillPointID = 200000014;
	const int const_ExpBookID = 200300001;
	const int const_GiftBoxID = 200000006;
	const int const_RedGemID = 400000001;
	const int const_PlateID = 1;
	const int const_SelectBoxID = 200000501;	// choose Aria or Bern (ItemChangeData)

	/// <summary>
	/// The login with what DomainTests gives (Aria at star 2 with 400 exp, Bern, coins, Aria's
	/// shards, improve dust, the sword worn by Aria) and skill points, exp books, a gift box and a
	/// spare sword.
	/// </summary>
	static Action<LoginRes> WithTheSword(Action<LoginRes> iMore)
	{
		return iLogin =>
		{
			DomainTests.TwoRolesAndTheSword(iLogin);
			iLogin.itemInitClass.AddRange(Items(const_SkillPointID, 3, const_ExpBookID, 2, const_GiftBoxID, 1).itemList);
			iLogin.equipInitClass.Add(new EquipClass() { equipSid = const_SpareSwordSid, equipID = 300000001, equipLV = 0, roleSid = 0 });
			if (iMore != null)
			{
				iMore(iLogin);
			}
		};
	}

	/// <summary>Logs in (WithTheSword) and opens the home's bar.</summary>
	static void StartAndLogin(Action<LoginRes> iMore = null)
	{
		GameStart.LogIn(WithTheSword(iMore));
		OpenHomeBar();
	}

	/// <summary>Logs in from the login page (WithTheSword) and taps the home's iButton.</summary>
	static void TapAtHomeWithTheSword(string iButton, Action<LoginRes> iMore = null)
	{
		TapAtHome(iButton, WithTheSword(iMore));
	}

	static RoleMain Aria { get { return Singleton<RoleMainModule>.Ins.GetRoleBySerialID(const_AriaSid); } }

	static Equip Piece(int iSerialID)
	{
		return Singleton<EquipModule>.Ins.GetAllEquip().Find(iEquip => iEquip.numberSerialID == iSerialID);
	}

	/// <summary>A network module that keeps the other modules it uses from its Start.</summary>
	static T Module<T>() where T : DataModuleBase
	{
		T _module = Singleton<T>.Ins;
		EngineRunner.RunFrame();
		return _module;
	}

	#region Role level up, skill upgrade, star promote, transfer
	[Fact]
	public void ExpBook_ClickedInItsView_IsUsedThroughTheServer_AndTheViewRefreshesOnTheReply()
	{
		TapAtHomeWithTheSword("Role_Btn");
		// the growth view's level button opens the exp books on Aria
		Click(Child(View<RoleGrowth_UIView>(), "LvAddBtn"));
		RoleGrowth_ExpBook _view = View<RoleGrowth_ExpBook>();
		Transform _books = _view.transform.Find("Root_Books");
		Assert.Equal(1, _books.childCount);
		Transform _cell = _books.GetChild(0);
		WaitFor(() => _cell.GetComponentInChildren<ItemIcon>() != null);

		Click(_cell.GetComponentInChildren<ItemIcon>().gameObject);
		// the Virtual Server takes the book and reports no change; the view reads the bag again
		WaitFor(() => _cell == null);
		Assert.Equal(1, _books.childCount);
		Assert.Equal(400, Aria.Exp);
		Assert.Equal(2, Amount(const_ExpBookID));
	}

	[Fact]
	public void SkillUpgrade_FromTheSkillRow_RaisesTheSkill_AndTakesTheSkillPoint_WhichRecovers()
	{
		// the skill points at their maximum of 20 (other setting 5)
		Home_UIView _home = LogInFromTheLoginPage(null, null, iLogin => iLogin.itemInitClass.AddRange(Items(RPS_Const.COINS_ID, 5000, const_SkillPointID, 20).itemList));
		RoleMain _aria = Aria;
		int _level = _aria.GetSkill(SkillEnum.eSkillType.active).Level;

		// the role's growth view from the home, on its skill page: the page makes and joins a row per skill
		Click(Child(_home, "Role_Btn"));
		RoleGrowth_UIView _view = View<RoleGrowth_UIView>();
		Click(Child(_view, "Btn_Skill"));
		RoleGrowth_Skill.SkillElement _row = null;
		WaitFor(() => (_row = _view.GetComponentsInChildren<RoleGrowth_Skill.SkillElement>().FirstOrDefault(iRow => iRow.isActiveAndEnabled)) != null);
		Click(Child(_row, "Skill_Button"));
		WaitFor(() => _aria.GetSkill(SkillEnum.eSkillType.active).Level == _level + 1);
		Assert.Equal(19, Amount(const_SkillPointID));
		// the point taken comes back at the next 10-minute mark
		Assert.InRange(Singleton<AutoRecoverModule>.Ins.SkillCountDownTime().TotalMinutes, 0, 10);

		// the next click raises it once more
		Click(Child(_row, "Skill_Button"));
		EngineRunner.RunFor(0.5f);
		Assert.Equal(_level + 2, _aria.GetSkill(SkillEnum.eSkillType.active).Level);
	}

	[Fact]
	public void PromoteStar_ShowsShardsAndCost_AndItsButtonSendsThePromoteRequest()
	{
		TapAtHomeWithTheSword("Role_Btn", iLogin => iLogin.itemInitClass.AddRange(Items(200100011, 3).itemList));
		RoleMain _aria = Aria;
		// the growth view's shard button opens the star promotion on Aria, its promote click wired by the view
		Click(Child(View<RoleGrowth_UIView>(), "ShardAddBtn"));
		RoleGrowth_PromoteStar _view = View<RoleGrowth_PromoteStar>();
		// Bern's star 1 to 2 counts his own 3 shards, not Aria's 15
		Assert.Equal(3, new RoleMainWithShred(Singleton<RoleMainModule>.Ins.GetRoleBySerialID(DomainTests.const_BernSid)).GetAmount_PromoteItem());
		RoleMainWithShred _withShred = new RoleMainWithShred(_aria);

		// star 2 to 3 takes 20 of Aria's shards and 2000 coins (RoleStarUpData)
		Assert.Equal(15, _withShred.GetAmount_PromoteItem());
		Assert.Equal(20, _withShred.GetAmount_ReqPromoteItem());
		Assert.Equal("2000", _view.transform.Find("Txt_Cost").GetComponent<Text>().text);

		// with 20 of her shards the view's own promote click sends the request
		Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemSid = 200100001, itemID = 200100001, itemAmount = 20 });
		Click(_view.transform.Find("Btn_Promote").gameObject);
		WaitFor(() => Sent() is OverfulfilRolePacket && !IsWaiting());
		// the Virtual Server accepts and reports no change
		Assert.Equal(2, _aria.StarLv);
	}

	[Fact]
	public void Transfer_Request_AndTheTransferredRoleKeepsItsSerialID_UnderTheNewMainID()
	{
		TapAtHomeWithTheSword("Role_Btn");
		View<RoleGrowth_UIView>();
		RoleMainModule _roles = Singleton<RoleMainModule>.Ins;
		RoleMain _aria = Aria;
		bool _isDone = false;
		Singleton<RoleGrowthNetWorkModule>.Ins.RequestRoleOnTransfer(_aria, () => _isDone = true);
		WaitFor(() => _isDone);
		// the Virtual Server's reply carries no role: Aria stays as she was
		Assert.Equal(130000001, _aria.RoleMainID);

		// a reply with the transferred role: the same role object, the next main ID of the line
		_roles.TargetRoleOnTransfer(_aria, new RoleClass() { roleSid = const_AriaSid, roleID = 130000002, roleStar = 2, roleExp = 400, skillsLV = new SkillClass() });
		Assert.Same(_aria, _roles.GetRoleBySerialID(const_AriaSid));
		Assert.Equal(130000002, _aria.RoleMainID);
		Assert.True(_roles.IsOwnedRolebyMainID(130000002));
		Assert.False(_roles.IsOwnedRolebyMainID(130000001));
		Assert.Equal(2, _roles.GetAllRole().Count);
	}
	#endregion

	#region Equipment
	[Fact]
	public void EquipEnhance_TheReplysTotalsReachTheBagAndThePiece_AndARefusalChangesNothing()
	{
		TapAtHomeWithTheSword("Role_Btn");
		View<RoleGrowth_UIView>();
		RoleGrowthNetWorkModule _net = Module<RoleGrowthNetWorkModule>();
		Equip _sword = Aria.GetRoleEquip(eEquipParts.Weapon);

		bool? _isBest = null;
		_net.RequestEquipImprove(_sword, 1, iIsBest => _isBest = iIsBest);
		GetObjClass _cost = Items(RPS_Const.COINS_ID, 4900, RPS_Const.IMPROVE_DUST_ID, 90);
		GetObjClass _get = new GetObjClass();
		_get.equipList.Add(new EquipClass() { equipSid = const_SwordSid, equipID = 300000001, equipLV = 1, roleSid = const_AriaSid });
		EquipImproveRes _res = new EquipImproveRes();
		_res.costList.Add(_cost);
		_res.getList.Add(_get);
		ServerAnswers(_res);
		WaitFor(() => _isBest != null);
		Assert.Equal(1, _sword.equipLV);
		Assert.Equal(4900, Amount(RPS_Const.COINS_ID));
		Assert.Equal(90, Amount(RPS_Const.IMPROVE_DUST_ID));
		// Aria wears it already
		Assert.False(_isBest.Value);

		_isBest = null;
		_net.RequestEquipImprove(_sword, 1, iIsBest => _isBest = iIsBest);
		ServerAnswers(new EquipImproveRes() { errorCode = -1 });
		Assert.Null(_isBest);
		Assert.Equal(1, _sword.equipLV);
		Assert.Equal(4900, Amount(RPS_Const.COINS_ID));
	}

	[Fact]
	public void EquipBreakdown_RemovesThePieces_AndTheDustFollowsThePreview()
	{
		TapAtHomeWithTheSword("Role_Btn");
		View<RoleGrowth_UIView>();
		RoleGrowthNetWorkModule _net = Module<RoleGrowthNetWorkModule>();
		EquipModule _equips = Singleton<EquipModule>.Ins;
		Equip _spare = Piece(const_SpareSwordSid);

		// a green tier 1 piece at enhance level 0 gives 10 dust (EquipBreakPowderData)
		BreakdownItem _preview = _equips.GetBreakdownEqReturnItem(_spare);
		Assert.Equal(10, _preview.ImproveDustAmout);

		bool _isDone = false;
		_net.RequestEquipsBreakdown(new List<Equip>() { _spare }, () => _isDone = true);
		EquipBreakdownRes _res = new EquipBreakdownRes();
		_res.getList.Add(Items(RPS_Const.IMPROVE_DUST_ID, 110));
		ServerAnswers(_res);
		WaitFor(() => _isDone);
		Assert.Null(Piece(const_SpareSwordSid));
		Assert.NotNull(Piece(const_SwordSid));
		Assert.Equal(110, Amount(RPS_Const.IMPROVE_DUST_ID));
	}
	#endregion

	#region Training
	[Fact]
	public void Training_ARoleEntersTheOpenRoom_AndTakingItsExpEmptiesTheRoom()
	{
		TapAtHomeWithTheSword("Train_Btn");
		TrainingModule _training = Singleton<TrainingModule>.Ins;
		TrainingNetWorkModule _net = Module<TrainingNetWorkModule>();
		DateTime _now = new DateTime(2024, 5, 1, 12, 0, 0);
		Singleton<TimeModule>.Ins.SetServerTime(Utility.DateTimeToServerLong(_now));

		// the view asks for the rooms: room 1 is open
		OpenTrainingRes _open = new OpenTrainingRes() { speedUpCount = 2 };
		_open.stakeData.Add(new StakeClass() { stakeID = 1, stakeLV = 1 });
		ServerAnswers<OpenTrainingPacket>(_open);
		View<TrainingMain_UIView>();
		Assert.Contains(Aria, _training.GetNoneTrainingRole());
		Assert.Equal(2, _net.GetRemainCount_AccelerateTraining());
		// room 2 is the next to open
		Assert.Equal(2, _training.GetQueue_SealTrainingRoom().trainingID);

		Action _closeLoading = null;
		_net.RequestRoleTrainingPacket(const_AriaSid, 1, 1, iClose => _closeLoading = iClose);
		RoleTrainingRes _train = new RoleTrainingRes();
		_train.costList.Add(Items(RPS_Const.COINS_ID, 4900));
		ServerAnswers(_train);
		WaitFor(() => _closeLoading != null);
		TrainingModule.TrainingPuppet _room = _training.FindTargetTrainingPuppet(1);
		Assert.Same(Aria, _room.RegisterRole);
		Assert.Equal(1, _room.TrainingType.trainingID);
		// the basic training takes its 60 minutes from now
		Assert.InRange((_room.NextTime - _now).TotalMinutes, 60, 61);
		Assert.DoesNotContain(Aria, _training.GetNoneTrainingRole());
		Assert.Equal(4900, Amount(RPS_Const.COINS_ID));

		// taking the exp: the reply brings the role's new exp
		int? _costDiamond = null;
		_net.RequestUseStakePacket(TrainingNetWorkModule.eUseStake.GainExp, 1, (iCost, iClose) => _costDiamond = iCost);
		UseStakeRes _gain = new UseStakeRes();
		GetObjClass _role = new GetObjClass();
		_role.roleList.Add(new RoleClass() { roleSid = const_AriaSid, roleID = 130000001, roleStar = 2, roleExp = 1000, skillsLV = new SkillClass() });
		_gain.addList.Add(_role);
		ServerAnswers(_gain);
		WaitFor(() => _costDiamond != null);
		Assert.Equal(1000, Aria.Exp);
		Assert.Null(_room.RegisterRole);
		Assert.Same(Aria, _training.TrainingOverRole);
		Assert.Contains(Aria, _training.GetNoneTrainingRole());
	}
	#endregion

	#region Gems and astrolabe
	/// <summary>Aria's plate 1 at level 1: two empty slots of the red colour.</summary>
	static GemPlateClass AriasPlate()
	{
		GemPlateClass _plate = new GemPlateClass() { gemPlateID = const_PlateID, gemPlateLV = 1, partnerID = 130000001, serialID = const_AriaSid, state = 1 };
		_plate.gemOrder.Add(new GemOrderClass());
		_plate.gemOrder.Add(new GemOrderClass());
		return _plate;
	}

	/// <summary>The gem plate view's start: the plates and the gem bag from the server.</summary>
	static GemstoneNetWorkModule OpenGemPlate(params GemClass[] iBag)
	{
		GemstoneNetWorkModule _net = Module<GemstoneNetWorkModule>();
		bool _isOpen = false;
		_net.RequestAllOfAstrolabeForRole(() => _isOpen = true);
		OpenGemPlateRes _plates = new OpenGemPlateRes();
		_plates.gemPlateList.Add(AriasPlate());
		ServerAnswers(_plates);
		WaitFor(() => _isOpen);

		bool _isBag = false;
		_net.RequestGemstonesInBag(() => _isBag = true);
		GemBagRes _bag = new GemBagRes();
		_bag.gemList.AddRange(iBag);
		ServerAnswers(_bag);
		WaitFor(() => _isBag);
		return _net;
	}

	static int PAtk(PropertyTypeWithValue[] iProperties)
	{
		return iProperties.Where(iProperty => iProperty.id == 3).Sum(iProperty => iProperty.value);
	}

	static void Inlay(GemstoneNetWorkModule iNet, Gemstone iGem, int iPosition)
	{
		GemstoneNetWorkModule.UseGemData _use = new GemstoneNetWorkModule.UseGemData();
		_use.SetConventionCodeAndGemstone(GemstoneNetWorkModule.UseGemData.eType.Equip, iGem);
		_use.SetPosition_GemLocation(iPosition);
		_use.SetRoleData(Aria, Singleton<AstrolabeModule>.Ins.GetEquipAstrolabeBy(Aria));
		bool _isDone = false;
		_use.ResponseAction += () => _isDone = true;
		iNet.RequestUseGemstone(_use);
		ServerAnswers(new UseGemRes() { unLoadGemData = new GemClass() });
		WaitFor(() => _isDone);
	}

	[Fact]
	public void GemInlay_OnTheOpenedPlate_GivesTheRoleTheGemsAndThePlatesProperties()
	{
		TapAtHomeWithTheSword("Role_Btn", iLogin => iLogin.gemPlateList.Add(AriasPlate()));
		View<RoleGrowth_UIView>();
		AstrolabeModule _astrolabes = Singleton<AstrolabeModule>.Ins;
		Assert.Equal(0, PAtk(_astrolabes.GetGemPropertyBy(Aria)));
		GemstoneNetWorkModule _net = OpenGemPlate(new GemClass() { serialID = 31, gemID = const_RedGemID, gemLV = 1 }, new GemClass() { serialID = 32, gemID = const_RedGemID, gemLV = 1 });
		Gemstone[] _bag = Singleton<GemstoneModule>.Ins.GetGemstonesInGemstonePack();
		Assert.Equal(2, _bag.Length);

		// a red gem at level 1 gives 10 physical attack
		Inlay(_net, _bag[0], 0);
		Assert.Single(Singleton<GemstoneModule>.Ins.GetGemstonesInGemstonePack());
		Assert.Same(_bag[0], _astrolabes.GetEquipAstrolabeBy(Aria).EquipGemstone[0]);
		Assert.Equal(10, PAtk(_astrolabes.GetGemPropertyBy(Aria)));
		Assert.Equal(0, PAtk(_astrolabes.GetAstrPropertyBy(Aria)));

		// both level 1 slots red: the plate's level 1 property (50) lights up; the two gems add up
		// to 20 however often the plate is read again
		Inlay(_net, _bag[1], 1);
		Assert.Equal(20, PAtk(_astrolabes.GetGemPropertyBy(Aria)));
		Assert.Equal(50, PAtk(_astrolabes.GetAstrPropertyBy(Aria)));
		Inlay(_net, _bag[1], 1);
		Assert.Equal(20, PAtk(_astrolabes.GetGemPropertyBy(Aria)));
		Assert.Equal(10, _bag[0].GetMainPropertyValue());
	}

	[Fact]
	public void GemStrengthen_FeedsTheGemsExp_AndALevelReachingTheCapIsKept()
	{
		TapAtHomeWithTheSword("Role_Btn");
		View<RoleGrowth_UIView>();
		GemstoneNetWorkModule _net = OpenGemPlate(
			new GemClass() { serialID = 31, gemID = const_RedGemID, gemLV = 1 }, new GemClass() { serialID = 32, gemID = const_RedGemID, gemLV = 1 },
			new GemClass() { serialID = 33, gemID = const_RedGemID, gemLV = 3, gemExp = 90 }, new GemClass() { serialID = 34, gemID = const_RedGemID, gemLV = 1 });
		GemstoneModule _gems = Singleton<GemstoneModule>.Ins;
		Gemstone[] _bag = _gems.GetGemstonesInGemstonePack();
		Gemstone _first = _bag.First(iGem => iGem.SerialID == 31);
		Gemstone _second = _bag.First(iGem => iGem.SerialID == 32);
		Gemstone _high = _bag.First(iGem => iGem.SerialID == 33);
		Gemstone _fourth = _bag.First(iGem => iGem.SerialID == 34);

		// each red gem gives 60 exp, a level takes 100
		Strengthen(_net, _first, _second);
		Assert.Equal(1, _first.Lv);
		Assert.DoesNotContain(_second, _gems.GetGemstonesInGemstonePack());
		Assert.Equal(9, Amount(RPS_Const.COINS_ID) % 10);

		// 90 + 60 + 60: two levels, from 3 to the cap of 5
		Strengthen(_net, _high, _first, _fourth);
		Assert.Equal(5, _high.Lv);
		Assert.True(_high.IsMaxLv);
		Assert.Equal(30, _high.GetMainPropertyValue());
	}

	static void Strengthen(GemstoneNetWorkModule iNet, Gemstone iGem, params Gemstone[] iFood)
	{
		GemstoneNetWorkModule.GemLevelUpData _levelUp = new GemstoneNetWorkModule.GemLevelUpData();
		_levelUp.OnStrengthGemSetting(iGem, iFood.ToList());
		bool _isDone = false;
		_levelUp.ResponseAction += () => _isDone = true;
		iNet.RequestGemstoneStrenght(_levelUp);
		GemLevelUpRes _res = new GemLevelUpRes();
		_res.itemList.Add(Items(RPS_Const.COINS_ID, Amount(RPS_Const.COINS_ID) - 10 * iFood.Length - 1));
		ServerAnswers(_res);
		WaitFor(() => _isDone);
	}

	[Fact]
	public void Astrolabe_Upgrade_OpensTheNextLevelsSlot()
	{
		StartAndLogin(iLogin => iLogin.gemPlateList.Add(AriasPlate()));
		GemstoneNetWorkModule _net = OpenGemPlate(new GemClass() { serialID = 31, gemID = const_RedGemID, gemLV = 1 }, new GemClass() { serialID = 32, gemID = const_RedGemID, gemLV = 1 }, new GemClass() { serialID = 33, gemID = const_RedGemID, gemLV = 1 });
		Astrolabe _plate = Singleton<AstrolabeModule>.Ins.GetEquipAstrolabeBy(Aria);
		Assert.Equal(2, _plate.UnlockSlotCount);
		// level 2 costs a skill point and 500 coins (AstrUnlockData)
		Assert.Equal(500, _plate.GetUnlockSetting_AstrUpgrade().goldCost);

		bool _isDone = false;
		_net.RequestAstrolabeUpgrade(const_AriaSid, _plate, () => _isDone = true);
		GemPlateLevelUpRes _res = new GemPlateLevelUpRes();
		_res.itemList.Add(Items(RPS_Const.COINS_ID, 4500, const_SkillPointID, 2));
		ServerAnswers(_res);
		WaitFor(() => _isDone);
		Assert.Equal(2, _plate.GetLevel());
		Assert.Equal(3, _plate.UnlockSlotCount);
		Assert.Equal(Gemstone.Empty, _plate.EquipGemstone[2]);
		Assert.Equal(4500, Amount(RPS_Const.COINS_ID));
		// the three red slots light level 2's property (120) alone
		Gemstone[] _bag = Singleton<GemstoneModule>.Ins.GetGemstonesInGemstonePack();
		for (int i = 0; i < 3; i++)
		{
			Inlay(_net, _bag[i], i);
		}
		Assert.Equal(120, PAtk(Singleton<AstrolabeModule>.Ins.GetAstrPropertyBy(Aria)));

		// a refusal leaves the plate
		_isDone = false;
		_net.RequestAstrolabeUpgrade(const_AriaSid, _plate, () => _isDone = true);
		ServerAnswers(new GemPlateLevelUpRes() { errorCode = -5 });
		Assert.False(_isDone);
		Assert.Equal(2, _plate.GetLevel());
	}
	#endregion

	#region Costume, compose, items, role library
	[Fact]
	public void Costume_TheShopShowsOwnedAndOnShowCostumes_AndOnlyAnOwnedOneIsWorn()
	{
		TapAtHomeWithTheSword("Role_Btn");
		Module<CostumeNetworkModule>();
		CostumeModule _costumes = Singleton<CostumeModule>.Ins;
		// the growth view's costume button, on Aria
		Click(Child(View<RoleGrowth_UIView>(), "Fashion_Btn"));
		GetAllCostumeRes _all = new GetAllCostumeRes();
		_all.costumeList.Add(new CostumeClass() { costumeID = 189000001, costumeSid = 71, roleSid = -1 });
		ServerAnswers(_all);
		GetCostumeShowRes _show = new GetCostumeShowRes();
		_show.costumeShowList.Add(189000002);
		ServerAnswers(_show);
		Transform _list = View<SkinShop_UIView>().transform.Find("SkinShop_Mask/content");
		Assert.Equal(2, _list.childCount);
		Transform _dress = _list.GetChild(0);
		Transform _swim = _list.GetChild(1);
		Assert.True(_dress.Find("Have").gameObject.activeSelf);
		Assert.False(_swim.Find("Have").gameObject.activeSelf);

		Click(_dress.gameObject);
		Assert.Equal(189000001, _costumes.GetUsedCostume(Aria).costumeID);
		// the costume on show is not Aria's to wear
		Click(_swim.gameObject);
		Assert.Equal(189000001, _costumes.GetUsedCostume(Aria).costumeID);
		Assert.Equal(eCostumeState.onsale, _costumes.GetCostume(189000002).costumeState);
	}

	[Fact]
	public void Compose_TheRecipeTakesItsMaterialsTimesTheCount_AndIsSentFromTheView()
	{
		TapAtHomeWithTheSword("Combine_Btn");
		Compose_MainUI _view = View<Compose_MainUI>();
		ComposeResult _recipe = (ComposeResult)Singleton<ComposeModule>.Ins.GetLzt_ComposeReviewBy(eComposeType.General).Single();
		// two exp books make a gift box: the two owned allow one
		Assert.Equal(1, _recipe.GetMaxComposeCount());
		Assert.True(Singleton<ComposeModule>.Ins.IsRedDotBy(eComposeType.General));
		Singleton<ItemModule>.Ins.SetItemAmmount(new ItemClass() { itemSid = 5, itemID = const_ExpBookID, itemAmount = 5 });
		Assert.Equal(2, _recipe.GetMaxComposeCount());
		MixItemsPacket _packet = new ComposeReq(_recipe, 2).Packet;
		Assert.Equal(1, _packet.mixID);
		Assert.Equal(2, _packet.times);
		Assert.Equal(4, _packet.useItemList.Single(iItem => iItem.itemID == const_ExpBookID).itemAmount);

		Click(_view.transform.Find("Add_Btn").gameObject);
		Click(_view.transform.Find("Add_Btn").gameObject);
		// no more than the materials allow
		Assert.Equal("2", _view.transform.Find("Count_Text").GetComponent<Text>().text);
		Click(_view.transform.Find("Compose_Btn").gameObject);
		WaitFor(() => !Singleton<LoadingViewModule>.Ins.isLoading);
	}

	/// <summary>From the login page to the home, with iIDAndAmount in the bag, and the home's backpack button.</summary>
	static Backpack_MainUI OpenBackpackFromTheHome(params int[] iIDAndAmount)
	{
		Home_UIView _home = LogInFromTheLoginPage(null, null, iLogin => iLogin.itemInitClass.AddRange(Items(iIDAndAmount).itemList));
		Click(Child(_home, "backpack_Btn"));
		return View<Backpack_MainUI>();
	}

	[Fact]
	public void Backpack_UsesTheGiftBox_AndSellsAnExpBook_OneAtATime()
	{
		Backpack_MainUI _view = OpenBackpackFromTheHome(const_ExpBookID, 2, const_GiftBoxID, 1);
		// the gift box is picked in the first tab's list; it can be opened, not sold
		Transform _list = _view.transform.Find("Backpack_Mask/content");
		Text _name = _view.transform.Find("Name_Text").GetComponent<Text>();
		for (int i = 0; i < _list.childCount && _name.text != "GiftBox"; i++)
		{
			Click(_list.GetChild(i).gameObject);
		}
		Assert.Equal("GiftBox", _name.text);
		Assert.True(_view.transform.Find("Use_Btn").gameObject.activeSelf);
		Assert.False(_view.transform.Find("Sell_Btn").gameObject.activeSelf);
		Click(_view.transform.Find("Use_Btn").gameObject);
		WaitFor(() => Amount(const_GiftBoxID) == 0);
		// the Virtual Server's box gives 2 energy
		Assert.Equal(2, Amount(RPS_Const.ENERGY_ID));

		Click(_view.transform.Find("Tab_1").gameObject);
		Assert.Equal("ExpBook", _name.text);
		Click(_view.transform.Find("Sell_Btn").gameObject);
		WaitFor(() => Amount(const_ExpBookID) == 1);
		// the box's 200 coins and the book's price of 50
		Assert.Equal(250, Amount(RPS_Const.COINS_ID));
	}

	[Fact]
	public void SelectBox_TappedInTheBackpack_TheChosenRewardReachesTheBag()
	{
		Backpack_MainUI _view = OpenBackpackFromTheHome(const_SelectBoxID, 1);
		Assert.Equal("SelectBox", _view.transform.Find("Name_Text").GetComponent<Text>().text);
		// the choose window's row as its prefab holds it (prefabs are not written): its toggle first, the icon root in it
		GameObject _toggle = new GameObject("Toggle", typeof(Toggle));
		new GameObject("IconRoot").transform.SetParent(_toggle.transform);
		_toggle.transform.SetParent(((GameObject)Resources.Load("UI/Global_MainUI_Activity_Store")).transform.Find("Box/List"));
		Click(_view.transform.Find("Use_Btn").gameObject);
		Global_MainUI_Activity_Store _choice = View<Global_MainUI_Activity_Store>();
		// Aria is chosen; she is owned, so she comes as 30 of her shards
		RoleMainIcon _aria = null;
		WaitFor(() => (_aria = _choice.GetComponentsInChildren<RoleMainIcon>().FirstOrDefault(iIcon => iIcon.GetRoleData().RoleMainID == 130000001)) != null);
		_aria.transform.parent.parent.GetComponent<Toggle>().isOn = true;
		Click(Child(_choice, "btn_yes"));
		Assert.Equal(130000001, Sent<SelectBoxPacket>().getObjClass.roleList.Single().roleID);
		WaitFor(() => Amount(200100001) == 30);
		Assert.Equal(0, Amount(const_SelectBoxID));
	}

	[Fact]
	public void RoleLibrary_OneKeyReceive_ClaimsTheReachedStarReward_AndAimsAtTheNextOne()
	{
		StartAndLogin(iLogin =>
		{
			iLogin.roleInitClass[0].roleStar = 6;
			iLogin.roleInitClass[1].roleStar = 4;
			iLogin.itemInitClass.AddRange(Items(RPS_Const.DIAMOND_ID, 5).itemList);
		});
		RoleLibraryNetWorkModule _library = Singleton<RoleLibraryNetWorkModule>.Ins;
		LibraryType _star = _library.ToRecrodType_Star();
		// 6 + 4 stars reach the 10-star reward
		Assert.True(_library.IsRedDot());
		Assert.Equal(10, _star.CurrentValue);
		Assert.Equal(10, _star.NextTargetValue);

		// a refusal ends the claim too: the loading goes and the reward is still there to claim
		bool _isDone = false;
		_library.Request_OneKeyToRecevieReward(_star, () => _isDone = true);
		ServerAnswers(new GetRoleLibRewardRes() { errorCode = -1, total_star = 10 });
		WaitFor(() => _isDone);
		Assert.False(Singleton<LoadingViewModule>.Ins.isLoading);
		Assert.True(_star.IsRedDot());

		_isDone = false;
		_library.Request_OneKeyToRecevieReward(_star, () => _isDone = true);
		GetRoleLibRewardRes _res = new GetRoleLibRewardRes();
		// the reward's 10 diamonds: the server gives the new total
		_res.getList.Add(Items(RPS_Const.DIAMOND_ID, 15));
		ServerAnswers(_res);
		WaitFor(() => _isDone);
		Assert.Equal(15, Amount(RPS_Const.DIAMOND_ID));
		Assert.Equal(20, _star.NextTargetValue);
		Assert.False(_star.IsRedDot());
		Assert.False(Singleton<LoadingViewModule>.Ins.isLoading);
	}

	[Fact]
	public void RoleLibrary_AnElementsTab_ListsItsRoles_AndATabWithNoRoleAnEmptyList()
	{
		TapAtHome("HeroBook_Btn");
		RoleLibrary_Main _view = View<RoleLibrary_Main>();
		Transform _list = Child(_view, "Role_Mask").GetComponent<ScrollRect>().content;
		// Aria and Bern are of fire, no role of wind
		Click(Child(_view, "Btn_Fire"));
		Assert.Equal(2, _list.Cast<Transform>().Count(iCell => iCell.gameObject.activeSelf));
		Click(Child(_view, "Btn_Wind"));
		Assert.Equal(0, _list.Cast<Transform>().Count(iCell => iCell.gameObject.activeSelf));
	}
	#endregion
}
