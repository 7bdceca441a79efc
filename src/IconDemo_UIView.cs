/*
 * Demo panel that collects icon objects. AddIcon wraps each given object in a fresh copy of a
 * template and places that copy under a content container. The clear button removes all of them,
 * and the confirm button runs the same handler as Esc.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RPSUtility;

public class IconDemo_UIView : MainUIBase
{
    #region UIViewBase
    public override void OnCreateUISend(params object[] iObject)
    {

    }

    /// <summary>
    /// Esc讓UI物件如何觸發自己的Distroy
    /// </summary>
    public override void OnEscKeyCalled()
    {
        DesrtoyUIView_MySelf();
    }

    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(this.gameObject);
    }


    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {

    }
    #endregion


    private void Start()
    {
        GetGO("Btn_confirm").AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        GetGO("Btn_clear").AddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            Transform Icon_content_trans = GetGO("icon_content").transform;

            // Destroy is deferred to the end of the frame, so destroying children while looping
            // over the transform does not disturb the iteration.
            foreach (Transform item in Icon_content_trans)
            {
                Destroy(item.gameObject);
            }
        };

        UIInitEnd();
    }


    public void AddIcon(GameObject iGo)
    {
        GameObject _tokenBigPanle = GameObject.Instantiate(GetGO("icon_content_copy").gameObject);
        Utility.AddChild(iGo, _tokenBigPanle, false);
        Utility.AddChild(_tokenBigPanle, GetGO("icon_content").gameObject, false);
    }
}
