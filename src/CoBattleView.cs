/*
 * Scene component that other code reaches through the static Ins to read values set on it, such as
 * paths. Ins stays null until Awake runs.
 */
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
       
        instance = this;
    }

    public void OnDestroy()
    {
        // Clears Ins only when this object is the one Awake registered last, so destroying an
        // earlier instance leaves the newer one reachable.
        if (ReferenceEquals(instance, this))
            instance = null;
    }

    public void OnGUI()
    {

    }

}
