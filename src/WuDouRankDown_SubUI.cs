/*
 * Shows a rank-drop popup over the main screen. Awake resolves the layout, makes a background
 * click hide it again, and deactivates the object so it starts hidden. Start sets the fixed texts
 * once. OnActive, called by WuDouPvP_MainUI when the network module reports a rank drop, shows the
 * popup and writes the previous and current rank read through that owner.
 */
using RPSUtility;
using UnityEngine;

public class WuDouRankDown_SubUI : SubUIBase {
	private enum eMain {
		Click_backbround,
		Txt_Title,
		Txt_Rank_Before,
		Txt_Rank_Current,
		Txt_Tip_GoToCheckReport,
		Txt_Tip_ClickContinue,
	}
	private GameObject[] m_layout_GOs;

	private GameObject Layout(eMain ieMain)
	{
		return m_layout_GOs[(int)ieMain];
	}
	private WuDouPvP_MainUI MainUI
	{
		// Null when the owner is not a WuDouPvP_MainUI; the owner is set through
		// SetUnderWhichMainUI when the main UI adds this view.
		get { return m_underWhichMainUI as WuDouPvP_MainUI; }
	}

	private void Awake()
	{
		m_layout_GOs = this.GetGOs(
			"bg",
			"RankTitle_Text",
			"RankNumberOld_Text",
			"RankNumberNew_Text",
			"GoToInfo_Text",
			"Tip_Text"
			);

		this.SetClickComponent(eMain.Click_backbround, OnClick_Background);
		
		this.gameObject.SetActive(false);
	}

	private void Start()
	{
		this.SetText(Layout(eMain.Txt_Title),                 eGameText.UIPhrase.WuDouPvPUI.rank_downstair);
		this.SetText(Layout(eMain.Txt_Tip_GoToCheckReport),   eGameText.UIPhrase.WuDouPvPUI.tip_go_to_check_report);
		this.SetText(Layout(eMain.Txt_Tip_ClickContinue),     eGameText.UIPhrase.WuDouPvPUI.tip_click_to_continue);
	}

	private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
	{
		BtnClickEvent _btnClickEvent = ExtendFunction.GetorAddComponent<BtnClickEvent>(iClickGo);
		if (_btnClickEvent.InputID != iInputId) {
			_btnClickEvent.InputID = iInputId;
		}
		return _btnClickEvent;
	}

	private void SetClickComponent(eMain ieMain, System.Action iClickAction, string iInputId= "-1")
	{
		this.GetClickBtn_AndSetInputId(this.Layout(ieMain), iInputId).OnBtnClickCall = iClickAction;
	}

	private void OnClick_Background()
	{
		this.PlaySE("02_ClickBack");
		this.gameObject.SetActive(false);
	}

	public void OnActive()
	{
		// The object is activated before the rank texts are set.
		this.gameObject.SetActive(true);

		this.SetText(Layout(eMain.Txt_Rank_Before), MainUI.Rank_Preivously.ToString());
		this.SetText(Layout(eMain.Txt_Rank_Current), MainUI.Rank_Current.ToString());
	}
}
