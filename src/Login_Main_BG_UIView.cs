/*
 * Login background view that reports its setup as finished in Start and destroys itself on any UI
 * message. Its other hooks do nothing.
 */
using System;
using UnityEngine;

public class Login_Main_BG_UIView : MainUIBase
{
    public override void OnCreateUISend(params object[] iObjects)
    {
        
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        
    }

    public override void OnEscKeyCalled()
    {
        
    }

    public override void OnUIMessage(params object[] iObject)
    {
        OnDirectlyCloseThisUI();
    }

    public override void OnDirectlyCloseThisUI()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    void Start()
    {
        UIInitEnd();
    }
}
