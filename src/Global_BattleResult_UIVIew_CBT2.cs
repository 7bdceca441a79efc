using UnityEngine;

/// <summary>
/// The result of a world boss fight: the score of this fight against the best, the rank, the
/// total and the reward item.
/// </summary>
public class Global_BattleResult_UIVIew_CBT2 : BattleResult_BaseUIView
{
    public void OpenGlobalResult(long iTopScore, long iNowScore, long iRank, long iTotalValue, long iItemID)
    {
        SetText("Text_TopScore", iTopScore.ToString());
        SetText("Text_NowScore", iNowScore.ToString());
        SetText("Text_Rank", iRank.ToString());
        SetText("Text_Total", iTotalValue.ToString());
        GameObject _newRecord = GetGO("NewRecord_Root");
        if (_newRecord != null) _newRecord.SetActive(iNowScore > iTopScore);
        SetButton("Btn_Back", OnBackClick);
    }
}
