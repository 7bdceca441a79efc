/*
 * Plays the battle's opening camera shot and then hands over to the battle. Update waits until the
 * time since Start reaches the current state length of Animator layer 0. Skip code can instead
 * call CameraRoomInOver directly. mIsOver makes the handover run only once, whichever path reaches
 * it first. The handover shows the loading view, which is turned off by the view's open callback,
 * or at once for a battle type with no view.
 */
using UnityEngine;

/// <summary>
/// The opening camera shot of a battle. When its shot has played (the length of the state its
/// Animator plays; at once when it has none) or the player skips it, it closes, the battle view of
/// the battle type opens and the battle starts (BattleState.StartBattle).
/// </summary>
public class RoomInCameraCtrl : MonoBehaviour
{
    private Animator mAnimator;
    private float mStartTime;
    /// <summary>
    /// Guards both Update and CameraRoomInOver, so a skip during the same frame as the timeout
    /// doesn't open two views.
    /// </summary>
    private bool mIsOver = false;

    private void Start()
    {
        mAnimator = GetComponent<Animator>();
        mStartTime = Time.time;
    }

    private void Update()
    {
        if (mIsOver)
        {
            return;
        }
        float _length = 0f;
        if (mAnimator != null && mAnimator.runtimeAnimatorController != null)
        {
            // This is read every frame, so the threshold follows whichever state is playing. With
            // no controller it stays 0 and the shot ends on the first Update.
            _length = mAnimator.GetCurrentAnimatorStateInfo(0).length;
        }
        if (Time.time - mStartTime >= _length)
        {
            CameraRoomInOver();
        }
    }

    public void CameraRoomInOver()
    {
        if (mIsOver)
        {
            return;
        }
        // Set before anything else, so any call made during the steps below returns at once.
        mIsOver = true;
        gameObject.SetActive(false);
        OpenBattleView();
        // Called right after the view is requested, without waiting for its open callback.
        Singleton<BattleCenter>.Ins.ChangeBattleState(BattleState.StartBattle);
    }

    private void OpenBattleView()
    {
        BattleCenter _bc = Singleton<BattleCenter>.Ins;
        UIPrefabCreatorModule _creator = Singleton<UIPrefabCreatorModule>.Ins;
        Singleton<LoadingViewModule>.Ins.Loading(true);
        switch (_bc.thisBattleType)
        {
            case eBattleType.PVE:
                _creator.CreateUI_OnStack<Battle_PVEUIView>(BattleCenter.PVE_UI, BattleViewOpened);
                break;
            case eBattleType.PVP:
            case eBattleType.WuDouPVP:
                _creator.CreateUI_OnStack<Battle_PVPUIView>(BattleCenter.PVP_UI, BattleViewOpened);
                break;
            case eBattleType.Global_Attack:
            case eBattleType.Global_Defense:
                _creator.CreateUI_OnStack<Battle_Global_UIVIew_CBT2>(BattleCenter.Global_Battle_UI, BattleViewOpened);
                break;
            case eBattleType.Experiment:
                _creator.CreateUI_OnStack<Battle_ExperimentUIView>(BattleCenter.Experiment_UI, BattleViewOpened);
                break;
            case eBattleType.YiMoBattle:
                _creator.CreateUI_OnStack<Battle_YimoUIView>(BattleCenter.YimoBattle_UI, BattleViewOpened);
                break;
            case eBattleType.CoBattle:
                _creator.CreateUI_OnStack<Battle_CoBattleUIView>(BattleCenter.CoBattle_UI, BattleViewOpened);
                break;
            default:
                // No view is created for this type, so loading is closed here instead of in
                // BattleViewOpened.
                Singleton<LoadingViewModule>.Ins.Loading(false);
                break;
        }
    }

    private static void BattleViewOpened(Battle_BaseUIView iView)
    {
        Singleton<LoadingViewModule>.Ins.Loading(false);
    }
}
