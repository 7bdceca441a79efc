/*
 * Fills one growth fund goal from the growth data: its number, texts, reward icons, and three
 * state objects. setContent must run first, because it stores the ID and finds the objects that
 * UpdateState and the receive click use. After a receive request, the state is redrawn from the
 * module whatever the error code.
 */
using UnityEngine;

/// <summary>
/// 成長基金的一個目標：第幾項、標題、說明、獎勵與領取按鈕(已購買且達到等級可領)
/// </summary>
public class GrownUp_Item : MonoBehaviour
{
    private int m_growthID;

    private GameObject m_receiveBtn;
    private GameObject m_receivedObj;
    private GameObject m_lockObj;

    /// <summary>
    /// iIndex 為顯示的編號(從1開始)
    /// </summary>
    public void setContent(int iGrowthID, int iIndex)
    {
        m_growthID = iGrowthID;
        GrowthCeremonyData _data = Singleton<GrownUpModule>.Ins.GetGrowthData(iGrowthID);

        transform.Find_Enhance("Num_Text").gameObject.SetText(iIndex.ToString());
        transform.Find_Enhance("Text_titlemission").gameObject.SetText(_data.titleText);
        transform.Find_Enhance("Text_mission").gameObject.SetText(_data.growthText);

        GameObject _iconRoot = transform.Find_Enhance("IconContent").gameObject;
        // One icon per reward ID is put under IconContent.
        foreach (OtherRewardData _reward in _data.growthreward)
        {
            ExtendFunction.ShowItemOrRole(_reward.otherRewardID, _iconRoot, false, true, true, false, null);
        }

        m_receiveBtn = transform.Find_Enhance("Btn_On").gameObject;
        m_receivedObj = transform.Find_Enhance("Recieved").gameObject;
        m_lockObj = transform.Find_Enhance("Btn_Off").gameObject;
        m_receiveBtn.transform.Find_Enhance("Text").gameObject.SetText(eGameText.UIPhrase.Mail.receive);
        m_receiveBtn.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = OnReceiveClick;

        UpdateState();
    }

    /// <summary>
    /// 已領取、可領取(已購買且玩家等級達到 count)、未達成
    /// </summary>
    public void UpdateState()
    {
        GrownUpModule _grownUpModule = Singleton<GrownUpModule>.Ins;
        GrowthCeremonyData _data = _grownUpModule.GetGrowthData(m_growthID);

        bool _isReceived = _data.IsReceived;
        // Example: with the fund bought, a goal with count 20 is receivable at level 20 or above
        // and locked at level 19.
        bool _isCanReceive = !_isReceived && _grownUpModule.IsAlreadyBuy && _data.count <= Singleton<PlayerModule>.Ins.lv;
        m_receivedObj.SetActive(_isReceived);
        m_receiveBtn.SetActive(_isCanReceive);
        // The lock shows whenever neither other state applies, so exactly one of the three objects
        // is visible.
        m_lockObj.SetActive(!_isReceived && !_isCanReceive);
    }

    private void OnReceiveClick()
    {
        Singleton<SoundModule>.Ins.PlaySE("05_ClickToUse2");
        Singleton<GrownUpModule>.Ins.GetReward(m_growthID, (int iErrorCode) =>
        {
            UpdateState();
        });
    }
}
