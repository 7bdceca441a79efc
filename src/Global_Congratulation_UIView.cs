/*
 * The text only shows if OnCreateUISend runs before Start, because Start writes the stored text
 * into CongratulationText just once and wires the dark background to close the view.
 */
using System;
using UnityEngine;

/// <summary>
/// 恭喜畫面(舊版，RPS_Const.CONGRATULATIONS_UIVIEW)：顯示恭喜文字，按任意處關閉
/// OnCreateUISend 的第一個參數為顯示的文字
/// </summary>
public class Global_Congratulation_UIView : ClosableMainUIBase
{
    private string m_congratulationText = string.Empty;

    public override void OnCreateUISend(params object[] iObject)
    {
        // With no argument or a null first argument, the text stays empty.
        if (iObject.Length > 0 && iObject[0] != null)
        {
            m_congratulationText = iObject[0].ToString();
        }
    }

    void Start()
    {
        GetGO("CongratulationText").SetText(m_congratulationText);
        GetGO("LeaveBlackBG").AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        this.UIInitEnd();
    }
}
