/*
 * Holds one home icon object with its bar group and sequence for sorting.
 */
using UnityEngine;

public class HomeRightIconGroup
{
    public int IconGroupID;
    public int IconSequenceID;
    public GameObject IconGO;
}
