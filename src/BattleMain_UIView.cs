/*
 * Battle main UI view on MainUIBase; every hook is empty except direct close, which destroys this
 * view's GameObject.
 */
using UnityEngine;
using System;

public class BattleMain_UIView : MainUIBase
{
    #region 抽象函数
    public override void OnCreateUISend(params object[] iObjects)
    {

    }
    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }
    public override void OnUIMessage(params object[] _Object)
    {
       
    }
    public override void OnUpdateUI(Type iDestroyUIClassType,params object[] iObject)
    {
     
    }
    public override void OnEscKeyCalled()
    {
    }
    #endregion
}
