// Tests of the core: the start, the settings and text tables, the view stack and the core modules.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CoreTests
{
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
	public void ViewStack_ADialogLeavesTheTopView_ItsPositiveButtonRunsTheSecondCallBack_AndAViewsHomeButtonKeepsOnlyTheHome()
	{
		Home_UIView _home = GameStart.LogInFromTheLoginPage();
		UIViewStackModule _stack = Singleton<UIViewStackModule>.Ins;
		GameStart.Click(GameStart.Child(_home, "Activity_Btn"));
		Assert.True(EngineRunner.RunUntil(() => GameStart.IsOnTop(typeof(ActivityMain_UIView)), 5f));

		string _pressed = string.Empty;
		Singleton<SystemDialogModule>.Ins.ShowSystemDialogUIView(false, "title", "content", "wait", "now", () => _pressed += "negative", () => _pressed += "positive");
		Assert.True(EngineRunner.RunUntil(() => _stack.isExistThisUiType(typeof(Global_TextDialog_UIView)), 5f));
		Assert.Equal(typeof(ActivityMain_UIView), _stack.GetStackToppestMainUI());
		Assert.False(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.activeSelf);
		// the content is set once the dialog is brought in
		EngineRunner.RunFor(1f);
		GameObject _okButton = GameStart.Child(UnityEngine.Object.FindObjectOfType<Global_TextDialog_UIView>(), "Btn_ok");
		Assert.Equal("now", GameStart.Child(_okButton.transform, "Text").GetComponent<UnityEngine.UI.Text>().text);
		GameStart.Click(_okButton);
		Assert.Equal("positive", _pressed);
		Assert.False(Singleton<SystemDialogModule>.Ins.isShowDialogTextUIViewFull_exist());

		// the view's home button: every stacked view but the home goes; the home is told, shows its
		// scene again and goes on with its own popups
		GameStart.Click(GameStart.Child(UnityEngine.Object.FindObjectOfType<ActivityMain_UIView>(), "Home_Btn"));
		Assert.False(_stack.isExistThisUiType(typeof(ActivityMain_UIView)));
		Assert.True(_stack.isExistThisUiType(typeof(Home_UIView)));
		Assert.True(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.activeSelf);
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
}
