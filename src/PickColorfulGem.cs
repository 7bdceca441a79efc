/*
 * Color filter keeping gems whose setting ColorID equals this value, reported as Colorful.
 */
using UnityEngine;


public class PickColorfulGem : PickColor
{
    protected override int GetColor()
    {
        return 401000007;
    }
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Colorful;
    }
}
