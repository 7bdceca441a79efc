using UnityEngine;

/// <summary>
/// One wave's part of a battle path on the map (BattlePaths/Path_n/Part_0..3): where its enemies
/// appear and the area the team fights in. Without them set in the scene, they are the children
/// named BattleFormationObj (as the co-battle's "Part_1/BattleFormationObj") and FightingRange.
/// </summary>
public class PathObj : MonoBehaviour
{
    public BattleFormation CreatPoints;
    public GameObject FightingRange;

    private void Awake()
    {
        if (CreatPoints == null && transform.Find("BattleFormationObj") != null)
        {
            CreatPoints = transform.Find("BattleFormationObj").GetComponent<BattleFormation>();
        }
        if (FightingRange == null && transform.Find("FightingRange") != null)
        {
            FightingRange = transform.Find("FightingRange").gameObject;
        }
    }
}
