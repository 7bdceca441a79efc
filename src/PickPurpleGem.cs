/*
 * Color filter keeping gems whose setting ColorID equals this value, reported as Purple.
 */
using UnityEngine;

public class PickPurpleGem : PickColor
{
    protected override int GetColor()
    {
        return 401000006;
    }
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Purple;
    }
}
