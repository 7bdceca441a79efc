/*
 * Color filter keeping gems whose setting ColorID equals this value, reported as Blue.
 */
using UnityEngine;

public class PickBlueGem : PickColor
{
    protected override int GetColor()
    {
        return 401000003;
    }
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Blue;
    }
}
