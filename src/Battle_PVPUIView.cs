using System;
using UnityEngine;

/// <summary>
/// The battle view of arena and Wu Dou (PVP) battles. It shows the common battle UI; the
/// escape key pauses and resumes the battle, and the view closes with the battle.
/// </summary>
public class Battle_PVPUIView : Battle_BaseUIView
{
    private bool mIsPause = false;

    public override void OnCreateUISend(params object[] iObjects)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(gameObject);
    }

    public override void OnEscKeyCalled()
    {
        if (GetBC() == null || GetBC().GetBattleState() != BattleState.Fighting || GetBC().GetIsUseAwake()) return;
        mIsPause = !mIsPause;
        GetBC().SetIsPause(mIsPause);
        GetBC().SetTimeScale(mIsPause ? 0f : GetBC().BattleUIRunSpeed, true);
    }

    void Start()
    {
        InitBase(null);
    }

    void Update()
    {
        if (!GetIsCanUpdate()) return;
        NeedUpdate();
    }

    public override void InitBase(Action iCallBack = null)
    {
        SetNeedEliteBar(false);
        base.InitBase(() =>
        {
            GetBC().AddEndBattleEvent(EndBattleWantToDo);
            GetBC().HideEnemyInit();
            if (iCallBack != null)
            {
                iCallBack();
            }
        });
    }

    private void EndBattleWantToDo()
    {
        DesrtoyUIView_MySelf();
    }
}
