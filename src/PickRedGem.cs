/*
 * Color filter keeping gems whose setting ColorID equals this value, reported as Red.
 */
using UnityEngine;


public class PickRedGem : PickColor
{
    protected override int GetColor()
    {
        return 401000001;
    }

    public override eFilterGem GetFilterType()
    {
        return eFilterGem.Red;
    }
}
