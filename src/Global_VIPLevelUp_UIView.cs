/*
 * Shows the VIP level-up screen. Start fills it from the player's current VIP level and then marks
 * the view ready; each line of that level's description becomes a cloned row. Pressing the
 * full-screen button or ESC plays the back sound and closes it.
 */
using System;
using UnityEngine.UI;
using UnityEngine;


public class Global_VIPLevelUp_UIView : MainUIBase
{

	enum eUI
	{
		anyPressBtn,
		anyPressText,
		levelUp,
		vipLv,
		vipName,
		infoSample,
		infoMain,
	}
	/// <summary>
	/// Filled in SetUIObject from m_objectStr; each name's position matches its eUI value.
	/// </summary>
	GameObject[] m_obj;
	string[] m_objectStr = 
	{
		"LeaveBlackBG",
		"Text_Tips_AnyKey",
		"UpText",
		"NumberText",
		"Title_Text",
		"ListCopyInfo",
		"content"
	};

	public override void OnCreateUISend(params object[] iObject)
	{
	}

	public override void OnEscKeyCalled()
	{
		Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
		this.DesrtoyUIView_MySelf ();
	}

	public override void OnDirectlyCloseThisUI()
	{
		Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");
		Destroy(this.gameObject);
	}

	public override void OnUIMessage(params object[] iObject)
	{
	}

	public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
	{
	}

	void Start()
	{
		SetUIObject();

		this.UIInitEnd();
	}

	void SetUIObject()
	{
		int l_vipLv = Singleton<PlayerModule>.Ins.vip;
		// The VIP level is used directly as an index into the VipData list, so the list must have
		// an entry at that position.
		VipData _vipData = Singleton<SettingsModule>.Ins.GetSettingsData<VipData>()[l_vipLv];
		m_obj = GetGOs(m_objectStr);

		//註解部分做斷行字串切分
		string[] _splitInfoList = Utility.GetTextByNewLineSymbol(_vipData.depiction).Split(new char[] { '\n' });


		// One row per line: a description with 3 lines gives 3 cloned rows under infoMain, in
		// order.
		for (int i = 0; i < _splitInfoList.Length; i++)
		{
			GameObject _info = GameObject.Instantiate(m_obj[(int)eUI.infoSample]);
			Utility.AddChild(_info, m_obj[(int)eUI.infoMain]);
			_info.SetActive(true);
			_info.transform.Find("point_Text").gameObject.SetText(_splitInfoList[i]);
		}
		m_obj[(int)eUI.anyPressBtn].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<int>(0, (iBool , iValue) => 
		{
				OnEscKeyCalled();
		});

		m_obj[(int)eUI.anyPressBtn].GetComponent<BtnClickEvent>().InputID = "1";

		m_obj[(int)eUI.anyPressText].SetText(eGameText.UIPhrase.VipHonor.press);
		m_obj[(int)eUI.levelUp].SetText(eGameText.UIPhrase.VipHonor.levelup);
		m_obj[(int)eUI.vipLv].SetText(l_vipLv.ToString());
		m_obj[(int)eUI.vipName].SetText(string.Format(GetGameText(eGameText.UIPhrase.VipHonor.vipName), _vipData.vipName));
	}
}
