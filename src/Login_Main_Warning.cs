/*
 * Blocking warning panel whose only action is a click on the "black" object, which runs the
 * optional next-step callback and then closes the panel.
 */
using UnityEngine;

public class Login_Main_Warning : MainUIBase
{
    public override void OnCreateUISend(params object[] iObject){}

    /// <summary>
    /// The creator sets this before the click; if it is null, the click just closes the panel.
    /// </summary>
    public System.Action onNextStepCallback;

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(gameObject);
    }

    public override void OnEscKeyCalled()
    {

    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnUpdateUI(System.Type iDestroyUIClassTyps, params object[] iObject)
    {
        
    }


    void Awake()
    {
        BtnClickEvent iBtnClickEvent = GetGO("black").GetComponent<BtnClickEvent>();
        if (iBtnClickEvent == null) iBtnClickEvent = GetGO("black").AddComponent<BtnClickEvent>();
        iBtnClickEvent.OnBtnClickCall = () =>
        {
            if (onNextStepCallback != null)
                onNextStepCallback();

            // The callback runs before the view destroys itself.
            DesrtoyUIView_MySelf();
        };


    }
    void Start()
    {
        UIInitEnd();
    }
}
