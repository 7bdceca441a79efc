/*
 * Header bar with a return button, a title and an info button. Awake finds the three children and
 * hides the info button. The title is set from a plain string, or from a system ID, which is also
 * stored for SysDataType. The return button's BtnClickEvent is fetched or added on each call, so
 * every AddReturnBtn call sets up the same component; AddInfoBtnEvent shows the info button and
 * wires it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 回首頁按鈕（Return_Btn）Obj上的Script
/// </summary>
public class ReturnBtnScript : UIViewBase
{
    /// <summary>返回按鈕</summary>
    private GameObject Return_Btn;

    /// <summary>UI系統Title文字</summary>
    private GameObject SysTitle_Text;

    /// <summary>祈願幫助按鈕</summary>
    private GameObject InfoBtn;

    /// <summary>
    /// Stays Home until the system-ID overload of SetReturnBtnTitleName sets it.
    /// </summary>
    private eSystemIDData mSystemDataType = eSystemIDData.Home;

    public eSystemIDData SysDataType
    {
        get { return mSystemDataType; }
    }

    void Awake()
    {
        Return_Btn = GetGO("Return_Btn");
        SysTitle_Text = GetGO("SysTitle_Text");
        InfoBtn = GetGO("Info_Btn");
        SetInfoBtnStatus(false);
    }

    private BtnClickEvent GetBtnClickEvent()
    {
        // Get-or-add, so repeat calls share one component on the button.
        return ExtendFunction.GetorAddComponent<BtnClickEvent>(Return_Btn);
    }

    /// <summary>設定【返回按鈕】文字標題（子UI，自行輸入標題）</summary>
    public void SetReturnBtnTitleName(string iTitleName)
    {
        // Sets only the text; SysDataType keeps its old value.
        SysTitle_Text.GetComponent<Text>().text = iTitleName;
    }

    /// <summary> 設定【返回按鈕】文字標題（主UI，自動偵測更換標題）</summary>
    public void SetReturnBtnTitleName(eSystemIDData iType)
    {
        mSystemDataType = iType;
        SysTitle_Text.GetComponent<Text>().text = Singleton<SystemOpenModule>.Ins.GetSystemIDName(iType);
    }

    /// <summary> 加入【返回按鈕】Event Fnc，按鈕必須自行二次定義CloseMySelf的消滅功能(子UI按鈕上必須再擴充子Script) </summary>
    public void AddReturnBtnClickEvent<T>(T iCustom, System.Action<bool, T> iCallBack)
    {
        // Without an input ID, RPS_Const.NullDataOnSetting is used as a string.
        AddReturnBtnClickEvent(iCustom, iCallBack, RPS_Const.NullDataOnSetting.ToString());
    }

    /// <summary> 加入【返回按鈕】Event Fnc，按鈕必須自行二次定義CloseMySelf的消滅功能(子UI按鈕上必須再擴充子Script) </summary>
    public void AddReturnBtnClickEvent<T>(T iCustom, System.Action<bool, T> iCallBack, string iInputID)
    {
        BtnClickEvent _e = GetBtnClickEvent();
        _e.SetBtnClick_CallWithCustomObj(iCustom, iCallBack);
        _e.InputID = iInputID;
    }

    /// <summary>加入【返回按鈕】Event Fnc，按鈕直接對Close Function抓取</summary>
    public void AddReturnBtnCloseEvent(System.Action iCallBack)
    {
        AddReturnBtnCloseEvent(iCallBack, RPS_Const.NullDataOnSetting.ToString());
    }

    /// <summary>加入【返回按鈕】Event Fnc，按鈕直接對Close Function抓取</summary>
    public void AddReturnBtnCloseEvent(System.Action iCallBack, string iInputID)
    {
        BtnClickEvent _e = GetBtnClickEvent();
        // Assignment replaces any plain callback set before on this button.
        _e.OnBtnClickCall = iCallBack;
        _e.InputID = iInputID;
    }

    /// <summary>增加祈願協助按鈕事件</summary>
    public void AddInfoBtnEvent(System.Action iCallBack, string iInputID = "-1")
    {
        // Showing the button is part of wiring it, so no separate SetInfoBtnStatus(true) is
        // needed.
        SetInfoBtnStatus(true);
        BtnClickEvent _e = ExtendFunction.GetorAddComponent<BtnClickEvent>(InfoBtn);
        _e.OnBtnClickCall = iCallBack;
        _e.InputID = iInputID;
    }

    /// <summary>設定「協助資訊按鈕」開啟或關閉（true or false）</summary>
    public void SetInfoBtnStatus(bool _s)
    {
        InfoBtn.SetActive(_s);
    }
}
