/*
 * Color filter keeping gems whose setting ColorID equals this value, reported as Orange.
 */
using UnityEngine;

public class PickOrangeGem : PickColor
{
    protected override int GetColor()
    {
        return 401000004;
    }
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Orange;
    }
}
