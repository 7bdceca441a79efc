using System;
using UnityEngine;

/// <summary>
/// 資料模塊的基底：每個模塊是一個跨場景保留的 MonoBehaviour(由 Singleton&lt;T&gt;.Ins 取得)。
/// 模塊初始化完成時呼叫 InitComplete_OutCallBack，DataModuleManager 依此一個接一個地建立模塊。
/// </summary>
public abstract class DataModuleBase : MonoBehaviour
{
	/// <summary>
	/// 模塊初始化完成時的Callback(由 DataModuleManager 設定)
	/// </summary>
	public Action InitComplete_OutCallBack = null;

	/// <summary>
	/// 資料模塊訊息
	/// </summary>
	public virtual void OnDataModuleMessage(params object[] iObjects)
	{
	}

	/// <summary>
	/// 遊戲重啟前要執行的動作
	/// </summary>
	public virtual void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack)
	{
	}
}
