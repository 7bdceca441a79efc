/*
 * Starts each kind of battle the game offers and routes its result back to the caller. Each entry
 * point shows the loading tip, unloads bundles and closes the UI system. It then hands the teams
 * to BattleValueInterFace and stores the caller's callback in a field, so that a private handler
 * can reopen the UI system, forward the result and unload bundles again. Stage (PVE) and
 * experiment battles also save their parameters in fields and check the settings tables for a
 * story clip to play before and after the fight. In teaching mode a PVE stage can first be fought
 * as a pre-battle, after which the saved real battle is replayed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using RPSUtility;
using UnityEngine;
using ExcelEnum;
using P31RestKit;


using Random = UnityEngine.Random;

public class Battle : DataModuleBase {
    /// <summary>
    /// Tutorial flag passed to InitBattleValueForPVE. Only the PVE overload of SetMemberValue
    /// writes it, so an experiment battle leaves it as the last PVE call set it.
    /// </summary>
    private bool mIsTorturial;
    /// <summary>
    /// Parameters of the battle about to start. SetMemberValue writes them, and BeforeStartBattle,
    /// StartPVEBattle, StartExperimentBattle and the story checks read them later, so they must be
    /// set before any of those run.
    /// </summary>
    private int m_stageSectionId;
    private int m_token;
    /// <summary>
    /// A count of reward entries from GetRewardAmout, not the rewards themselves.
    /// </summary>
    private int m_rewardAmount;
    private RoleMain[] m_playerTeamData;

    /// <summary>
    /// True while a teaching pre-battle runs; PVECompleteCallBack checks it to start the saved real
    /// battle instead of reporting the result.
    /// </summary>
    private bool mIsPreBattle;
    /// <summary>
    /// The caller's real request, saved during a pre-battle and replayed by BackToNormalBattle;
    /// ClearPreBattleData resets the ids to -1 and the references to null.
    /// </summary>
    private int mPreSectionId;
    private int mPreToken;
    private List<GetObjClass> mPreRewardList;
    private RoleMain[] mPrePlayerTeamData;
    private Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> mPrePVE_complete_CallBack;

    /// <summary>
    /// One stored result callback per battle kind, each read by that kind's completion handler. PVP
    /// and WuDouPVP share mPVP_CallBack, so starting one replaces the other's callback.
    /// </summary>
    private Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> mPVE_CallBack;
    private Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> mPVP_CallBack;
    private Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> mGlobalFight_CallBack;
    private Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> mCo_Battle_CallBack;
    private Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> mYiMoBattle_CallBack;

    /// <summary>
    /// Both base overrides are left empty, so module messages and restart preparation cause no
    /// action in this module.
    /// </summary>
    public override void OnDataModuleMessage(params object[] iObjects) {
    }

    public override void OnPrepareForGameRestart(Action iPrepareForDestroyEndCallBack) {
    }

    // 設定戰鬥要用到的資料以供之後使用
    private void SetMemberValue(int iStageSectionId, int iToken, List<GetObjClass> iRewardList, RoleMain[] iPlayerTeamData, Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iPVE_complete_CallBack, bool iIsTorturial = false) {
        mIsTorturial = iIsTorturial;
        m_stageSectionId = iStageSectionId;
        // Also publishes the stage id to UIPreferecneModule, which the experiment overload does
        // not do.
        Singleton<UIPreferecneModule>.Ins.StageToFight_SectionID = iStageSectionId;
        m_token = iToken;
        // The reward list is reduced to a single count here; only that number reaches
        // InitBattleValueForPVE.
        m_rewardAmount = GetRewardAmout(iRewardList);
        m_playerTeamData = iPlayerTeamData;
        mPVE_CallBack = iPVE_complete_CallBack;
    }
    private void ClearPreBattleData() {
        mIsPreBattle = false;
        mPreSectionId = -1;
        mPreToken = -1;
        mPreRewardList = null;
        mPrePlayerTeamData = null;
        mPrePVE_complete_CallBack = null;
    }
    /// <summary>
    /// Keeps the caller's original request so BackToNormalBattle can start it once the pre-battle
    /// ends. The tutorial argument is not stored, and the replay passes false in its place.
    /// </summary>
    private void CopyPreBattleData(int iStageSectionId, int iToken, List<GetObjClass> iRewardList, RoleMain[] iPlayerTeamData, Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iPVE_complete_CallBack, bool iIsTorturial = false) {
        mPreSectionId = iStageSectionId;
        mPreToken = iToken;
        mPreRewardList = iRewardList;
        mPrePlayerTeamData = iPlayerTeamData;
        mPrePVE_complete_CallBack = iPVE_complete_CallBack;
    }

    // 設定戰鬥要用到的資料以供之後使用(實驗模式 沒有獎勵類型Paremter)
    private void SetMemberValue(int iStageSectionId, int iToken, RoleMain[] iPlayerTeamData, Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iExperimentBattleCallBack) {
        // Unlike the PVE overload, this leaves mIsTorturial, m_rewardAmount and the
        // UIPreferecneModule stage id untouched.
        m_stageSectionId = iStageSectionId;
        m_token = iToken;
        m_playerTeamData = iPlayerTeamData;
        mPVE_CallBack = iExperimentBattleCallBack;
    }

    // 確認是否有獎勵 如果沒有給定資料的話 代表沒有獎勵可以領
    private int GetRewardAmout(List<GetObjClass> iRewardList) {
        int _dataAmount = 0;
        // Merges all entries into one GetObjClass first, then adds the sizes of its five lists;
        // for example, 2 equips and 3 items give 5.
        GetObjClass _oneRewardClass = RPSUtility.Convert.GetObjClassMany_to_One(iRewardList);
        _dataAmount += _oneRewardClass.costumeList.Count;
        _dataAmount += _oneRewardClass.equipList.Count;
        _dataAmount += _oneRewardClass.gemList.Count;
        _dataAmount += _oneRewardClass.itemList.Count;
        _dataAmount += _oneRewardClass.roleList.Count;
        return _dataAmount;
    }

    /// <summary>
    /// Hides the current home background, then starts the PVP battle. When it ends, the battle's
    /// scene object becomes the new CurrentHomeBGScene and is shown, the UI system reopens, and the
    /// stored callback gets the result.
    /// </summary>
    public void PVP(int iToken, RoleMain[] PlayerTeamData, RoleMain[] EnemyTeamData, Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iPVP_complete_CallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);

        mPVP_CallBack = iPVP_complete_CallBack;
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        Singleton<GameProgressModule>.Ins.CloseUISystem();
        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
        BattleValueInterFace.InitBattleValueForPVP(iToken, PlayerTeamData, EnemyTeamData, (GameObject iBattleSceneGObj, bool iIsWinOrLose, BattleResult_UIView.eBattleResultBackType iType) => {
            Singleton<GameProgressModule>.Ins.PlotOrFight_ToUISystem();
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene = iBattleSceneGObj;
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
            if (mPVP_CallBack != null) {
                mPVP_CallBack(iBattleSceneGObj, iIsWinOrLose, iType);
            }

            Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        });
        // Progress is marked as PvP only after the init call returns.
        Singleton<GameProgressModule>.Ins.SetCurrentGameProgress(eGameProgress.PvP_battle);
    }

    /// <summary>
    /// Same flow as PVP, but it goes through InitBattleValueForWuDouPVP, marks WuDouPVP progress
    /// and writes the same mPVP_CallBack field.
    /// </summary>
    public void WuDouPVP(int iToken, RoleMain[] PlayerTeamData, RoleMain[] EnemyTeamData, Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iPVP_complete_CallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);

        mPVP_CallBack = iPVP_complete_CallBack;
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        Singleton<GameProgressModule>.Ins.CloseUISystem();
        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
        BattleValueInterFace.InitBattleValueForWuDouPVP(iToken, PlayerTeamData, EnemyTeamData, (GameObject iBattleSceneGObj, bool iIsWinOrLose, BattleResult_UIView.eBattleResultBackType iType) => {
            Singleton<GameProgressModule>.Ins.PlotOrFight_ToUISystem();
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene = iBattleSceneGObj;
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
            if (mPVP_CallBack != null) {
                mPVP_CallBack(iBattleSceneGObj, iIsWinOrLose, iType);
            }

            Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        });
        Singleton<GameProgressModule>.Ins.SetCurrentGameProgress(eGameProgress.WuDouPVP);
    }

    /// <summary>
    /// Starts a three-team fight (player, enemy, NPC) with a top score and a battle group, and
    /// sends the result through Co_BattleCallBack. Unlike PVP, no game progress is set here.
    /// </summary>
    public void Co_BattleFight(int iTopScore, WorldBossGroupData iBattleGroup, int iBattleID, int iToken, RoleMain[] PlayerTeamData, RoleMain[] EnemyTeamData, RoleMain[] NPCTeamData, System.Action<UnityEngine.GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);

        mCo_Battle_CallBack = iCallBack;
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        Singleton<GameProgressModule>.Ins.CloseUISystem();
        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);

        BattleValueInterFace.InitBattleValueForCoFight(iTopScore, iBattleGroup, iBattleID, iToken, PlayerTeamData, EnemyTeamData, NPCTeamData, Co_BattleCallBack);
    }

    /// <summary>
    /// Unlike the PVP handlers, this does not reassign or reactivate CurrentHomeBGScene, which the
    /// starter hid.
    /// </summary>
    private void Co_BattleCallBack(GameObject iO, bool iWinorLost, BattleResult_UIView.eBattleResultBackType iCallBackType) {
        Singleton<GameProgressModule>.Ins.PlotOrFight_ToUISystem();
        if (mCo_Battle_CallBack != null) {
            mCo_Battle_CallBack(iO, iWinorLost, iCallBackType);
        }

        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
    }
    /// <summary>
    /// Same sequence as Co_BattleFight, but it uses InitBattleValueForGlobalBattle and its own
    /// callback field, so the two can hold different callbacks at once.
    /// </summary>
    public void GlobalFight(int iTopScore, WorldBossGroupData iBattleGroup, int iBattleID, int iToken, RoleMain[] PlayerTeamData, RoleMain[] EnemyTeamData, RoleMain[] NPCTeamData, System.Action<UnityEngine.GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);

        mGlobalFight_CallBack = iCallBack;
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        Singleton<GameProgressModule>.Ins.CloseUISystem();
        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
        BattleValueInterFace.InitBattleValueForGlobalBattle(iTopScore, iBattleGroup, iBattleID, iToken, PlayerTeamData, EnemyTeamData, NPCTeamData, GlobalFightCallBack);
    }

    private void GlobalFightCallBack(UnityEngine.GameObject iO, bool iWinorLost, BattleResult_UIView.eBattleResultBackType iCallBackType) {
        Singleton<GameProgressModule>.Ins.PlotOrFight_ToUISystem();
        if (mGlobalFight_CallBack != null) {
            mGlobalFight_CallBack(iO, iWinorLost, iCallBackType);
        }

        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
    }

    /// <summary>
    /// Like GlobalFight but without a score or group; it also forwards an extra iLeastPart list to
    /// the battle init.
    /// </summary>
    public void YiMoFight(int iBattleID, int iToken, RoleMain[] PlayerTeamData, RoleMain[] EnemyTeamData, RoleMain[] NPCTeamData, List<int> iLeastPart, System.Action<UnityEngine.GameObject, bool, BattleResult_UIView.eBattleResultBackType> iCallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);

        mYiMoBattle_CallBack = iCallBack;
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        Singleton<GameProgressModule>.Ins.CloseUISystem();
        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
        BattleValueInterFace.InitBattleValueForYiMoBattle(iBattleID, iToken, PlayerTeamData, EnemyTeamData, NPCTeamData, iLeastPart, YiMoFightCallBack);
    }
    private void YiMoFightCallBack(UnityEngine.GameObject iO, bool iWinorLost, BattleResult_UIView.eBattleResultBackType iCallBackType) {
        Singleton<GameProgressModule>.Ins.PlotOrFight_ToUISystem();
        if (mYiMoBattle_CallBack != null) {
            mYiMoBattle_CallBack(iO, iWinorLost, iCallBackType);
        }
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
    }

    /// <summary>
    /// 戰鬥的教學模式 只要跳一場 戰鬥結束就不管了
    /// </summary>
    /// <param name="iPVE_complete_CallBack"></param>
    public void PVE_ForTutorial(Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iPVE_complete_CallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
        // The opening scene plays first. The tutorial battle starts only after the scene's end
        // callback fires, or at once if loading returned null.
        string _mapName = "OPScenes_00";
        Singleton<SceneModule>.Ins.LoadLevel(_mapName, (GameObject iGo) => {
            Singleton<LoadingViewModule>.Ins.TipLoading(false);
            if (iGo != null) {
                // The flow continues from a loaded object only through its
                // BattleTurtoise_SceneControl. Its end callback turns the 2D camera back on before
                // the battle starts.
                if (iGo.GetComponent<BattleTurtoise_SceneControl>() != null) {
                    iGo.GetComponent<BattleTurtoise_SceneControl>().SetEndCallBack(() => {
                        Singleton<CameraModule>.Ins.Camera2D.enabled = true;
                        CallRealTurtorise(iPVE_complete_CallBack);
                    }, _mapName);
                }
            } else {
                CallRealTurtorise(iPVE_complete_CallBack);
            }
        });
    }

    private void CallRealTurtorise(System.Action<UnityEngine.GameObject, bool, BattleResult_UIView.eBattleResultBackType> iPVE_complete_CallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
        // Builds the tutorial battle from the battle-settings stage id, three fixed roles, token
        // -1 and an empty reward list, with the tutorial flag set. The tracking event is sent
        // after PVE has been called.
        int _stageID = Singleton<BattleCenter>.Ins.GetBattleSettingValue(eBattleSettingsData.TorturialSectionID);
        List<RoleMain> _roleMains = new List<RoleMain>();
        _roleMains.Add(new RoleMain(130000001));
        _roleMains.Add(new RoleMain(130000003));
        _roleMains.Add(new RoleMain(130000002));
        PVE(_stageID, -1, new List<GetObjClass>(), _roleMains.ToArray(), iPVE_complete_CallBack, true);
        Singleton<TrackingModule>.Ins.TrackNormalFbEvent(TrackingModule.EnumFacebookEvent.EVENT_NAME_START_TUTORIAL);
    }

    /// <summary>
    /// 正餐戰鬥
    /// </summary> 
    public void PVE(int iStageSectionId, int iToken, List<GetObjClass> iRewardList, RoleMain[] iPlayerTeamData, Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iPVE_complete_CallBack, bool iIsTorturial = false) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
        // Clears any leftover pre-battle state so an earlier saved request cannot be replayed
        // after this battle.
        ClearPreBattleData();

        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        Singleton<GameProgressModule>.Ins.CloseUISystem();

        if (TeldatiaDefineStatic.RunInTeachingMode) {
            // In teaching mode the teaching module may require a pre-battle before this stage. If
            // so, the caller's request is saved, the same stage is first fought as a tutorial, and
            // PVECompleteCallBack later replays the saved request.
            TeachingPreBattleData _teachPreBattleData = Singleton<TeachingModule>.Ins.IsNeedTriggerPreBattle(iStageSectionId);
            if (_teachPreBattleData != null) { // 在指定的庭訓關卡之前, 自動前往作戰
                CopyPreBattleData(iStageSectionId, iToken, iRewardList, iPlayerTeamData, iPVE_complete_CallBack);
                mIsPreBattle = true;
                iIsTorturial = true;
                // For this one teaching id the player's team is replaced by four fixed roles,
                // ordered by RoleMainModule.GetSortPosForTeam.
                if (_teachPreBattleData.checkTeachingID == 890000109) // 鐵拳的戰鬥要壓阿里亞
                {
                    RoleMain _role_Evie = new RoleMain(130000012);
                    RoleMain _role_Kyle = new RoleMain(130000014);
                    RoleMain _role_Leo = new RoleMain(130000015);
                    RoleMain _role_Alia = new RoleMain(130000200);
                    List<RoleMain> _roleMains = new List<RoleMain>();
                    _roleMains.Add(_role_Evie);
                    _roleMains.Add(_role_Kyle);
                    _roleMains.Add(_role_Leo);
                    _roleMains.Add(_role_Alia);
                    _roleMains = Singleton<RoleMainModule>.Ins.GetSortPosForTeam(_roleMains);
                    iPlayerTeamData = _roleMains.ToArray();
                }
                // The caller's callback goes into mPVE_CallBack here, but PVECompleteCallBack
                // returns before calling it while mIsPreBattle is set.
                SetMemberValue(iStageSectionId, iToken, iRewardList, iPlayerTeamData, iPVE_complete_CallBack, iIsTorturial);
                BeforeStartBattle();
            } else {
                SetMemberValue(iStageSectionId, iToken, iRewardList, iPlayerTeamData, iPVE_complete_CallBack, iIsTorturial);
                BeforeStartBattle();
            }
        } else {
            SetMemberValue(iStageSectionId, iToken, iRewardList, iPlayerTeamData, iPVE_complete_CallBack, iIsTorturial);
            BeforeStartBattle();
        }
    }

    private void BackToNormalBattle() {
        // Restarts the saved request with the tutorial flag off. The wrapper forwards the result
        // to the saved callback and then unloads bundles.
        SetMemberValue(mPreSectionId, mPreToken, mPreRewardList, mPrePlayerTeamData, (iGo, iStatus, iType) => {
            if (mPrePVE_complete_CallBack != null) {
                mPrePVE_complete_CallBack(iGo, iStatus, iType);
            }

            Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        }, false);
        BeforeStartBattle();
    }

    // 開始戰鬥之前的 一些請求與背景音樂 還有劇情判定
    private void BeforeStartBattle() {
        string _resource_TakeName;

        // Activity stages skip the story when auto-fight is on; every other difficulty allows it.
        bool _checkIsPlayStroy = true;
        if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity) {
            _checkIsPlayStroy = !Singleton<StageModule>.Ins.IsNeedAutoFight;
        }

        // A story plays only when the settings give a clip that the asset table can resolve.
        // StartPVEBattle then runs as the story's end callback; otherwise it runs at once.
        if (IsPlayStoryBeforeBattle(m_stageSectionId, out _resource_TakeName) && _checkIsPlayStroy) {
            Singleton<StoryPlayModule>.Ins.PlayStoryBeforeBattle(_resource_TakeName, StartPVEBattle);
            Singleton<GameProgressModule>.Ins.SetCurrentGameProgress(eGameProgress.Story_beforeBattle);
        } else {
            StartPVEBattle();
        }
    }

    private void StartPVEBattle() {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
        // Reads the fields set by SetMemberValue, so those must be current. The result comes back
        // through FightEndForPVE_CallBack.
        BattleValueInterFace.InitBattleValueForPVE(m_stageSectionId, m_token, m_rewardAmount, m_playerTeamData, FightEndForPVE_CallBack, mIsTorturial);
        Singleton<GameProgressModule>.Ins.SetCurrentGameProgress(eGameProgress.PvE_battle);
    }

    // 戰鬥完成 取得結束戰鬥的判定後 執行 戰鬥回傳
    private void FightEndForPVE_CallBack(GameObject iBattleSceneGObj, bool iWinOrLose, BattleResult_UIView.eBattleResultBackType iType) {
        // 只有當 戰鬥結束有成功後 再呼叫劇情事件
        string _resource_TakeName;
        // The after-battle story needs a win, a resolvable clip and the same auto-fight rule as
        // BeforeStartBattle. Every path ends in PVECompleteCallBack.
        if (iWinOrLose && IsPlayStoryAfterBattle(m_stageSectionId, out _resource_TakeName)) {
            bool _checkIsPlayStroy = true;
            if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity) {
                _checkIsPlayStroy = !Singleton<StageModule>.Ins.IsNeedAutoFight;
            }
            if (_checkIsPlayStroy) {
                Singleton<StoryPlayModule>.Ins.PlayStoryAfterBattle(_resource_TakeName, () => {
                    PVECompleteCallBack(iBattleSceneGObj, iWinOrLose, iType);
                });
                Singleton<GameProgressModule>.Ins.SetCurrentGameProgress(eGameProgress.Story_afterBattle);
            } else {
                PVECompleteCallBack(iBattleSceneGObj, iWinOrLose, iType);
            }
        } else {
            PVECompleteCallBack(iBattleSceneGObj, iWinOrLose, iType);
        }
    }
    private void FightEndForExperiment_CallBack(GameObject iBattleSceneGObj, bool iWinOrLose, BattleResult_UIView.eBattleResultBackType iType) {
        // 只有當 戰鬥結束有成功後 再呼叫劇情事件
        string _resource_TakeName;
        // Experiment version: there is no Activity or auto-fight check, and the clip comes from
        // the experiment table.
        if (iWinOrLose && IsPlayExperimentAfterBattle(m_stageSectionId, out _resource_TakeName)) { // 判斷戰後劇情要不要播
            Singleton<StoryPlayModule>.Ins.PlayStoryAfterBattle(_resource_TakeName, () => {
                PVECompleteCallBack(iBattleSceneGObj, iWinOrLose, iType);
            });
            Singleton<GameProgressModule>.Ins.SetCurrentGameProgress(eGameProgress.Experiment_AFbattle);
        } else {
            PVECompleteCallBack(iBattleSceneGObj, iWinOrLose, iType);
        }
    }

    // 開始實驗城戰鬥的初始動作 判斷戰前劇情等等..
    public void InitExperimentBattle(int iSectionID, int iToken, RoleMain[] iPlayerTeamData, Action<GameObject, bool, BattleResult_UIView.eBattleResultBackType> iExperimentBattleCallBack) {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
        Singleton<GameProgressModule>.Ins.CloseUISystem();

        SetMemberValue(iSectionID, iToken, iPlayerTeamData, iExperimentBattleCallBack);

        string _resource_TakeName;
        // Checks the experiment table for a before-battle clip; if one is found,
        // StartExperimentBattle runs when the story ends.
        if (IsPlayExperimentBeforeBattle(m_stageSectionId, out _resource_TakeName)) {
            Singleton<StoryPlayModule>.Ins.PlayStoryBeforeBattle(_resource_TakeName, StartExperimentBattle);
            Singleton<GameProgressModule>.Ins.SetCurrentGameProgress(eGameProgress.Experiment_BFbattle);
        } else {
            StartExperimentBattle();
        }
    }
    // 開始實驗戰鬥
    private void StartExperimentBattle() {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
        // Passes no reward count or tutorial flag; the result comes through
        // FightEndForExperiment_CallBack.
        BattleValueInterFace.InitBattleValueForExperiment(m_stageSectionId, m_token, m_playerTeamData, FightEndForExperiment_CallBack);
    }

    // 戰鬥結束結算後執行
    private void PVECompleteCallBack(GameObject iBattleSceneGObj, bool iWinOrLose, BattleResult_UIView.eBattleResultBackType iType) {
        // When a pre-battle completes, the flag is cleared before BackToNormalBattle so the real
        // battle's completion takes the normal path below. The pre-battle result itself is not
        // passed on.
        if (mIsPreBattle) {
            mIsPreBattle = false;
            Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
            BackToNormalBattle();
            return;
        }
        // Reopens the UI system before handing the result over, then unloads bundles.
        Singleton<GameProgressModule>.Ins.PlotOrFight_ToUISystem();
        mPVE_CallBack(iBattleSceneGObj, iWinOrLose, iType);
        Singleton<AssetCreatorModule>.Ins.UnLoad_Bundle();
    }

    private bool IsPlayStoryBeforeBattle(int iId, out string iResource_TakeName) {
        StageSectionData _stageSectionData = null;
        // Ids at or above 129000000 always read SpecialSectionData. Smaller ids read it for Daily
        // and Activity difficulty and read StageSectionData otherwise. Special rows are wrapped in
        // a StageSectionData so both cases expose beforeMovieID.
        if (iId >= 129000000) {
            _stageSectionData = new StageSectionData(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(ExcelEnum.SpecialSectionData.sectionID, iId), true);
        } else {
            _stageSectionData = (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily || Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity)
                ? new StageSectionData(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(ExcelEnum.SpecialSectionData.sectionID, iId), true)
                : Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<StageSectionData>(ExcelEnum.StageSectionData.sectionID, iId);
        }

        // The sentinel is written before the null check so that the out value is set on every
        // path.
        iResource_TakeName = RPS_Const.NullDataOnSetting.ToString();

        if (_stageSectionData == null) {
            return false;
        }

        iResource_TakeName = _stageSectionData.beforeMovieID;
        return IsResourceExistInProject(iResource_TakeName);
    }

    private bool IsPlayStoryAfterBattle(int iId, out string iResource_TakeName) {
        // Chooses the table by difficulty alone, without the id threshold used before the battle.
        StageSectionData _stageSectionData = (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Daily || Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity)
            ? new StageSectionData(Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<SpecialSectionData>(ExcelEnum.SpecialSectionData.sectionID, iId), true)
            : Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<StageSectionData>(ExcelEnum.StageSectionData.sectionID, iId);

        iResource_TakeName = RPS_Const.NullDataOnSetting.ToString();

        if (_stageSectionData == null) {
            return false;
        }

        iResource_TakeName = _stageSectionData.afterMovieID;
        return IsResourceExistInProject(iResource_TakeName);
    }

    private bool IsPlayExperimentBeforeBattle(int iId, out string iResource_TakeName) {
        // Both experiment checks look up ExperimentSectionData by experimentSectionID and use the
        // same sentinel and asset check as the stage versions.
        ExperimentSectionData _experimentSectionData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExperimentSectionData>(ExcelEnum.ExperimentSectionData.experimentSectionID, iId);

        iResource_TakeName = RPS_Const.NullDataOnSetting.ToString();

        if (_experimentSectionData == null) {
            return false;
        }

        iResource_TakeName = _experimentSectionData.beforeMovieID;
        return IsResourceExistInProject(iResource_TakeName);
    }

    private bool IsPlayExperimentAfterBattle(int iId, out string iResource_TakeName) {
        ExperimentSectionData _experimentSectionData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ExperimentSectionData>(ExcelEnum.ExperimentSectionData.experimentSectionID, iId);

        iResource_TakeName = RPS_Const.NullDataOnSetting.ToString();

        if (_experimentSectionData == null) {
            return false;
        }

        iResource_TakeName = _experimentSectionData.afterMovieID;
        return IsResourceExistInProject(iResource_TakeName);
    }

    private bool IsResourceExistInProject(string iResource_TakeName) {
        // The sentinel string means no clip was configured. Otherwise the id counts as present
        // only if AssetRowModule reports an asset type other than None for it; the returned path
        // or name is not used.
        if (iResource_TakeName.Equals(RPS_Const.NullDataOnSetting.ToString())) {
            return false;
        }

        AssetRowModule.eAssetType _assetType = AssetRowModule.eAssetType.None;
        Singleton<AssetRowModule>.Ins.AssetID_To_ResourcesDirectoryPath_OrAssetBundleName(iResource_TakeName, out _assetType);
        return _assetType != AssetRowModule.eAssetType.None;
    }
}
