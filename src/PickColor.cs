/*
 * Base for color filters: each call reads the subclass color ID once, then keeps gems whose
 * setting ColorID equals it.
 */
using System.Collections.Generic;
using System.Linq;


public abstract class PickColor : Pick
{
    protected override IEnumerable<Gemstone> Implement_SortList(Gemstone[] iAry_NeedSortGems)
    {
        var _color = GetColor();
        return iAry_NeedSortGems.Where(iGem => iGem.Setting.ColorID == _color);
    }

    protected abstract int GetColor();

}
