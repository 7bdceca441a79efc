using System.Collections;
using UnityEngine;

/// <summary>
/// 不屬於任何畫面的協程：TeldatiaThread.Start 在跨場景保留的執行者上執行，
/// 發起者(例：會被關閉的畫面、非 MonoBehaviour 的類別)被銷毀後協程仍會跑完。
/// </summary>
public class TeldatiaThread : MonoBehaviour
{
	/// <summary>
	/// 先建立執行者(之後的 Start 不必再建立)
	/// </summary>
	public static void InitTeldatiaThread()
	{
		TeldatiaThread _runner = Singleton<TeldatiaThread>.Ins;
	}

	public static Coroutine Start(IEnumerator iRoutine)
	{
		return Singleton<TeldatiaThread>.Ins.StartCoroutine(iRoutine);
	}
}
