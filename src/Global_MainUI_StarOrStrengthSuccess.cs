/*
 * Plays a success animation, blocks the Esc key while it runs, and closes itself after the
 * animation ends. Awake turns Esc off and hooks DelayOverTime to the animation end. Both close
 * paths turn Esc back on. OnDelayClose can extend the close by the time elapsed since Start.
 */
using System;
using System.Collections;
using UnityEngine;

public class Global_MainUI_StarOrStrengthSuccess : MainUIBase
{
    private OnAnimaWayAndEndEvent m_onAnimaEvent;

    private float m_startTime;
    private float m_holdOverTime;

    public override void OnCreateUISend(params object[] iObject)
    {

    }

    public override void OnDirectlyCloseThisUI()
    {
        OnCloseSetting();
        Destroy(this.gameObject);
    }

    public override void OnEscKeyCalled()
    {
        OnCloseSetting();
        OnUIDismiss(() => { DesrtoyUIView_MySelf(); });
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        
    }

    private void OnCloseSetting()
    {
        Singleton<UIViewStackModule>.Ins.EscKeyEnable = true;
    }


    private void Awake()
    {
        m_onAnimaEvent = GetGO("Strengthen_main").GetComponent<OnAnimaWayAndEndEvent>();
        m_onAnimaEvent.SetAnimaPlayOverEvent(DelayOverTime);

        Singleton<UIViewStackModule>.Ins.EscKeyEnable = false;
    }

    private void Start()
    {
        m_startTime = Time.time;
        UIInitEnd();
    }

    /// <summary>
    /// Example: OnDelayClose called 1.2 s after Start makes this wait 1.2 s in DelayClose. It then
    /// runs again with a hold of 0, waits 0.5 s and dismisses.
    /// </summary>
    private void DelayOverTime()
    {
        if (m_holdOverTime > 0)
        {
            StartCoroutine(DelayClose());
        }
        else
        {
            StartCoroutine(DelayHalf1Second());
        }
    }

    IEnumerator DelayHalf1Second()
    {
        yield return new WaitForSeconds(0.5f);
        OnEscKeyCalled();
    }

    private IEnumerator DelayClose()
    {
        float _delayCloseTime = m_holdOverTime;

        // Clearing the hold before waiting makes the second call take the half-second path instead
        // of looping.
        m_holdOverTime = 0;
        m_startTime = Time.time;

        yield return new WaitForSeconds(_delayCloseTime);
        DelayOverTime();
    }

    public void OnAnimaWayEvent(Action iAction)
    {
        m_onAnimaEvent.SetAnimaWayEvent(iAction);
    }

    public void OnDelayClose()
    {
        // Records how long the view has been up, and that span is added as extra wait after the
        // animation ends.
        m_holdOverTime = Time.time - m_startTime;
    }
}
