/*
 * Shows a skip button for a playing story that stays disabled while a per-second countdown runs,
 * then unlocks. ResetCountdownTime restarts the countdown; if the story stops playing, the
 * countdown ends without unlocking. OnSkipClick registers the skip action, which fires once per
 * unlock.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 跳過劇情按鈕
/// </summary>
public class SkipStoryBtn_UIComp : SubUIBase
{
	//按鈕離上面距離
	public float DistanceToTop;
	//按鈕離右邊距離
	public float DistanceToRight;

	//劇情播放組件
	private StoryPlayModule m_storyPlayModule = null;
	//計時文字
	private Text m_txt_countdown = null;
	//按鈕
	private Button m_btn = null;
	//計時秒數
	private int m_second;

	private void Awake()
	{
		this.m_storyPlayModule = Singleton<StoryPlayModule>.Ins;

		m_txt_countdown = transform.Find("Button").GetComponent<Text>();
		m_txt_countdown.raycastTarget = false;

		m_btn = gameObject.GetComponent<Button>();
		m_btn.interactable = false;

		m_second = 0;
		UpdateCountdownTxt();
	}

	#region 計時
	private IEnumerator TimeCountDown()
	{
		UpdateCountdownTxt();

		yield return new WaitForSeconds(1);

		if(m_storyPlayModule.IsStoryPlaying() == true){
			// Decrements then tests: from the reset value of 0 this gives -1, so the button
			// unlocks after one second.
			m_second -= 1;
			if(m_second >0){
				// Each pass starts a fresh coroutine, waiting another second.
				StartCoroutine(TimeCountDown());
			}
			else{
				m_btn.interactable = true;
				UpdateCountdownTxt();
			}
		}
		else{
			yield break;
		}
	}
	#endregion

	/// <summary>
	/// 更新計時文字
	/// </summary>
	private void UpdateCountdownTxt()
	{
		m_txt_countdown.text = m_second > 0 ? string.Format(GetGameText(eGameText.UIPhrase.StoryUI.wait_time_to_skip), m_second) : GetGameText(eGameText.UIPhrase.StoryUI.skip);
	}

	/// <summary>
	/// 計時重置
	/// </summary>
	public void ResetCountdownTime()
	{
		StopAllCoroutines();
		m_second = 0;
		StartCoroutine(TimeCountDown());
	}

	/// <summary>
	/// 跳過-回調註冊
	/// </summary>
	/// <param name="iOnSkipClick"></param>
	public void OnSkipClick(System.Action iOnSkipClick)
	{
		var l_btnClickEvent = this.gameObject.AddComponent<BtnClickEvent>();
		l_btnClickEvent.OnBtnClickCall = ()=>{
			PlaySE("01_ClickInto");
			// Clearing interactable makes later clicks do nothing until the countdown unlocks it
			// again.
			if(this.m_btn.interactable == true){
				this.m_btn.interactable = false;
				iOnSkipClick();
			}
		};
		l_btnClickEvent.InputID = "1";
	}
}
