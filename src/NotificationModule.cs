/*
 * Holds the in-memory push switch that PlayerModule reads before scheduling local notifications;
 * it starts on and restart leaves it unchanged.
 */
using System;

/// <summary>
/// 推播開關：關閉時不排定本地推播(存檔由設定頁面處理)
/// </summary>
public class NotificationModule : DataModuleBase
{
    private bool m_notifcationState = true;

    public bool Notifcation_State
    {
        get { return m_notifcationState; }
        set { m_notifcationState = value; }
    }

    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }
}
