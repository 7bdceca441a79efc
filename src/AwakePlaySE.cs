/*
 * Each time the object is enabled, this plays a named sound effect through SoundModule after
 * DelaySec, either once or repeating every FrequencySec seconds. OnDisable cancels every pending
 * Invoke on this component, so re-enabling restarts the schedule from the delay.
 */
using UnityEngine;

public class AwakePlaySE : MonoBehaviour
{
    public float DelaySec = 0f;
    public string SE_Name = string.Empty;
    public float FrequencySec = -1f;


    private void AutoPlay()
    {
        // An empty name, "-1" or a negative delay turns playback off.
        if (SE_Name == string.Empty || SE_Name == @"-1" || DelaySec < 0)     return;

        if (FrequencySec <= 0)  Invoke("DelayPlaySE", DelaySec);
        else                    InvokeRepeating("DelayPlaySE", DelaySec, FrequencySec);
    }

    private void DelayPlaySE()
    {
        if ( Singleton<SoundModule>.isSingletonExist() == true)
            Singleton<SoundModule>.Ins.PlaySE(SE_Name, string.Empty);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }

    private void OnEnable()
    {
        AutoPlay();
    }




}
