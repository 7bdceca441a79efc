using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The result of an arena or Wu Dou battle: the score won or lost, the new rank and its change or
/// the reward of an NPC challenge; the back button returns to the arena.
/// </summary>
public class PVP_BattleResult_UIView : MainUIBase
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

    public void OpenPVPResult(long iScore)
    {
        SetText("Text_Score", iScore.ToString());
        SetText("Text_Time", Singleton<BattleResultModule>.Ins.Time);
        SetButton("Btn_Back", OnBackClick);
    }

    /// <summary>A Wu Dou fight against a player: the rank now and how far it moved.</summary>
    public void OpenWuDouPvPResult(long iRank, long iRankDiff)
    {
        SetText("Text_Rank", iRank.ToString());
        SetText("Text_RankDiff", (iRankDiff > 0 ? "+" : string.Empty) + iRankDiff);
        SetButton("Btn_Back", OnBackClick);
    }

    /// <summary>A Wu Dou fight against an NPC: its reward.</summary>
    public void OpenWuDouPvPResult(object iReward)
    {
        GameObject _reward = GetGO("Reward_Root");
        if (_reward != null) _reward.SetActive(iReward != null);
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
