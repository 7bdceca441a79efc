/// <summary>
/// 需要先指定目標寶石(TargetGem)才能篩選的寶石篩選
/// </summary>
public interface ISetTargetGemFilter
{
}
