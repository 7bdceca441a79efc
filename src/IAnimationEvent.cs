/*
 * Receives calls from animation clips on battle actors and UI, and passes the camera calls to
 * whichever battle camera is in use. Awake sets up sound first: on a display-only object any
 * BattlePlaySound is disabled, while any other object gets one added if it has none. Each camera
 * method returns at once on display-only objects. Otherwise it takes the cameras from the
 * BattleCenter singleton, using OtherBattleCamera during a global fight or a YiMoBattle and
 * BattleCamera in all other cases.
 */
using UnityEngine;


///主要作為動畫檔參考的模板，用動畫來觸發此程式的功能
public class IAnimationEvent : MonoBehaviour {

    public bool OnlyDisplay = false; //此選項針對UI的部分使用，如果此選項啟用，代表純展示

    /// <summary>
    /// Awake runs before any animation event, so the sound component is already in its final state
    /// when clips start calling.
    /// </summary>
    void Awake()
    {
        if (OnlyDisplay == true)
        {
            if (gameObject.GetComponent<BattlePlaySound>() != null)
            {
                gameObject.GetComponent<BattlePlaySound>().enabled = false;
            }
            return;
        }
        if (gameObject.GetComponent<BattlePlaySound>() == null)
        {
            gameObject.AddComponent<BattlePlaySound>();
        }
    }

    private void OnThrow()
    {

    }

    private void OnThrowNone()
    {
        

    }

    private void CallTargetVfx()
    {

    }

    private void CallTargetForEffect(int iEffectNum)
    {
    }

    private void CallTargetVfxOnGo()
    {

    }
    private void CallTargetVfxOnGoForEffect(int iEffectNum)
    {

    }

    private void SkillEffectCheckPoint()
    {

    }
    private void NoEffectPoint()
    {

    }
    private void PlaySound(string iSoundName)
    {

    }

    private void PlayVoice(string iVoiceName)
    {

    }

    private void AddPrefabToGoRoot(int iNum)
    {

    }
    private void AddPrefabToGo(int iNum)
    {

    }

    private void FadeIn()
    {

    }
    private void FadeOut()
    {

    }

    private void CameraRoomInOver()
    {

    }

    private void ShakeCamera()
    {
        if (OnlyDisplay == true)
        {
            return;
        }
        // Same camera choice as in ShakeCameraByID, StopCamera and PlayAnimaOnCamera.
        if (Singleton<BattleCenter>.Ins.IsGlobalFight == true || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            Singleton<BattleCenter>.Ins.OtherBattleCamera.ShakeCamera();
        }
        else
        {
            Singleton<BattleCenter>.Ins.BattleCamera.ShakeCamera();
        }
    }

    /// <summary>
    /// iIndex is passed unchanged to the chosen camera's ShakeCamera overload.
    /// </summary>
    private void ShakeCameraByID(int iIndex)
    {
        if (OnlyDisplay == true)
        {
            return;
        }
        if (Singleton<BattleCenter>.Ins.IsGlobalFight == true || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            Singleton<BattleCenter>.Ins.OtherBattleCamera.ShakeCamera(iIndex);
        }
        else
        {
            Singleton<BattleCenter>.Ins.BattleCamera.ShakeCamera(iIndex);
        }

    }

    private void StopCamera()
    {
        if (OnlyDisplay == true)
        {
            return;
        }
        // Only OtherBattleCamera is checked for null. When that camera does not exist, stopping
        // the shake is skipped.
        if (Singleton<BattleCenter>.Ins.IsGlobalFight == true || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            if(Singleton<BattleCenter>.Ins.OtherBattleCamera != null)
            {
                Singleton<BattleCenter>.Ins.OtherBattleCamera.StopShake();
            }
        }
        else
        {
            Singleton<BattleCenter>.Ins.BattleCamera.StopShake();
        }
    }

    //通來使用在 GF 鏡頭表演
    private void PlayAnimaOnCamera(string iState)
    {
        if (OnlyDisplay == true)
        {
            return;
        }        
        // Camera animation plays only in the two shared-battle cases. In a normal battle the call
        // just logs an error.
        if (Singleton<BattleCenter>.Ins.IsGlobalFight == true || Singleton<BattleCenter>.Ins.thisBattleType == eBattleType.YiMoBattle)
        {
            if (Singleton<BattleCenter>.Ins.OtherBattleCamera != null)
            {
                Singleton<BattleCenter>.Ins.OtherBattleCamera.PlayAnimaOnCamera(iState);
            }
        }
        else
        {
            Debug.LogError("PlayAnimaOnCamera 只存在於 共鬥模式使用");
        }
    }

    private void PlayAnimaOnLocalCamera(string iState)
    {
        if (OnlyDisplay == true)
        {
            return;
        }
        // Unlike PlayAnimaOnCamera, this skips the battle-mode check and plays whenever
        // OtherBattleCamera exists.
        if (Singleton<BattleCenter>.Ins.OtherBattleCamera != null)
        {
            Singleton<BattleCenter>.Ins.OtherBattleCamera.PlayAnimaOnLocalCamera(iState);
        }
    }
}
