using UnityEngine;
using Assets.Scripts.Battle.CoBattle.Event;
using Assets.Scripts.Battle.CoBattle.Controller;

/// <summary>
/// 掛在畫面上值的取得使用
/// </summary>
public class CoBattleView : BaseComponet
{
    private static CoBattleView instance;
    public static CoBattleView Ins{get{ return instance; } }
    public PathObj[] paths;
    

    void Awake()
    {
       
        // The latest view to wake becomes the shared instance; Ins is null until one has woken and
        // after it is destroyed.
        instance = this;
        // Without paths set in the scene, they are the seats' paths under BattlePaths_CoBattle:
        // Path_1 for seat 0, Path_2 for seat 1, Path_3 for seat 2.
        if (paths == null || paths.Length == 0)
        {
            paths = new PathObj[3];
            for (int i = 0; i < paths.Length; i++)
            {
                paths[i] = transform.Find("BattlePaths_CoBattle/Path_" + (i + 1)).GetComponent<PathObj>();
            }
        }
    }

    public void OnDestroy()
    {
        instance = null;
    }

    public void OnGUI()
    {

    }

}
