/*
 * Shows a popup for a change in battle power. The Global_BattlePower view is created on first use
 * and reused afterwards. Ins gives static access through the Singleton wrapper.
 */
using UnityEngine;

public sealed class HintForceViewModule : DataModuleBase
{
    /// <summary>
    /// Every read goes through Singleton&lt;HintForceViewModule&gt;.Ins; this property keeps no
    /// reference of its own.
    /// </summary>
    public static HintForceViewModule Ins { get { return Singleton<HintForceViewModule>.Ins; } }
    private Global_BattlePower_uiView m_Global_MainUI_Simple_Hint;

    /// <summary>
    /// 腳本初始化時呼叫
    /// </summary>
    void Start()
    {
        //設定初始化完畢
        if (InitComplete_OutCallBack != null)
        {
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
    /// 顯示戰力 同時呼叫Prefab設定顯示內容
    /// </summary>
    /// <param name="iBeforeForce"></param>
    /// <param name="iAfterForce"></param>
    public void ShowFightingForce(int iBeforeForce, int iAfterForce)
    {
        // Equal values do nothing: 1200 to 1200 shows no popup and does not create the view.
        if (iBeforeForce == iAfterForce)
        {
            return;
        }

        if (m_Global_MainUI_Simple_Hint == null)
        {
            // The view reference is stored only inside the creation callback, and that callback
            // also shows the first pair of values once the prefab exists.
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<Global_BattlePower_uiView>("Global_BattlePower", (iGlobal_MainUI_Simple_Hint) =>
            {
                m_Global_MainUI_Simple_Hint = iGlobal_MainUI_Simple_Hint;
                m_Global_MainUI_Simple_Hint.ShowFightingForce(iBeforeForce, iAfterForce);
            }, new object[0]);
        }
        else
        {
            m_Global_MainUI_Simple_Hint.ShowFightingForce(iBeforeForce, iAfterForce);
        }
    }
}
