using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of a world boss fight: the score of this fight against the best, the rank, the
/// total and the reward item.
/// </summary>
public class Global_BattleResult_UIVIew_CBT2 : MainUIBase
{
    private bool mIsLeaving = false;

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

    /// <summary>
    /// Leaves the result: the view closes and the battle hands back to where it was started
    /// (BattleResult_UIView.eBattleResultBackType.None).
    /// </summary>
    private void OnBackClick()
    {
        if (mIsLeaving) return;
        mIsLeaving = true;
        DesrtoyUIView_MySelf();
        Singleton<BattleCenter>.Ins.ClearAsset(BattleResult_UIView.eBattleResultBackType.None);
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
