/*
 * Models what the compose screen shows, with each target and recipe exposed as a preview object.
 * ComposeReview is the shared base, and its type checks and bag conversion all go through
 * ToReview. ComposeResource wraps one fixed equip or item. ComposeResult takes a ComposeData
 * recipe and builds a ResultObj for the output and one ResourceObj for each required input. Each
 * ResourceObj loads the goods the player holds from the item or equip module, and the held and
 * required counts drive the red dot and the maximum compose count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 合成邏輯，
/// 背包為 Serial 為單位
/// </summary>
public abstract class ComposeReview
{
    /// <summary>
    /// 轉換為預覽物件，物品只會有Item，合成期中允許
    /// </summary>
    /// <returns></returns>
    public abstract PreviewModule.PreviewBase ToReview();

    protected ComposeReview() { }

    /// <summary>
    /// Defaults to false; ComposeResult overrides it with an input check.
    /// </summary>
    public virtual bool IsRedDot()
    {
        return false;
    }


    /// <summary>
    /// Converts the preview to its goods; it returns null when the preview is neither an item nor
    /// an equip preview, which includes a null preview.
    /// </summary>
    public BagGoods ToBagObj()
    {
        var lzt_Base = this.ToReview();
        if (lzt_Base is PreviewModule.PreviewItem)
        {
            return (lzt_Base as PreviewModule.PreviewItem).ToReward();
        }
        else if (lzt_Base is PreviewModule.PreviewEq)
        {
            return (lzt_Base as PreviewModule.PreviewEq).ToReward();
        }
        return null;
    }


    /// <summary>
    /// Calls ToReview on every check, so the answer follows whatever preview the subclass returns
    /// at that moment.
    /// </summary>
    public bool IsEquip()
    {
        return this.ToReview() is PreviewModule.PreviewEq;
    }

    public bool IsItem()
    {
        return this.ToReview() is PreviewModule.PreviewItem;
    }
}

/// <summary>
/// 目前確定合成之目標物
/// </summary>
public sealed class ComposeResource : ComposeReview
{
    private PreviewModule.PreviewBase m_previewBase;

    public ComposeResource(Equip iEquip)
        : this(new PreviewModule.PreviewEq(iEquip))
    {

    }

    public ComposeResource(Item iItem)
        : this(new PreviewModule.PreviewItem(iItem))
    {

    }

    /// <summary>
    /// Both public constructors wrap their goods in the matching preview type and then share this
    /// constructor.
    /// </summary>
    private ComposeResource(PreviewModule.PreviewBase iPreviewBase)
    {
        m_previewBase = iPreviewBase;
    }


    public override PreviewModule.PreviewBase ToReview()
    {
        return m_previewBase;
    }
}

public sealed class ComposeResult : ComposeReview
{
    /// <summary>
    /// 資料來自參考Settings Module 之ComposeSetting，
    /// 此為建構合成的基礎
    /// </summary>
    private ComposeData m_composeSetting;

    /// <summary>
    /// 顯示用的資料來源
    /// </summary>
    private List<ResourceObj> m_lzt_ResourceObjs;

    /// <summary>
    /// 顯示用的合成結果資料來源
    /// </summary>
    private ResultObj m_resultObj;

    /// <summary>
    /// Builds the result preview before the inputs; the capacity of 6 is only a starting size, not
    /// a limit.
    /// </summary>
    public ComposeResult(ComposeData iComposeSetting)
    {
        this.m_composeSetting = iComposeSetting;
        this.m_resultObj = new ResultObj(this.m_composeSetting.ResultSetting);
        this.m_lzt_ResourceObjs = new List<ResourceObj>(6);
        OnSetResourceObjs();
    }

    /// <summary>
    /// Rebuilds the input list from the recipe, so each call creates new ResourceObj instances, and
    /// each new instance loads the held goods again.
    /// </summary>
    public void OnSetResourceObjs()
    {
        if (m_lzt_ResourceObjs.Count > 0)
        {
            m_lzt_ResourceObjs.Clear();
        }
        foreach (var item in m_composeSetting.GetLzt_ResourceObj())
        {
            m_lzt_ResourceObjs.Add(new ResourceObj(item));
        }
    }

    public void OnUpdateCount_ResultObj()
    {
        m_resultObj.PreviewObj.Count();
    }

    public int ID
    {
        get { return m_composeSetting.composeID; }
    }

    public string Name
    {
        get
        {
            return this.ToReview().ToString();
        }
    }

    public bool IsComposeEq()
    {
        return this.m_composeSetting.IsComposeEquip();
    }

    /// <summary>
    /// Reads the count from the result preview; for item outputs, ResultObj created that preview
    /// with the recipe's output count.
    /// </summary>
    public int GetCount_ResultObj()
    {
        return this.ToReview().Count();
    }

    public List<ResourceObj> GetLzt_ResourceObj()
    {
        return m_lzt_ResourceObjs;
    }

    public ResultObj GetResultObj()
    {
        return m_resultObj;
    }

    public override PreviewModule.PreviewBase ToReview()
    {
        return this.GetResultObj().PreviewObj;
    }

    /// <summary>
    /// Lit only when the recipe has at least one input and every input is held in at least the
    /// required amount; a recipe with no inputs stays unlit.
    /// </summary>
    public override bool IsRedDot()
    {
        foreach (var item in m_lzt_ResourceObjs)
        {
            if (item.IsNotEnough())
            {
                return false;
            }
        }
        return m_lzt_ResourceObjs.Count > 0;
    }

    /// <summary>
    /// Takes the smallest number of whole crafts any single input allows. For example, holding 7 of
    /// 3 required allows 2 and holding 10 of 2 required allows 5, so the result is 2. With no
    /// inputs, the start value is 0 and the loop never runs, so the result is 0.
    /// </summary>
    public int GetMaxComposeCount()
    {
        int count = (m_lzt_ResourceObjs.Count > 0 ? int.MaxValue : 0);
        foreach (var item in m_lzt_ResourceObjs)
        {
            int result = item.GetCanComposeCount();
            if (result < count)
            {
                count = result;
            }
        }
        return count;
    }

    public class ResultObj
    {
        private PreviewModule.PreviewBase m_previewObj;
        private int m_composeResultCount;

        /// <summary>
        /// Item outputs are previewed with the recipe's count, while equip outputs pass 1 to Equip;
        /// a setting of any other type leaves the preview null.
        /// </summary>
        public ResultObj(ComposeProgram iComposeProgram)
        {
            m_composeResultCount = iComposeProgram.Count;
            if (iComposeProgram.Setting is ItemData)
            {
                m_previewObj = new PreviewModule.PreviewItem(new Item((iComposeProgram.Setting as ItemData).itemID, m_composeResultCount));
            }
            else if (iComposeProgram.Setting is EquipData)
            {
                m_previewObj = new PreviewModule.PreviewEq(new Equip((iComposeProgram.Setting as EquipData).equipID, 1));
            }
        }

        public PreviewModule.PreviewBase PreviewObj
        {
            get { return m_previewObj; }
        }

        public int ComposeCount
        {
            get { return m_composeResultCount; }
        }
    }

    public class ResourceObj
    {
        private PreviewModule.PreviewBase m_previewObj;
        private ComposeProgram m_composeRescource;

        public ResourceObj(ComposeProgram iComposeRescource)
        {
            m_composeRescource = iComposeRescource;
            SetObjSettingFormModule();
        }

        public PreviewModule.PreviewBase PreviewObj
        {
            get { return m_previewObj; }
        }

        /// <summary>
        /// 欲合成的要求數量
        /// </summary>
        public int ComposeRequestCount
        {
            // The amount needed for one craft, taken from the recipe program.
            get { return m_composeRescource.Count; }
        }

        public EquipData ComposeEquip
        {
            get { return m_composeRescource.Setting as EquipData; }
        }

        /// <summary>
        /// 目前持有的數量
        /// </summary>
        public int CurrentCount
        {
            get
            {
                // Read from the preview on every access rather than stored in this object.
                return m_previewObj.Count();
            }
        }

        /// <summary>
        /// 可以合成多少個
        /// </summary>
        /// <returns></returns>
        public int GetCanComposeCount()
        {
            // Integer division rounds down, so holding 7 with 3 required gives 2.
            return CurrentCount / ComposeRequestCount;
        }

        public bool IsNotEnough()
        {
            return CurrentCount < ComposeRequestCount;
        }

        public void SetObjSettingFormModule()
        {
            // Loads held goods only when there is no preview yet or its SID is negative, so a
            // preview with a valid SID survives later calls. Item inputs are looked up by item ID
            // and equip inputs by their EquipData; a null setting only logs an error and leaves
            // the preview unset.
            if (m_previewObj == null || m_previewObj.SID < 0)
            {
                if (IsItem())
                {
                    Item lzt_item = Singleton<ItemModule>.Ins.GetItem((m_composeRescource.Setting as ItemData).itemID);
                    SetResource(new PreviewModule.PreviewItem(lzt_item));
                }
                else if (IsEquip())
                {
                    Equip lzt_equip = Singleton<EquipModule>.Ins.GetEquip(m_composeRescource.Setting as EquipData);
                    SetResource(new PreviewModule.PreviewEq(lzt_equip));
                }
                else if (m_composeRescource.Setting == null)
                {
                    Debug.LogError("關聯異常，請確認登入時是否有ComposeData表的檢查錯誤");
                }
            }
        }

        public void SetResource(PreviewModule.PreviewBase iPreviewObj)
        {
            m_previewObj = iPreviewObj;
        }

        public void OnCheckState()
        {
            // Marks the held goods as selected. The cast follows the recipe setting's type, so it
            // relies on the preview having been loaded with the matching preview type.
            if (IsEquip())
            {
                SetCheckState((PreviewObj as PreviewModule.PreviewEq).ToReward());
            }
            else if (IsItem())
            {
                SetCheckState((PreviewObj as PreviewModule.PreviewItem).ToReward());
            }
        }

        public bool IsEquip()
        {
            return m_composeRescource.Setting is EquipData;
        }

        public bool IsItem()
        {
            return m_composeRescource.Setting is ItemData;
        }

        public bool IsComposeEqFragment()
        {
            // True only for item inputs whose ItemData reports equip pieces; equip inputs return
            // false.
            if (IsItem())
            {
                return (m_composeRescource.Setting as ItemData).IsEquipPieces();
            }
            return false;
        }

        public Equip ToEquip()
        {
            return (PreviewObj as PreviewModule.PreviewEq).ToReward();
        }

        public Item ToItem(int iComposeCount)
        {
            var lzt_Item_New = (PreviewObj as PreviewModule.PreviewItem).ToReward();
            // Builds a new Item with the held item's serial and item IDs and an amount for
            // iComposeCount crafts; 3 crafts needing 4 each gives 12.
            return new Item(lzt_Item_New.serialID, lzt_Item_New.itemID, iComposeCount * ComposeRequestCount);
        }

        private void SetCheckState(BagGoods iBagGoods)
        {
            iBagGoods.beSelected = true;
        }
    }

}
