/// <summary>
/// 逸魔魔王的一個部位，血量以萬分比保存
/// </summary>
public class YimoBossPartMember
{
    /// <summary>
    /// Rates are in ten-thousandths, so 10000 means full HP.
    /// </summary>
    public const int FullHpRate = 10000;

    public YimoPartData PartData { get; private set; }

    /// <summary>剩餘血量(萬分比)，打倒時即為本場送出的百分比</summary>
    public int DefYimoHpRate { get; private set; }

    /// <summary>剩餘血量比例 0 ~ 1</summary>
    public float YimoHpRate
    {
        // For example, a stored rate of 2500 gives 0.25.
        get { return DefYimoHpRate / (float)FullHpRate; }
    }

    public bool IsBroken
    {
        get { return DefYimoHpRate <= 0; }
    }

    public YimoBossPartMember(YimoPartData iPartData, int iHpRate)
    {
        PartData = iPartData;
        // Negative rates are clamped to 0, so a part counts as broken whenever the server's rate
        // is 0 or less.
        DefYimoHpRate = iHpRate < 0 ? 0 : iHpRate;
    }
}
