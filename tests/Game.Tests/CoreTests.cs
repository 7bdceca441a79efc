// Tests of the core: the start, the settings and text tables, the view stack and the core modules.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// A stacked view that records which closed views it was told about.
	/// </summary>
	public class CoreTestViewA : MainUIBase
	{
		public List<Type> m_UpdatedBy = new List<Type>();
		public override void OnCreateUISend(params object[] iObject) { }
		public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject) { m_UpdatedBy.Add(iDestroyUIClassTyps); }
		public override void OnEscKeyCalled() { }
		public override void OnUIMessage(params object[] iObject) { }
		public override void OnDirectlyCloseThisUI() { Destroy(gameObject); }
		void Start() { UIInitEnd(); }
	}

	public class CoreTestViewB : CoreTestViewA { }

	static T OpenView<T>(bool iIsOnStack) where T : MainUIBase
	{
		T _view = null;
		Singleton<LoadingViewModule>.Ins.Loading(true);
		if (iIsOnStack)
		{
			Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<T>("login_main_bg", iView => _view = iView);
		}
		else
		{
			Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<T>("login_main_bg", iView => _view = iView);
		}
		Assert.True(EngineRunner.RunUntil(() => _view != null, 5f));
		Singleton<LoadingViewModule>.Ins.Loading(false);
		return _view;
	}

	[Fact]
	public void Start_BringsModulesUp_AndOpensTheLoginView()
	{
		GameStart.Start();

		Assert.True(EngineRunner.RunUntil(() => Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Login_Main_LanguageChoose_UIView), typeof(Login_Main_UIView)), 10f));
		// the scene's cameras were made and found by CameraModule
		Assert.True(Singleton<CameraModule>.Ins.Camera2D != null && Singleton<CameraModule>.Ins.Camera3D != null);
		Assert.True(Singleton<LoadingViewModule>.isSingletonExist());
	}

	[Fact]
	public void Settings_LoadedAsTheGameDoes_RowByPrimaryKeyAndByKey()
	{
		GameStart.Start();
		GameStart.LoadSettings();
		SettingsModule _settings = Singleton<SettingsModule>.Ins;

		OtherSettingsData _row = _settings.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, (int)eOtherSettings.ROLE_COUNT_IN_PVE_TEAM);
		Assert.Equal(5, _row.value);
		Assert.Equal(5, RPS_Const.ROLE_COUNT_IN_PVE_TEAM);
		// keys are compared as text, so "58" finds the same row as 58
		Assert.Same(_row, _settings.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, "58"));

		List<OtherRewardData> _group = _settings.GetSettingsList_ByKey<List<OtherRewardData>>(ExcelEnum.OtherRewardData.otherRewardID, 990001);
		Assert.Equal(new[] { 200000001, 200000002 }, _group.ConvertAll(iRow => iRow.chgToObjID).ToArray());
		Assert.Null(_settings.GetSettingsList_ByKey<List<OtherRewardData>>(ExcelEnum.OtherRewardData.otherRewardID, 990002, false));
	}

	[Fact]
	public void Settings_ReferencesAreLinked_ToTheReferencedRows()
	{
		GameStart.Start();
		GameStart.LoadSettings();
		SettingsModule _settings = Singleton<SettingsModule>.Ins;

		MainMissionData _first = _settings.GetSettingsObj_ByPrimaryKey<MainMissionData>(ExcelEnum.MainMissionData.mainMisID, 990201);
		MainMissionData _second = _settings.GetSettingsObj_ByPrimaryKey<MainMissionData>(ExcelEnum.MainMissionData.mainMisID, 990202);

		// a reference to the same table names the row by its primary key
		Assert.Same(_second, _first.nextMainMis);
		// "-1" is no reference
		Assert.Null(_second.nextMainMis);
		Assert.Null(_second.reward);
		// a list reference holds every row of the group
		Assert.Equal(_settings.GetSettingsList_ByKey<List<OtherRewardData>>(ExcelEnum.OtherRewardData.otherRewardID, 990001), _first.reward);
	}

	[Fact]
	public void GameText_ReadByItsEnum()
	{
		GameStart.Start();
		GameStart.LoadSettings();
		SettingsModule _settings = Singleton<SettingsModule>.Ins;

		Assert.Equal("系統訊息", _settings.GetGameText(eGameText.DialogSentence.title_system));
		Assert.Equal("確定", _settings.GetGameText((object)eGameText.UIPhrase.Global.Confirm_text));
		// '#' in a text is a line break
		Assert.Equal("關卡規則" + Environment.NewLine + "每日可挑戰", _settings.GetGameText(eGameText.GuideSentence.rule_stage));
		// a dialog key asked for through the general overload is found in the dialog table
		Assert.Equal("取消", _settings.GetGameText((object)eGameText.DialogSentence.btn_cancel));
		// a member the game never reads has no row: the general overload gives an empty text
		Assert.Equal(string.Empty, _settings.GetGameText((object)eGameText.UIPhrase.CharacterGrowth.equip_equip));
		// a format text keeps the place its caller fills
		Assert.Equal("剩餘3天", RPSUtility.Utility.GetFormatText(eGameText.UIPhrase.GoddessWishPool.wish_last_day_only, 3));
	}

	[Fact]
	public void ViewStack_OpensAndClosesViewsInOrder()
	{
		GameStart.Start();
		UIViewStackModule _stack = Singleton<UIViewStackModule>.Ins;

		CoreTestViewA _a = OpenView<CoreTestViewA>(true);
		CoreTestViewB _b = OpenView<CoreTestViewB>(true);
		Assert.Equal(typeof(CoreTestViewB), _stack.GetStackToppestMainUI());

		_stack.DesrtoyUI(_b.gameObject, "closed");
		EngineRunner.RunFrame();
		Assert.True(_b == null);
		Assert.Equal(typeof(CoreTestViewA), _stack.GetStackToppestMainUI());
		Assert.Equal(new[] { typeof(CoreTestViewB) }, _a.m_UpdatedBy.ToArray());

		_stack.Call_DirectlyDestroyUI(new List<Type> { typeof(CoreTestViewA) });
		EngineRunner.RunFrame();
		Assert.False(_stack.isExistThisUiType(typeof(CoreTestViewA)));
	}

	[Fact]
	public void ViewStack_ClosingADialog_TellsTheTopView_AndGoingHomeKeepsOnlyTheRetainedView()
	{
		GameStart.Start();
		UIViewStackModule _stack = Singleton<UIViewStackModule>.Ins;

		CoreTestViewA _a = OpenView<CoreTestViewA>(true);
		CoreTestViewB _dialog = OpenView<CoreTestViewB>(false);
		Assert.True(_stack.isExistThisUiType(typeof(CoreTestViewB)));
		Assert.Equal(typeof(CoreTestViewA), _stack.GetStackToppestMainUI());

		_stack.DesrtoyUI(_dialog.gameObject);
		EngineRunner.RunFrame();
		Assert.Equal(new[] { typeof(CoreTestViewB) }, _a.m_UpdatedBy.ToArray());
		Assert.False(_stack.isExistThisUiType(typeof(CoreTestViewB)));

		CoreTestViewB _b = OpenView<CoreTestViewB>(true);
		_stack.Call_RetainedUI_OthersDirectlyDestroy(new List<Type> { typeof(CoreTestViewA) });
		EngineRunner.RunFrame();
		Assert.True(_b == null);
		Assert.Equal(typeof(CoreTestViewA), _stack.GetStackToppestMainUI());
		Assert.Equal(typeof(CoreTestViewB), _a.m_UpdatedBy[_a.m_UpdatedBy.Count - 1]);
	}

	[Fact]
	public void RedDot_SameSystemKeepsOneEntry_WithTheLastTimes()
	{
		EngineRunner.Reset();
		RedDotModule _redDot = Singleton<RedDotModule>.Ins;

		_redDot.AddHomePageRedDot(eSystemIDData.Store, 1, 0);
		_redDot.AddHomePageRedDot(eSystemIDData.Store, 0, 1);
		Assert.Single(_redDot.homePageRedDotList);
		Assert.Equal(0L, _redDot.homePageRedDotList[0].triggerTimes);
		Assert.Equal(1L, _redDot.homePageRedDotList[0].expireTimes);
	}

	[Fact]
	public void SystemDialog_PositiveButtonRunsTheSecondCallBack_AndClosesTheDialog()
	{
		GameStart.Start();
		string _pressed = string.Empty;
		Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(false, "title", "content", "wait", "now", () => _pressed += "negative", () => _pressed += "positive");
		Assert.True(Singleton<SystemDialogModule>.Ins.isShowDialogTextUIViewFull_exist());
		// the content is set once the dialog is brought in
		EngineRunner.RunFor(1f);

		Global_TextDialog_UIView _dialog = UnityEngine.Object.FindObjectOfType<Global_TextDialog_UIView>();
		GameObject _okButton = _dialog.GetGO(_dialog.transform, "Btn_ok");
		Assert.Equal("now", _dialog.GetGO(_okButton.transform, "Text").GetComponent<UnityEngine.UI.Text>().text);
		_okButton.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		EngineRunner.RunFrame();

		Assert.Equal("positive", _pressed);
		Assert.False(Singleton<SystemDialogModule>.Ins.isShowDialogTextUIViewFull_exist());
	}
}
