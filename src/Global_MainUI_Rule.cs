/*
 * Awake wires both the close button and the dark background to close the view. Callers then fill
 * it through ShowRuleView, which looks up the title and content labels by name on each call.
 */
using System;
using UnityEngine;

/// <summary>
/// 規則說明視窗(Global_MainUI_Rule)：ShowRuleView 設定標題與內容，按關閉或背景關閉
/// </summary>
public class Global_MainUI_Rule : ClosableMainUIBase
{
    void Awake()
    {
        GetGO("Close_Btn").AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        GetGO("LeaveBlackBG").AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    void Start()
    {
        this.UIInitEnd();
    }

    /// <summary>
    /// 設定規則的標題與內容(內容中的換行符號轉為換行)
    /// </summary>
    public void ShowRuleView(string iTitle, string iContent)
    {
        GetGO("Title_Text").SetText(iTitle);
        GetGO("Content_Text").SetText(Utility.GetTextByNewLineSymbol(iContent));
    }
}
