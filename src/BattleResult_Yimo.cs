/// <summary>
/// The result of a Yimo boss fight: the score of this fight, the rank and the total.
/// </summary>
public class BattleResult_Yimo : BattleResult_BaseUIView
{
    public void OpenResultUI(long iTopScore, long iNowScore, long iRank, long iTotalValue)
    {
        SetText("Text_NowScore", iNowScore.ToString());
        SetText("Text_Rank", iRank.ToString());
        SetText("Text_Total", iTotalValue.ToString());
        SetButton("Btn_Back", OnBackClick);
    }
}
