/*
 * Gives callers lists of compose entries and reports whether any compose recipe can be made right
 * now. Recipes for each compose type are built once from the settings table and cached under the
 * type's integer value, so later calls reuse the same ComposeResult objects. Start must create
 * this cache before any lookup. Equip alternatives for a recipe input are built fresh on every
 * call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComposeModule : DataModuleBase
{
    //--------------------------------------------------
    private Dictionary<int, List<ComposeReview>> m_dic_ComposeReview;

    //--------------------------------------------------

    public override void OnDataModuleMessage(params object[] iObjects)
    {
        Debug.LogWarning("NOT IMPLEMENT");
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
        Debug.LogWarning("NOT IMPLEMENT");
    }

    void Start()
    {
        m_dic_ComposeReview = new Dictionary<int, List<ComposeReview>>(10);
    }

    public List<ComposeReview> GetLzt_ComposeReviewBy(eComposeType ieComposeType)
    {
        List<ComposeReview> lzt_composeReview;
        // On a cache miss the list is built from the settings table and stored even when it is
        // empty, so a type with no rows is not looked up again.
        if (!m_dic_ComposeReview.TryGetValue((int)ieComposeType, out lzt_composeReview))
        {
            lzt_composeReview = new List<ComposeReview>(10);
            List<ComposeData> lzt_composeData = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<ComposeData>>(ExcelEnum.ComposeData.type, (int)ieComposeType, false);
            if (lzt_composeData != null)
            {
                foreach (ComposeData x in lzt_composeData)
                {
                    lzt_composeReview.Add(new ComposeResult(x));
                }
            }
            m_dic_ComposeReview.Add((int)ieComposeType, lzt_composeReview);
        }
        return lzt_composeReview;
    }

    /// <summary>
    /// Returns one ComposeResource for each equip in the same group as the input's equip, or an
    /// empty list for an input that is not an equip.
    /// </summary>
    public List<ComposeReview> GetLzt_ComposeReviewBy(ComposeResult.ResourceObj iResourceObj)
    {
        List<ComposeReview> lzt_composeReview = new List<ComposeReview>(10);
        if (iResourceObj.ComposeEquip != null)
        {
            foreach (Equip x in Singleton<EquipModule>.Ins.GetEquips_SameGroup(iResourceObj.ComposeEquip))
            {
                lzt_composeReview.Add(new ComposeResource(x));
            }
        }

        return lzt_composeReview;
    }

    public bool IsRedDotBy(eComposeType ieComposeType)
    {
        List<ComposeReview> lzt_Review = GetLzt_ComposeReviewBy(ieComposeType);
        foreach (var item in lzt_Review)
        {
            if (item.IsRedDot())
            {
                return true;
            }
        }
        return false;
    }

    public bool IsRedDot()
    {
        // Checks every compose type and stops at the first lit recipe; each type it reaches has
        // its cache filled along the way.
        foreach (eComposeType e in Enum.GetValues(typeof(eComposeType)))
        {
            if (IsRedDotBy(e))
            {
                return true;
            }
        }
        return false;
    }
}
