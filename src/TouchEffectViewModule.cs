/*
 * Creates the TouchEffectManager UI without putting it on the UI stack and reports this module
 * initialized once that UI exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
 
public class TouchEffectViewModule : DataModuleBase
{
    TouchEffectManager m_View;

    void Awake()
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<TouchEffectManager>("TouchEffectManager", (TouchEffectManager iloadingView) =>
        {
            if (InitComplete_OutCallBack != null)
            {
                InitComplete_OutCallBack.Invoke();
            }
        });
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }
}
