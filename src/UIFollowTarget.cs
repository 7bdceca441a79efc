/*
 * Each frame, after the normal updates, puts this object at the UI camera point that matches
 * target's screen position on the game camera. If any reference is missing, it does nothing.
 */
using UnityEngine;

/// <summary>
/// 讓UI跟著3D物件：把 target 在 gameCamera 的螢幕位置換算到 uiCamera 上
/// </summary>
public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public Camera uiCamera;

    void LateUpdate()
    {
        if (target == null || gameCamera == null || uiCamera == null)
        {
            return;
        }

        Vector3 _screenPos = gameCamera.WorldToScreenPoint(target.position);
        // The screen point is mapped back to a world point at depth 0 from the UI camera.
        Vector3 _uiPos = uiCamera.ScreenToWorldPoint(new Vector3(_screenPos.x, _screenPos.y, 0f));
        // The object keeps its own z, so only x and y follow the target.
        _uiPos.z = transform.position.z;
        transform.position = _uiPos;
    }
}
