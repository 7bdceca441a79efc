using UnityEngine;

/// <summary>
/// The renderers of a character model whose materials the battle tints (hurt flash, freeze,
/// burn, stone...).
/// </summary>
public class ActorMaterial : MonoBehaviour
{
    public MeshRenderer[] actorMeshRender = new MeshRenderer[0];
    public SkinnedMeshRenderer[] actorSkinnedMeshRender = new SkinnedMeshRenderer[0];
}
