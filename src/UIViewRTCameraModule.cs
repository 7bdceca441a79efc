/*
 * Parents render-texture cameras under this object and switches them on or off by name or all
 * together. It can also switch the root and list the active cameras for logs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// RenderTexture 用的攝影機(例：RTCamera_Stage、home_hero_root)放在此模塊底下，依名稱開關。
/// </summary>
public class UIViewRTCameraModule : DataModuleBase
{
	public void AddUIToRTCameraRoot(GameObject iNewGameObject)
	{
		// With worldPositionStays false, the camera keeps its local position under this root.
		iNewGameObject.transform.SetParent(transform, false);
	}

	/// <summary>
	/// 開關名稱為 iName 的攝影機物件(名稱不含 "(Clone)")
	/// </summary>
	public void SetRTCameraByName(string iName, bool iIsActive)
	{
		foreach (Transform _camera in transform)
		{
			// Instantiated objects get a "(Clone)" suffix, which is stripped before comparing.
			// Every matching child is switched, not just the first.
			if (_camera.name.Replace("(Clone)", string.Empty) == iName)
			{
				_camera.gameObject.SetActive(iIsActive);
			}
		}
	}

	public void CloseAllRTCamera()
	{
		foreach (Transform _camera in transform)
		{
			_camera.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 開關所有 RT 攝影機的根節點(劇情、戰鬥時關閉)
	/// </summary>
	public void SetRootActive(bool iIsActive)
	{
		// Turning off the root disables every camera under it, whatever each child's own flag
		// says.
		gameObject.SetActive(iIsActive);
	}

	/// <summary>
	/// 開啟中的攝影機名稱，記錄錯誤Log用
	/// </summary>
	public string GetRTCamera_str()
	{
		List<string> _names = new List<string>();
		foreach (Transform _camera in transform)
		{
			// activeSelf reads the child's own flag, so a camera stays listed even while the root
			// is off. Names keep their "(Clone)" suffix here.
			if (_camera.gameObject.activeSelf)
			{
				_names.Add(_camera.name);
			}
		}
		return string.Join(",", _names.ToArray());
	}
}
