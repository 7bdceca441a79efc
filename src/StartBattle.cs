using UnityEngine;

/// <summary>
/// Sits in every battle scene (and the home backdrop scenes). When BattleCenter finds it in a
/// loaded scene it starts the battle on that scene: the battle roots (and the actors' roots) are made and the map's paths
/// are read, which hands on to the camera and the actors. It also tells the UI colour of the
/// scene and which scene objects must stop with the battle's time.
/// </summary>
public class StartBattle : MonoBehaviour
{
    public Color SceneForUIColor = Color.white;
    public GameObject[] SpecialObjNeedStop = new GameObject[0];
    /// <summary>Objects only for world boss fights (NPC roots), closed when the battle ends.</summary>
    public GameObject[] GlobalObjs = new GameObject[0];

    public void SceneStartBattle()
    {
        GameObject _scene = transform.root.gameObject;
        Singleton<BattleCenter>.Ins.CreatBattleResRoot(_scene);
        Singleton<ActorController>.Ins.CreatRoleRoot();
        Singleton<BattleMapSystem>.Ins.MapInit(_scene);
    }

    public void CloseAllGlobalObj()
    {
        for (int i = 0; i < GlobalObjs.Length; i++)
        {
            if (GlobalObjs[i] != null)
            {
                GlobalObjs[i].SetActive(false);
            }
        }
    }
}
