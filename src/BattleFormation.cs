using UnityEngine;

/// <summary>
/// A set of stand points on a battle map: where the team stands while it moves between areas
/// (ChangeAreaFormation), where each wave's enemies appear (PathObj.CreatPoints) and where NPCs
/// are shown. Without points set in the scene, the children of the object are the points, in
/// order.
/// </summary>
public class BattleFormation : MonoBehaviour
{
    public Transform[] Points;

    private void Awake()
    {
        if (Points == null || Points.Length == 0)
        {
            Points = new Transform[transform.childCount];
            for (int i = 0; i < transform.childCount; i++)
            {
                Points[i] = transform.GetChild(i);
            }
        }
    }
}
