using System;
using UnityEngine;

/// <summary>
/// A view that RoleGrowth_UIView opens over itself (exp books, star promote, element effects): it
/// closes with its dismiss animation by Btn_Close or the back key, and takes no messages.
/// </summary>
public abstract class RoleGrowth_PopupBase : MainUIBase
{
    #region MainUIBase Methods
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        PlaySE("02_ClickBack");
        OnUIDismiss(() => { DesrtoyUIView_MySelf(); });
    }
    public override void OnUIMessage(params object[] iObject)
    {
    }
    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }
    #endregion

    protected virtual void Awake()
    {
        GameObject _close = GetGO("Btn_Close");
        if (_close != null)
        {
            _close.AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        }
    }

    protected virtual void Start()
    {
        UIInitEnd();
    }
}
