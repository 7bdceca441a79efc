using UnityEngine;

/// <summary>
/// 標記跨場景保留的根物件：Awake 時對自己做 DontDestroyOnLoad。
/// GameProgressModule.ReStartGame 會找出全部並銷毀，再重新載入第一個場景。
/// </summary>
public class DontDestroyRoot : MonoBehaviour
{
	void Awake()
	{
		if (transform.parent == null)
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
