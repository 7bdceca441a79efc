/*
 * Runs two banners driven by messages: a general marquee that scrolls text left across a mask, and
 * a world boss banner that shows static text until its button is pressed. OnUIMessage takes an
 * eMarqueeType in the first argument and, for show requests, the text in the second. A show
 * request can also carry a repeat count in the third argument. Scroll runs and repeats are
 * coroutines that are stopped and restarted whenever a new message replaces them. The text's
 * starting x, the scroll speed and the child objects are all captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Global_Marquee_UIView : MainUIBase
{
    /// <summary>
    /// Values index MarqueeGO, so their order must match MarqueeText.
    /// </summary>
    private enum eMarqueeGOType
    {
        None = -1,
        Global_MarqueeBOX,
        Image,
        ImageMask,
        Text,
        MAX
    }

    public enum eMarqueeType
    {
        None = -1,
        Open,
        Close,
        ShowMsg,
        OpenWorldBoss,
        CloseWorldBoss,
        ShowMsgWorldBoss,
        MAX
    }

    /// <summary>
    /// Values index MarqueeWBGO, so their order must match MarqueeWBText.
    /// </summary>
    private enum eMarqueeWBType
    {
        None = -1,
        WB_MarqueeBOX,
        WB_Text,
        Btn,
        MAX
    }


    private Coroutine marqueeCoroutine = null;
    private Coroutine repeatCoroutine = null;

    private GameObject[] MarqueeGO;
    private GameObject[] MarqueeWBGO;

    private string[] MarqueeText = {
        "Global_MarqueeBOX",
        "Image",
        "ImageMask",
        "Text"
    };

    private string[] MarqueeWBText = {
        "WB_MarqueeBOX",
        "WB_Text",
        "Btn"
    };

    private string repeatMsg;
    private int repeatCount;
    private const float repeatSecond = 10f;

    /// <summary>
    /// Scroll speed in local units per unscaled second, read from settings in Start.
    /// </summary>
    public float m_MoveDistance;
    private float m_StartLine;

    public override void OnUpdateUI(System.Type iDestroyUIClassTyps, params object[] iObject)
    {

    }

    public override void OnCreateUISend(params object[] iObject)
    {

    }

    public override void OnDirectlyCloseThisUI()
    {
    }

    public override void OnEscKeyCalled()
    {
        //ESC關閉界面無用
    }

    public override void OnUIMessage(params object[] iObject)
    {
        eMarqueeType _enum = (eMarqueeType)iObject[0];

        switch (_enum)
        {
            case eMarqueeType.Open:
                Debug.Log("eMarqueeType.Open");
                MarqueeGO[(int)eMarqueeGOType.Global_MarqueeBOX].SetActive(true);
                break;

            case eMarqueeType.Close:
                Debug.Log("eMarqueeType.Close");
                MarqueeGO[(int)eMarqueeGOType.Global_MarqueeBOX].SetActive(false);
                break;

            case eMarqueeType.ShowMsg:
                string _msg = (string)iObject[1];
                if (string.IsNullOrEmpty(_msg))
                {
                    return;
                }
                // The repeat count is optional and defaults to 1. Any count above 1 replaces a
                // running repeat instead of queuing behind it.
                int _count = iObject.Length >= 3 ? (int)iObject[2] : 1;
                if (_count > 1)
                {
                    if (repeatCoroutine != null)
                    {
                        StopCoroutine(repeatCoroutine);
                    }
                    repeatCount = _count;
                    repeatMsg = _msg;
                    repeatCoroutine = StartCoroutine(ShowRepeatMarquee());
                }
                else
                {
                    ShowNormalMarqueeMsg(_msg);
                }
                break;

            case eMarqueeType.OpenWorldBoss:
                Debug.Log("eMarqueeType.OpenWorldBoss");
                // Only clears the world boss text; the box is shown by ShowMsgWorldBoss.
                InitWB_Marquee();
                break;

            case eMarqueeType.CloseWorldBoss:
                MarqueeWBGO[(int)eMarqueeWBType.WB_MarqueeBOX].SetActive(false);
                break;

            case eMarqueeType.ShowMsgWorldBoss:
                string _msgWB = (string)iObject[1];
                if (string.IsNullOrEmpty(_msgWB))
                {
                    return;
                }
                Debug.Log("eMarqueeType.ShowMsgWorldBoss");
                InitWB_Marquee();
                SetWB_MarqueeText(_msgWB);
                MarqueeWBGO[(int)eMarqueeWBType.WB_MarqueeBOX].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Stops the current scroll and resets the text before starting a new run, so a new message
    /// cuts off the one in progress.
    /// </summary>
    void ShowNormalMarqueeMsg(string _msg)
    {
        Debug.Log("eMarqueeType.ShowMsg");
        if (marqueeCoroutine != null)
        {
            StopCoroutine(marqueeCoroutine);
        }
        InitMarqueeLocation();

        SetMarquee(_msg);
        marqueeCoroutine = StartCoroutine(StartShowMarqueeMsg());
    }
    
    private IEnumerator StartShowMarqueeMsg()
    {
        MarqueeGO[(int)eMarqueeGOType.Text].SetActive(true);
        MarqueeGO[(int)eMarqueeGOType.Image].SetActive(true);
        MarqueeGO[(int)eMarqueeGOType.ImageMask].SetActive(true);

        Vector3[] _showRect = new Vector3[4];
        MarqueeGO[(int)eMarqueeGOType.ImageMask].GetComponent<RectTransform>().GetWorldCorners(_showRect);
        RectTransform textObj = MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<RectTransform>();
        Vector3[] _rect = new Vector3[4];
        textObj.GetWorldCorners(_rect);//_rect0,2左下右上
        float _lastMoveTime = Time.unscaledTime;
        // World corner 1 is the mask's top-left and corner 2 is the text's top-right, so scrolling
        // continues until the whole text has passed the mask's left edge.
        while(_rect[2].x > _showRect[1].x)
        {
            // Uses unscaled time, so the scroll ignores Time.timeScale. Example: a speed of 100
            // over a 0.02 s frame moves the text 2 units left.
            MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<RectTransform>().localPosition = new Vector3(MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<RectTransform>().localPosition.x - m_MoveDistance * (Time.unscaledTime - _lastMoveTime),
                                                                                                          MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<RectTransform>().localPosition.y);
            _lastMoveTime = Time.unscaledTime;
            yield return null;
            textObj.GetWorldCorners(_rect);
        }
        // After the text leaves the mask, it is cleared, moved back to the start and hidden.
        InitMarqueeLocation();
    }

    private void InitMarqueeLocation()
    {
        SetMarquee(string.Empty);

        MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<RectTransform>().localPosition = new Vector3(m_StartLine,
                                                                                                      MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<RectTransform>().localPosition.y);
        MarqueeGO[(int)eMarqueeGOType.Text].SetActive(false);
        MarqueeGO[(int)eMarqueeGOType.Image].SetActive(false);
        MarqueeGO[(int)eMarqueeGOType.ImageMask].SetActive(false);
    }

    private void SetMarquee(string iMsg)
    {
        MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<Text>().text = iMsg;
    }

    private void InitWB_Marquee()
    {
        SetWB_MarqueeText(string.Empty);
    }

    private void SetWB_MarqueeText(string iInfoText)
    {
        MarqueeWBGO[(int)eMarqueeWBType.WB_Text].GetComponent<Text>().text = iInfoText;
    }

    /// <summary>
    /// Example: a count of 3 shows the message three times, 10 s apart, and the coroutine ends 10 s
    /// after the last show.
    /// </summary>
    private IEnumerator ShowRepeatMarquee()
    {
        do
        {
            ShowNormalMarqueeMsg(repeatMsg);
            repeatCount--;
            yield return new WaitForSeconds(repeatSecond);
        } while (repeatCount > 0);
    }

    void Start()
    {
        // Both object arrays are filled only here, so they are null until Start has run.
        MarqueeGO = GetGOs(MarqueeText);

        m_MoveDistance = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>
                (ExcelEnum.OtherSettingsData.otherSettingsID, 93).value;

        UIInitEnd();
        // The editor-placed x of the text becomes the point that every scroll restarts from.
        m_StartLine = MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<RectTransform>().localPosition.x;
        MarqueeWBGO = GetGOs(MarqueeWBText);
        InitWB_Marquee();

        MarqueeWBGO[(int)eMarqueeWBType.Btn].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, (bool ibool, int iID) =>
        {
            Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
            MarqueeWBGO[(int)eMarqueeWBType.WB_MarqueeBOX].SetActive(false);
        }, "-1");

        ContentSizeFitter _contentSizeFitter = MarqueeGO[(int)eMarqueeGOType.Text].GetComponent<ContentSizeFitter>();

        if (_contentSizeFitter == null)
        {
            // Preferred width makes the text rect grow to fit the message, which the right-edge
            // check in the scroll loop relies on. An existing fitter keeps its own settings.
            _contentSizeFitter = MarqueeGO[(int)eMarqueeGOType.Text].AddComponent<ContentSizeFitter>();
            _contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
        }

        InitMarqueeLocation();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
