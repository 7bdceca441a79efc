/*
 * Keeps max-level gems with the target's star whose ID is among the sacrifice IDs of the target's
 * toned settings, leaving out the target itself.
 */
using System.Collections.Generic;
using System.Linq;

public class PickTonedGem : SetGemPick
{
    protected override IEnumerable<Gemstone> Implement_SortList(Gemstone[] iAry_NeedSortGems)
    {
        var _targetGem = GetTargetGem();
        var _tonedData = Singleton<GemstoneModule>.Ins.GetTonedSetting(_targetGem);
        // Sorted so BinarySearch gives a true membership test; a non-negative result means the ID
        // is present.
        var _lzt_ToneSettingId = _tonedData.Select(iData => iData.sacrificeGemstoneId).OrderBy(iData => iData).ToList();

        return iAry_NeedSortGems.Where(iGem => iGem.IsMaxLv && iGem.Star == _targetGem.Star && _lzt_ToneSettingId.BinarySearch(iGem.ID) >= 0 && iGem != _targetGem);
    }

    public override eFilterGem GetFilterType()
    {
        return eFilterGem.None;
    }
}
