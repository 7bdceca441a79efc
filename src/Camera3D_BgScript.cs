using UnityEngine;

/// <summary>
/// 掛在 3D 背景攝影機上的標記：重新開始遊戲時，這台攝影機不隨其他 DontDestroyRoot 立即銷毀，
/// 而是改名為 "Camera3D_DelayDestroy"，等 Login 場景建好自己的攝影機後才移除(見 DataModuleManager)。
/// </summary>
public class Camera3D_BgScript : MonoBehaviour
{
}
