/// <summary>
/// 隨機昵稱產生器
/// </summary>
public interface INicknameGenerator
{
    /// <summary>下一個隨機昵稱</summary>
    string Next();
}
