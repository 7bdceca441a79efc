using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Long-press tip that shows only a text, beside the pressed object. It closes when the press
/// ends (the long-press component destroys it) or on a click.
/// </summary>
public class Global_MainUI_LongPress_Tip_Text : MainUIBase
{
    GameObject m_content;
    GameObject m_clickPlane;

    #region MainUIBase Methods
    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }
    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }
    public override void OnUIMessage(params object[] iObject)
    {
        eGlobalTip cmd = (eGlobalTip)iObject[0];
        if (cmd == eGlobalTip.CloseTip)
        {
            DesrtoyUIView_MySelf();
        }
    }
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
    }
    #endregion

    void Awake()
    {
        m_content = GetGO("Item_content_2");
        m_clickPlane = GetGO("Click_img");
    }

    void Start()
    {
        UIInitEnd();
    }

    public void SetDataForTextOnlyTip(string iContent, GameObject iTarget)
    {
        if (m_content != null) { m_content.SetText(iContent); }
        if (iTarget != null)
        {
            transform.position = iTarget.transform.position;
        }
        if (m_clickPlane != null)
        {
            ExtendFunction.GetorAddComponent<BtnClickEvent>(m_clickPlane).OnBtnClickCall = OnEscKeyCalled;
        }
    }
}
