using UnityEngine;

/// <summary>
/// Where the NPCs that are only shown (not fighting) stand on a battle path (Path_n/NPCPos), one
/// formation per NPC group.
/// </summary>
public class PathObjForDisplayNpc : MonoBehaviour
{
    public BattleFormation[] NpcDisplayPos = new BattleFormation[0];
}
