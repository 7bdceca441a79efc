/*
 * Color filter keeping gems whose setting ColorID equals this value, reported as Yellow.
 */
using UnityEngine;

public class PickYellowGem : PickColor
{
    protected override int GetColor()
    {
        return 401000002;
        
    }
    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Yellow;
    }
}
