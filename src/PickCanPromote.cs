/*
 * Keeps only gems that are at max level and can also promote; the reported filter type is Promote.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PickCanPromote : Pick
{
    protected override IEnumerable<Gemstone> Implement_SortList(Gemstone[] iAry_NeedSortGems)
    {
        return iAry_NeedSortGems.Where(iGem => iGem.IsMaxLv && iGem.IsCanPromote);
    }

    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Promote;
    }
}
