using UnityEngine;

/// <summary>
/// The win screen of a stage battle: the time, the stars won, the coin and experience gained and
/// the map bonus; the battle statistics can be opened, and the back button returns to the map
/// (none after the tutorial's battle).
/// </summary>
public class BattleResult_UIView : BattleResult_BaseUIView
{
    /// <summary>Where the battle hands back to when it ends.</summary>
    public enum eBattleResultBackType
    {
        None = 0,
        BackToMap,
    }

    private bool mIsTorturial = false;
    private object mBonusData;

    protected override eBattleResultBackType BackType
    {
        get { return mIsTorturial ? eBattleResultBackType.None : eBattleResultBackType.BackToMap; }
    }

    public void SetIsTorturial(bool iIsTorturial)
    {
        mIsTorturial = iIsTorturial;
    }

    /// <summary>The map bonus the section gave (shown with the result).</summary>
    public void SetBonuData(object iBonusData)
    {
        mBonusData = iBonusData;
    }

    public void OpenPVEResult(bool iIsLvUp, int iSectionID)
    {
        BattleResultModule _result = Singleton<BattleResultModule>.Ins;
        SetText("Text_Time", _result.Time);
        SetText("Text_Coin", _result.PlayerCoin.ToString());
        SetText("Text_Exp", _result.PlayerExp.ToString());
        for (int i = 0; i < _result.Stars.Count; i++)
        {
            GameObject _star = GetGO("Star_" + (i + 1));
            if (_star != null) _star.SetActive(_result.Stars[i] > 0);
        }
        GameObject _lvUp = GetGO("LvUp_Root");
        if (_lvUp != null) _lvUp.SetActive(iIsLvUp);
        GameObject _bonus = GetGO("Bonus_Root");
        if (_bonus != null) _bonus.SetActive(mBonusData != null);
        SetButton("Btn_Info", Singleton<BattleResultModule>.Ins.InitBattleCountView);
        SetButton("Btn_Back", OnBackClick);
    }
}
