using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The win screen of a stage battle: the time, the stars won, the coin and experience gained and
/// the map bonus; the battle statistics can be opened, and the back button returns to the map.
/// </summary>
public class BattleResult_UIView : MainUIBase
{
    /// <summary>Where the battle hands back to when it ends.</summary>
    public enum eBattleResultBackType
    {
        None = 0,
        BackToMap,
    }

    private bool mIsTorturial = false;
    private bool mIsLeaving = false;
    private object mBonusData;

    public override void OnCreateUISend(params object[] iObjects)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(gameObject);
    }

    public override void OnEscKeyCalled()
    {
        OnBackClick();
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

    /// <summary>
    /// Leaves the result: the view closes and the battle hands back to where it was started
    /// (mIsTorturial ? eBattleResultBackType.None : eBattleResultBackType.BackToMap).
    /// </summary>
    private void OnBackClick()
    {
        if (mIsLeaving) return;
        mIsLeaving = true;
        DesrtoyUIView_MySelf();
        Singleton<BattleCenter>.Ins.ClearAsset(mIsTorturial ? eBattleResultBackType.None : eBattleResultBackType.BackToMap);
    }

    private void SetText(string iName, string iText)
    {
        GameObject _go = GetGO(iName);
        if (_go == null) return;
        Text _text = _go.GetComponent<Text>();
        if (_text != null) _text.text = iText;
    }

    private void SetButton(string iName, Action iOnClick)
    {
        GameObject _go = GetGO(iName);
        if (_go != null)
        {
            ExtendFunction.GetorAddComponent<BtnClickEvent>(_go).OnBtnClickCall = iOnClick;
        }
    }
}
