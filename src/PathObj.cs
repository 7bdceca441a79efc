using UnityEngine;

/// <summary>
/// One wave's part of a battle path on the map (BattlePaths/Path_n/0..3): where the wave's enemies
/// appear and the area the team fights in.
/// </summary>
public class PathObj : MonoBehaviour
{
    public BattleFormation CreatPoints;
    public GameObject FightingRange;
}
