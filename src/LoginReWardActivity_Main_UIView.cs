/*
 * Shows one activity login reward passed in when the page is created: its title, and whether
 * today's reward is still waiting or already taken. Clicking the dark background closes the page
 * like Esc.
 */
using System;
using com.teldatia.game.protobuf;
using UnityEngine;

/// <summary>
/// 活動簽到(ActivityLogin_Main)：顯示一個活動簽到(ActivityLoginRewardsData)的名稱與今日的領取狀態
/// OnCreateUISend 的第一個參數為該活動簽到
/// </summary>
public class LoginReWardActivity_Main_UIView : ClosableMainUIBase
{
    private ActivityLoginRewardsData m_activityLoginRewardsData;

    public override void OnCreateUISend(params object[] iObject)
    {
        // Only the first argument is read. If it is missing or of another type, the field stays
        // null and Start skips the texts.
        if (iObject.Length > 0)
        {
            m_activityLoginRewardsData = iObject[0] as ActivityLoginRewardsData;
        }
    }

    void Awake()
    {
        // A click on the background outside the panel closes the page the same way as the Esc key.
        GetGO("LeaveBlackBG").AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
    }

    void Start()
    {
        if (m_activityLoginRewardsData != null)
        {
            GetGO("Title_Text").SetText(m_activityLoginRewardsData.buttonTitle);
            // getStatus：1 今日可領取(登入時已發放)，2 已開啟過
            GetGO("Today").SetActive(m_activityLoginRewardsData.getStatus == 1);
            // Today and Recieved are shown as opposites, so exactly one of them shows for any
            // status.
            GetGO("Recieved").SetActive(m_activityLoginRewardsData.getStatus != 1);
        }
        this.UIInitEnd();
    }
}
