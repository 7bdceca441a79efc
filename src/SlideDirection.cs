/// <summary>
/// 手指滑動的方向
/// </summary>
public enum SlideDirection
{
    UP,
    DOWN,
    LEFT,
    RIGHT,
}
