/*
 * Runs the WuDou PvP main screen. Awake resolves the layout objects by name into an array indexed
 * by eMain, attaches the stage and rank-down sub views, and wires the buttons. Start fills the
 * texts and the last-week ranking rows, refreshes the red dot, team icons and power, then creates
 * an RT camera asynchronously and calls UIInitEnd only inside that callback. Entering the stage
 * chains a player-list request, hiding the homepage, showing the leader model, activating the
 * stage view and a rank-drop check. Sub views read ranks and lists back through this class's
 * properties, which forward to the shared WuDouPvPNetWorkModule singleton.
 */
using System;
using System.Collections.Generic;
using RPSUtility;
using UnityEngine;
using UnityEngine.UI;

public class WuDouPvP_MainUI : MainUIBase
{
	//=========================================================
	//MainUI
	//=========================================================
	private enum eMain
	{
		Click_IntoStore,
		Click_IntoRewardRank,
		Click_IntoWuDouStage,
		Group_MyTeamRoleIcon,
		Group_Server,
		Root_RankIcon,
		Root_ScrollContent,
		View_Homepage,
		View_WuDouStage,
		View_RankDownstairs,
		Txt_Server,
		Txt_Server_Value,
		Txt_ComposeTeam,
		Txt_FightingPower,
		Txt_FightingPower_Value,
		Txt_No_LastWeek_WuDou_Data,
	}
	/// <summary>
	/// Indexed by the integer value of eMain, so the enum order must match the name list in Awake;
	/// e.g. Root_ScrollContent is 6 and maps to "content_copy", View_WuDouStage is 8 and maps to
	/// "PVP_SubUI_Home".
	/// </summary>
	private GameObject[] m_layout_GOs;

	private LoopVerticalScrollRect m_loop_ChallengeLzt;

	/// <summary>
	/// Both sub views are components added in Awake onto their layout objects, not separate
	/// screens.
	/// </summary>
	private WuDouStage_SubUI m_stageUI;
	private WuDouRankDown_SubUI m_rankDownstairUI;
	private WuDouPvPNetWorkModule m_net_WuDou;

	/// <summary>
	/// Assigned only inside the RT camera callback in Start, as the "hero_root" child that holds
	/// the leader's 3D model.
	/// </summary>
	private GameObject m_root_behalfRole;
	
	/// <summary>
	/// Created in Start and left inactive until OnActiveCamera; OnDestroy destroys it explicitly
	/// along with this UI.
	/// </summary>
	private GameObject m_group_RTCamera;

	public override void OnCreateUISend( params object[] iObject )
	{
	}
	private void OnCloseSetting()
	{
	}
	/// <summary>
	/// Destroys the object at once, whereas OnEscKeyCalled goes through the base class's own
	/// destroy method.
	/// </summary>
	public override void OnDirectlyCloseThisUI()
	{
		this.OnCloseSetting();
		UnityEngine.Object.Destroy( base.gameObject );
	}
	public override void OnEscKeyCalled()
	{
		this.OnCloseSetting();
		base.DesrtoyUIView_MySelf();
	}
	public override void OnUIMessage( params object[] iObject )
	{
	}
	/// <summary>
	/// Global settings are applied for every call; the extra refresh depends on the type passed in,
	/// and any other type gets nothing more.
	/// </summary>
	public override void OnUpdateUI( System.Type iDestroyUIClassTypes, params object[] iObject  )
	{
		Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting( this, eSettingState.OnUpdate );

		if(iDestroyUIClassTypes == typeof(CharacterGrowth_Steam_UIView))
		{
			OnActiveCamera();
			OnUpdate_TeamRoleIcon_FightPower();

			// The network module's team power is refreshed before the stage view reads fight
			// power, and the stage view is updated only while it is shown.
			m_net_WuDou.OnUpdateTeamPower();

			if(m_stageUI.IsActive())
			{
				m_stageUI.OnUpdate_FightPower();
			}

		}
		else if(iDestroyUIClassTypes == typeof(Global_MainUI_BattleReport))
		{
			m_stageUI.OnUpdate_RedDot_Report();
		}
	}

	private GameObject Layout(eMain ieMain)
	{
		return m_layout_GOs[(int)ieMain];
	}
	/// <summary>
	/// Looks up a named child below a layout object, e.g. the "Global_RedPoint" under the stage
	/// button.
	/// </summary>
	private GameObject Child(eMain ieMain, string iChildGO)
	{
		return this.GetGO(this.Layout(ieMain).transform, iChildGO);
	}

	public string MyServerName
	{
		get { return Singleton<AccountModule>.Ins.MyServerName; }
	}

	/// <summary>
	/// Both lists are served by the shared network module; Lzt_TopPlayer feeds the rank board
	/// opened from OnClick_IntoRewardPage.
	/// </summary>
	public List<WuDouPvPNetWorkModule.ChallengePlayer> Lzt_ChallengePlayer
	{
		get { return m_net_WuDou.GetLzt_ChallengePlayer(); }
	}
	public List<WuDouPvPNetWorkModule.ChallengePlayer> Lzt_TopPlayer
	{
		get { return m_net_WuDou.GetLzt_TopPlayer(); }
	}
	/// <summary>
	/// Paired with Rank_Current to fill the two rank texts of WuDouRankDown_SubUI.
	/// </summary>
	public int Rank_Preivously
	{
		get{ return m_net_WuDou.MyLastEnterRank;}
	}
	public int Rank_Current
	{
		get{ return m_net_WuDou.MyCurrentRank;}
	}

	public int GetCount_HaveBoughtChallenge()
	{
		return m_net_WuDou.GetCount_HaveBoughtChallenge();
	}

	public string FightPower
	{
		get { return Singleton<TeamModule>.Ins.GetFightPowerBy(TeamType.WuDouPVP).ToString(); }
	}

	/// <summary>
	/// Reads the dot object's active state, so it reflects the last OnUpdate_RedDot rather than the
	/// red dot module.
	/// </summary>
	public bool IsMainUIRedDot()
	{
		return this.Child(eMain.Click_IntoWuDouStage, "Global_RedPoint").activeSelf;
	}
	/// <summary>
	/// Add and Remove change the module state only; the dot on screen follows on the next
	/// OnUpdate_RedDot.
	/// </summary>
	public void AddMainUIRedDot()
	{
		 Singleton<RedDotModule>.Ins.AddColiseumPageRedDot(eSystemIDData.WuDouPVP);
	}
	public void RemoveMainUIRedDot()
	{
		 Singleton<RedDotModule>.Ins.RemoveColiseumPageRedDot(eSystemIDData.WuDouPVP);
	}

	public void OnCheckRedDot()
	{
		OnUpdate_RedDot();
		m_stageUI.OnUpdate_RedDot_Report();
	}

	#region Unity
	private void Awake()
	{
		// The name order here must stay in step with eMain, since Layout indexes this array by
		// enum value.
		m_layout_GOs = this.GetGOs(
			"Btn_Store",
			"Btn_Rank",
			"Btn_PVP",
			"Group_HeroIcon",
			"Group_Server",
			"Root_RankIcon",
			"content_copy",
			"RankMode",
			"PVP_SubUI_Home",
			"Rank_down",
			"Text_MyServer",
			"Text_MyServer_Num",
			"Text_MyName",
			"Text_Battle",
			"Text_Battle_Num",
			"Text_Tip"
			);

		// Each sub view is told which main UI owns it, so it can reach back; WuDouRankDown_SubUI
		// casts that owner to read the ranks.
		m_stageUI = this.AddSubUIView<WuDouStage_SubUI>(eMain.View_WuDouStage);
		m_rankDownstairUI = this.AddSubUIView<WuDouRankDown_SubUI>(eMain.View_RankDownstairs);

		m_net_WuDou = Singleton<WuDouPvPNetWorkModule>.Ins;

		ReturnBtnScript _returnBtn_UIScript = this.CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();

		_returnBtn_UIScript.AddReturnBtnCloseEvent(OnClick_Back);
		_returnBtn_UIScript.SetReturnBtnTitleName(eSystemIDData.WuDouPVP);
		_returnBtn_UIScript.AddInfoBtnEvent( OnClick_IntoSystemTutorial, "-1");

		this.CreateHomeButton_AndAutoAddParent();

		this.SetClickComponent(eMain.Click_IntoRewardRank, OnClick_IntoRewardPage);
		this.SetClickComponent(eMain.Click_IntoStore, OnClick_IntoWuDouStore);
		this.SetClickComponent(eMain.Click_IntoWuDouStage, OnClick_IntoWuDouStage);
		this.Layout(eMain.Click_IntoWuDouStage).GetComponent<BtnClickEvent>().InputID = "35_02";

		Layout(eMain.Root_RankIcon).SetActive(false);

		// 多服開關
		Layout(eMain.Group_Server).SetActive(Logic.IsMultipleServer());
	}

	private void Start()
	{
		//=========================================================
		//MainUI
		//=========================================================
		// 多語系
		this.SetText(Layout(eMain.Txt_ComposeTeam), eGameText.UIPhrase.WuDouPvPUI.compose_team);
		this.SetText(Layout(eMain.Txt_Server), eGameText.UIPhrase.WuDouPvPUI.server);
		this.SetText(Layout(eMain.Txt_Server_Value), MyServerName);
		this.SetText(Layout(eMain.Txt_FightingPower), eGameText.UIPhrase.WuDouPvPUI.defence_fight_power);

		// 上周傳奇榜
		var lastWeekRank = m_net_WuDou.GetLzt_LastWeekRank();

		// The placeholder text is shown only when the list is empty.
		Layout(eMain.Txt_No_LastWeek_WuDou_Data).SetActive( lastWeekRank.Count <= 0 );

		if (lastWeekRank.Count > 0) {
			// Row i takes lastWeekRank[i] by sibling index; rows beyond the list length are hidden.
			foreach (Transform go in Layout(eMain.Root_ScrollContent).transform) {
				int _rowIndex = go.GetSiblingIndex();
				if (_rowIndex >= lastWeekRank.Count) {
					go.gameObject.SetActive(false);
					continue;
				}
				// Start runs once, so each visible row receives exactly one element component.
				go.gameObject.AddComponent<LastWeekRankPlayerElement>().SetServerData(lastWeekRank[_rowIndex]);
			}
		} else {
			Layout(eMain.Root_ScrollContent).SetActive(false);
			this.SetText(Layout(eMain.Txt_No_LastWeek_WuDou_Data), eGameText.UIPhrase.WuDouPvPUI.tip_no_wu_dou_data);
		}

		OnUpdate_RedDot();
		OnUpdate_TeamRoleIcon_FightPower();

		// The camera arrives asynchronously, so m_root_behalfRole stays unset and UIInitEnd is not
		// called until this callback runs.
		Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_WuDouPVP", delegate (GameObject iCamera) {
			iCamera.SetActive(false);
			m_group_RTCamera = iCamera;

			m_root_behalfRole = this.GetGO(m_group_RTCamera.transform, "hero_root");

			this.UIInitEnd();
		});
	}

	private void OnDestroy()
	{
		Destroy(m_group_RTCamera);
	}
	#endregion

	//=========================================================
	//void void
	//=========================================================
	#region 
	private T AddSubUIView<T>(eMain ieMain) where T : SubUIBase
	{
		T _subUI =  this.Layout(ieMain).AddComponent<T>();
		_subUI.SetUnderWhichMainUI( this );
		return _subUI;
	}

	private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
	{
		// Reuses an existing BtnClickEvent when present and writes InputID only when it differs.
		BtnClickEvent _btnClickEvent = ExtendFunction.GetorAddComponent<BtnClickEvent>(iClickGo);
		if (_btnClickEvent.InputID != iInputId) {
			_btnClickEvent.InputID = iInputId;
		}
		return _btnClickEvent;
	}

	private void SetClickComponent(eMain ieMain, Action iClickAction, string iInputId= "-1")
	{
		// Assigns rather than adds the handler, so each button keeps a single click action.
		this.GetClickBtn_AndSetInputId(this.Layout(ieMain), iInputId).OnBtnClickCall = iClickAction;
	}
	#endregion

	//=========================================================
	//OnClick void
	//=========================================================
	#region
	void OnClick_Back()
	{
		// Back is two-level: inside the stage it returns to the homepage and hides the leader
		// model; otherwise it closes this whole UI.
		this.PlaySE("02_ClickBack");
		if(m_stageUI.IsActive())
		{
			Layout(eMain.View_Homepage).SetActive(true);
			m_stageUI.OffActive();
			OffActiveBehalfRole();
		}
		else
		{
			this.OnEscKeyCalled();
		}
	}
	private void OnClick_IntoSystemTutorial()
	{
		PlaySE("01_ClickInto");
		// The loading view is cleared only after the rule view has been created and filled.
		Singleton<LoadingViewModule>.Ins.Loading(true, false);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>("Global_MainUI_rule", delegate (Global_MainUI_Rule iUIView) {
			iUIView.ShowRuleView(GetGameText(eGameText.GuideSentence.wudou_Title), GetGameText(eGameText.GuideSentence.wudou_Content));
			Singleton<LoadingViewModule>.Ins.Loading(false, false);
		});
	}
	private void OnClick_IntoWuDouStore()
	{
		this.PlaySE("01_ClickInto");
		// The store is opened with eStoreSettingsData.WuDouStore as its extra argument, and the
		// loading view is cleared in the creation callback.
		Singleton<LoadingViewModule>.Ins.Loading(true, true);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Store_UIView>("Store_Main", delegate (Store_UIView iSW) {
			Singleton<LoadingViewModule>.Ins.Loading(false, false);
		}, eStoreSettingsData.WuDouStore);
	}

	private void OnClick_IntoRewardPage()
	{
		this.PlaySE("01_ClickInto");
		Singleton<LoadingViewModule>.Ins.Loading(true, false);
		Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WuDouPVP_MainUI_RankBonus>("WuDouPVP_MainUI_Rank", delegate (WuDouPVP_MainUI_RankBonus iRankBounsUI) {
			Singleton<LoadingViewModule>.Ins.Loading(false, false);
			iRankBounsUI.OnSettingRankBoard(Lzt_TopPlayer);
		});
	}

	private void OnClick_IntoWuDouStage()
	{
		this.PlaySE("01_ClickInto");
		Singleton<LoadingViewModule>.Ins.Loading( true , false);

		// Loading stays on through the player-list request and stage activation, and is cleared
		// only after the rank-drop check in the innermost callback.
		m_net_WuDou.Request_WuDouPlayerList(delegate
		{
			Layout(eMain.View_Homepage).SetActive(false);

			OnActiveBehalfRole();

			m_stageUI.OnActive(delegate
			{
				this.OnCheckIsRankDown();
				Singleton<LoadingViewModule>.Ins.Loading( false , false);
			});
		});
	}
	#endregion

	public void OnActiveCamera()
	{
		m_group_RTCamera.SetActive(true);
	}

	public void OnCheckIsRankDown()
	{
		if( m_net_WuDou.IsRankDown() )
		{
			// Opens the popup that shows previous and current rank.
			m_rankDownstairUI.OnActive();
		}
	}

	#region Subclass
	/// <summary>
	/// Fills one last-week ranking row; its own eMain indexes m_layout_GOs in the same order as the
	/// names passed to GetGOs.
	/// </summary>
	class LastWeekRankPlayerElement : SubUIBase
	{
		private enum eMain
		{
			Root_RankIcon,
			Group_RoleIcon,
			Txt_Name_Player,
			Txt_Name_Server,
			Txt_FightPower,
			Txt_FightPower_Value,
			Group_Server,
		}

		private GameObject[] m_layout_GOs;

		private GameObject Layout(eMain ieMain)
		{
			return m_layout_GOs[(int)ieMain];
		}

		private void Awake()
		{
			m_layout_GOs = GetGOs(
				"Rank_lv_Root",
				"Iconlist",
				"PlayerName_Text",
				"ServerName_Text",
				"Text_Title",
				"Text_FightPower",
				"ServerName"
			);

			// 多服開關
			Layout(eMain.Group_Server).SetActive(Logic.IsMultipleServer());
		}

		public void SetServerData(WuDouPvPNetWorkModule.LastWeekRank iLastWeekRank)
		{
			//  名字、區服、戰力
			this.SetText(Layout(eMain.Txt_Name_Player),   iLastWeekRank.Name);
			this.SetText(Layout(eMain.Txt_Name_Server),   iLastWeekRank.Server);
			this.SetText(Layout(eMain.Txt_FightPower),    eGameText.UIPhrase.Global.fighting_power);
			this.SetText(Layout(eMain.Txt_FightPower_Value), iLastWeekRank.FightingPower.ToString());

			Layout(eMain.Root_RankIcon).AddComponent<SimpleIcon>().SetRankIcon( iLastWeekRank.Rank);

			foreach (Transform go in Layout(eMain.Group_RoleIcon).transform)
			{
				int _roleIndex = go.GetSiblingIndex();
				// Slots past the team length get null; e.g. with 3 team members, slots at sibling
				// index 3 and up receive null.
				RoleMain _roleMain = _roleIndex < iLastWeekRank.Team.Length ? iLastWeekRank.Team[_roleIndex] : null;

				go.gameObject.AddComponent<CacheRoleIcon_SubUI>().SetRole(_roleMain, iRoleIcon=>
				{
					iRoleIcon.SetIconType_Role(false);
					iRoleIcon.LongPressEnterLibary();
				});
			}
		}
	}


	#endregion

	//=========================================================
	//RTCamera void
	//=========================================================
	#region 
	private void OnActiveBehalfRole()
	{
		// The model is built only when the root has no children, so later stage entries reuse the
		// one already attached.
		if (m_root_behalfRole.transform.childCount == 0)
		{
			var _roleMain = GetRole();
			Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(_roleMain.RoleModelID, _roleMain.StarLv, delegate (GameObject iRoleModel) {
				Utility.AddChild(iRoleModel, m_root_behalfRole, false);
			}, false);
		}

		m_root_behalfRole.SetActive(true);
	}
	private void OffActiveBehalfRole()
	{
		m_root_behalfRole.SetActive(false);
	}

	/// <summary>
	/// Uses the player's leader role by serial ID; when the role module has none, a new RoleMain is
	/// built from the leader's roleID.
	/// </summary>
	private RoleMain GetRole()
	{
		//隊長
		var leaderSid = Singleton<PlayerModule>.Ins.iconClass.leaderRole.roleSid;
		var _role = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(leaderSid);
		
		//沒有就直接創角色
		return _role == null ? new RoleMain(Singleton<PlayerModule>.Ins.iconClass.leaderRole.roleID) : _role;
	}
	#endregion

	//=========================================================
	//Change void
	//=========================================================

	public void OnUpdate_RedDot()
	{
		// Sets the dot from the red dot module's flag for the WuDou system.
		this.Child(eMain.Click_IntoWuDouStage, "Global_RedPoint").SetActive(Singleton<RedDotModule>.Ins.GetIsNeedRedDot(eSystemIDData.WuDouPVP));
	}

	/// <summary>
	/// 設置「我的隊伍圖示」，也更新隊伍戰力
	/// </summary>
	private void OnUpdate_TeamRoleIcon_FightPower()
	{
		_SetRoleIcon();

		// 隊伍戰力
		this.SetText(Layout(eMain.Txt_FightingPower_Value), FightPower);
	}

	private void _SetRoleIcon()
	{
		// Each icon slot takes the team member at its sibling index; GetorAddComponent lets
		// repeated refreshes reuse the slot's component.
		RoleMain[] _teamRoles = Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMember();

		foreach (Transform go in Layout(eMain.Group_MyTeamRoleIcon).transform) {
			go.gameObject.GetorAddComponent<CacheRoleIcon_SubUI>().SetRole(_teamRoles[go.GetSiblingIndex()] ,delegate (RoleMainIcon iRoleIcon) {
				iRoleIcon.SetIconType_Role(false);
				iRoleIcon.LongPressEnterLibary();
			});
		}
	}
}
