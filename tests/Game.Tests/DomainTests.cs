// Tests of the domain: the player's roles, items, equipment and teams as LoginModule fills the
// modules from the login reply, and the rules those modules keep.
using System.Collections.Generic;
using com.teldatia.game.protobuf;
using Xunit;

public class DomainTests
{
	const int const_AriaSid = GameStart.const_AriaSid;
	public const int const_BernSid = 1011;
	public const int const_SwordSid = 501;

	/// <summary>
	/// What the login reply gives besides Aria (star 2, 400 exp): Bern, coins, Aria's shards and
	/// improve dust, the sword worn by Aria, and both roles in team 1, empty slots first.
	/// </summary>
	public static void TwoRolesAndTheSword(LoginRes iLogin)
	{
		iLogin.roleInitClass.Add(new RoleClass() { roleSid = const_BernSid, roleID = 130000011, roleStar = 1, roleExp = 0, skillsLV = new SkillClass() });
		iLogin.itemInitClass.AddRange(GameStart.Items(RPS_Const.COINS_ID, 5000, 200100001, 15, RPS_Const.IMPROVE_DUST_ID, 100).itemList);
		iLogin.equipInitClass.Add(new EquipClass() { equipSid = const_SwordSid, equipID = 300000001, equipLV = 0, roleSid = const_AriaSid });
		iLogin.teamInitClass[0].rolesSid = new List<int>() { -1, const_AriaSid, -1, const_BernSid, -1 };
	}

	static RoleMain Aria { get { return Singleton<RoleMainModule>.Ins.GetRoleBySerialID(const_AriaSid); } }

	[Fact]
	public void Login_RoleFromRoleClass_HasLevelStarAndPower()
	{
		GameStart.LogIn(TwoRolesAndTheSword);
		RoleMain _aria = Aria;

		Assert.Equal(130000001, _aria.RoleMainID);
		Assert.Equal(133000001, _aria.RoleInfoID);
		Assert.Equal(2, _aria.StarLv);
		// 400 exp with the qualification's 1.25 exp demand: level 3 needs 375, level 4 needs 750
		Assert.Equal(3, _aria.Level);

		int _power = BattleValueInterFace.GetRolesPower(_aria);
		Assert.True(_power > 0);
		Assert.Equal(_power, _aria.RolePower);

		// one more star (the shards and the star-up table allow it) raises the power
		bool _isFullBefore;
		Assert.Equal(3, Singleton<RoleMainModule>.Ins.OnPromoteRoleStarBy(133000001, out _isFullBefore));
		Assert.False(_isFullBefore);
		Assert.True(BattleValueInterFace.GetRolesPower(_aria) > _power);
		// star 3 has no star-up cost (-1): full star, promoting again keeps star 3
		Assert.True(_aria.IsFullStar());
		Assert.Equal(3, Singleton<RoleMainModule>.Ins.OnPromoteRoleStarBy(133000001, out _isFullBefore));
		Assert.True(_isFullBefore);
	}

	[Fact]
	public void RoleLevel_FollowsExpThresholds_AndThePlayersRoleLevelCap()
	{
		GameStart.LogIn(TwoRolesAndTheSword);
		RoleMain _aria = Aria;

		// the thresholds are the previous level's expSum times 1.25, rounded up
		_aria.Exp = 374;
		Assert.Equal(2, _aria.Level);
		_aria.Exp = 375;
		Assert.Equal(3, _aria.Level);
		RoleExp _progress = _aria.RoleExpWhitPercentage;
		Assert.Equal(0, _progress.ExpDividend);
		Assert.Equal(750 - 375, _progress.ExpDivisor);

		// player level 1 allows roles up to level 5 (PlayerLevelData.roleLVMax); exp past level 5's
		// threshold (1000 × 1.25) is overflow
		Assert.Equal(5, _aria.MaxLv);
		RoleMain _presumed = _aria.PresumeRoleByExp(1250 - 375 + 40);
		Assert.Equal(5, _presumed.Level);
		Assert.True(_presumed.IsExpFull());
		Assert.Equal(40, _presumed.OverflowExp);
		// the presumed role is a copy: the owned role keeps its exp
		Assert.Equal(375, _aria.Exp);
	}

	[Fact]
	public void RoleModule_KeepsOneRolePerMainID_AndUpdatesOwnedRolesInPlace()
	{
		GameStart.LogIn(TwoRolesAndTheSword);
		RoleMainModule _roles = Singleton<RoleMainModule>.Ins;
		RoleMain _aria = Aria;

		// the same serial ID updates the owned role, it is not added again
		RoleMain _updated = _roles.SetServerRole(new RoleClass() { roleSid = const_AriaSid, roleID = 130000001, roleStar = 3, roleExp = 750, skillsLV = new SkillClass() });
		Assert.Same(_aria, _updated);
		Assert.Equal(3, _aria.StarLv);
		Assert.Equal(4, _aria.Level);
		Assert.Equal(2, _roles.GetAllRole().Count);

		// a second serial ID for a main ID already owned is refused
		Assert.Null(_roles.SetServerRole(new RoleClass() { roleSid = 2001, roleID = 130000001, roleStar = 1, skillsLV = new SkillClass() }));
		Assert.False(_roles.IsOwnedRolebySID(2001));
		Assert.Equal(2, _roles.GetAllRole().Count);

		// a role got from a reward goes through the same module and comes back in the diff
		GetObjClass _reward = new GetObjClass();
		_reward.roleList.Add(new RoleClass() { roleSid = 3001, roleID = 130000002, roleStar = 1, skillsLV = new SkillClass() });
		GetObjClass _diff = RPSUtility.Logic.SetToDataModule_ReturnDiff(_reward);
		Assert.Single(_diff.roleList);
		Assert.True(_roles.IsOwnedRolebySID(3001));

		// a daily stage's male-only restraint, every other condition open: the female roles drop out
		List<RoleMain> _males = _roles.GetRoleMainOnlySort(_roles.GetAllRole(), new List<eSexType>() { eSexType.Male },
			new List<eAttributeType>((eAttributeType[])System.Enum.GetValues(typeof(eAttributeType))), new List<eRoleSort>((eRoleSort[])System.Enum.GetValues(typeof(eRoleSort))),
			new List<eJobData>((eJobData[])System.Enum.GetValues(typeof(eJobData))), new List<eAttributes>((eAttributes[])System.Enum.GetValues(typeof(eAttributes))),
			new List<eActiveSkillType>() { eActiveSkillType.Interup, eActiveSkillType.StartCombo, eActiveSkillType.EndCombo });
		Assert.DoesNotContain(_aria, _males);
	}

	[Fact]
	public void Costume_LongPressOnItsIcon_ShowsTheCostumesOwnTip()
	{
		GameStart.LogIn(iLogin => iLogin.costumeClass.Add(new CostumeClass() { costumeSid = 7, costumeID = 189000001, roleSid = -1 }));
		// the icon's long-press tip as IconBase_new sets it, pressed past the long-press delay
		UnityEngine.GameObject _icon = new UnityEngine.GameObject("Icon");
		_icon.AddComponent<Global_MainUI_LongPress_Tip>().SetData(189000001, 7, null, _icon);
		_icon.GetComponent<LongPressEvent>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
		UnityEngine.EngineRunner.RunFor(1f);
		Global_MainUI_LongPress_Tip_Item _tip = UnityEngine.Object.FindObjectOfType<Global_MainUI_LongPress_Tip_Item>();
		Assert.Equal("AriaDress", GameStart.Child(_tip, "Item_name").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal("已解鎖", GameStart.Child(_tip, "Item_num").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void Items_AddedAndUsed_AsTheServerReportsTheirTotals()
	{
		GameStart.LogIn(TwoRolesAndTheSword);
		ItemModule _items = Singleton<ItemModule>.Ins;
		PlayerModule _player = Singleton<PlayerModule>.Ins;

		Assert.Equal(5000, _player.coins.amount);
		Item _coins = _player.coins;

		// spending: the server sends the new total, the diff is what was spent
		GetObjClass _spent = RPSUtility.Logic.SetToDataModule_ReturnDiff(GameStart.Items(RPS_Const.COINS_ID, 4200));
		Assert.Equal(-800, _spent.itemList[0].itemAmount);
		Assert.Equal(4200, _player.coins.amount);
		// the Item held before follows: the module keeps one object per item
		Assert.Equal(4200, _coins.amount);
		Assert.True(_player.IsCoinNotEnoughToPay(4201));
		Assert.False(_player.IsCoinNotEnoughToPay(4200));

		// an item never owned reads as 0, with no serial ID, and is not stored
		Item _diamond = _items.GetItem(RPS_Const.DIAMOND_ID);
		Assert.Equal(0, _diamond.amount);
		Assert.Equal(-1, _diamond.serialID);

		// gaining it: the diff holds the amount gained; gets are applied before costs
		GetObjClass _get = new GetObjClass();
		_get.itemList.Add(new ItemClass() { itemSid = 9, itemID = RPS_Const.DIAMOND_ID, itemAmount = 30 });
		GetObjClass _drawCost = new GetObjClass();
		_drawCost.itemList.Add(new ItemClass() { itemSid = 9, itemID = RPS_Const.DIAMOND_ID, itemAmount = 20 });
		GetObjClass _gained = RPSUtility.Logic.AddGetObjBeforeCostObj(new List<GetObjClass>() { _get }, new List<GetObjClass>() { _drawCost });
		Assert.Equal(30, _gained.itemList[0].itemAmount);
		Assert.Equal(20, _items.GetItem(RPS_Const.DIAMOND_ID).amount);
		Assert.Equal(9, _items.GetItem(RPS_Const.DIAMOND_ID).serialID);

		// the role shards are found by their use type
		Assert.Contains(_items.GetItems(eItemUseType.rolePieces), iItem => iItem.itemID == 200100001 && iItem.amount == 15);
	}

	[Fact]
	public void Equipment_PutOnAndTakenOff_ChangesTheRolesProperties()
	{
		GameStart.LogIn(TwoRolesAndTheSword);
		RoleMain _aria = Aria;
		RoleMain _bern = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(const_BernSid);
		Equip _sword = _aria.GetRoleEquip(eEquipParts.Weapon);

		// the login put the sword (a weapon, +100 physical attack at enhance level 0) on Aria
		Assert.NotNull(_sword);
		Assert.Equal(const_SwordSid, _sword.numberSerialID);
		Assert.True(_sword.IsEquipped);
		int _atkWorn = BattleValueFormula.Ins.GetTotalPhysicalAtk(_aria);
		int _powerWorn = BattleValueInterFace.GetRolesPower(_aria);

		// taken off: the slot is empty and the attack drops by the sword's 100
		GetObjClass _unload = new GetObjClass();
		_unload.equipList.Add(new EquipClass() { equipSid = const_SwordSid, equipID = 300000001, equipLV = 0, roleSid = 0 });
		RPSUtility.Logic.SetToDataModule_ReturnDiff(_unload);
		Assert.Null(_aria.GetRoleEquip(eEquipParts.Weapon));
		Assert.False(_sword.IsEquipped);
		Assert.Equal(_atkWorn - 100, BattleValueFormula.Ins.GetTotalPhysicalAtk(_aria));
		Assert.True(BattleValueInterFace.GetRolesPower(_aria) < _powerWorn);

		// enhanced to level 2 and put on Bern: +100 base and 1 per level (strengthen 10000 / 10000)
		GetObjClass _wearBern = new GetObjClass();
		_wearBern.equipList.Add(new EquipClass() { equipSid = const_SwordSid, equipID = 300000001, equipLV = 2, roleSid = const_BernSid });
		int _bernAtk = BattleValueFormula.Ins.GetTotalPhysicalAtk(_bern);
		RPSUtility.Logic.SetToDataModule_ReturnDiff(_wearBern);
		Assert.Same(_sword, _bern.GetRoleEquip(eEquipParts.Weapon));
		Assert.Equal(_bernAtk + 102, BattleValueFormula.Ins.GetTotalPhysicalAtk(_bern));

		// moved back to Aria: Bern no longer wears it
		GetObjClass _wearAria = new GetObjClass();
		_wearAria.equipList.Add(new EquipClass() { equipSid = const_SwordSid, equipID = 300000001, equipLV = 2, roleSid = const_AriaSid });
		RPSUtility.Logic.SetToDataModule_ReturnDiff(_wearAria);
		Assert.Null(_bern.GetRoleEquip(eEquipParts.Weapon));
		Assert.Same(_sword, _aria.GetRoleEquip(eEquipParts.Weapon));
	}

	[Fact]
	public void Equipment_EnhanceCost_AndTheOneKeyImprove_FollowTheTablesAndTheBag()
	{
		GameStart.LogIn(TwoRolesAndTheSword);
		EquipModule _equips = Singleton<EquipModule>.Ins;
		Equip _sword = Aria.GetRoleEquip(eEquipParts.Weapon);

		// green equipment (quality 10) pays the green columns of the next level's row
		ImproveCost _next = _sword.GetEnhanceConsume();
		Assert.Equal(100, _next.Cost_Coin);
		Assert.Equal(10, _next.Cost_Dust);

		// 100 dust and 5000 coins: levels 1 and 2 cost 10 + 20 dust; level 3 needs player level 2
		ImproveCost _total;
		Equip _simulated = _equips.GetImproveEqUseImproveDustAtBag(_sword, out _total);
		Assert.Equal(2, _simulated.equipLV);
		Assert.Equal(30, _total.Cost_Dust);
		Assert.Equal(300, _total.Cost_Coin);
		Assert.Equal(0, _sword.equipLV);

		// past the last row of the table there is nothing to pay for
		Equip _top = new Equip(300000001, 3);
		Assert.True(_top.IsMaxLv());
		Assert.Equal(int.MaxValue, _top.GetEnhanceConsume().Cost_Dust);

		// the next star is the next rank's equipment
		Assert.False(_sword.IsMaxStar());
		Assert.Equal(150, _equips.GetNextStarPropValues(_sword)[0].Value);
	}

	[Fact]
	public void Team_SavedAndReadBack()
	{
		GameStart.LogIn(TwoRolesAndTheSword);
		TeamModule _teams = Singleton<TeamModule>.Ins;

		// the login's team keeps its members packed to the front
		Team _team = _teams.GetPVETeam(TeamType.PVE1);
		Assert.Equal(new[] { const_AriaSid, const_BernSid, -1, -1, -1 }, _team.GetAllMemberID());
		Assert.Same(_team, _teams.GetPVE_InUseTeam());
		RoleMain[] _members = _team.GetAllMember();
		Assert.Same(Aria, _members[0]);
		Assert.Null(_members[2]);
		Assert.Equal(BattleValueInterFace.GetRolesPower(_members), _teams.GetFightPower_InUseTeam());

		// saved with other members and read back
		_team.SetTeamMembers(new[] { const_BernSid, -1, -1, -1, -1 });
		Assert.Equal(new[] { const_BernSid, -1, -1, -1, -1 }, _teams.GetPVETeam(TeamType.PVE1).GetAllMemberID());
		Assert.Equal(new List<int>() { const_BernSid }, _teams.GetPVETeam(TeamType.PVE1).GetAllMemberSID());
		Assert.Contains(const_AriaSid, _team.Get_NotInTeamMembers());

		// a second team is added and chosen; only one team is in use
		_teams.AddPVETeam((int)TeamType.PVE2, new[] { -1, -1, const_AriaSid, -1, -1 }, 0);
		Assert.True(_teams.SetPVETeamInUse(TeamType.PVE2));
		Assert.Equal(TeamType.PVE2, _teams.GetPVE_InUseTeam().teamType);
		Assert.False(_teams.GetPVETeam(TeamType.PVE1).isInUse);
		Assert.Equal(new[] { const_AriaSid, -1, -1, -1, -1 }, _teams.GetPVETeam(TeamType.PVE2).GetAllMemberID());
		Assert.False(_teams.SetPVETeamInUse(TeamType.PVE3));
	}
}
