/*
 * One row of a daily mission list. It shows a DailyMission_UIView.Mission's name, description,
 * progress bar and reward icons, and sends receive clicks to one static handler shared by all
 * rows. Awake looks up the child objects and clears the placeholder reward icons; OnSettingLayout
 * then fills the row, or hides it when the mission is VIP-limited. A static OneKey instance, built
 * around the ReceiveAllReward mission, stands for the receive-all action, and
 * IsOneKeyReceiveReward lets the handler tell it apart. SetRequestRewardEvent has to run before
 * any receive click, because the click invokes the static action directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class MissionElement : SubUIBase {
    /// <summary>
    /// Values map by position to the names in Awake: Click_Goto to "Btn_goto", and so on through
    /// Txt_MisDescription to "Text_mission".
    /// </summary>
    private enum eMain { Click_Goto, Click_CanReceive,
        Group_RootRewardIcon, Root_RewardIcon1, Root_RewardIcon2,
        UI_HaveBeenReceived, UI_Bar_Completed, Txt_CompletedCountDivid, Txt_MisName, Txt_MisDescription, 
    }
    
    /// <summary>
    /// One static instance shared by every row; it is the only caller of the private constructor.
    /// </summary>
    private static MissionElement m_stc_OneKeyReceive = new MissionElement();
    private GameObject[] m_layout_MainGOs;


    DailyMission_UIView.Mission m_mission;
    
    
    private MissionElement() { SetMission(DailyMission_UIView.Mission.ReceiveAllReward); }

    public DailyMission_UIView.Mission ToMission() { return m_mission; }
    
    
    /// <summary>
    /// Static, so the last handler set is used by every row.
    /// </summary>
    private static Action<MissionElement> m_stc_clickAction;


    #region 通用功能
    void SetMissionType(DailyMission_UIView.eType ieType) { m_mission.Set_eType(ieType); }
    #endregion



    GameObject Layout(eMain ieMain) { return m_layout_MainGOs[(int)ieMain]; }

    void Awake() {
        m_layout_MainGOs = GetGOs("Btn_goto", "Btn_receive", "FlagBg",
                                      "MissionIcon_Root1", "MissionIcon_Root2",
                                      "Recieved", "Bar", "Text_number",
                                      "Text_titlemission", "Text_mission", "ProductIcon_Root");

        // The receive button gets input id "03_01" and calls OnClick_ReceiveReward.
        BtnClickEvent bCE = Layout(eMain.Click_CanReceive).GetorAddComponent<BtnClickEvent>();
        bCE.OnBtnClickCall = OnClick_ReceiveReward;
        bCE.InputID = "03_01";

        GetGO(Layout(eMain.Click_CanReceive).transform, "Strengthen_Text").SetText(eGameText.UIPhrase.Mail.receive);

        DestroyChild(eMain.Root_RewardIcon1);
        DestroyChild(eMain.Root_RewardIcon2);
    }

    /// <summary>
    /// Unity's Destroy takes effect after the current frame, so childCount stays fixed while this
    /// loop walks all the children.
    /// </summary>
    void DestroyChild(eMain ieMain) {
        var tempTrans = Layout(ieMain).transform;

        if (tempTrans.childCount > 0) {
            for (int j = 0; j < tempTrans.childCount; j++) {
                Destroy(tempTrans.GetChild(j).gameObject);
            }
        }
    }


    void OnClick_ReceiveReward() { m_stc_clickAction.Invoke(this); }
    void OnUpdate_MissionState() {
        bool isCanReceive = m_mission.IsCanReceive();
        bool isReceived = m_mission.IsReceive();


        // The received mark needs received and not receivable; the receive button needs the
        // reverse, so when both flags match both are hidden.
        Layout(eMain.UI_HaveBeenReceived).SetActive((!isCanReceive) && isReceived);
        Layout(eMain.Click_CanReceive).SetActive((!isReceived) && isCanReceive);
    }



    #region 通用接口
    public void SetMission(DailyMission_UIView.Mission iMission) {
        m_mission = iMission;
    }

    public void OnSettingLayout() {
        gameObject.SetActive(true);
        // VIP-limited missions hide the whole row instead of filling it.
        if (!m_mission.IsLimitByVIP()) {
            Layout(eMain.Txt_MisName).SetText(m_mission.GetTxt_MisName());
            Layout(eMain.Txt_MisDescription).SetText(m_mission.GetTxt_MisDescription());
            // Shows completed over required, for example 2 and 5 shown through the fraction
            // phrase.
            Layout(eMain.Txt_CompletedCountDivid).SetText(GetGameText(eGameText.UIPhrase.Global.fraction, new object[] {
                m_mission.GetCount_CompletedTimes(), m_mission.GetCount_Convention() }));


            OnUpdate_MissionState();

            // Bar fill comes from the mission's completion rate.
            SetImageFillment(Layout(eMain.UI_Bar_Completed).GetComponent<UnityEngine.UI.Image>(), m_mission.GetRate_Completed(), false);

            List<OtherRewardData> tempLzt_rwd = m_mission.GetLzt_RewardSetting();
            // A null reward list leaves the icon slots as they were.
            if (tempLzt_rwd != null) {
                var tempTrans = Layout(eMain.Group_RootRewardIcon).transform;
                // Icons fill existing child slots only: with 3 slots and 2 rewards, slot 3 is
                // hidden, and a 4th reward gets no slot.
                for (int i = tempTrans.childCount, j = 0; j < i; j++) {
                    if (j < tempLzt_rwd.Count) {
                        tempTrans.GetChild(j).gameObject.SetActive(true);
                        var tempSubUI = tempTrans.GetChild(j).gameObject.GetorAddComponent<CacheIcon_SubUI>();
                        // No callback is passed, so the icon's over-action is not used here.
                        tempSubUI.SetIcon(tempLzt_rwd[j]);
                    }
                    else {
                        tempTrans.GetChild(j).gameObject.SetActive(false);
                    }
                }
            }
        }
        else {
            gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// After the mission records the receipt, the state refresh swaps the receive button for the
    /// received mark.
    /// </summary>
    public void OnSuccessReceiveReward() {
        m_mission.OnSuccessReceiveReward();
        OnUpdate_MissionState();
    }


    public int GetMissionId() {
        return m_mission.ID;
    }


    /// <summary>
    /// Reference comparison with the static OneKey instance.
    /// </summary>
    public bool IsOneKeyReceiveReward() {
        return this == m_stc_OneKeyReceive;
    }
    #endregion


    #region 静态接口
    public static MissionElement OneKey { get { return m_stc_OneKeyReceive; } }

    public static void SetOneKeyType(DailyMission_UIView.eType ieType) { m_stc_OneKeyReceive.SetMissionType(ieType); }

    public static void SetRequestRewardEvent(Action<MissionElement> iClickAction) { m_stc_clickAction = iClickAction; }
    #endregion
}
