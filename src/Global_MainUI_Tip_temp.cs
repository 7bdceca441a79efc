/*
 * Shows a tooltip with a title, a description and a copy of an icon at a given position. It closes
 * on Esc or on a CloseTip message. The tooltip body stays hidden from Awake until SetData fills it
 * and turns it on.
 */
using UnityEngine;
using System;
public class Global_MainUI_Tip_temp : MainUIBase
{
    private GameObject m_obj;
    private GameObject m_iconRoot;

    private UnityEngine.UI.Text m_text_title;
    private UnityEngine.UI.Text m_txt_describe;

    public float Tip_width;
    public float Tip_heigh;

    public override void OnCreateUISend(params object[] iObject)
    {

    }

    public override void OnEscKeyCalled()
    {
        OnUIDismiss(() => { DesrtoyUIView_MySelf(); });

    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(this.gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {
        // Expects an eGlobalTip in the first argument; values other than CloseTip are ignored.
        eGlobalTip _enum = (eGlobalTip)iObject[0];

        switch (_enum)
        {
            case eGlobalTip.CloseTip:
                DesrtoyUIView_MySelf();
                break;
        }

    }

    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {

    }

    private void Awake()
    {
        m_obj = GetGO("Tip_animation");
        m_iconRoot = GetGO("icon_root");
        m_text_title = GetGO("NameText").GetComponent<UnityEngine.UI.Text>();
        m_txt_describe = GetGO("TipText").GetComponent<UnityEngine.UI.Text>();

        m_obj.SetActive(false);
    }

    private void Start()
    {
        UIInitEnd();
    }

    public void SetData(string iname, string ides, GameObject iIcon, Vector3 iPosition)
    {
        m_text_title.text = iname;
        m_txt_describe.text = ides;

        // Instantiates a copy, so the caller's icon object stays where it was.
        GameObject _icon = Instantiate(iIcon) as GameObject;
        Utility.AddChild(_icon,m_iconRoot,false);

        Vector3 _trans = iPosition;
        // X and y come from iPosition as a local position, while z keeps the tooltip's current
        // world z.
        m_obj.transform.localPosition = new Vector3(_trans.x, _trans.y, m_obj.transform.position.z);

        m_obj.SetActive(true);
    }
}
