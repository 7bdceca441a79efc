/*
 * Shows short text hints through one Global_MainUI_Simple_Hint_New view, which is created on the
 * first ShowText call and kept for later calls.
 */
using UnityEngine;

public sealed class HintViewModule : DataModuleBase
{
    private Global_MainUI_Simple_Hint_New m_Global_MainUI_Simple_Hint;

    /// <summary>
    /// 腳本初始化時呼叫
    /// </summary>
    void Start()
    {
        //設定初始化完畢
        if (InitComplete_OutCallBack != null)
        {
            // Reports readiness as soon as Unity calls Start, since nothing else is set up in this
            // module.
            InitComplete_OutCallBack();
        }
    }

    /// <summary>
    /// 資料模塊訊息實作
    /// </summary>
    /// <param name="iObjects"></param>
    public override void OnDataModuleMessage(params System.Object[] iObjects)
    {
    }

    /// <summary>
    /// 遊戲 重啟前 要執行的動作
    /// </summary>
    public override void OnPrepareForGameRestart(System.Action iPrepareForDestroyEndCallBack)
    {

    }    
    /// <summary>
    /// 顯示
    /// </summary>
	public void ShowText (string iText )
	{
        if(m_Global_MainUI_Simple_Hint == null)
        {
            // The cached field is filled inside the creation callback, so on the first call it is
            // the callback, not this method, that shows the text.
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_MainUI_Simple_Hint_New>("Global_MainUI_Simple_Hint_New", (iGlobal_MainUI_Simple_Hint) =>
            {
                m_Global_MainUI_Simple_Hint = iGlobal_MainUI_Simple_Hint;
                m_Global_MainUI_Simple_Hint.ShowText(iText);
            }, new object[0]);
        }
        else
        {
            m_Global_MainUI_Simple_Hint.ShowText(iText);
        }
	}
}
