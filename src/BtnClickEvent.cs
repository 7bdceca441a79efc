using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按鈕(或Toggle)點擊事件：掛在按鈕物件上，點擊時呼叫 OnBtnClickCall 與 SetBtnClick_CallWithCustomObj 設定的事件。
/// 1. 物件上有 Toggle 時，監聽 Toggle 的數值變化，事件的 bool 參數為 Toggle.isOn，並登記到 ToggleComponentCollector(教學時控制可否點擊)。
/// 2. 否則監聽 Button 的點擊(沒有 Button 時加上一個)，事件的 bool 參數為 true。
/// 3. 教學進行中，只有 InputID 為目前教學指定的按鈕會觸發事件(TeachingModule.InputID_Occur_GetTeachingInputResult_static)。
/// </summary>
public class BtnClickEvent : MonoBehaviour
{
	/// <summary>
	/// 點擊時呼叫(不帶參數)
	/// </summary>
	public Action OnBtnClickCall = null;

	/// <summary>
	/// Set by SetBtnClick_CallWithCustomObj; the custom object is handed back on every click.
	/// </summary>
	Action<bool, object> m_OnBtnClickCallWithCustomObj = null;
	object m_CustomObj = null;

	Toggle m_toggle = null;

	/// <summary>
	/// 此物件上的 Toggle(沒有時為 null)
	/// </summary>
	public Toggle toggle { get { return m_toggle; } }

	/// <summary>
	/// "-1" until a caller assigns an ID; the setter also registers the ID with TeachingModule for
	/// this GameObject, as LongPressEvent does.
	/// </summary>
	private string m_InputID = "-1";
	public string InputID
	{
		set
		{
			TeachingModule.SetTeachingFingerAsset_static(this.gameObject, value);
			this.m_InputID = value;
		}
		get { return this.m_InputID; }
	}

	void Awake()
	{
		Toggle[] _toggles = GetComponents<Toggle>();
		if (_toggles.Length > 0)
		{
			m_toggle = _toggles[0];
			m_toggle.onValueChanged.AddListener(OnToggleValueChanged);

			ToggleComponentCollector _collector = FindObjectOfType<ToggleComponentCollector>();
			if (_collector != null)
			{
				_collector.AddTo_ToggleCollector(this);
			}
			return;
		}

		Button[] _buttons = GetComponents<Button>();
		Button _button = _buttons.Length > 0 ? _buttons[0] : gameObject.AddComponent<Button>();
		_button.onClick.AddListener(OnButtonClick);
	}

	/// <summary>
	/// 使用可自訂的物件來做為參數來使用
	/// </summary>
	/// <param name="iCustomObj">自訂的物件，點擊時傳回</param>
	/// <param name="iOnBtnClickCallWithCustomObj">點擊事件 param1：按鈕狀態(Toggle.isOn，按鈕為true)，param2：自訂的物件</param>
	/// <param name="iInputID">教學用的按鈕ID，null 時保留目前的ID</param>
	public void SetBtnClick_CallWithCustomObj<T>(T iCustomObj, Action<bool, T> iOnBtnClickCallWithCustomObj, string iInputID = null)
	{
		m_CustomObj = iCustomObj;
		m_OnBtnClickCallWithCustomObj = Utility.ConvertActionToActionObjWithBool(iOnBtnClickCallWithCustomObj);

		if (iInputID != null)
		{
			InputID = iInputID;
		}
	}

	void OnButtonClick()
	{
		Click(true);
	}

	void OnToggleValueChanged(bool iIsOn)
	{
		if (iIsOn)
		{
			ToggleComponentCollector _collector = FindObjectOfType<ToggleComponentCollector>();
			if (_collector != null)
			{
				_collector.OtherToggleSetIsOnFalse_inTheSameGroup(this);
			}
		}

		Click(iIsOn);
	}

	void Click(bool iBtnStatus)
	{
		if (TeachingModule.InputID_Occur_GetTeachingInputResult_static(InputID) == false)
		{
			return;
		}

		if (OnBtnClickCall != null)
		{
			OnBtnClickCall();
		}

		if (m_OnBtnClickCallWithCustomObj != null)
		{
			m_OnBtnClickCallWithCustomObj(iBtnStatus, m_CustomObj);
		}
	}
}
