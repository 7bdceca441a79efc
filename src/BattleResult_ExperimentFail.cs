using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loss screen of an experiment battle; what is left of the enemy team stays for the next try.
/// </summary>
public class BattleResult_ExperimentFail : MainUIBase
{
    void Start()
    {
        SetText("Text_Time", Singleton<BattleResultModule>.Ins.Time);
        SetButton("Btn_Back", OnBackClick);
    }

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

    /// <summary>Leaves the result: the view closes and the battle hands back.</summary>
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
