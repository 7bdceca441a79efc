/*
 * Picks partners for the target gem: max-level gems with the same star and the same color, leaving
 * out the target itself; the reported filter type is None.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PickPromoteGem : SetGemPick
{
    protected override IEnumerable<Gemstone> Implement_SortList(Gemstone[] iAry_NeedSortGems)
    {
        var _targetGem = GetTargetGem();
        return iAry_NeedSortGems.Where(iGem => iGem.IsMaxLv && iGem.Star == _targetGem.Star && iGem.IsSameColorOf(_targetGem) && iGem != _targetGem);
    }

    public override eFilterGem GetFilterType()
    {
        return eFilterGem.None;
    }
}
