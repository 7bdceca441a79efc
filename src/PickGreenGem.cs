/*
 * Color filter keeping gems whose setting ColorID equals this value, reported as Green.
 */
using UnityEngine;

public class PickGreenGem : PickColor
{
    protected override int GetColor()
    {
        return 401000005;
    }
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Green;
    }
}
