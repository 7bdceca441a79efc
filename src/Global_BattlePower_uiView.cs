/*
 * Animates a combat power readout when the value changes. ShowFightingForce fills
 * m_ary_BattlePower with one interpolated value per frame for about 0.9 seconds, builds a colored
 * signed difference string, shows the object and schedules Close after 1.5 seconds. LateUpdate
 * then steps m_battlePowerIdx through the array once per frame, rewriting the text only when the
 * value differs from the last one written. Awake must run before either of them, because it
 * resolves the text component they write to.
 */
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

/// Describe : 戰鬥力數值變化時的跳動效果(+ 100 / - 99999) 的view
public class Global_BattlePower_uiView : MainUIBase
{
    //戰力數字
    Text m_forceText;
    //透明化參數
    GameObject m_AnimatGo;
    /// <summary>
    /// 顯示變化增減
    /// </summary>
    string m_changeString;
    /// <summary>
    /// 戰力跳動數據在 array 的位置
    /// </summary>
    int m_battlePowerIdx = 0;
    /// <summary>
    /// 最後的戰力值數據
    /// </summary>
    int m_lastPowerValue = -1;
    /// <summary>
    /// 戰力跳動數據
    /// </summary>
    int[] m_ary_BattlePower = new int[0];

    #region 父類方法
    public override void OnCreateUISend(params object[] iObjects)
    {

    }

    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
    }

    public override void OnEscKeyCalled()
    {

    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnDirectlyCloseThisUI()
    {
        // Destroys the whole view object, not just this component.
        Destroy(gameObject);
    }
    #endregion

    private void Awake()
    {
        // Resolved once here; LateUpdate writes to this Text every frame while entries remain.
        m_forceText = GetGO("BattlePower_Number").GetComponent<Text>();
        m_AnimatGo = GetGO("BattlePower_main");
    }

    private void Start()
    {

        UIInitEnd();
    }

    /// <summary>
    /// 外部呼叫 顯示戰鬥力的跳動效果
    /// </summary>
    /// <param name="iBeforeForce"></param>
    /// <param name="iAfterForce"></param>
    public void ShowFightingForce(int iBeforeForce, int iAfterForce)
    {
        // Equal values return before CancelInvoke, so any animation and pending Close from an
        // earlier call keep running unchanged.
        if (iBeforeForce == iAfterForce)
        {
            return;
        }

        // Drops the Close scheduled by an earlier call, so the new 1.5-second window starts from
        // this call.
        CancelInvoke();
        string loss_Color = "#8CFF88FF";
        string null_Color = "#EA4456FF";
        string formatString = "<color={0}>({1}{2})</color>";
        //差異
        int changeValue = iAfterForce - iBeforeForce;
        int showChange = Mathf.Abs(changeValue);

        //判斷和和字串
        if (changeValue > 0)
        {
            m_changeString = string.Format(formatString, loss_Color, "+", showChange);
        }
        else if (changeValue < 0)
        {
            m_changeString = string.Format(formatString, null_Color, "-", showChange);
        }
        else
        {
            m_changeString = string.Empty;
        }

        m_battlePowerIdx = 0;
        // Reset to -1 so the first entry is written to the text even if it matches what was shown
        // before.
        m_lastPowerValue = -1;
        //0.9秒內變化時間的運行次數
        const float time1 = 0.9f;
        // When deltaTime is 0, as with a zero time scale, the unscaled frame time keeps the step
        // count tied to real frames.
        float frameTime = Time.deltaTime > 0f ? Time.deltaTime : Time.unscaledDeltaTime;
        // decimal.ToInt32 truncates toward zero, with a floor of 1; at 60 fps, 0.9 / 0.01667 gives
        // 54 entries.
        int runTimes = frameTime > 0f ? Mathf.Max(1, decimal.ToInt32(new decimal(time1 / frameTime))) : 1;
        // With runTimes of 1, index 0 is both ends, and the after value written below overwrites
        // the before value.
        int ary_EndIdx = runTimes - 1;
        //array 分配
        m_ary_BattlePower = new int[runTimes];

        //多一個前戰力
        m_ary_BattlePower[0] = iBeforeForce;
        //多一個後戰力
        m_ary_BattlePower[ary_EndIdx] = iAfterForce;

        //每次跳動力
        float eachValue = changeValue / (float)(runTimes - 1);
        // Fills only the interior entries; for 100 to 200 over 5 entries, eachValue is 25, giving
        // 100, 125, 150, 175, 200.
        for (int i = 1; i < ary_EndIdx; i++)
        {
            //四捨五入
            m_ary_BattlePower[i] = Mathf.RoundToInt(iBeforeForce + (i * eachValue));
        }

        gameObject.SetActive(true);
        //1.5秒後關閉
        Invoke("Close", 1.5F);
    }

    /// <summary>
    /// Only deactivates the object, so the arrays stay in place for the next ShowFightingForce
    /// call.
    /// </summary>
    private void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 抓取array 的值
    /// </summary>
    void LateUpdate()
    {
        if (m_battlePowerIdx < m_ary_BattlePower.Length)
        {
            int nowBattlePower = m_ary_BattlePower[m_battlePowerIdx];
            // Skips the text write when rounding repeats a value, so consecutive equal entries
            // cost nothing.
            if (m_lastPowerValue != nowBattlePower)
            {
                m_lastPowerValue = nowBattlePower;
                //顯示戰力
                m_forceText.text = nowBattlePower + m_changeString;
                
            }
            // Once the index reaches the array length, LateUpdate stops changing the text, leaving
            // the final value shown.
            m_battlePowerIdx++;
        }
    }
}
