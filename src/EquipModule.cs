/*
 * Keeps every owned equipment piece keyed by its serial ID and mirrors server data onto roles.
 * SetServerEquip creates or updates a piece and moves it between roles through RoleMain's unload
 * and wear calls, while InitialAllEquip and RemoveEquip rebuild or shrink the set. The query
 * methods filter and sort that dictionary for the bag, list and breakdown screens. A per-role
 * cache of the best piece for each slot is filled lazily by GetBestEquips and rebuilt by
 * OnUpdateRoleBestEquip. Enhance, star-up and inherit previews are worked out on new Equip objects
 * built from IDs and levels rather than on the owned pieces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using com.teldatia.game.protobuf;

/// <summary>
/// 裝備管理: every owned piece by serial ID, which role wears it, and the rules of the equipment
/// page (best equipment per part, enhance, promote, breakdown and inherit requirements) read from
/// the equipment settings tables.
/// </summary>
public class EquipModule : DataModuleBase
{
    public static EquipModule Ins { get { return Singleton<EquipModule>.Ins; } }

    /// <summary>Key: equipSid</summary>
    private Dictionary<int, Equip> m_dic_OwnEquip = new Dictionary<int, Equip>();

    /// <summary>每個角色(序號)各部位目前最好的裝備，OnUpdateRoleBestEquip 時更新</summary>
    private Dictionary<int, Equip[]> m_dic_RoleBestEquip = new Dictionary<int, Equip[]>();

    /// <summary>
    /// Unity calls Start once the component is live, and here it only reports the end of
    /// initialisation to InitComplete_OutCallBack when that is set.
    /// </summary>
    void Start()
    {
        if (InitComplete_OutCallBack != null)
        {
            InitComplete_OutCallBack();
        }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        m_dic_OwnEquip.Clear();
        m_dic_RoleBestEquip.Clear();
    }

    #region 伺服器資料
    /// <summary>登入時的全部裝備，穿著中的裝備穿到角色身上</summary>
    public void InitialAllEquip(List<EquipClass> iEquipClzs)
    {
        // Both maps are cleared first so pieces the server no longer reports disappear and no
        // cached best slot points at an old object.
        m_dic_OwnEquip.Clear();
        m_dic_RoleBestEquip.Clear();
        foreach (EquipClass _equipClz in iEquipClzs)
        {
            // Each piece takes the same path as a single update, so worn pieces are put on their
            // roles as they are read.
            SetServerEquip(_equipClz);
        }
    }

    /// <summary>
    /// 新增或更新一件裝備 (依序號)，並依 roleSid 穿上或脫下。回傳是否為新的裝備
    /// </summary>
    public bool SetServerEquip(EquipClass iEquipClz)
    {
        Equip _equip;
        // A serial ID already in the dictionary means an update of that same object, so references
        // held by roles and screens stay valid.
        bool _isNew = !m_dic_OwnEquip.TryGetValue(iEquipClz.equipSid, out _equip);
        if (_isNew)
        {
            _equip = new Equip(iEquipClz);
            m_dic_OwnEquip.Add(iEquipClz.equipSid, _equip);
        }
        else
        {
            // 先從原本的角色脫下 (脫下會清掉 roleSid)，再套用 Server 資料
            if (_equip.roleSid > 0 && _equip.roleSid != iEquipClz.roleSid)
            {
                // The unload runs only when the wearer changes, including a change to zero. When
                // the server reports the same role, the piece stays on and is worn again below.
                RoleMain _oldRole = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(_equip.roleSid);
                if (_oldRole != null) { _oldRole.UnloadEquip(_equip); }
            }
            _equip.SetServerData(iEquipClz);
        }

        // Wearing follows the roleSid after the server data is applied. A role that cannot be
        // found is skipped, and the piece stays listed with that roleSid.
        if (_equip.roleSid > 0)
        {
            RoleMain _role = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(_equip.roleSid);
            if (_role != null) { _role.WearEquip(_equip); }
        }
        return _isNew;
    }

    /// <summary>戰鬥獲得的裝備加入背包，回傳新裝備</summary>
    public List<Equip> SetEquipsForBattle(List<EquipClass> iEquipClzs)
    {
        List<Equip> _newEquips = new List<Equip>();
        foreach (EquipClass _equipClz in iEquipClzs)
        {
            // Only a serial ID that was not owned before counts as new. A piece that updates an
            // existing one is applied but not returned.
            if (SetServerEquip(_equipClz))
            {
                _newEquips.Add(m_dic_OwnEquip[_equipClz.equipSid]);
            }
        }
        return _newEquips;
    }

    /// <summary>分解後的裝備從背包移除 (穿著中的先脫下)</summary>
    public void RemoveEquip(Equip iEquip)
    {
        if (iEquip.roleSid > 0)
        {
            RoleMain _role = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(iEquip.roleSid);
            if (_role != null) { _role.UnloadEquip(iEquip); }
        }
        m_dic_OwnEquip.Remove(iEquip.numberSerialID);
        // The whole cache is dropped because the removed piece may have been the best candidate
        // for any role. GetBestEquips rebuilds each entry when it is next asked.
        m_dic_RoleBestEquip.Clear();
    }
    #endregion

    #region 取得裝備
    public List<Equip> GetAllEquip()
    {
        // The new list copies the references, so callers can sort or filter it without touching
        // the dictionary, but the Equip objects are shared.
        return new List<Equip>(m_dic_OwnEquip.Values);
    }

    /// <summary>背包內(沒有穿著)的裝備數量</summary>
    public int GetEquipAmount()
    {
        // Worn pieces are left out here, while GetEquipAmount_All and the bag-full check count
        // them too.
        return m_dic_OwnEquip.Values.Count(iEquip => !iEquip.IsEquipped);
    }

    /// <summary>擁有的全部裝備數量</summary>
    public int GetEquipAmount_All()
    {
        return m_dic_OwnEquip.Count;
    }

    public bool IsEquipBagFull()
    {
        // The limit is compared with every owned piece, worn ones included, and reaching it
        // exactly counts as full.
        return GetEquipAmount_All() >= RPS_Const.AmountLimit_Equip;
    }

    public int GetPlayerEquipAmount(int iEquipID)
    {
        return m_dic_OwnEquip.Values.Count(iEquip => iEquip.equipID == iEquipID);
    }

    public int GetCount_SameGroup(EquipData iEquipSetting)
    {
        return m_dic_OwnEquip.Values.Count(iEquip => iEquip.EquipDataSetting.IsSameGroup(iEquipSetting));
    }

    public List<Equip> GetEquips_SameGroup(EquipData iEquipSetting)
    {
        return m_dic_OwnEquip.Values.Where(iEquip => iEquip.EquipDataSetting.IsSameGroup(iEquipSetting)).ToList();
    }

    /// <summary>同群、沒有穿著、不在排除清單內的裝備</summary>
    public List<Equip> GetEquips_SameGroup_WithOut(EquipData iEquipSetting, List<Equip> iLzt_Except)
    {
        // The piece being promoted is passed in the except list by GetPromoteReqItem, so it is not
        // offered as its own material.
        return GetEquips_SameGroup(iEquipSetting).Where(iEquip => !iEquip.IsEquipped && !iLzt_Except.Contains(iEquip)).ToList();
    }

    /// <summary>擁有的此裝備 (優先沒有穿著的)，沒有時為預覽用的裝備</summary>
    public Equip GetEquip(EquipData iEquipSetting)
    {
        // OrderBy on a bool puts false first, so an unworn copy is returned ahead of a worn one.
        // With no copy owned, a preview Equip is built from the ID and is not added to the owned
        // set.
        Equip _own = m_dic_OwnEquip.Values.Where(iEquip => iEquip.equipID == iEquipSetting.equipID).OrderBy(iEquip => iEquip.IsEquipped).FirstOrDefault();
        return _own ?? new Equip(iEquipSetting.equipID);
    }

    public Equip GetEquipByPreview(int iEquipID, int iEquipSid)
    {
        Equip _own;
        // The serial ID is tried first. The equipment ID only builds a preview when that serial is
        // not owned, and the two arguments are not checked against each other.
        if (m_dic_OwnEquip.TryGetValue(iEquipSid, out _own))
        {
            return _own;
        }
        return new Equip(iEquipID);
    }

    /// <summary>裝備碎片可以合成的裝備 (預覽)</summary>
    public Equip GetEquipByPreview(Item iPieceOfEquipItem)
    {
        // A new preview object is built every time, even when the player already owns the
        // equipment the piece item converts to.
        return new Equip(RPSUtility.Convert.ToEquipData(iPieceOfEquipItem).equipID);
    }

    /// <summary>裝備頁的列表: 符合篩選的裝備，此角色穿著的在前，再來是此角色能穿的，戰力高的在前</summary>
    public List<Equip> GetEquips(RoleMain iRole, EquipFilter iFilter)
    {
        // OrderByDescending on a bool puts true first. Pieces worn by this role come first, then
        // pieces it can wear, then higher fighting power, and serial ID ascending is the last
        // tie-break so equal pieces keep a stable order.
        return m_dic_OwnEquip.Values.Where(iFilter.IsPass)
            .OrderByDescending(iEquip => iEquip.roleSid == iRole.serialID)
            .ThenByDescending(iEquip => iRole.IsCanWear(iEquip))
            .ThenByDescending(iEquip => iEquip.GetFightingPower())
            .ThenBy(iEquip => iEquip.numberSerialID)
            .ToList();
    }

    /// <summary>可以分解的裝備 (沒有穿著，符合篩選)</summary>
    public List<Equip> GetEquips_forBreakdown(EquipFilter iFilter)
    {
        // Lowest quality comes first, with ties broken by serial ID ascending.
        return m_dic_OwnEquip.Values.Where(iEquip => !iEquip.IsEquipped && iFilter.IsPass(iEquip))
            .OrderBy(iEquip => iEquip.eQuality).ThenBy(iEquip => iEquip.numberSerialID).ToList();
    }

    public List<Equip> GetLzt_EqOnSelected()
    {
        return m_dic_OwnEquip.Values.Where(iEquip => iEquip.beSelected).ToList();
    }

    public List<Equip> GetLzt_EqOnChosen()
    {
        return m_dic_OwnEquip.Values.Where(iEquip => iEquip.IsChosen).ToList();
    }

    /// <summary>宿命中含有此裝備(同群)的角色 (擁有的或初始角色)</summary>
    public List<RoleMain> GetRoles_CanFateBy(Equip iEquip)
    {
        List<RoleMain> _roles = new List<RoleMain>();
        foreach (RoleInfoData _info in Singleton<SettingsModule>.Ins.GetSettingsData<RoleInfoData>())
        {
            if (_info.initialRoleMainID <= 0) { continue; }
            // A role matches when any of its fate entries names a group that contains this piece's
            // settings.
            if (_info.GetAry_FateEquip().Any(iDestiny => iDestiny.IsOneOfFateEqGroup(iEquip.EquipDataSetting)))
            {
                _roles.Add(Singleton<RoleMainModule>.Ins.GetRoleByInfoID(_info.roleID));
            }
        }
        return _roles;
    }
    #endregion

    #region 能力數值
    /// <summary>
    /// 裝備的能力: base value plus the strengthen value per enhance level (ten-thousandths); a
    /// percentage is shown in percent.
    /// </summary>
    public List<PropertyType> GetEquipPropValues(Equip iEquip)
    {
        List<PropertyType> _properties = new List<PropertyType>();
        PropertyTypeData[] _types = iEquip.EquipDataSetting.GetProperties();
        int[] _base = iEquip.EquipDataSetting.GetBaseValues();
        int[] _streng = iEquip.EquipDataSetting.GetStrenValues();
        // The loop runs over the property array and reads the base and strengthen arrays with the
        // same index, so those arrays must be at least as long.
        for (int i = 0; i < _types.Length; i++)
        {
            // The strengthen value is divided by ValuePercent, multiplied by the enhance level and
            // floored, then added to the base. At level 0 only the base value remains.
            PropertyType _property = new PropertyType(_types[i], _base[i] + Mathf.FloorToInt(_streng[i] / BattleValueFormula.ValuePercent * iEquip.equipLV));
            if (_property.IsPercentage)
            {
                // Percentage properties are divided by BattleValueFormula.f cast to int, which
                // gives the figure shown in percent.
                _property.Value = _property.Value / (int)BattleValueFormula.f;
            }
            _properties.Add(_property);
        }
        return _properties;
    }

    /// <summary>升一星後 (同強化等級) 的能力</summary>
    public List<PropertyType> GetNextStarPropValues(Equip iEquip)
    {
        if (iEquip.IsMaxStar())
        {
            // At max star the current values are returned, so a now/next comparison shows no
            // change.
            return GetEquipPropValues(iEquip);
        }
        // The next star is previewed by building an Equip from nextRankID at the same enhance
        // level.
        return GetEquipPropValues(new Equip(iEquip.EquipDataSetting.nextRankID, iEquip.equipLV));
    }

    /// <summary>兩件裝備的能力比較 (任一件可以是 null)，依能力出現的順序</summary>
    public List<PropertyCompare> CombineProperty(Equip iNowEquip, Equip iNewEquip)
    {
        // A null piece gives an empty list, so comparing against an empty slot lists every
        // property of the other piece against a null side.
        List<PropertyType> _now = iNowEquip != null ? GetEquipPropValues(iNowEquip) : new List<PropertyType>();
        List<PropertyType> _new = iNewEquip != null ? GetEquipPropValues(iNewEquip) : new List<PropertyType>();
        List<PropertyCompare> _compares = new List<PropertyCompare>();
        foreach (PropertyType _property in _now)
        {
            // Properties are matched by Setting. A property found only on the current piece gets
            // null as its new value.
            _compares.Add(new PropertyCompare(_property, _new.FirstOrDefault(iNew => iNew.Setting == _property.Setting)));
        }
        foreach (PropertyType _property in _new)
        {
            // This second pass appends the properties only the new piece has, after all of the
            // current piece's entries.
            if (!_now.Any(iNow => iNow.Setting == _property.Setting))
            {
                _compares.Add(new PropertyCompare(null, _property));
            }
        }
        return _compares;
    }
    #endregion

    #region 最佳裝備
    /// <summary>比較兩件裝備，iA 比 iB 好時為正</summary>
    private static int CompareEquip(Equip iA, Equip iB)
    {
        // Reference equality also covers both being null, which returns zero before the null
        // checks.
        if (iA == iB) { return 0; }
        if (iB == null) { return 1; }
        if (iA == null) { return -1; }
        // The tie-break order is fighting power, then quality, then star, then enhance level. With
        // equal power and quality, stars 3 and 2 make the first piece better. If all four match,
        // the result is 0.
        int _result = iA.GetFightingPower().CompareTo(iB.GetFightingPower());
        if (_result == 0) { _result = iA.eQuality.CompareTo(iB.eQuality); }
        if (_result == 0) { _result = iA.Star.CompareTo(iB.Star); }
        if (_result == 0) { _result = iA.equipLV.CompareTo(iB.equipLV); }
        return _result;
    }

    /// <summary>
    /// 角色各部位可以穿的最好裝備: the worn piece or a piece nobody wears, wearable by the role.
    /// </summary>
    public void OnUpdateRoleBestEquip(RoleMain iRole)
    {
        Equip[] _best = new Equip[RoleMain.EQUIP_SLOT_COUNT];
        foreach (Equip _equip in m_dic_OwnEquip.Values)
        {
            // A piece worn by another role is skipped, so unworn pieces and this role's own pieces
            // are the only ones that compete.
            if (_equip.IsEquipped && _equip.roleSid != iRole.serialID) { continue; }
            if (!iRole.IsCanWear(_equip)) { continue; }
            // Parts are numbered from 1, so part 1 lands at index 0. Parts outside the slot count
            // are ignored by the next check.
            int _idx = (int)_equip.eEquipPart - 1;
            if (_idx < 0 || _idx >= _best.Length) { continue; }
            // Only a strictly better piece replaces the current one. On a full tie, the piece met
            // first in dictionary order stays.
            if (CompareEquip(_equip, _best[_idx]) > 0)
            {
                _best[_idx] = _equip;
            }
        }
        m_dic_RoleBestEquip[iRole.serialID] = _best;
    }

    private Equip[] GetBestEquips(RoleMain iRole)
    {
        Equip[] _best;
        // A miss builds the role's array on demand. After that, the cached array is reused until
        // it is rebuilt or cleared.
        if (!m_dic_RoleBestEquip.TryGetValue(iRole.serialID, out _best))
        {
            OnUpdateRoleBestEquip(iRole);
            _best = m_dic_RoleBestEquip[iRole.serialID];
        }
        return _best;
    }

    /// <summary>回到首頁時，重新整理所有角色的最佳裝備</summary>
    public void CheckAndUpdate_forEqCollection()
    {
        // This rebuilds every role's entry, cached or not. SetServerEquip leaves the cache
        // untouched, so its changes show only after such a rebuild or a removal.
        foreach (RoleMain _role in Singleton<RoleMainModule>.Ins.GetAllRole())
        {
            OnUpdateRoleBestEquip(_role);
        }
    }

    /// <summary>各部位最好、且角色沒有穿著的裝備</summary>
    public List<Equip> GetCanWearBestEquipFor(RoleMain iRole)
    {
        // Null slots drop out, and so do slots where the role already wears the best piece. What
        // remains is at most one upgrade per part.
        return GetBestEquips(iRole).Where(iEquip => iEquip != null && iEquip.roleSid != iRole.serialID).ToList();
    }

    public bool IsBestEqNotEquipbyRole(RoleMain iRole, int iEquipPart)
    {
        // iEquipPart is the 1-based part number. A value outside 1 to EQUIP_SLOT_COUNT falls
        // outside the array and throws.
        Equip _best = GetBestEquips(iRole)[iEquipPart - 1];
        return _best != null && _best.roleSid != iRole.serialID;
    }

    public bool IsRoleNowWearEqWorseThanBestEq(RoleMain iRole, int iEquipPart)
    {
        // With nothing worn in that part the worn side is null, so any best piece counts as
        // better. If the best piece is the worn one, the result is 0 and this returns false.
        return CompareEquip(GetBestEquips(iRole)[iEquipPart - 1], iRole.GetRoleEquip((eEquipParts)iEquipPart)) > 0;
    }

    public bool IsExistNotEquipBestEqforRole(RoleMain iRole)
    {
        return GetCanWearBestEquipFor(iRole).Count > 0;
    }

    public bool IsBetterThanNowRoleWearBy(RoleMain iRole, Equip iEquip)
    {
        return iRole.IsCanWear(iEquip) && CompareEquip(iEquip, iRole.GetRoleEquip(iEquip.eEquipPart)) > 0;
    }
    #endregion

    #region 強化
    /// <summary>
    /// 用背包內的強化粉塵與金錢，最多可以強化到的裝備 (預覽)，以及總花費
    /// </summary>
    public Equip GetImproveEqUseImproveDustAtBag(Equip iEquip, out ImproveCost iOut_TotalCost)
    {
        // The bag dust and coins are read once and only compared with running totals; nothing is
        // spent here.
        int _dust = Singleton<ItemModule>.Ins.GetItem(RPS_Const.IMPROVE_DUST_ID).amount;
        int _coin = Singleton<PlayerModule>.Ins.coins.amount;
        int _costDust = 0, _costCoin = 0;
        Equip _simulate = new Equip(iEquip.equipID, iEquip.equipLV);
        // The loop stops at max level, at the player-level limit for enhancing, or at the first
        // level whose cost would overrun either budget. With 100 dust, each level costing 40 dust
        // and enough coin, it goes two levels and totals 80 dust.
        while (!_simulate.IsMaxLv() && _simulate.IsPlayerLvEnoughImprove())
        {
            ImproveCost _step = _simulate.GetEnhanceConsume();
            if (_costDust + _step.Cost_Dust > _dust || _costCoin + _step.Cost_Coin > _coin) { break; }
            _costDust += _step.Cost_Dust;
            _costCoin += _step.Cost_Coin;
            _simulate = _simulate.GetEq_ImproveOne();
        }
        iOut_TotalCost = new ImproveCost(_costCoin, _costDust);
        return _simulate;
    }
    #endregion

    #region 升星
    /// <summary>
    /// 升星的需求: the material items of the star-up setting with their required amounts, then the
    /// same-group pieces to consume (maxUPAmount of them, picked from unworn pieces, lowest
    /// first).
    /// </summary>
    public PromoteItem GetPromoteReqItem(Equip iEquip)
    {
        List<BagGoods> _request = new List<BagGoods>();
        List<Equip> _consume = new List<Equip>();
        EquipStarUpData _setting = iEquip.GetStarUpSetting();
        // With no star-up setting, both lists stay empty.
        if (_setting != null)
        {
            if (_setting.materialItemID1 != null && _setting.materialItemAmount1 > 0)
            {
                _request.Add(new Item(_setting.materialItemID1.itemID, _setting.materialItemAmount1));
            }
            if (_setting.materialItemID2 != null && _setting.materialItemAmount2 > 0)
            {
                _request.Add(new Item(_setting.materialItemID2.itemID, _setting.materialItemAmount2));
            }
            // Candidates are the unworn pieces of the same group other than this one, ordered from
            // weakest fighting power upward.
            List<Equip> _candidates = GetEquips_SameGroup_WithOut(iEquip.EquipDataSetting, new List<Equip>() { iEquip })
                .OrderBy(iCandidate => iCandidate.GetFightingPower()).ToList();
            // At most maxUPAmount pieces are taken, and fewer if fewer exist. Each chosen piece
            // goes into both the consume list and the shown request list.
            for (int i = 0; i < _setting.maxUPAmount && i < _candidates.Count; i++)
            {
                _consume.Add(_candidates[i]);
                _request.Add(_candidates[i]);
            }
        }
        return new PromoteItem(_request, _consume);
    }

    /// <summary>背包內的材料數量與可消耗的同群裝備都足夠升星</summary>
    public bool IsEnoughItemToPromote(Equip iEquip)
    {
        EquipStarUpData _setting = iEquip.GetStarUpSetting();
        // A piece at max star, or one with no star-up setting, cannot be promoted.
        if (iEquip.IsMaxStar() || _setting == null) { return false; }
        PromoteItem _req = GetPromoteReqItem(iEquip);
        foreach (BagGoods _goods in _req.Lzt_Request)
        {
            // Only item entries are checked against bag amounts here. Equipment entries in the
            // same list are covered by the count check below.
            Item _item = _goods as Item;
            if (_item != null && Singleton<ItemModule>.Ins.GetItem(_item.itemID).amount < _item.amount)
            {
                return false;
            }
        }
        // This is true only when the picked pieces reach maxUPAmount. With maxUPAmount 2 and a
        // single spare piece, it is false.
        return _req.Lzt_ConsumeEq.Count >= _setting.maxUPAmount;
    }
    #endregion

    #region 分解 / 繼承
    /// <summary>
    /// 分解返還: improve dust by tier, enhance level and colour (EquipBreakPowderData), and the
    /// materials of EquipBreakOreData.
    /// </summary>
    public BreakdownItem GetBreakdownEqReturnItem(Equip iEquip)
    {
        int _dust = 0;
        // The dust row is the first one that matches both the piece's tier and its current enhance
        // level. If no row matches, no dust is returned.
        EquipBreakPowderData _powder = Singleton<SettingsModule>.Ins.GetSettingsData<EquipBreakPowderData>().FirstOrDefault(iRow => iRow.equipTier == iEquip.Tier && iRow.enhnLV == iEquip.equipLV);
        if (_powder != null)
        {
            // Any quality that does not map to white, green, blue or purple falls through to the
            // gold column.
            switch (RPSUtility.Convert.GeteQualityDataBy(iEquip.eQuality))
            {
                case eQualityTypeData.White: _dust = _powder.dismantleWhite; break;
                case eQualityTypeData.Green: _dust = _powder.dismantleGreen; break;
                case eQualityTypeData.Blue: _dust = _powder.dismantleBlue; break;
                case eQualityTypeData.Purple: _dust = _powder.dismantlePurp; break;
                default: _dust = _powder.dismantleGold; break;
            }
        }

        List<Item> _return = new List<Item>();
        // Ore rows must match tier, quality and star, and list the part. A null attributeType in a
        // row matches any attribute. Only the first matching row is used, and with no match no
        // materials are returned.
        EquipBreakOreData _ore = Singleton<SettingsModule>.Ins.GetSettingsData<EquipBreakOreData>().FirstOrDefault(iRow =>
            iRow.equipTier == iEquip.Tier && iRow.equipQuality == iEquip.Qualty && iRow.starNow == iEquip.Star &&
            iRow.armorPart.Contains(iEquip.EquipPart) &&
            (iRow.attributeType == null || iRow.attributeType == iEquip.EquipDataSetting.attributeType));
        if (_ore != null)
        {
            if (_ore.materialItemID1 != null && _ore.materialItemAmount1 > 0) { _return.Add(new Item(_ore.materialItemID1.itemID, _ore.materialItemAmount1)); }
            if (_ore.materialItemID2 != null && _ore.materialItemAmount2 > 0) { _return.Add(new Item(_ore.materialItemID2.itemID, _ore.materialItemAmount2)); }
        }
        return new BreakdownItem(_dust, _return);
    }

    /// <summary>
    /// 繼承: the new piece takes the worn piece's enhance levels and stars. Costs are what the new
    /// piece needs to get there; the dust the worn piece holds beyond that is given back.
    /// </summary>
    public InheritItemAmout GetIneritSurplusItem(Equip iWearEquip, Equip iNewEquip)
    {
        InheritItemAmout _inherit = new InheritItemAmout();
        // The levels and stars to add are the gaps from the new piece up to the worn one, never
        // negative. Worn level 10 and new level 3 give 7 levels, and a new piece already above the
        // worn one gives 0.
        _inherit.ImproveLv = Mathf.Max(0, iWearEquip.equipLV - iNewEquip.equipLV);
        _inherit.PromoteStar = Mathf.Max(0, iWearEquip.Star - iNewEquip.Star);

        Equip _promote = new Equip(iNewEquip.equipID, iNewEquip.equipLV);
        // Star costs are summed by stepping through nextRankID from the new piece, stopping early
        // at max star. PromoteEqID is the ID reached, which is the new piece's own ID when no star
        // is added.
        for (int i = 0; i < _inherit.PromoteStar && !_promote.IsMaxStar(); i++)
        {
            _inherit.PromoteCost += _promote.GetPromoteCost();
            _promote = new Equip(_promote.EquipDataSetting.nextRankID, _promote.equipLV);
        }
        _inherit.PromoteEqID = _promote.equipID;

        int _newDust = 0;
        // The enhance walk starts from the new piece's own ID and level, not the promoted one. It
        // sums coin into ImproveCost and dust into what the new piece needs.
        Equip _improve = new Equip(iNewEquip.equipID, iNewEquip.equipLV);
        for (int i = 0; i < _inherit.ImproveLv && !_improve.IsMaxLv(); i++)
        {
            ImproveCost _step = _improve.GetEnhanceConsume();
            _inherit.ImproveCost += _step.Cost_Coin;
            _newDust += _step.Cost_Dust;
            _improve = _improve.GetEq_ImproveOne();
        }

        int _wearDust = 0;
        // The dust invested in the worn piece is rebuilt by enhancing a copy from level 0 up to
        // the worn piece's level, or up to max level if that comes first.
        Equip _worn = new Equip(iWearEquip.equipID, 0);
        while (_worn.equipLV < iWearEquip.equipLV && !_worn.IsMaxLv())
        {
            _wearDust += _worn.GetEnhanceConsume().Cost_Dust;
            _worn = _worn.GetEq_ImproveOne();
        }
        // The refund is the invested dust minus the dust the new piece needs, floored at zero.
        // With 300 invested and 120 needed, 180 is returned.
        _inherit.ImproveDustAmout = Mathf.Max(0, _wearDust - _newDust);
        return _inherit;
    }
    #endregion
}
