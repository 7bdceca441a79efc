/*
 * Builds reward previews from draw-machine IDs, reward settings rows, raw object IDs or a
 * GetObjClass. Each source is first flattened by the generic GetLztData into private Adapter
 * records, each an object ID plus a drop amount. ToPreviewObjData then sorts those records into
 * role, item and equipment buckets of PreviewBase wrappers and orders each bucket with the
 * wrappers' CompareTo. MergePreviewObj joins the buckets into one list, while GetID2GetObjClass
 * turns the same records into a GeneralObjClass of real objects. GetDrawCardReward depends on
 * Start having loaded the single-draw table first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;

public class PreviewModule : DataModuleBase
{
    public static PreviewModule Ins { get { return Singleton<PreviewModule>.Ins; } }
    public PreviewModule()
    {
    }

    /// <summary>
    /// Neither this hook nor OnPrepareForGameRestart is supported; both throw
    /// NotSupportedException, so the module cannot take part in message dispatch or restart
    /// preparation.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects)
    {
        throw new NotSupportedException();
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Cached DrawSingleData table. While Start has not run it is null, GetLztData treats it as
    /// empty, and GetDrawCardReward returns empty buckets.
    /// </summary>
    List<DrawSingleData> m_lzt_SingleDrawReward;
    void Start()
    {
        m_lzt_SingleDrawReward = Singleton<SettingsModule>
            .Ins
            .GetSettingsData<DrawSingleData>();
    }

    /// <summary>
    /// One bucket per preview kind, each filled and sorted by ToPreviewObjData.
    /// </summary>
    public class PreviewObjData
    {
        public List<PreviewModule.PreviewBase> Lzt_PreviewEq = new List<PreviewModule.PreviewBase>(10);
        public List<PreviewModule.PreviewBase> Lzt_PreviewItem = new List<PreviewModule.PreviewBase>(10);
        public List<PreviewModule.PreviewBase> Lzt_PreviewRole = new List<PreviewModule.PreviewBase>(10);
    }

    /// <summary>
    /// Looks up the machine row by primary key and gathers its three single-draw phase IDs and its
    /// ten-draw ID into a set, where duplicates collapse. It keeps every DrawSingleData row whose
    /// drawID is in that set and maps it to its objectID; other rows yield null, which GetLztData
    /// drops. DropAmount stays 0 on every record.
    /// </summary>
    public PreviewObjData GetDrawCardReward(int iDrawMachineID)
    {
        DrawMachineData _iCurrentDrawMachine = Singleton<SettingsModule>
            .Ins
            .GetSettingsObj_ByPrimaryKey<DrawMachineData>(ExcelEnum.DrawMachineData.drawMachineID, iDrawMachineID);

        HashSet<int> _hashSet_ID = new HashSet<int>();
        _hashSet_ID.Add(_iCurrentDrawMachine.drawSinglePhase1);
        _hashSet_ID.Add(_iCurrentDrawMachine.drawSinglePhase2);
        _hashSet_ID.Add(_iCurrentDrawMachine.drawSinglePhase3);
        _hashSet_ID.Add(_iCurrentDrawMachine.drawTenReward);

        List<Adapter> _lzt_RewardID = new List<Adapter>();
        _lzt_RewardID.AddRange(GetLztData(m_lzt_SingleDrawReward, iSingle => 
            _hashSet_ID.Contains(iSingle.drawID) ? 
            new Adapter() { ObjId = iSingle.objectID } : 
            null)
        );

        // Adapter equality and hashing use only ObjId, so an object reachable from several draw
        // phases appears once, and the first record added is the one kept.
        HashSet<Adapter> _hashSet_DistinctRewardID = new HashSet<Adapter>();
        foreach (var _info in _lzt_RewardID)
        {
            _hashSet_DistinctRewardID.Add(_info);
        }

        return ToPreviewObjData(new List<Adapter>(_hashSet_DistinctRewardID));
    }

    /// <summary>
    /// Wraps each ID one-to-one without removing duplicates; DropAmount stays 0, so an item preview
    /// built here carries amount 0.
    /// </summary>
    public PreviewObjData GetPreviewObjDataBy(int[] iAry_ObjID)
    {
        List<Adapter> _lztAdapter = new List<Adapter>(5);
        foreach (var _iReward in iAry_ObjID)
        {
            _lztAdapter.Add(new Adapter() { ObjId = _iReward });
        }

        return ToPreviewObjData(_lztAdapter);
    }

    public List<PreviewBase> GetLzt_PreviewBaseBy(int[] iAry_ObjID)
    {
        PreviewObjData _previewObjData = this.GetPreviewObjDataBy(iAry_ObjID);
        return MergePreviewObj(_previewObjData);
    }

    public List<PreviewBase> GetLzt_PreviewBaseBy(List<OtherRewardData> iLzt_OtherRewardSettings)
    {
        PreviewObjData _previewObjData = ToPreviewObjData(this.GetLztData(iLzt_OtherRewardSettings));
        return MergePreviewObj(_previewObjData);
    }

    public List<PreviewBase> GetLzt_PreviewBaseBy(GetObjClass iGetObjClass)
    {
        PreviewObjData _previewObjData = ToPreviewObjData(this.GetLztData(iGetObjClass));
        return MergePreviewObj(_previewObjData);
    }

    /// <summary>
    /// Joins the already sorted buckets in a fixed order: equipment, then items, then roles. There
    /// is no sort across buckets, so a low-quality equip still comes before every item.
    /// </summary>
    List<PreviewBase> MergePreviewObj(PreviewObjData iPreviewObjData)
    {
        List<PreviewBase> _lzt_CostItem = new List<PreviewBase>(10);
        _lzt_CostItem.AddRange(iPreviewObjData.Lzt_PreviewEq);
        _lzt_CostItem.AddRange(iPreviewObjData.Lzt_PreviewItem);
        _lzt_CostItem.AddRange(iPreviewObjData.Lzt_PreviewRole);

        return _lzt_CostItem;
    }

    /// <summary>
    /// Turns reward settings into real objects instead of previews, and unlike the preview path it
    /// keeps gem IDs.
    /// </summary>
    public GeneralObjClass GetObj_OtherRewardSetting(List<OtherRewardData> iLzt_OtherRewardSettings)
    {
        return GetID2GetObjClass(GetLztData(iLzt_OtherRewardSettings));
    }

    /// <summary>
    /// Each settings row becomes one record from chgToObjID and maxAmount; no row is filtered out
    /// because this selector never returns null.
    /// </summary>
    List<Adapter> GetLztData(List<OtherRewardData> iLzt_OtherRewardSettings)
    {
        return GetLztData(iLzt_OtherRewardSettings, iOtherRewardSetting => new Adapter()
        {
            ObjId = iOtherRewardSetting.chgToObjID,
            DropAmount = iOtherRewardSetting.maxAmount
        }
        );
    }

    /// <summary>
    /// Equipment and roles count as one each, and items carry their own itemAmount. Records are
    /// appended as equips, roles, then items, but ToPreviewObjData re-buckets them, so this order
    /// does not reach the result.
    /// </summary>
    List<Adapter> GetLztData(GetObjClass iGetObjClass)
    {
        List<Adapter> _iGenericType = new List<Adapter>(10);
        _iGenericType.AddRange(GetLztData(iGetObjClass.equipList, iEqClz => new Adapter()
        {
            ObjId = iEqClz.equipID,
            DropAmount = 1
        }
        ));
        _iGenericType.AddRange(GetLztData(iGetObjClass.roleList, iRoleClz => new Adapter()
        {
            ObjId = iRoleClz.roleID,
            DropAmount = 1
        }
        ));
        _iGenericType.AddRange(GetLztData(iGetObjClass.itemList, iItemClz => new Adapter()
        {
            ObjId = iItemClz.itemID,
            DropAmount = iItemClz.itemAmount
        }
        ));
        return _iGenericType;
    }

    /// <summary>
    /// Applies the selector to each element and keeps only non-null results, so the selector also
    /// acts as a filter. A null source list yields an empty list instead of throwing.
    /// </summary>
    List<Adapter> GetLztData<T>(List<T> iLzt_Generic, Func<T, Adapter> iPredicateFunc)
    {
        List<Adapter> _lzt_Rewards = new List<Adapter>();

        if (iLzt_Generic != null)
            foreach (var _itemData in iLzt_Generic)
            {
                Adapter _getObj = iPredicateFunc(_itemData);

                if (_getObj != null)
                {
                    _lzt_Rewards.Add(_getObj);
                }
            }

        return _lzt_Rewards;
    }

    /// <summary>
    /// Classifies each ID by the first check that matches, in the order role, item, equipment; an
    /// ID that matches none of them, gem IDs included, produces no preview. Each bucket is then
    /// sorted through PreviewBase's IComparable implementation.
    /// </summary>
    PreviewObjData ToPreviewObjData(List<Adapter> iLzt_RewardID)
    {
        PreviewObjData _previewObjData = new PreviewObjData();

        foreach (var _info in iLzt_RewardID)
        {
            if (ExtendFunction.IsRoleMain(_info.ObjId))
            {
                _previewObjData.Lzt_PreviewRole.Add(new PreviewRole(new RoleMain(_info.ObjId)));
            }
            else if (ExtendFunction.IsItem(_info.ObjId))
            {
                _previewObjData.Lzt_PreviewItem.Add(new PreviewItem(new Item(_info.ObjId, _info.DropAmount)));
            }
            else if (ExtendFunction.IsEquip(_info.ObjId))
            {
                _previewObjData.Lzt_PreviewEq.Add(new PreviewEq(new Equip(_info.ObjId, 1))); 
            }
        }

        _previewObjData.Lzt_PreviewRole.Sort();
        _previewObjData.Lzt_PreviewItem.Sort();
        _previewObjData.Lzt_PreviewEq.Sort();

        return _previewObjData;
    }

    /// <summary>
    /// Uses the same classification as ToPreviewObjData plus a gem branch, and builds game objects
    /// directly. Equipment gets a fixed second argument of 1 and gems get fixed extra arguments, so
    /// DropAmount only reaches items.
    /// </summary>
    GeneralObjClass GetID2GetObjClass(List<Adapter> iLzt_RewardID)
    {
        GeneralObjClass _generatObjClass = new GeneralObjClass();

        foreach (var _info in iLzt_RewardID)
        {
            if (ExtendFunction.IsRoleMain(_info.ObjId))
            {
                RoleMain _newObj = new RoleMain(_info.ObjId);
                _generatObjClass.roleList.Add(_newObj);
            }
            else if (ExtendFunction.IsItem(_info.ObjId))
            {
                Item _newObj = new Item(_info.ObjId, _info.DropAmount);
                _generatObjClass.itemList.Add(_newObj);
            }
            else if (ExtendFunction.IsEquip(_info.ObjId))
            {
                Equip _newObj = new Equip(_info.ObjId, 1);
                _generatObjClass.equipList.Add(_newObj);
            }
            else if (ExtendFunction.IsGem(_info.ObjId))
            {
                Gemstone _newObj = new Gemstone(_info.ObjId, (byte)0, 0, -1); 
                _generatObjClass.gemList.Add(_newObj);
            }
        }

        return _generatObjClass;
    }

    /// <summary>
    /// Starts from the initial role for the info row and follows GetNextStepRoleMain while
    /// IsExistNextStepModel reports another step, collecting every stage. It then orders the stages
    /// by eQuality ascending.
    /// </summary>
    public List<RoleMain> GetRoleListByInfo(RoleInfoData iRoleinfo)
    {
        RoleMain iSettingRole = RoleMain.GetInitialRole(iRoleinfo);

        List<RoleMain> lzt_Role = new List<RoleMain>() {iSettingRole };
        while (iSettingRole.IsExistNextStepModel())
        {
            iSettingRole = iSettingRole.GetNextStepRoleMain();
            lzt_Role.Add(iSettingRole);
        }

        lzt_Role.Sort((iRole1, iRole2) => iRole1.eQuality.CompareTo(iRole2.eQuality));

        return lzt_Role;
    }

    public List<RoleMain> GetAllRoleList()
    {
        // Rows whose initialRoleMainID is -1 are excluded; the rest are resolved through
        // RoleMainModule and ordered by RoleInfoID ascending.
        List<RoleInfoData> _roleInfoDatas = Singleton<SettingsModule>.Ins.GetSettingsData<RoleInfoData>().Where(_info => _info.initialRoleMainID != -1).ToList();

        List<RoleMain> _lzt_RoleMain = new List<RoleMain>();

        foreach (var _data in _roleInfoDatas)
        {
            _lzt_RoleMain.Add(Singleton<RoleMainModule>.Ins.GetRoleByInfoID(_data.roleID));
        }

        _lzt_RoleMain.Sort((iRole1, iRole2) => iRole1.RoleInfoID.CompareTo(iRole2.RoleInfoID));

        return _lzt_RoleMain;
    }
    
    /// <summary>
    /// Common base for the preview wrappers. Count defaults to 0, and SID throws unless a subclass
    /// overrides it, which PreviewRole does not.
    /// </summary>
    public abstract class PreviewBase : IComparable
    {
        public virtual int Count()
        {
            return 0;
        }

        public virtual int SID
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public abstract int CompareTo(object obj);
    }

    /// <summary>
    /// Flattened reward record. Because equality and hashing use ObjId alone, a HashSet collapses
    /// records for the same object whatever their DropAmount.
    /// </summary>
    private class Adapter
    {
        public int ObjId;
        public int DropAmount;

        public override int GetHashCode()
        {
            return ObjId;
        }

        public override bool Equals(object obj)
        {
            return this.ObjId.Equals((obj as Adapter).ObjId);
        }
    }

    public abstract class PreviewReward<T> : PreviewBase
    {
        private T m_drawResult;
        public PreviewReward(T iDrawResult)
        {
            this.m_drawResult = iDrawResult;
        }

        public T ToReward()
        {
            return m_drawResult;
        }

        /// <summary>
        /// Returns true when the two values tie and always outputs their CompareTo result. In a
        /// chain of such calls joined by &amp;&amp;, the out value ends up holding the first
        /// non-zero comparison.
        /// </summary>
        protected bool IsEqual(int iValue1, int iValue2, out int iOut_CompareValue)
        {
            iOut_CompareValue = iValue1.CompareTo(iValue2);
            return iOut_CompareValue == 0;
        }

        protected abstract int CompareTo(T iGenericData);

        /// <summary>
        /// Unwraps the other preview's reward and passes it to the typed comparison; List.Sort
        /// reaches this method through IComparable.
        /// </summary>
        public override int CompareTo(object iDataObj)
        {
            return CompareTo((iDataObj as PreviewReward<T>).ToReward());
        }
    }

    public sealed class PreviewEq : PreviewReward<Equip>
    {
        int m_cacheEquipAmount = -1;
        int m_cacheEquipGroupAmount;

        public PreviewEq(Equip iEquip) : base(iEquip)
        {
        }

        /// <summary>
        /// Orders by quality descending, then tier descending, then equipment part ascending, then
        /// equipID descending. Example: with this quality 3 and the other quality 5, IsEqual(5, 3)
        /// sets _compareValue to 1, so this equip sorts after the higher-quality one.
        /// Short-circuiting stops at the first key that differs.
        /// </summary>
        protected override int CompareTo(Equip iEquip2)
        {
            int _compareValue;
            if (IsEqual(iEquip2.Qualty, ToReward().Qualty, out _compareValue) && IsEqual(iEquip2.Tier, ToReward().Tier, out _compareValue) &&
                IsEqual(ToReward().EquipPart, iEquip2.EquipPart, out _compareValue))
            {
                return iEquip2.equipID.CompareTo(ToReward().equipID);
            }
            return _compareValue;
        }

        public override string ToString()
        {
            return ToReward().Name;
        }

        /// <summary>
        /// Recomputes the group count only when EquipModule's total equipment amount differs from
        /// the cached total, and the starting value of -1 forces a computation on the first call. A
        /// change that leaves the total unchanged returns the old group count.
        /// </summary>
        public override int Count()
        {
            int _cacheEquipAmount = Singleton<EquipModule>.Ins.GetEquipAmount_All();
            //確保計數不會重複算
            if (m_cacheEquipAmount != _cacheEquipAmount)
            {
                m_cacheEquipAmount = _cacheEquipAmount;
                m_cacheEquipGroupAmount = Singleton<EquipModule>.Ins.GetCount_SameGroup(ToReward().EquipDataSetting);
            }
            return m_cacheEquipGroupAmount;
        }

        public override int SID
        {
            get
            {
                return ToReward().numberSerialID;
            }
        }
    }

    public sealed class PreviewItem : PreviewReward<Item>
    {
        public PreviewItem(Item iItem) : base(iItem)
        {
        }

        /// <summary>
        /// Sorts by quality descending, then itemID descending. Both comparisons put the other item
        /// first, which reverses the natural order.
        /// </summary>
        protected override int CompareTo(Item iItem2)
        {
            int _compareValue;
            if (IsEqual((int)iItem2.eQuality, (int)ToReward().eQuality, out _compareValue))
            {
                return iItem2.itemID.CompareTo(ToReward().itemID);
            }
            return _compareValue;
        }

        public override string ToString()
        {
            return ToReward().Name;
        }

        /// <summary>
        /// Reports the amount held in ItemModule for this itemID, not the preview's own amount.
        /// </summary>
        public override int Count()
        {
            return Singleton<ItemModule>.Ins.GetItem(ToReward().itemID).amount;
        }

        public override int SID
        {
            get
            {
                return ToReward().serialID;
            }
        }
    }

    public sealed class PreviewRole : PreviewReward<RoleMain>
    {
        public PreviewRole(RoleMain iRole) : base(iRole)
        {
        }

        /// <summary>
        /// Roles with roleSort 3 or more go after those with roleSort 2 or less; for example, this
        /// roleSort 4 against another roleSort 1 returns 1. Within the same group, roles sort by
        /// initialStar descending, then by RoleInfoID descending.
        /// </summary>
        protected override int CompareTo(RoleMain iRole2)
        {
            if (ToReward().InfoSetting.roleSort > 2 && iRole2.InfoSetting.roleSort < 3)
            {
                return 1;
            }
            else if (ToReward().InfoSetting.roleSort < 3 && iRole2.InfoSetting.roleSort > 2)
            {
                return -1;
            }

            int _compareValue;
            if (IsEqual(iRole2.InfoSetting.initialStar, ToReward().InfoSetting.initialStar, out _compareValue))
            {
                return iRole2.RoleInfoID.CompareTo(ToReward().RoleInfoID);
            }
            return _compareValue;
        }
        public override string ToString()
        {
            return ToReward().Name;
        }
    }
}
