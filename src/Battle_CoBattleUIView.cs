/*
 * Drives the co-op boss battle HUD: it forwards show-events from the battle to the base view,
 * shows a countdown clock and a reward chest whose item changes as battle time passes, and runs
 * the pause page, auto-fight toggle and speed buttons. Start calls InitBase, which sets up the
 * clock, chest and end-of-battle hook and loads the pause page prefab. Only when that prefab load
 * reports back is mIsInitFinish set and the buttons built, so Update does nothing before then. The
 * speed buttons and the saved speed on the battle center form a three-step cycle shared by
 * InitOtherBtns, BattleBtnClick and Event_BattleSpeed.
 */
using UnityEngine;
using ExcelEnum;
using System.Collections.Generic;
using UnityEngine.UI;

public class Battle_CoBattleUIView : Battle_BaseUIView
{
    /// <summary>
    /// Indexed by the integer value of OtherBtn, so m_Other_Btns[(int)OtherBtn.Btn_Exit] is the
    /// exit button; built in InitOtherBtns and null until then.
    /// </summary>
    private GameObject[] m_Other_Btns;
    [TeldatiaUIAutoFindObj("PausePage_Root", TeldatiaUIAutoFindObj.eObjType.Obj)]
    public GameObject m_PausePage_Root;
    /// <summary>
    /// Event_Pause uses these by position: star condition 0 colours Condition_1 and toggles Star1,
    /// and so on up to the third.
    /// </summary>
    public GameObject Star1; public GameObject Star2; public GameObject Star3;
    public Text Condition_1; public Text Condition_2; public Text Condition_3;
    [TeldatiaUIAutoFindObj("Text_Time", TeldatiaUIAutoFindObj.eObjType.Obj)]
    public Text Text_Time;
    public GameObject Chest_Icon;

    /// <summary>
    /// Fallback time scales; InitBase overwrites all three from battle settings.
    /// </summary>
    private float mGameSpeed1 = 1f;
    private float mGameSpeed2 = 1.5f;
    private float mGameSpeed3 = 2f;

    /// <summary>
    /// Stays false until the pause prefab load reports back, which keeps NeedUpdate and the buttons
    /// from running early.
    /// </summary>
    private bool mIsInitFinish = false;

    /// <summary>
    /// Countdown format text, fetched once on first use and then reused.
    /// </summary>
    private string mTimeStrFormat = string.Empty;

    /// <summary>
    /// Last countdown text written to Text_Time, kept so the label is only reassigned when the text
    /// changes.
    /// </summary>
    private string mTimeStr = string.Empty;

    CoBattleBossData mCoBossData = null;

    /// <summary>
    /// Index of the next reward time to pass; it also selects which random item the chest shows.
    /// </summary>
    int mNowTimerGap = 0;

    ItemIcon mChestItemIcon;

    /// <summary>
    /// Each value is both the array index in m_Other_Btns and the exact GameObject name looked up
    /// for it; MAX gives the array length of 7.
    /// </summary>
    public enum OtherBtn//对应位置
    {
        None = -1,
        Btn_AutoFight = 0, Btn_AutoOn, Btn_X1Speed, Btn_X2Speed, Btn_X4Speed, Btn_Continue, Btn_Exit,
        MAX,
    }

    public override void OnCreateUISend(params object[] iObjects)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// _Object[0] is an eBattleShowEventType and picks the handler; later elements are that event's
    /// arguments in fixed positions, cast directly.
    /// </summary>
    public override void OnUIMessage(params object[] _Object)
    {
        if (_Object == null) return;
        switch ((eBattleShowEventType)_Object[0])
        {
            case eBattleShowEventType.Number:
                //CreatBattleNumberTextOnUI
                CreatBattleNumberTextOnUI(
                    (Actor)_Object[1],
                    (BattleNumberType)_Object[2],
                    _Object[3].ToString(),
                    _Object.Length >= 5 ? (eAttributes)_Object[4] : eAttributes.None,
                    _Object.Length >= 6 ? (bool)_Object[5] : false
                    );
                break;
            case eBattleShowEventType.BuffText:
                CreatBattleBuffTextOnUI((Actor)_Object[1], (string)_Object[2], (bool)_Object[3]);
                break;
            case eBattleShowEventType.SkillName:
                SetAndShowSkillName((SkillData_Catch)_Object[1], (Actor)_Object[2]);
                break;
            case eBattleShowEventType.CloseSkillName:
                CloseSkillName((Actor)_Object[1], (bool)_Object[2]);
                break;
                //弹幕：
            case eBattleShowEventType.BattleBarrage:
                CreatBattleBarrage((Actor)_Object[1]);
                break;
                //break条
            case eBattleShowEventType.ShowBreakBar:
                HUDShowSpellBreak((Actor)_Object[1]);
                break;
            case eBattleShowEventType.ShowFlowTip:
                ShowFlowTip(_Object);
                break;
            case eBattleShowEventType.AwakeName:
                // Element 3 holds the team, so a player-side awake name goes to the player display
                // and any other team to the enemy display.
                if ((eBattleTeam)_Object[3] == eBattleTeam.T_Player)
                    ShowAwakeName_Player((int)_Object[1], (bool)_Object[2]);
                else ShowAwakeName_Enemy((int)_Object[1], (bool)_Object[2]);
                break;
            case eBattleShowEventType.AwakeTip:
                ShowAwakeTip((int)_Object[1], (bool)_Object[2]);
                break;
            case eBattleShowEventType.ControlUI:
                ControlUIInOut(_Object);
                break;
            case eBattleShowEventType.CloseActorHUD:
                CloseActorHUD(_Object);
                break;
            case eBattleShowEventType.RemoveActorHUD:
                RemoveActorHUD(_Object);
                break;
            case eBattleShowEventType.ShowDialog:
                ShowActorDialog(_Object[1].ToString(), (Actor)_Object[2]);
                break;
            case eBattleShowEventType.AddTeachBtn:
                AddTeachBtn((int)_Object[1], _Object[2].ToString());
                break;
            case eBattleShowEventType.ClearObjectPool:
                ClearPoolObject();
                break;
            case eBattleShowEventType.AddAwakeTeachBtn:
                AddAwakeTeachBtn((int)_Object[1], (bool)_Object[2]);
                break;
                //反击
            case eBattleShowEventType.ShowCounterIcon:
                SetCounterStatus((Actor)_Object[1], (eCounterIconStatus)_Object[2]);
                break;
            case eBattleShowEventType.ShowComboUIEffect:
                ShowComboUIEffect((TimeToEffect)_Object[1], (int)_Object[2]);
                break;
            case eBattleShowEventType.ShowInterupUIEffect:
                ShowInterupUIEffect();
                break;
        }
    }

    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {

    }

    /// <summary>
    /// Escape toggles the pause page, but does nothing when no battle is running or it has ended,
    /// during a tutorial, while an awake is in use, or while the buff sub-view is open.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        if (Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.AfterBattle ||
                Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.Not) return;

        if (Singleton<BattleCenter>.Ins.GetIsTurtorial()) return;

        if (Singleton<BattleCenter>.Ins.GetIsUseAwake()) return;

        if (mBuff_SubUI != null && mBuff_SubUI.gameObject != null && mBuff_SubUI.gameObject.activeInHierarchy) return;

        if (m_PausePage_Root.activeInHierarchy)
        {
            Event_Pause(false);
        }
        else
        {
            Event_Pause(true);
        }
    }

    void Start()
    {
        mIsInitFinish = false;
        InitBase(null);
    }

    void Update()
    {
        if (!GetIsCanUpdate()) return;

        NeedUpdate();
    }

    /// <summary>
    /// Flags are set before the base setup runs; the base callback then loads the pause prefab, and
    /// only its completion marks init done and builds the buttons.
    /// </summary>
    public override void InitBase(System.Action iCallBack)
    {
        SetNeedEliteBar(true);
        SetEnemyIsNeedHud(false);

        base.InitBase(() =>
        {
            m_PausePage_Root = GetGO("PausePage_Root");
            Singleton<AssetCreatorModule>.Ins.LoadAndCreatePrefab("WB_Pause", (GameObject iGo) =>
            {
                if (iGo != null)
                {
                    // The pause prefab is stretched under the root, then the root is hidden so the
                    // battle starts unpaused while the prefab itself stays active inside it.
                    Utility.AddChild_Stretch(iGo, m_PausePage_Root, true, false);
                    m_PausePage_Root.SetActive(false);
                    iGo.SetActive(true);
                }
                // Set even if the prefab failed to load, so the HUD still starts updating and the
                // buttons still get built.
                mIsInitFinish = true;
                InitOtherBtns();
            }, false);
        });
        // Settings store speeds scaled by 10000; for example a stored 15000 becomes a time scale
        // of 1.5.
        mGameSpeed1 = GetBC().GetBattleSettingValue(eBattleSettingsData.BattleRunSpeedX1) / 10000f;
        mGameSpeed2 = GetBC().GetBattleSettingValue(eBattleSettingsData.BattleRunSpeedX2) / 10000f;
        mGameSpeed3 = GetBC().GetBattleSettingValue(eBattleSettingsData.BattleRunSpeedX3) / 10000f;

        Text_Time = GetGO("Text_Time").GetComponent<Text>();

        GameObject boxBottom = GetGO("Box");

        Chest_Icon = GetGO(boxBottom.transform, "IconRoot");

        // Chest rewards come from one fixed boss row; randomitem2 is used when the co-op battle is
        // a special boss, randomitem1 otherwise.
        mCoBossData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<CoBattleBossData>(ExcelEnum.CoBattleBossData.bossID, 690000001);

        mNowTimerGap = 0;
        // The chest starts with the item at index 0; NeedUpdate moves on to later indices as
        // reward times pass.
        Item newItem = new Item(Singleton<Co_BattleCenter>.Ins.IsSpecialBoss ? mCoBossData.randomitem2[0] : mCoBossData.randomitem1[0], 1);
        Singleton<GlobalIconModule>.Ins.GetItemIcon(newItem, (Item iItem, ItemIcon iItemIcon) =>
        {
            if (iItemIcon != null)
            {
                mChestItemIcon = iItemIcon;
                Utility.AddChild(mChestItemIcon.gameObject, Chest_Icon, false);
            }
        });

        // Registers EndBattleWantToDo so this view destroys itself when the battle ends.
        GetBC().AddEndBattleEvent(EndBattleWantToDo);

        GetBC().HideEnemyInit();
    }

    /// <summary>
    /// Runs every frame once init has finished: updates the clock, then checks whether the next
    /// chest reward time has passed.
    /// </summary>
    public override void NeedUpdate()
    {
        if (!mIsInitFinish) return;

        base.NeedUpdate();

        //显示时间
        string tempTimeText = GetBattleTimeForBattle();
        if (!mTimeStr.Equals(tempTimeText))
        {
            mTimeStr = tempTimeText;
            if (Text_Time != null) { Text_Time.text = mTimeStr; }
        }

        //刷新宝箱内容
        if (mCoBossData != null && mChestItemIcon != null &&
            mNowTimerGap < mCoBossData.rewardtime.Length && mCoBossData.rewardtime[mNowTimerGap] < GetBC().GetBattleTime())
        {
            mNowTimerGap++;
            Item newItem = new Item(Singleton<Co_BattleCenter>.Ins.IsSpecialBoss ? mCoBossData.randomitem2[mNowTimerGap] : mCoBossData.randomitem1[mNowTimerGap], 1);
            // The existing icon is reused with the new item instead of creating a fresh one.
            mChestItemIcon.InitItemIcon(newItem, null);
        }
    }

    /// <summary>
    /// Builds remaining time from battleLimitTime minus elapsed battle time, clamped at zero so the
    /// clock never shows negative values.
    /// </summary>
    private string GetBattleTimeForBattle()
    {
        float tempRestTime = GetBC().battleLimitTime - GetBC().GetBattleTime();
        if (tempRestTime < 0) tempRestTime = 0f;

        if (string.IsNullOrEmpty(mTimeStrFormat))
            mTimeStrFormat = GetGameText(eGameText.UIPhrase.Global.formt_countdown_time);

        //分、秒、毫秒
        int tempSecond = Mathf.FloorToInt(tempRestTime % 60);
        int tempMin = Mathf.FloorToInt(tempRestTime / 60);
        int tempMs = Mathf.FloorToInt((tempRestTime * 100) % 100);

        return string.Format(mTimeStrFormat, tempMin, tempSecond, tempMs);
    }

    #region 其他战斗按钮

    /// <summary>
    /// Finds each button by its enum name, attaches a click handler that sends back its index, then
    /// sets up visibility for tutorial or normal play.
    /// </summary>
    private void InitOtherBtns()
    {
        m_Other_Btns = new GameObject[(int)OtherBtn.MAX];
        for (int i = 0; i < m_Other_Btns.Length; i++)
        {
            string goName = ((OtherBtn)i).ToString();
            m_Other_Btns[i] = GetGO(goName);
            if (m_Other_Btns[i] != null)
            {
                // BattleBtnClick receives the button's index i, which it casts back to OtherBtn.
                m_Other_Btns[i].AddComponent<BtnClickEvent>().
                 SetBtnClick_CallWithCustomObj<int>(i, BattleBtnClick, "1");
            }
        }

        m_Other_Btns[(int)OtherBtn.Btn_AutoFight].gameObject.SetActive(false);
        m_Other_Btns[(int)OtherBtn.Btn_AutoOn].gameObject.SetActive(false);
        m_Other_Btns[(int)OtherBtn.Btn_X1Speed].gameObject.SetActive(false);

        // In a tutorial, auto-fight stays hidden and ShowSpeedBtn(false) hides all speed buttons
        // and forces the run speed to the base speed.
        if (Singleton<BattleCenter>.Ins.GetIsTurtorial())
        {
            m_Other_Btns[(int)OtherBtn.Btn_AutoFight].gameObject.SetActive(false);
            ShowSpeedBtn(false, GetBC().thisBattleType);
            m_Other_Btns[(int)OtherBtn.Btn_AutoOn].gameObject.SetActive(false);
        }
        else
        {
            int tempVip = Singleton<PlayerModule>.Ins.vip;
            // Below the VIP auto level the auto button still shows, but auto-fight is switched
            // off; clicking it then only shows a VIP hint.
            if (tempVip >= VipLimit_Auto)
            {
                m_Other_Btns[(int)OtherBtn.Btn_AutoFight].gameObject.SetActive(true);
                m_Other_Btns[(int)OtherBtn.Btn_AutoOn].gameObject.SetActive(GetBC().AutoFight);
            }
            else
            {
                m_Other_Btns[(int)OtherBtn.Btn_AutoFight].gameObject.SetActive(true);
                m_Other_Btns[(int)OtherBtn.Btn_AutoOn].gameObject.SetActive(false);
                Event_AutoFight(false);
            }

            ShowSpeedBtn(true, GetBC().thisBattleType);
        }
    }

    /// <summary>
    /// Restores the saved speed, dropping it to X1 if the player's VIP level no longer allows it.
    /// </summary>
    private void ShowSpeedBtn(bool iState, eBattleType iBattleType = eBattleType.PVE)
    {

        m_Other_Btns[(int)OtherBtn.Btn_X1Speed].gameObject.SetActive(false);
        m_Other_Btns[(int)OtherBtn.Btn_X2Speed].gameObject.SetActive(false);
        m_Other_Btns[(int)OtherBtn.Btn_X4Speed].gameObject.SetActive(false);

        if (iState)
        {
            var tempSpeed = Singleton<BattleCenter>.Ins.UI_Speed;
            if (tempSpeed == eBattleSpeed.X2 && Singleton<PlayerModule>.Ins.vip < VipLimit_X2)
                tempSpeed = eBattleSpeed.X1;
            if (tempSpeed == eBattleSpeed.X4 && Singleton<PlayerModule>.Ins.vip < VipLimit_X4)
                tempSpeed = eBattleSpeed.X1;

            if (tempSpeed == eBattleSpeed.X1 || tempSpeed == eBattleSpeed.X2 || tempSpeed == eBattleSpeed.X4)
            {
                // Event_BattleSpeed advances from the button it is given, so to arrive at a speed
                // the preceding button is passed: X4 comes from Btn_X2Speed, X2 from Btn_X1Speed,
                // and X1 from Btn_X4Speed.
                if (tempSpeed == eBattleSpeed.X4) Event_BattleSpeed(OtherBtn.Btn_X2Speed);
                else if (tempSpeed == eBattleSpeed.X2) Event_BattleSpeed(OtherBtn.Btn_X1Speed);
                else Event_BattleSpeed(OtherBtn.Btn_X4Speed);
            }
        }
        else
            GetBC().BattleUIRunSpeed = mGameSpeed1;
    }

    /// <summary>
    /// Handles every HUD button by its OtherBtn index; it ignores clicks when no battle is running,
    /// after it ends, or while an awake is in use.
    /// </summary>
    private void BattleBtnClick(bool iBtnStatus, int iIndex)
    {
        if (Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.AfterBattle ||
               Singleton<BattleCenter>.Ins.GetBattleState() == BattleState.Not) return;

        if (Singleton<BattleCenter>.Ins.GetIsUseAwake()) return;


        switch ((OtherBtn)iIndex)
        {
            case OtherBtn.Btn_AutoFight:
                // Turning auto-fight on needs the VIP auto level unless the battle is in tool
                // mode; otherwise a hint with the needed level is shown.
                if (Singleton<PlayerModule>.Ins.vip < VipLimit_Auto && !GetBC().IsTool())
                {
                    HintViewMessge(string.Format(GetGameText(eGameText.DialogSentence.message_vip_not_enough_lv), VipLimit_Auto.ToString()));
                    return;
                }
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                Event_AutoFight(true);
                break;
            // Btn_AutoOn is only visible while auto-fight is on, so clicking it turns auto-fight
            // off.
            case OtherBtn.Btn_AutoOn:
                if (Singleton<PlayerModule>.Ins.vip < VipLimit_Auto && !GetBC().IsTool())
                {
                    HintViewMessge(string.Format(GetGameText(eGameText.DialogSentence.message_vip_not_enough_lv), VipLimit_Auto.ToString()));
                    return;
                }
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                Event_AutoFight(false);
                break;
            case OtherBtn.Btn_X1Speed:
            case OtherBtn.Btn_X2Speed:
            case OtherBtn.Btn_X4Speed:
                // The visible speed button shows the current speed and a click moves to the next
                // one, so the X1 button leads to X2 and needs the X2 VIP level.
                if (iIndex == (int)OtherBtn.Btn_X1Speed && Singleton<PlayerModule>.Ins.vip < VipLimit_X2 && !GetBC().IsTool())
                {
                    HintViewMessge(string.Format(GetGameText(eGameText.DialogSentence.message_vip_not_enough_lv), VipLimit_X2.ToString()));
                    return;
                }
                // Without the X4 VIP level, a click on the X2 button is treated as a click on the
                // X4 button, which wraps the cycle back to X1 instead of going up to X4.
                if (iIndex == (int)OtherBtn.Btn_X2Speed && Singleton<PlayerModule>.Ins.vip < VipLimit_X4 && !GetBC().IsTool())
                {
                    // The enum's hash code is its underlying value, 4 for Btn_X4Speed.
                    iIndex = OtherBtn.Btn_X4Speed.GetHashCode();
                }
                Singleton<SoundModule>.Ins.PlaySE("01_ClickInto", string.Empty);
                Event_BattleSpeed((OtherBtn)iIndex);
                break;
            case OtherBtn.Btn_Continue:
                Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
                Event_Pause(false);
                break;
            case OtherBtn.Btn_Exit:
                Singleton<SoundModule>.Ins.PlaySE("02_ClickBack", string.Empty);
                OnBtnClearEvent(BattleResult_UIView.eBattleResultBackType.BackToMap);
                break;
        }
    }

    /// <summary>
    /// Asks for confirmation; on OK it pauses the battle, resets the time scale to the base speed,
    /// shows loading, and after the UI is dismissed hides loading, destroys this view and clears
    /// battle assets using the given back type.
    /// </summary>
    private void OnBtnClearEvent(BattleResult_UIView.eBattleResultBackType iType)
    {
        string tempTitle = GetGameText(eGameText.UIPhrase.WorldBoss.WB_Title);
        string tempContext = GetGameText(eGameText.DialogSentence.message_globalfight_exit_tip);
        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(tempTitle, tempContext, () =>
        {
            GetBC().SetIsPause(true);
            GetBC().SetTimeScale(mGameSpeed1, false);
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
            OnUIDismiss(() =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                DesrtoyUIView_MySelf();
                GetBC().ClearAsset(iType, string.Empty);
            });
        }, null);
    }

    private void Event_CallFreind()
    {

    }

    /// <summary>
    /// Pausing shows the pause page with star conditions coloured by completion and sets the time
    /// scale to zero; unpausing restores the stored run speed and clears the pause flag.
    /// </summary>
    private void Event_Pause(bool iPause)
    {
        m_PausePage_Root.SetActive(iPause);

        if (iPause)
        {
            if (MaskOfMove != null) MaskOfMove.SetActive(false);

            //统计过关条件
            List<int> tempLists = Singleton<BattleResultModule>.Ins.GetCompleteCondition(false);
            int[] temp2Lists = Singleton<BattleResultModule>.Ins.GetStarConditionID();
            Color tempColor = Singleton<BattleResultModule>.Ins.NotCompleteConditionColor;
            bool tempStarIsActive = false;
            for (int i = 0; i < temp2Lists.Length; i++)
            {
                tempColor = Singleton<BattleResultModule>.Ins.NotCompleteConditionColor;
                if (tempLists.Contains(temp2Lists[i]))
                {
                    tempColor = Singleton<BattleResultModule>.Ins.CompleteConditionColor;
                    tempStarIsActive = true;
                }
                else { tempColor = Singleton<BattleResultModule>.Ins.NotCompleteConditionColor; tempStarIsActive = false; }
                if (i == 0) { Condition_1.color = tempColor; Star1.SetActive(tempStarIsActive); }
                else if (i == 1) { Condition_2.color = tempColor; Star2.SetActive(tempStarIsActive); }
                else if (i == 2) { Condition_3.color = tempColor; Star3.SetActive(tempStarIsActive); }
            }

            GetBC().SetTimeScale(0f, true);
        }
        else
        {
            if (MaskOfMove != null) MaskOfMove.SetActive(true);
            GetBC().SetTimeScale(GetBC().BattleUIRunSpeed, true);
            GetBC().SetIsPause(false);
        }

    }

    /// <summary>
    /// Btn_AutoOn acts as the "auto is on" indicator, so its visibility follows the auto-fight
    /// flag.
    /// </summary>
    private void Event_AutoFight(bool iOpen)
    {
        GetBC().AutoFight = iOpen;

        m_Other_Btns[(int)OtherBtn.Btn_AutoOn].gameObject.SetActive(iOpen);
    }

    /// <summary>
    /// The argument is the button that was clicked, and the speed moves one step forward: X1 button
    /// to speed 2, X2 button to speed 3, X4 button back to speed 1. Only the button for the new
    /// speed is left visible.
    /// </summary>
    private void Event_BattleSpeed(OtherBtn iBtnName)
    {
        switch (iBtnName)
        {
            case OtherBtn.Btn_X1Speed:
                GetBC().SetTimeScale(mGameSpeed2, true);
                // The chosen speed is saved on the battle center, and ShowSpeedBtn reads it back
                // the next time the buttons are built.
                Singleton<BattleCenter>.Ins.UI_Speed = eBattleSpeed.X2;
                m_Other_Btns[(int)OtherBtn.Btn_X1Speed].SetActive(false);
                m_Other_Btns[(int)OtherBtn.Btn_X2Speed].SetActive(true);
                m_Other_Btns[(int)OtherBtn.Btn_X4Speed].SetActive(false);
                break;
            case OtherBtn.Btn_X2Speed:
                GetBC().SetTimeScale(mGameSpeed3, true);
                Singleton<BattleCenter>.Ins.UI_Speed = eBattleSpeed.X4;
                m_Other_Btns[(int)OtherBtn.Btn_X1Speed].SetActive(false);
                m_Other_Btns[(int)OtherBtn.Btn_X2Speed].SetActive(false);
                m_Other_Btns[(int)OtherBtn.Btn_X4Speed].SetActive(true);
                break;
            case OtherBtn.Btn_X4Speed:
                GetBC().SetTimeScale(mGameSpeed1, true);
                Singleton<BattleCenter>.Ins.UI_Speed = eBattleSpeed.X1;
                m_Other_Btns[(int)OtherBtn.Btn_X1Speed].SetActive(true);
                m_Other_Btns[(int)OtherBtn.Btn_X2Speed].SetActive(false);
                m_Other_Btns[(int)OtherBtn.Btn_X4Speed].SetActive(false);
                break;
        }
    }
    #endregion


    /// <summary>
    /// Called through the end-of-battle event registered in InitBase.
    /// </summary>
    private void EndBattleWantToDo()
    {
        DesrtoyUIView_MySelf();
    }
}
