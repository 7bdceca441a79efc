/// <summary>
/// Gives every skill effect kind an explicit integer code, with members declared out of numeric
/// order. No two members share a value: 0 to 68 and 101 to 169 each appear once, as do -1 to -62
/// and -101 to -169, so a cast from int maps back to a single name. Each _Down member is the
/// negation of its same-named _Up member, as with hp_Up 101 and hp_Down -101.
/// </summary>
public enum eSkillEffectTypeData
{
	Buff_AoeSup = 10,
	HasCast = 11,
	None = 17,
	KnockAwayRes = 22,
	Awake = 50,
	Step2 = 9,
	Spelling = 8,
	Health50_Per = 5,
	Health30_Per = 6,
	Health10_Per = 7,
	HitCast = 29,
	CriCast = 30,
	BlockCast = 31,
	DodgeCast = 32,
	HurtCast = 33,
	Deathrattle = 12,
	SetHpMaxPercent = 25,
	SetMpMaxPercent = 26,
	SetHpPercent = 27,
	SetMpPercent = 28,
	NoActive = 23,
	NoAwake = 24,
	EffectErase_Assign = 34,
	EffectErase_Buff = 35,
	EffectErase_Debuff = 36,
	/// <summary>
	/// battleTime_Up and battleTime_Down keep the same negation rule as the stat pairs: 18 and -18.
	/// </summary>
	battleTime_Up = 18,
	battleTime_Down = -18,
	HealCast = 52,
	HealBuff = 54,
	KillEnemyBuff = 55,
	PVPCast = 56,
	WuDouCast = 57,
	GlobalFightCast = 58,
	PVECast = 59,
	YIMOCast = 60,
	/// <summary>
	/// Dmg is 0, the value an unassigned field of this type holds; None is 17, so an unset value
	/// reads as Dmg, not None.
	/// </summary>
	Dmg = 0,
	Heal = 1,
	Mana = 2,
	Dmg_Op = 20,
	Heal_Op = 21,
	ComboDmg = 46,
	ShareDmg = 19,
	Special_Dmg = 43,
	Thorn = 47,
	Taunt = 48,
	CriForStatus = 49,
	PhyBarrier = 13,
	PhyHpBarrier = 14,
	MagicBarrier = 15,
	MagicHpBarrier = 16,
	Barrier = 3,
	HpBarrier = 4,
	/// <summary>
	/// The Op forms of the four physical and magical barriers are each their plain form plus 26,
	/// e.g. PhyBarrier 13 and PhyBarrierOp 39; BarrierOp and HpBarrierOp break that step at 37 and
	/// 38.
	/// </summary>
	PhyBarrierOp = 39,
	PhyHpBarrierOp = 40,
	MagicBarrierOp = 41,
	MagicHpBarrierOp = 42,
	BarrierOp = 37,
	HpBarrierOp = 38,
	KnockDown = -8,
	KnockAway = -1,
	KnockFly = -7,
	Stun = -4,
	Silence = -6,
	Break = -3,
	Blooding = -2,
	/// <summary>
	/// Poison tiers are not consecutive: S is -10, M -11, L -43, EL -46; the poisonhurt tiers run
	/// -47 to -50.
	/// </summary>
	Poison_S = -10,
	Poison_M = -11,
	Poison_L = -43,
	Poison_EL = -46,
	poisonhurt_S = -47,
	poisonhurt_M = -48,
	poisonhurt_L = -49,
	poisonhurt_EL = -50,
	Frostbite = -41,
	Violent = -42,
	SHOCK_S = -16,
	Overload = -17,
	STONE = -14,
	Obliterate = -15,
	BURN_S = -12,
	Explode = -13,
	Freeze = -5,
	BrokenFreeze = -9,
	LightStart = -19,
	LightCombo = -20,
	DarkStart = -21,
	DarkCombo = -22,
	/// <summary>
	/// Each _M, _L and _EL block lists the same six kinds in the same order, so one kind's tiers
	/// sit 6 apart, e.g. Overload_M -23, Overload_L -29, Overload_EL -35.
	/// </summary>
	Overload_M = -23,
	Obliterate_M = -24,
	Explode_M = -25,
	BrokenFreeze_M = -26,
	LightCombo_M = -27,
	DarkCombo_M = -28,
	Overload_L = -29,
	Obliterate_L = -30,
	Explode_L = -31,
	BrokenFreeze_L = -32,
	LightCombo_L = -33,
	DarkCombo_L = -34,
	Overload_EL = -35,
	Obliterate_EL = -36,
	Explode_EL = -37,
	BrokenFreeze_EL = -38,
	LightCombo_EL = -39,
	DarkCombo_EL = -40,
	/// <summary>
	/// BURN, SHOCK, Freeze and STONE give their _M, _L and _EL tiers three consecutive values each,
	/// from -51 down to -62.
	/// </summary>
	BURN_M = -51,
	BURN_L = -52,
	BURN_EL = -53,
	SHOCK_M = -54,
	SHOCK_L = -55,
	SHOCK_EL = -56,
	Freeze_M = -57,
	Freeze_L = -58,
	Freeze_EL = -59,
	STONE_M = -60,
	STONE_L = -61,
	STONE_EL = -62,
	hp_Up = 101,
	pAtk_Up = 102,
	mAtk_Up = 103,
	pDef_Up = 104,
	mDef_Up = 105,
	dmgAmp_Up = 153,
	dmgRdc_Up = 154,
	hit_Up = 106,
	ddg_Up = 107,
	crit_Up = 108,
	critAmp_Up = 109,
	blk_Up = 110,
	blkRdc_Up = 111,
	pDefPen_Up = 112,
	mDefPen_Up = 113,
	healAmp_Up = 114,
	manaAmp_Up = 115,
	hpRcv_Up = 116,
	mpRcv_Up = 117,
	ccRes_Up = 118,
	atkSpd_Up = 119,
	cdHaste_Up = 155,
	/// <summary>
	/// wbAddScore_Up and wbAddScore_Per_Up take 44 and 45, outside the 101 to 169 stat range.
	/// </summary>
	wbAddScore_Up = 44,
	manaMax_Up = 159,
	mana_Up = 160,
	Awakemana_Up = 161,
	hp_Per_Up = 120,
	pDmgAmp_Per_Up = 121,
	mDmgAmp_Per_Up = 123,
	pDmgRdc_Per_Up = 122,
	mDmgRdc_Per_Up = 124,
	dmgAmp_Per_Up = 125,
	dmgRdc_Per_Up = 126,
	/// <summary>
	/// From hit to atkSpd each _Per_Up is its flat _Up plus 21, e.g. crit_Up 108 and crit_Per_Up
	/// 129; negated, the same holds for the _Down members.
	/// </summary>
	hit_Per_Up = 127,
	ddg_Per_Up = 128,
	crit_Per_Up = 129,
	critAmp_Per_Up = 130,
	blk_Per_Up = 131,
	blkRdc_Per_Up = 132,
	pDefPen_Per_Up = 133,
	mDefPen_Per_Up = 134,
	healAmp_Per_Up = 135,
	manaAmp_Per_Up = 136,
	hpRcv_Per_Up = 137,
	mpRcv_Per_Up = 138,
	ccRes_Per_Up = 139,
	atkSpd_Per_Up = 140,
	cdHaste_Per_Up = 156,
	wbAddScore_Per_Up = 45,
	/// <summary>
	/// The combo members order elements Fire, Water, Earth, Wind, Dark, Light, unlike the Atk and
	/// Res members, so no single offset maps one block onto the other.
	/// </summary>
	comboAddDmg_Per_Up = 162,
	comboAddDmg_Fire_Per_Up = 163,
	comboAddDmg_Water_Per_Up = 164,
	comboAddDmg_Earth_Per_Up = 165,
	comboAddDmg_Wind_Per_Up = 166,
	comboAddDmg_Dark_Per_Up = 167,
	comboAddDmg_Light_Per_Up = 168,
	comboAddDmg_None_Per_Up = 169,
	windAtk_Per_Up = 143,
	earthAtk_Per_Up = 142,
	fireAtk_Per_Up = 144,
	waterAtk_Per_Up = 141,
	lightAtk_Per_Up = 145,
	darkAtk_Per_Up = 146,
	allElemAtk_Per_Up = 157,
	/// <summary>
	/// Each element's Res member is its Atk member plus 6, e.g. fireAtk_Per_Up 144 and
	/// fireRes_Per_Up 150; the all-element pair is 157 and 158.
	/// </summary>
	windRes_Per_Up = 149,
	earthRes_Per_Up = 148,
	fireRes_Per_Up = 150,
	waterRes_Per_Up = 147,
	lightRes_Per_Up = 151,
	darkRes_Per_Up = 152,
	allElemRes_Per_Up = 158,
	Invincible = 51,
	stateimmune = 53,
	hp_Down = -101,
	pAtk_Down = -102,
	mAtk_Down = -103,
	pDef_Down = -104,
	mDef_Down = -105,
	dmgAmp_Down = -153,
	dmgRdc_Down = -154,
	hit_Down = -106,
	ddg_Down = -107,
	crit_Down = -108,
	critAmp_Down = -109,
	blk_Down = -110,
	blkRdc_Down = -111,
	pDefPen_Down = -112,
	mDefPen_Down = -113,
	healAmp_Down = -114,
	manaAmp_Down = -115,
	hpRcv_Down = -116,
	mpRcv_Down = -117,
	ccRes_Down = -118,
	atkSpd_Down = -119,
	cdHaste_Down = -155,
	wbAddScore_Down = -44,
	manaMax_Down = -159,
	mana_Down = -160,
	Awakemana_Down = -161,
	hp_Per_Down = -120,
	pDmgAmp_Per_Down = -121,
	mDmgAmp_Per_Down = -123,
	pDmgRdc_Per_Down = -122,
	mDmgRdc_Per_Down = -124,
	dmgAmp_Per_Down = -125,
	dmgRdc_Per_Down = -126,
	hit_Per_Down = -127,
	ddg_Per_Down = -128,
	crit_Per_Down = -129,
	critAmp_Per_Down = -130,
	blk_Per_Down = -131,
	blkRdc_Per_Down = -132,
	pDefPen_Per_Down = -133,
	mDefPen_Per_Down = -134,
	healAmp_Per_Down = -135,
	manaAmp_Per_Down = -136,
	hpRcv_Per_Down = -137,
	mpRcv_Per_Down = -138,
	ccRes_Per_Down = -139,
	atkSpd_Per_Down = -140,
	cdHaste_Per_Down = -156,
	wbAddScore_Per_Down = -45,
	comboAddDmg_Per_Down = -162,
	comboAddDmg_Fire_Per_Down = -163,
	comboAddDmg_Water_Per_Down = -164,
	comboAddDmg_Earth_Per_Down = -165,
	comboAddDmg_Wind_Per_Down = -166,
	comboAddDmg_Dark_Per_Down = -167,
	comboAddDmg_Light_Per_Down = -168,
	comboAddDmg_None_Per_Down = -169,
	windAtk_Per_Down = -143,
	earthAtk_Per_Down = -142,
	fireAtk_Per_Down = -144,
	waterAtk_Per_Down = -141,
	lightAtk_Per_Down = -145,
	darkAtk_Per_Down = -146,
	allElemAtk_Per_Down = -157,
	windRes_Per_Down = -149,
	earthRes_Per_Down = -148,
	fireRes_Per_Down = -150,
	waterRes_Per_Down = -147,
	lightRes_Per_Down = -151,
	darkRes_Per_Down = -152,
	allElemRes_Per_Down = -158,

	/// <summary>
	/// Conditions that skill effects name in targetHasEffect: the target is hidden, stands in an
	/// element's field, or heals another (61 to 67, unused by the other effects).
	/// </summary>
	Stealth = 61,
	InFire_Buff = 62,
	InIce_Buff = 63,
	InEclip_Buff = 64,
	InElec_Buff = 65,
	InHoly_Buff = 66,
	HealToOtherCast = 67,
	/// <summary>
	/// Fixed physical damage: its level raises the flat value, like the other fixed types.
	/// </summary>
	Dmg_P = 68,
}
