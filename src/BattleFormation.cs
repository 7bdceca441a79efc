using UnityEngine;

/// <summary>
/// A set of stand points on a battle map: where the team stands while it moves between areas
/// (ChangeAreaFormation), where each wave's enemies appear (PathObj.CreatPoints) and where NPCs
/// are shown. Without points set in the scene, the children of the object are the points, in
/// order; an object without children has one point per team seat, the child Point_1, Point_2...
/// (as the co-battle's "BattleFormationObj/Point_1").
/// </summary>
public class BattleFormation : MonoBehaviour
{
    public Transform[] Points;

    private void Awake()
    {
        if (Points == null || Points.Length == 0)
        {
            bool _hasChildren = transform.childCount > 0;
            Points = new Transform[_hasChildren ? transform.childCount : RPS_Const.ROLE_COUNT_IN_PVE_TEAM];
            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = _hasChildren ? transform.GetChild(i) : transform.Find("Point_" + (i + 1));
            }
        }
    }
}
