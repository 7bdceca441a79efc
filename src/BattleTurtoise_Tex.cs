/*
 * Shows one of three description panels, picked by index, then hides it and runs the caller's
 * callback once a configured delay has passed or any key is pressed. SetTexOn stores the callback
 * and sets a deadline. Update polls each frame while a deadline is set. CallBack clears the state,
 * hides all panels and then invokes the callback. If the chosen panel is unassigned, the callback
 * runs at once.
 */
using UnityEngine;

public class BattleTurtoise_Tex : MonoBehaviour {
    public GameObject Go_ZaxDesc;   //0.渴血
    public GameObject Go_ZoeDesc;   //1.自動戰鬥
    public GameObject Go_AjilisiDesc;   //2.休息

    private System.Action mCallBack;
    /// <summary>
    /// Holds the deadline, not a start time. A value of -1 means idle, and Update acts only while
    /// it is above zero.
    /// </summary>
    private float mStartTime = -1;
    /// <summary>
    /// This value is in seconds. The default of 5 is replaced in Awake.
    /// </summary>
    private float mNeedTime = 5;

    void Awake() {
        // The setting is stored in milliseconds, so 3000 becomes a 3 second wait.
        mNeedTime = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.BattleTurtoiseTexTime) / 1000f;
    }

	// Update is called once per frame
	public void Update () {
        if (mStartTime > 0) {
            // A key press skips the rest of the wait.
            if (Input.anyKeyDown) {
                CallBack();
            }
            else if (Time.time >= mStartTime) {
                CallBack();
            }
        }
	}

    /// <summary>
    /// The state is reset before the caller's action runs, so a callback may open another panel.
    /// </summary>
    void CallBack() {
        // The callback is kept in a local because the field is cleared below.
        System.Action tCallBack = mCallBack;

        mStartTime = -1;
        CloseAllTex();
        mCallBack = null;

        if (tCallBack != null) {
            tCallBack();
        }
    }

    void CloseAllTex() {
        if (Go_ZaxDesc != null) { Go_ZaxDesc.SetActive(false);}
        if (Go_ZoeDesc != null) { Go_ZoeDesc.SetActive(false);}
        if (Go_AjilisiDesc != null) { Go_AjilisiDesc.SetActive(false);}
    }

    /// <summary>
    /// 顯示哪張Tex [0.渴血 1.自動戰鬥 2.休息]
    /// </summary>
    public void SetTexOn(int iNum, System.Action iCallBack) {
        // An index outside 0 to 2 stores the callback but sets no deadline, so nothing is shown
        // and the callback does not run.
        mCallBack = iCallBack;
        switch (iNum) {
            case 0:
                if (Go_ZaxDesc != null) {
                    mStartTime = Time.time + mNeedTime;
                    Go_ZaxDesc.SetActive(true);
                }
                else {
                    CallBack();
                }
                break;
            case 1:
                if (Go_ZoeDesc != null) {
                    mStartTime = Time.time + mNeedTime;
                    Go_ZoeDesc.SetActive(true);
                }
                else {
                    CallBack();
                }
                break;
            case 2:
                if (Go_AjilisiDesc != null) {
                    mStartTime = Time.time + mNeedTime;
                    Go_AjilisiDesc.SetActive(true);
                }
                else {
                    CallBack();
                }
                break;
        }

    }
}
