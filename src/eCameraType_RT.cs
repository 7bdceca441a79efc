/// <summary>
/// 3D模型用的 RenderTexture 相機(Prefab名稱)
/// </summary>
public enum eCameraType_RT
{
    RTCamera_Gift, //儲值商城的NPC
}
