using System;
using UnityEngine;

/// <summary>
/// 恭喜畫面(舊版，RPS_Const.CONGRATULATIONS_UIVIEW)：顯示恭喜文字，按任意處關閉
/// OnCreateUISend 的第一個參數為顯示的文字
/// </summary>
public class Global_Congratulation_UIView : MainUIBase
{
    private string m_congratulationText = string.Empty;

    public override void OnCreateUISend(params object[] iObject)
    {
        if (iObject.Length > 0 && iObject[0] != null)
        {
            m_congratulationText = iObject[0].ToString();
        }
    }

    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
        this.DesrtoyUIView_MySelf();
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(this.gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }

    void Start()
    {
        GetGO("CongratulationText").SetText(m_congratulationText);
        GetGO("LeaveBlackBG").AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        this.UIInitEnd();
    }
}
