/*
 * Announcement window. Awake finds the root and the back button, whose click closes the window
 * through OnEscKeyCalled (click sound, then self-destroy). Start loads the "Announcement_page_1"
 * prefab asynchronously, parents it under root and only then calls UIInitEnd.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 聊天室通知
/// </summary>
public class Global_Announcement : MainUIBase
{
    private GameObject m_root;
    private GameObject m_btn;

    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        // Routes a direct close through the Esc path, so both play the back sound.
        OnEscKeyCalled();
    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
        DesrtoyUIView_MySelf();
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
    }

    void Awake()
    {
        m_root = GetGO("root");
        m_btn = GetGO("Btn_back");
        m_btn.AddComponent<BtnClickEvent>().OnBtnClickCall = OnDirectlyCloseThisUI;
    }
    
    void Start()
    {
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("Announcement_page_1",
            // callback
            (GameObject iGO) =>
            {
                Utility.AddChild(iGO, m_root);
                // Called only after the page is attached, so init ends with the content in place.
                UIInitEnd();
            }
            );
    }
}
