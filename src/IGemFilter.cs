/*
 * Each filter takes an array of gems and returns them filtered and sorted, either as an array or
 * as a List.
 */
using System.Collections.Generic;

/// <summary>
/// 寶石篩選：篩出符合條件的寶石並排序
/// </summary>
public interface IGemFilter
{
    Gemstone[] GetSortGemsBy(Gemstone[] iAry_NeedSortGems);

    List<Gemstone> GetListSortGemsBy(Gemstone[] iAry_NeedSortGems);
}
