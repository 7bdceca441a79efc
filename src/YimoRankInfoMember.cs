/*
 * Copies one server ranking entry into read-only properties for the rank list.
 */
using com.teldatia.game.protobuf;

/// <summary>
/// 逸魔排行榜的一筆資料
/// </summary>
public class YimoRankInfoMember
{
    public int Ranking { get; private set; }
    public string Name { get; private set; }
    public int Score { get; private set; }
    public int BattlePower { get; private set; }
    public IconClass Icon { get; private set; }

    public YimoRankInfoMember(YimoRankClass iRank)
    {
        Ranking = iRank.ranking;
        Score = iRank.score;
        BattlePower = iRank.battlePower;
        Icon = iRank.iconClass;
        // When iconClass is null, Name becomes an empty string, but Icon itself stays null.
        Name = iRank.iconClass == null ? string.Empty : iRank.iconClass.accNickName;
    }
}
