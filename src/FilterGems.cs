/*
 * Selects and orders gemstones for display. The factory methods map a filter enum to a filter
 * object, and every filter shown here returns its gems sorted by the one shared comparison in
 * AllGemstoneInBag. Pick subclasses first narrow the input through Implement_SortList, then copy
 * the survivors into a list and sort it, while AllGemstoneInBag sorts the whole input. The array
 * form of GetSortGemsBy is an explicit interface member, reachable only through an IGemFilter
 * reference, and simply converts the list result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class FilterGems
{
    public static IGemFilter GetFilter(eFilterGem iSort)
    {
        // Unmapped enum values return null, so callers must check the result before use.
        switch (iSort)
        {
            case eFilterGem.All:
                return new AllGemstoneInBag();
            case eFilterGem.OrignalGroup:
                return new PickOrignalGroup();
            case eFilterGem.TonedGroup:
                return new PickTonedGroup();
            case eFilterGem.ColorfulGroup:
                return new PickColorfulGroup();
            case eFilterGem.Red:
                return new PickRedGem();
            case eFilterGem.Blue:
                return new PickBlueGem();
            case eFilterGem.Yellow:
                return new PickYellowGem();
            case eFilterGem.Orange:
                return new PickOrangeGem();
            case eFilterGem.Purple:
                return new PickPurpleGem();
            case eFilterGem.Green:
                return new PickGreenGem();
            case eFilterGem.Colorful:
                return new PickColorfulGem();
            case eFilterGem.Promote:
                return new PickCanPromote();
            default:
                return null;
        }
    }


    /// <summary>
    /// The same null-on-unknown rule applies to the target gem filters, which implement
    /// ISetTargetGemFilter rather than IGemFilter.
    /// </summary>
    public static ISetTargetGemFilter GetFilter(eFilterTargetGem iSort)
    {
        switch (iSort)
        {
            case eFilterTargetGem.StuffGem_Promote:
                return new PickPromoteGem();
            case eFilterTargetGem.StuffGem_Toned:
                return new PickTonedGem();
            default:
                return null;
        }
    }
}


public class AllGemstoneInBag : IGemFilter
{
    Gemstone[] IGemFilter.GetSortGemsBy(Gemstone[] iAry_NeedSortGems)
    {
        return GetListSortGemsBy(iAry_NeedSortGems).ToArray();
    }

    public List<Gemstone> GetListSortGemsBy(Gemstone[] iAry_NeedSortGems)
    {
        // The input array is copied before sorting, so the caller's array order is left untouched.
        List<Gemstone> _sortResult = new List<Gemstone>(iAry_NeedSortGems);
        _sortResult.Sort(SortRule);
        return _sortResult;
    }

    public eFilterGem GetFilterType()
    {
        return eFilterGem.All;
    }

    //靜態是為了讓filter們共享一組comparer (rule)
    public static Comparison<Gemstone> SortRule = (Gemstone iGem_1, Gemstone iGem_2) =>
    {
        // Keys in priority order are: higher Star first, then lower ColorID, then higher Lv, then
        // lower MainPropertyID. For example, a 5 star gem precedes any 4 star gem, and two 5 star
        // gems of the same color at Lv 10 and Lv 3 put Lv 10 first. Gems equal on all four keys
        // may come out in any order, since List.Sort is not stable.
        int star = iGem_2.Star.CompareTo(iGem_1.Star);
        int color_ = iGem_1.Setting.ColorID.CompareTo(iGem_2.Setting.ColorID);
        int property = iGem_1.Setting.MainPropertyID.CompareTo(iGem_2.Setting.MainPropertyID);
        int lv = iGem_2.Lv.CompareTo(iGem_1.Lv);
        if (star == 0)
        {
            if (color_ == 0)
            {
                if (lv == 0)
                {
                    return property;
                }
                return lv;
            }
            return color_;
        }
        return star;
    };
}

public abstract class Pick : IGemFilter
{
    public List<Gemstone> GetListSortGemsBy(Gemstone[] iAry_NeedSortGems)
    {
        // The narrowed sequence is materialized into a new list here, so the lazy Where from
        // subclasses is evaluated exactly once.
        List<Gemstone> _sortResult = new List<Gemstone>(
            Implement_SortList(iAry_NeedSortGems));
        _sortResult.Sort(AllGemstoneInBag.SortRule);
        return _sortResult;
    }

    Gemstone[] IGemFilter.GetSortGemsBy(Gemstone[] iAry_NeedSortGems)
    {
        return GetListSortGemsBy(iAry_NeedSortGems).ToArray();
    }

    public abstract eFilterGem GetFilterType();

    protected abstract IEnumerable<Gemstone> Implement_SortList(Gemstone[] iAry_NeedSortGems);
}


public abstract class PickGroup : Pick
{
    private int GetGroup()
    {
        // The group number is the numeric value of the filter enum, so the eFilterGem values used
        // for group filters must equal the group IDs in the gem settings.
        return (int)this.GetFilterType();
    }

    protected override IEnumerable<Gemstone> Implement_SortList(Gemstone[] iAry_NeedSortGems)
    {
        int _group = this.GetGroup();
        // Where is lazy and is evaluated when the base class builds its list.
        return iAry_NeedSortGems.Where(iGem => iGem.Setting.group == _group);
    }
}

public class PickOrignalGroup : PickGroup
{
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.OrignalGroup;
    }
}

public class PickTonedGroup : PickGroup
{
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.TonedGroup;
    }
}

public class PickColorfulGroup : PickGroup
{
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.ColorfulGroup;
    }
}
