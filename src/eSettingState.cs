using UnityEngine;

/// <summary>
///設定執行狀態
/// </summary>
public enum eSettingState
{
	/// <summary>
	/// Running states follow the component lifecycle order.
	/// </summary>
	OnStart = 0, //start執行狀態
	OnUpdate,  //<update執行狀態
	OnDestroy //Destroy中狀態
}
