/*
 * Shows a short hint message that hides its whole view again a fixed time after it appears.
 * ShowText activates the view and the animation object and fills the text. A coroutine then waits
 * m_fadeOutTime seconds before deactivating the view.
 */
using UnityEngine;
using System.Collections;

public class Global_MainUI_Simple_Hint_New : MainUIBase
{
    private GameObject m_obj;
    private UnityEngine.UI.Text m_txt_describe;

    private float m_fadeOutTime = 2.1f;

    public override void OnCreateUISend(params object[] iObject)
    {

    }

    public override void OnEscKeyCalled()
    {

    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(this.gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
    }

    private void Awake()
    {
        m_obj = GetGO("Tip_animation");
        m_txt_describe = GetGO("Text").GetComponent<UnityEngine.UI.Text>();
        m_obj.SetActive(false);
    }

    private void Start()
    {
        UIInitEnd();
    }

    public void ShowText(string iMessage)
    {
        // The animation object is activated even for a null or empty message, but only a non-empty
        // message sets the text and starts the hide timer.
        m_obj.SetActive(true);

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        if (iMessage != null && iMessage != string.Empty)
        {
            m_txt_describe.text = iMessage;
            StartCoroutine(WaitFadeOutTime());
        }
    }

    IEnumerator WaitFadeOutTime()
    {
        yield return new WaitForSeconds(m_fadeOutTime);
        this.gameObject.SetActive(false);
        // Stops any other pending hide timers left over from earlier ShowText calls.
        StopAllCoroutines();
    }
}
