using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What every result view of a battle does: it comes in when it starts (BattleResultModule fills
/// it from the opening's callback), fills its texts and buttons by name, and its back button (or
/// the return key) closes it and hands the battle back to where it was started (ClearAsset with
/// the view's BackType).
/// </summary>
public abstract class BattleResult_BaseUIView : MainUIBase
{
    private bool mIsLeaving = false;

    /// <summary>Where the battle hands back to when the result closes.</summary>
    protected virtual BattleResult_UIView.eBattleResultBackType BackType
    {
        get { return BattleResult_UIView.eBattleResultBackType.None; }
    }

    protected virtual void Start()
    {
        UIInitEnd();
    }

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

    protected void OnBackClick()
    {
        if (mIsLeaving) return;
        mIsLeaving = true;
        DesrtoyUIView_MySelf();
        Singleton<BattleCenter>.Ins.ClearAsset(BackType);
    }

    protected void SetText(string iName, string iText)
    {
        GameObject _go = GetGO(iName);
        if (_go == null) return;
        Text _text = _go.GetComponent<Text>();
        if (_text != null) _text.text = iText;
    }

    protected void SetButton(string iName, Action iOnClick)
    {
        GameObject _go = GetGO(iName);
        if (_go != null)
        {
            ExtendFunction.GetorAddComponent<BtnClickEvent>(_go).OnBtnClickCall = iOnClick;
        }
    }
}
