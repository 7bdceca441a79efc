/*
 * Base for filters that need a target gem. TargetGem stores the gem and returns this filter so the
 * calls can chain; a later filter call runs the subclass query and sorts the result with the bag's
 * sort rule.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 需要被指派的寶石(TargetGem)
/// </summary>
public abstract class SetGemPick : ISetTargetGemFilter, IGemFilter
{
    Gemstone m_targetGem;

    public abstract eFilterGem GetFilterType();

    public List<Gemstone> GetListSortGemsBy(Gemstone[] iAry_NeedSortGems)
    {
        // Without a target, logs a warning and returns every input gem, neither filtered nor
        // sorted.
        if (m_targetGem != null)
        {
            var _list = new List<Gemstone>(Implement_SortList(iAry_NeedSortGems));
            _list.Sort(AllGemstoneInBag.SortRule);
            return _list;
        }
        else
        {
            Debug.LogWarning("base.m_targetGem can't null, Please Use TargetGem(...) to set value~");

            return new List<Gemstone>(iAry_NeedSortGems);
        }
    }

    protected abstract IEnumerable<Gemstone> Implement_SortList(Gemstone[] iAry_NeedSortGems);


    Gemstone[] IGemFilter.GetSortGemsBy(Gemstone[] iAry_NeedSortGems)
    {
        // The interface array form runs through the same list path, so the target check applies
        // here too.
        return GetListSortGemsBy(iAry_NeedSortGems).ToArray();
    }


    public IGemFilter TargetGem(Gemstone iTargetGem)
    {
        m_targetGem = iTargetGem;
        return this;
    }

    protected Gemstone GetTargetGem()
    {
        return m_targetGem;
    }
}
