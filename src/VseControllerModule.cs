/*
 * Opens the page for joining the official community by passing a URL from RPS_ProjectSettings to
 * Application.OpenURL. The class keeps no state.
 */
using System;
using UnityEngine;

/// <summary>
/// 加入官方社群(隱形功能，尚未對外)
/// </summary>
public class VseControllerModule : DataModuleBase
{
    public override void OnDataModuleMessage(params object[] iObjects)
    {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
    {
    }

    /// <summary>
    /// 開啟加入官方社群的頁面
    /// </summary>
    public void ShowSetJoin()
    {
        Application.OpenURL(RPS_ProjectSettings.LineAt_AddURL);
    }
}
