/*
 * Drives a team-editing screen: it lists the player's roles in a looping scroll and shows the
 * edited team as 3D models with 2D HUDs. The player can add or remove members, switch between five
 * PVE team slots, auto-assemble a team, and save it to the server before starting a battle or
 * leaving. OnCreateUISend supplies the edit mode; Start then loads a map for every mode but ROLE,
 * and DelayOpenTeamRoot builds the camera, HUDs, list and models three frames later. Every edit
 * rewrites the member array of the team the mode selects, and SetRoleModelInfo rebuilds the models
 * through a pool keyed by role serial ID. TeamHasChange marks unsaved edits, and leaving,
 * switching slots or starting first sends SetTeamPacket and continues only from a successful
 * OnSetTeamRes.
 */
using com.teldatia.game.protobuf;
using ExcelEnum;
using P31RestKit;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CharacterGrowth_Steam_UIView : EditTeamUIView_Base
{
    /// <summary>
    /// 選隊編號：SelectBtnText
    /// </summary>
    private string[] SelectBtnText = new string[10]
      { "select_on_1", "select_off_1", "select_on_2", "select_off_2", "select_on_3"
      , "select_off_3", "select_on_4", "select_off_4", "select_on_5", "select_off_5" };

    /// <summary>
    /// Root of the team-slot selector; shown for modes that edit the PVE team in use and hidden for
    /// the two defense modes.
    /// </summary>
    private GameObject SelectAllGobj;

    /// <summary>
    /// Objects found by the names in SelectBtnText, in the same order, so each team has an on image
    /// at an even index and an off image right after it, e.g. team 2 uses indices 2 and 3.
    /// </summary>
    private GameObject[] SelectBtnGobjList;

    /// <summary>
    /// 3DModel存放Root：m_RoleModelParent
    /// </summary>
    private GameObject m_RoleModelParent;

    /// <summary>
    /// Position anchors under the editor camera, one per team slot; the model of the member at
    /// array index i is parented to entry i.
    /// </summary>
    private GameObject[] m_RoleModelLocationList;

    private int m_NowToBfNumber = 1;

    private Dictionary<int, MyHeroMember> mRoleMainIcons = new Dictionary<int, MyHeroMember>();

    /// <summary>
    /// Role list after ordering by the base view's NowCondition and NowOrder; SortChangeClick
    /// orders it again, and SetRoleIconList does nothing while it is null.
    /// </summary>
    private List<RoleMain> mSeqRoleMain = new List<RoleMain>();

    /// <summary>
    /// Models currently on display, keyed by role serial ID; every rebuild moves all of them into
    /// RoleModelPool and empties this dictionary.
    /// </summary>
    private Dictionary<int, GameObject> m_Role_Model = new Dictionary<int, GameObject>();

    /// <summary>
    /// Hidden models keyed by role serial ID, parented under ModelPool; models move between this
    /// and m_Role_Model, so a role that stays in the team reuses its model.
    /// </summary>
    private Dictionary<int, GameObject> RoleModelPool = new Dictionary<int, GameObject>();

    /// <summary>
    /// 編輯隊伍上方選項：TeamEditText
    /// </summary>
    private string[] TeamEditText = new string[] { "Edit_1", "Edit_2", "Edit_3" };

    private GameObject[] TeamEditGobj;

    /// <summary>
    /// 戰力：TeamPowerText
    /// </summary>
    private string TeamPowerText = "EditsteamNum_Text";

    /// <summary>
    /// 底部按鈕：TeamEditBtnText
    /// </summary>
    private string[] TeamEditBtnText = new string[4] { "Btn1", "Btn2_all", "Btn2_Scelet", "Btn2" };

    private GameObject[] TeamEditBtnGobj;

    /// <summary>
    /// 隊伍是否變動
    /// </summary>
    private bool TeamHasChange = false;

    /// <summary>
    /// Edit mode set by OnCreateUISend; it picks the team every edit reads and writes (PVP team for
    /// PVP_DEF, WuDou PvP team for WuDouPVP_DEF, the PVE team in use otherwise) and which start and
    /// save paths run.
    /// </summary>
    private eEditTeamType m_IsNowTeamType = eEditTeamType.None;

    /// <summary>
    /// Slot index to HUD, rebuilt by Init2D_HUD; indices match positions in the team's member
    /// array.
    /// </summary>
    private Dictionary<int, HeroRole2DMember> m2D_HeroList = new Dictionary<int, HeroRole2DMember>();

    private GameObject m_PVEStartBtn;

    private GameObject m_PVPStartBtn;

    private GameObject m_FriendStartBtnNumber;

    private Action SelectTeamCallBack;

    /// <summary>
    /// Home-scene hero object, hidden while this editor is open and shown again when a ROLE-mode
    /// editor closes.
    /// </summary>
    private GameObject m_Home_hero;

    /// <summary>
    /// True from the moment an edit or slot switch starts a rebuild until StopDoubleClick;
    /// Set2DHUDInfo lifts the input lock only while it is set.
    /// </summary>
    private bool NotDoubleClick = false;

    /// <summary>
    /// Member IDs of the team as last read in Awake or after a successful save.
    /// </summary>
    private List<int> NowUseTeamSeriaID = new List<int>();

    /// <summary>
    /// The list currently shown in the scroll; scroll data indices are positions in this list,
    /// which SetRoleBtnLogic and the item callback rely on.
    /// </summary>
    private List<RoleMain> mTempCacheRoleMain = new List<RoleMain>();

    private GameObject m_TeamEditor;

    /// <summary>
    /// True by default; OnDestroyEditTeamView sets it false so OnUpdateUI hides the models and
    /// background instead of redrawing them.
    /// </summary>
    private bool IsNotAddModel = true;

    /// <summary>
    /// Parent object that holds pooled models out of view.
    /// </summary>
    private GameObject ModelPool;

    /// <summary>
    /// Continuation stored by SendSetTeamPacket and run by OnSetTeamRes only when the server
    /// returns error code 0.
    /// </summary>
    private Action mSendTeamChangeCallBack = null;

    /// <summary>
    /// Set true only by StartBtnClick; on a successful save it stops OnSetTeamRes from making its
    /// final loading-view call.
    /// </summary>
    private bool mSendTeamChangeCallBackNeedLoading = false;

    /// <summary>
    /// Label showing the team's combined power, written by SetTeamPower.
    /// </summary>
    private Text mEditsteamNum_Text;

    /// <summary>
    /// Role info IDs recommended by the current section; icons whose RoleInfoID is listed are
    /// flagged as recommended.
    /// </summary>
    private List<int> mRecommandHeroInfoID = new List<int>();

    /// <summary>
    /// Root of the three star-condition rows filled by SetConditionStatus.
    /// </summary>
    private GameObject mConditionGo;

    private GameObject mConditionStar1, mConditionStar2, mConditionStar3;
    #region 自動戰鬥用

    /// <summary>
    /// Activity-mode auto-battle toggle root, found in DelayOpenTeamRoot.
    /// </summary>
    private GameObject mAutoFightRoot;

    /// <summary>
    /// Check mark shown while auto fight is on.
    /// </summary>
    private GameObject mAutoFightCheck;

    /// <summary>
    /// Toggle label; reset to the prepare-auto-battle text whenever auto fight is off.
    /// </summary>
    private Text mAutoFightText;

    /// <summary>
    /// Collider shown while auto fight is on; tapping it only shows the auto-battle hint.
    /// </summary>
    private GameObject mAutoBattleCollider;

    #endregion

    /// <summary>
    /// Number of models the current rebuild expects, i.e. the non-null members; Set2DHUDInfo
    /// compares the displayed count against it.
    /// </summary>
    private int m_3DModelChangeCount = 0;

    /// <summary>
    /// Set by the home button; makes the exit chain go straight home instead of dismissing this
    /// view.
    /// </summary>
    private bool mNeedDestroyUI = false;

    /// <summary>
    /// Set by StartBtnClick so the next OnUpdateUI redraws the team; many other paths reset it, and
    /// OnUpdateUI clears it at the end of each call.
    /// </summary>
    private bool StopUpdateUI = false;

    /// <summary>
    /// Marks that the first pass of the exit chain in OnEscKeyCalled has run.
    /// </summary>
    private bool mIsClearModel = false;

    /// <summary>
    /// Start action for the PVP and WuDouPVP modes, registered through OnPvPChallengeClick.
    /// </summary>
    private Action mPVPStartCallBack;

    /// <summary>
    /// Handler run after a defense team is saved, registered through OnPvPTeamChangeEvent with
    /// OnEscKeyCalled chained after it.
    /// </summary>
    private Action m_OnSendBattleDataAction;

    private enum TeamEditType
    {
        None = -1,
        Edit_1 = 0,
        Edit_2 = 1,
        Edit_3 = 2,
        MAX = 3
    }

    /// <summary>
    /// Indices into SelectBtnGobjList: team n has its on image at 2(n-1) and its off image at
    /// 2(n-1)+1.
    /// </summary>
    private enum eSelectBtn
    {
        None = -1,
        select_on_1 = 0,
        select_off_1 = 1,
        select_on_2 = 2,
        select_off_2 = 3,
        select_on_3 = 4,
        select_off_3 = 5,
        select_on_4 = 6,
        select_off_4 = 7,
        select_on_5 = 8,
        select_off_5 = 9,
        MAX = 10
    }

    private enum eTeamEditBtnType
    {
        None = -1,
        Btn1 = 0,
        Btn2_all = 1,
        Btn2_Scelet = 2,
        Btn2 = 3,
        MAX = 4
    }

    /// <summary>
    /// Holder for one slot's HUD, stored in m2D_HeroList by slot index.
    /// </summary>
    public class HeroRole2DMember
    {
        public BaseHero2DMember Hero2DM;
    }

    /// <summary>
    /// Runs after a successful save for every mode except the defense modes, which OnSetTeamRes
    /// never routes here. The three filled branches behave the same: clear the unsaved flag, and
    /// run SelectTeamCallBack once if it is set, then null it so a later save cannot fire it again.
    /// </summary>
    private void SetChangeTeamBtnLogic()
    {
        if (m_IsNowTeamType == eEditTeamType.ROLE)
        {
            SetTeamChangeBool(false);

            if (SelectTeamCallBack != null)
            {
                SelectTeamCallBack();
                SelectTeamCallBack = null;
            }
        }
        else if (m_IsNowTeamType == eEditTeamType.PVE
            || m_IsNowTeamType == eEditTeamType.Daily
            || m_IsNowTeamType == eEditTeamType.Activity)
        {
            SetTeamChangeBool(false);

            if (SelectTeamCallBack != null)
            {
                SelectTeamCallBack();
                SelectTeamCallBack = null;
            }
        }
        else if (m_IsNowTeamType == eEditTeamType.PVP
            || m_IsNowTeamType == eEditTeamType.WuDouPVP)
        {
            SetTeamChangeBool(false);

            if (SelectTeamCallBack != null)
            {
                SelectTeamCallBack();
                SelectTeamCallBack = null;
            }
        }
        else if (m_IsNowTeamType == eEditTeamType.PVP_DEF
            || m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {

        }
    }
    /// <summary>
    /// Saves the mode's team: defense modes send their own team, and every other mode, PVP and
    /// WuDouPVP attack included, sends the PVE team in use. teamID is that team's teamType as an
    /// int and roleSid is its GetAllMemberID list. iCallBack is stored, not run; OnSetTeamRes runs
    /// it only on success. An empty ID list sends nothing, shows the team-not-empty dialog and
    /// drops iCallBack, so callers waiting on it do not proceed.
    /// </summary>
    private void SendSetTeamPacket(Action iCallBack = null)
    {
        List<int> mCacheRoleID = new List<int>();
        int NowTeamType = 0;

        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            mCacheRoleID.AddRange(Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMemberID().ToList());
            NowTeamType = (int)Singleton<TeamModule>.Ins.GetPVPTeam().teamType;
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            mCacheRoleID.AddRange(Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMemberID().ToList());
            NowTeamType = (int)Singleton<TeamModule>.Ins.GetWuDouPvPTeam().teamType;
        }
        else
        {
            mCacheRoleID.AddRange(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID().ToList());
            NowTeamType = (int)Singleton<TeamModule>.Ins.GetPVE_InUseTeam().teamType;
        }

        if (mCacheRoleID.Count > 0)
        {
            // The blocking loading view stays up until OnSetTeamRes turns it off.
            Singleton<LoadingViewModule>.Ins.Loading();
            SetTeamPacket packet = new SetTeamPacket();
            packet.teamID = NowTeamType;
            packet.roleSid.AddRange(mCacheRoleID);
            mSendTeamChangeCallBack = iCallBack;
            NetWorkModule.Ins.SendPacket(packet, OnSetTeamRes);
        }
        else
        {
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.UIPhrase.Team.team_not_null));
        }
    }

    /// <summary>
    /// Reply to SendSetTeamPacket. Error code 0 clears the unsaved flag and re-reads the saved IDs
    /// from the same team the packet came from. It then runs SetChangeTeamBtnLogic, or for defense
    /// modes the handler from OnPvPTeamChangeEvent, and finally the stored continuation. Codes -1
    /// to -4 each show their own system dialog and skip the continuation. Any other code shows
    /// nothing and skips it too.
    /// </summary>
    private void OnSetTeamRes(RootPacket _iRootPacket)
    {
        Singleton<LoadingViewModule>.Ins.Loading(false);

        switch (_iRootPacket.SetTeamRes.errorCode)
        {
            case 0:
                SetTeamChangeBool(false);
                NowUseTeamSeriaID.Clear();
                if (m_IsNowTeamType == eEditTeamType.ROLE
                    || m_IsNowTeamType == eEditTeamType.PVE
                    || m_IsNowTeamType == eEditTeamType.Daily
                    || m_IsNowTeamType == eEditTeamType.Activity)
                {
                    NowUseTeamSeriaID.AddRange(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID().ToList());
                    SetChangeTeamBtnLogic();
                }
                else if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
                {
                    NowUseTeamSeriaID.AddRange(Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMemberID().ToList());
                    // This handler has OnEscKeyCalled chained after it, so saving a defense team
                    // also starts closing the view.
                    m_OnSendBattleDataAction();
                }
                else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
                {
                    NowUseTeamSeriaID.AddRange(Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMemberID().ToList());
                    m_OnSendBattleDataAction();
                }
                else if (m_IsNowTeamType == eEditTeamType.PVP)
                {
                    NowUseTeamSeriaID.AddRange(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID().ToList());
                    SetChangeTeamBtnLogic();
                }
                else if (m_IsNowTeamType == eEditTeamType.WuDouPVP)
                {
                    NowUseTeamSeriaID.AddRange(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID().ToList());
                    SetChangeTeamBtnLogic();
                }

                // The continuation decides what follows the save: SwitchTeamNum for a slot change,
                // PVE_StartClick or the PVP start action for a start press, and the teardown in
                // OnEscKeyCalled for an exit.
                if (mSendTeamChangeCallBack != null)
                {
                    mSendTeamChangeCallBack();
                }
                break;
            case -1:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.UIPhrase.Team.team_countError));
                break;
            case -2:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.UIPhrase.Team.role_not_contain));
                break;
            case -3:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.UIPhrase.Team.team_not_null));
                break;
            case -4:
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.UIPhrase.Team.not_team_number));
                break;
        }

        // For every mode but PVP_DEF the loading view is turned off once more. This always happens
        // when no start press is waiting, but after a start press it happens only when the save
        // failed.
        if (m_IsNowTeamType != eEditTeamType.PVP_DEF)
        {
            if (!mSendTeamChangeCallBackNeedLoading)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
            else if (_iRootPacket.SetTeamRes.errorCode != 0)
            {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        }
    }

    /// <summary>
    /// 設定隊伍是否改變.
    /// </summary>
    /// <param name="ibool"></param>
    private void SetTeamChangeBool(bool ibool)
    {
        TeamHasChange = ibool;
    }

    /// <summary>
    /// Shows the total returned by BattleValueInterFace.GetRolesPower for the whole member array of
    /// the mode's team, nulls included. NewSet3DModelInfo calls it after every rebuild, and Awake
    /// calls it once.
    /// </summary>
    private void SetTeamPower()
    {
        int new_power = 0;

        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            new_power = BattleValueInterFace.GetRolesPower(Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMember());
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            new_power = BattleValueInterFace.GetRolesPower(Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMember());
        }
        else
        {
            new_power = BattleValueInterFace.GetRolesPower(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
        }

        if (mEditsteamNum_Text != null)
        {
            mEditsteamNum_Text.text = new_power.ToString();
        }
    }

    /// <summary>
    /// 模型上的按鈕靜態方法使用
    /// </summary>
    /// <param name="ibool"></param>
    /// <param name="iRoleSID"></param>
    private void SetModelBtnClickStatic(bool ibool, int iRoleSID)
    {
        if (iRoleSID != -1)
            SetRoleBtnLogic(false, iRoleSID);
    }

    /// <summary>
    /// Returns the member array of the team this mode edits as a new list: the PVP team for
    /// PVP_DEF, the WuDou PvP team for WuDouPVP_DEF, and the PVE team in use for every other mode.
    /// Entries can be null for empty slots. The same three-way choice appears throughout this
    /// class.
    /// </summary>
    private List<RoleMain> GetNowUseTeam()
    {
        List<RoleMain> mCacheRoleMain = new List<RoleMain>();
        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            mCacheRoleMain = Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMember().ToList();
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            mCacheRoleMain = Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMember().ToList();
        }
        else
        {
            mCacheRoleMain = Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember().ToList();
        }

        return mCacheRoleMain;
    }
   

    /// <summary>
    /// Rewrites the edited team with iChangeRole added (iInOrOut true) or removed (false), then
    /// rebuilds the models. Non-null members are collected, sorted into team positions, turned into
    /// serial IDs and padded with -1 up to RPS_Const.ROLE_COUNT_IN_PVE_TEAM. SetRoleBtnLogic adds
    /// only below that capacity, so the array has exactly that length. Example with capacity 5:
    /// serials 7 and 9 plus 12 give the three serials in the order SortTeamPos returns, then -1,
    /// -1.
    /// </summary>
    private void OnSequenceRoleLocation(bool iInOrOut, RoleMain iChangeRole)
    {
        var mOldRoleMain = GetNowUseTeam();

        List<int> mCacheSerialID = new List<int>();
        if (iInOrOut)
        {
            List<RoleMain> mNullToNo = new List<RoleMain>();
            foreach (RoleMain iHero in mOldRoleMain)
            {
                if (iHero != null)
                {
                    mNullToNo.Add(iHero);
                }
            }
            mNullToNo.Add(iChangeRole);
            // A single member is not sorted. Adding sorts with TeamModule.SortTeamPos, while
            // removing below uses RoleMainModule.GetSortPosForTeam.
            if (mNullToNo.Count > 1)
            {
                mNullToNo = Singleton<TeamModule>.Ins.SortTeamPos(mNullToNo);
            }
            foreach (RoleMain iHero in mNullToNo)
            {
                mCacheSerialID.Add(iHero.serialID);
            }
            if (mCacheSerialID.Count != RPS_Const.ROLE_COUNT_IN_PVE_TEAM)
            {
                int mAddCount = RPS_Const.ROLE_COUNT_IN_PVE_TEAM - mCacheSerialID.Count;
                for (int i = 0; i < mAddCount; i++)
                {
                    mCacheSerialID.Add(-1);
                }
            }
        }
        else
        {
            List<RoleMain> mNullToNo = new List<RoleMain>();
            foreach (RoleMain iHero in mOldRoleMain)
            {
                if (iHero != null)
                {
                    mNullToNo.Add(iHero);
                }
            }

            if (mNullToNo.Count > 1)
            {
                mNullToNo = RoleMainModule.Ins.GetSortPosForTeam(mNullToNo);
            }

            foreach (RoleMain iHero in mNullToNo)
            {
                // The removed role is dropped by serial ID after sorting, so the others keep the
                // order the sort gave them with it included.
                if (iHero != null && iHero.serialID != iChangeRole.serialID)
                {
                    mCacheSerialID.Add(iHero.serialID);
                }
            }
            // Example with capacity 5: members 7, 9 and 12, removing 9, leaves two serials and
            // appends three -1 entries.
            int mAddCount = RPS_Const.ROLE_COUNT_IN_PVE_TEAM - mCacheSerialID.Count;
            for (int i = 0; i < mAddCount; i++)
            {
                mCacheSerialID.Add(-1);
            }
        }

        // Writes to the same team GetNowUseTeam read from, then builds models from the array the
        // team returns after SetTeamMembers.
        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            Singleton<TeamModule>.Ins.GetPVPTeam().SetTeamMembers(mCacheSerialID.ToArray());
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMember());
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            Singleton<TeamModule>.Ins.GetWuDouPvPTeam().SetTeamMembers(mCacheSerialID.ToArray());
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMember());
        }
        else
        {
            Singleton<TeamModule>.Ins.GetPVE_InUseTeam().SetTeamMembers(mCacheSerialID.ToArray());
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
        }
    }

    /// <summary>
    /// Entry point for every model rebuild. Clear3DModel does all its work before its only yield,
    /// and a coroutine runs up to its first yield inside StartCoroutine, so old models are pooled
    /// and new ones requested before this call returns.
    /// </summary>
    private void SetRoleModelInfo(RoleMain[] iTeamRoleMain)
    {
        StartCoroutine(Clear3DModel(iTeamRoleMain));
    }

    /// <summary>
    /// Hides every slot HUD, then records how many non-null members there are so Set2DHUDInfo can
    /// tell when the last model arrives. Each member keeps its array index, which picks both its
    /// position anchor and its HUD. Example: [A, null, B] sets the count to 2 and builds models for
    /// slots 0 and 2, leaving slot 1's HUD hidden.
    /// </summary>
    private void NewSet3DModelInfo(RoleMain[] iTeamRoleMain)
    {
        foreach (HeroRole2DMember iModel in m2D_HeroList.Values)
        {
            if (iModel != null)
            {
                iModel.Hero2DM.HUD.enabled = false;
                iModel.Hero2DM.Hero2DMainRoot.SetActive(false);
            }
        }

        m_3DModelChangeCount = iTeamRoleMain.Count(r => r != null);
        for (int i = 0; i < iTeamRoleMain.Length; i++)
        {
            if (iTeamRoleMain[i] != null)
            {
                StartCoroutine(OnCreate3DModel(i, iTeamRoleMain[i]));
            }
        }
        SetTeamPower();
    }

    /// <summary>
    /// Pools every displayed model before the rebuild so members that stay reuse theirs. The
    /// dictionary is cleared after the loop, since a Dictionary cannot be changed while it is being
    /// enumerated.
    /// </summary>
    private IEnumerator Clear3DModel(RoleMain[] iTeamRoleMain)
    {
        if (m_Role_Model.Count != 0)
        {
            foreach (KeyValuePair<int, GameObject> iModel in m_Role_Model)
            {
                AddRoleToPool(iModel.Key, iModel.Value);
            }
        }
        m_Role_Model.Clear();
        NewSet3DModelInfo(iTeamRoleMain);
        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Ends the input lock started by SetRoleBtnLogic or SwitchTeamNum: hides the alpha loading
    /// view and resets the expected-model count and the pending flag.
    /// </summary>
    private void StopDoubleClick()
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        m_3DModelChangeCount = 0;
        NotDoubleClick = false;
    }

    /// <summary>
    /// 創建3D模型
    /// </summary>
    /// <param name="iIndex"></param>
    /// <param name="iRoleMain"></param>
    /// <returns></returns>
    private IEnumerator OnCreate3DModel(int iIndex, RoleMain iRoleMain)
    {
        if (GetModelInPool(iRoleMain.serialID))
        {
            Set2DHUDInfo(GetModel(iRoleMain.serialID), iIndex, iRoleMain);
        }
        else
        {
            RolePrefabCreatorModule.Ins.Create3DModel(iRoleMain.RoleModelID, iRoleMain.StarLv, (GameObject iGO) =>
            {
                Set2DHUDInfo(iGO, iIndex, iRoleMain);
            }, false);
        }
        yield return null;
    }

    /// <summary>
    /// Parents the model under its slot's anchor, registers it as displayed, and binds that slot's
    /// HUD to the role and model. m_Role_Model.Add throws if a serial ID is registered twice, so a
    /// role can appear only once among displayed models. Each HUD root carries one BtnClickEvent:
    /// it is added the first time and rebound afterwards, carrying the serial ID to
    /// SetModelBtnClickStatic.
    /// </summary>
    private void Set2DHUDInfo(GameObject iGO, int iIndex, RoleMain iRoleMain)
    {
        iGO.AddChild(m_RoleModelLocationList[iIndex]);
        m_Role_Model.Add(iRoleMain.serialID, iGO);

        HeroRole2DMember iModel = null;
        if (m2D_HeroList.TryGetValue(iIndex, out iModel))
        {
            iModel.Hero2DM.SetUIInfo(iRoleMain);
            iModel.Hero2DM.SetHUDFollow(iGO);

            if (iModel.Hero2DM.Hero2DMainRoot.GetComponent<BtnClickEvent>() == null)
            {
                iModel.Hero2DM.Hero2DMainRoot.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(iRoleMain.serialID, SetModelBtnClickStatic);
            }
            else
            {
                iModel.Hero2DM.Hero2DMainRoot.GetComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(iRoleMain.serialID, SetModelBtnClickStatic);
            }
        }

        // Example: a three-member team sets the expected count to 3, and the input lock lifts when
        // the third model, pooled or newly created, is registered. Without a pending edit or
        // switch the lock is left alone.
        if (m_Role_Model.Count == m_3DModelChangeCount && NotDoubleClick)
        {
            StopDoubleClick();
        }
    }

    /// <summary>
    /// Refreshes the role list. With no argument it starts from every role the player owns,
    /// otherwise from a copy of the given list. mSeqRoleMain keeps the result ordered by
    /// NowCondition and NowOrder, and the list built here is passed to SetRoleIconList.
    /// </summary>
    private void SetRoleTeamInfo(List<RoleMain> iRoleMainList = null)
    {
        List<RoleMain> iSeqRoleMain = new List<RoleMain>();
        if (iRoleMainList == null)
        {
            iSeqRoleMain = Singleton<RoleMainModule>.Ins.GetAllRole();
        }
        else
        {
            iSeqRoleMain.AddRange(iRoleMainList);
        }
        mSeqRoleMain = iSeqRoleMain;
        mSeqRoleMain = Singleton<RoleMainModule>.Ins.GetRoleMainOnlyOrder(mSeqRoleMain, NowCondition, NowOrder);
        SetRoleIconList(iSeqRoleMain);
    }

    /// <summary>
    /// Fills the looping scroll with one MyHeroMember per role. The list is kept in
    /// mTempCacheRoleMain because the item callback and SetRoleBtnLogic look roles up by scroll
    /// data index. For PVE, Daily and Activity the recommended IDs are rebuilt from the current
    /// section when it exists; other modes keep the previous recommendations.
    /// </summary>
    private void SetRoleIconList(List<RoleMain> iRolemainlist)
    {
        if (mSeqRoleMain == null)
        {
            return;
        }

        mTempCacheRoleMain = iRolemainlist;

        if (m_IsNowTeamType == eEditTeamType.Activity
            || m_IsNowTeamType == eEditTeamType.Daily
            || m_IsNowTeamType == eEditTeamType.PVE)
        {
            if (Singleton<StageModule>.Ins.nowSection != null)
            {
                mRecommandHeroInfoID = new List<int>();
                StageSectionData mSectionData = Singleton<StageModule>.Ins.nowSection;
                // Recommendations are read only when the array's first entry is positive; each
                // entry becomes a RoleMain only to read its RoleInfoID.
                if (mSectionData.sectionPassRoleRCMD != null
                    && mSectionData.sectionPassRoleRCMD.Length > 0
                    && mSectionData.sectionPassRoleRCMD[0] > 0)
                {
                    for (int i = 0; i < mSectionData.sectionPassRoleRCMD.Length; i++)
                    {
                        RoleMain roleMain = new RoleMain(mSectionData.sectionPassRoleRCMD[i]);
                        if (roleMain != null)
                        {
                            mRecommandHeroInfoID.Add(roleMain.RoleInfoID);
                        }
                    }
                }
            }
        }

        int temp_GoTutorial_UseRole_ID = 0;
        // During the tutorial step with this ID in PVE mode, the list position of the tutorial
        // role is found. With several matches the last one counts, since the loop does not stop.
        // The result is passed to AddMyHeroContentForLoop as its last argument, and it stays 0
        // otherwise.
        if (TeachingModule.Ins.GetTeachingStatus()
            && TeachingModule.Ins.GetCurrentTeachingID() == 890000002
            && m_IsNowTeamType == eEditTeamType.PVE)
        {
            int iRole = GetOtherSettingValue(eOtherSettings.Tutorial_Use_Role_1);
            for (int i = 0; i < mTempCacheRoleMain.Count; i++)
            {
                if (mTempCacheRoleMain[i].RoleInfoID == iRole)
                {
                    temp_GoTutorial_UseRole_ID = i;
                }
            }
        }

        // Item callback: iNum is the data index, and indices past the list end are skipped. Each
        // item gets its MyHeroMember, the child objects named after eInfoContent, its power, and a
        // click binding to SetRoleBtnLogic with the role's serial ID. The tutorial role's binding
        // also carries an extra string argument.
        AddMyHeroContentForLoop(iRolemainlist, (Transform iTrans, int iNum) => {
            if (iNum >= iRolemainlist.Count)
            {
                return;
            }

            RoleMain mCacheRoleMain = mTempCacheRoleMain[iNum];
            GameObject[] mCacheInfoGo = GetGOs(iTrans, EnumToStringArray<eInfoContent>());

            MyHeroMember iMember = iTrans.gameObject.GetorAddComponent<MyHeroMember>();
            iMember.RoleMain = mCacheRoleMain;
            iMember.FatherGo = iTrans.gameObject;
            iMember.InfoContents = mCacheInfoGo;
            iMember.FightPower = BattleValueInterFace.GetRolesPower(mCacheRoleMain);
            //教學團隊編輯按鈕
            if (mCacheRoleMain.RoleInfoID == GetOtherSettingValue(eOtherSettings.Tutorial_Use_Role_1))
            {
                iMember.InfoContents[(int)eInfoContent.Image_Btn].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(mCacheRoleMain.serialID, SetRoleBtnLogic, "26_04");
            }
            else
            {
                iMember.InfoContents[(int)eInfoContent.Image_Btn].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(mCacheRoleMain.serialID, SetRoleBtnLogic);
            }
            iMember.FatherGo.SetActive(true);
            // Icon states are set from team membership before SetInfoContent receives the member,
            // the click handler and the recommended flag.
            SetRolePosForUI(iMember);

            bool iIsRecommand = false;
            if (mRecommandHeroInfoID != null
                && mRecommandHeroInfoID.Count > 0
                && mRecommandHeroInfoID.Contains(mCacheRoleMain.RoleInfoID))
            {
                iIsRecommand = true;
            }

            SetInfoContent(iMember, SetRoleBtnLogic, iIsRecommand);
        }, temp_GoTutorial_UseRole_ID);
    }

    /// <summary>
    /// Sets an icon's team and selected states to whether its serial ID is among the non-null
    /// members of the edited team. Items without a role are left unchanged.
    /// </summary>
    private void SetRolePosForUI(MyHeroMember iMyHeroUI)
    {
        if (iMyHeroUI == null || iMyHeroUI.RoleMain == null)
        {
            return;
        }

        List<RoleMain> mCacheRoleMain = new List<RoleMain>();
        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            mCacheRoleMain.AddRange(Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMember());
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            mCacheRoleMain.AddRange(Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMember());
        }
        else
        {
            mCacheRoleMain.AddRange(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
        }

        bool mIsNowUse = false;
        foreach (RoleMain mCacheRole in mCacheRoleMain)
        {
            if (mCacheRole != null)
            {
                if (mCacheRole.serialID == iMyHeroUI.RoleMain.serialID)
                {
                    mIsNowUse = true;
                    continue;
                }
            }
        }

        iMyHeroUI.SetTeamStatus(mIsNowUse);
        iMyHeroUI.SetIsSelect(mIsNowUse);
    }

    /// <summary>
    /// Toggles a role in the edited team. It locks input with the alpha loading view and
    /// NotDoubleClick, marks the team changed, counts the non-null members and checks whether iID
    /// is among them. A member is removed unless it is the last one, which shows the team-not-empty
    /// dialog instead. A non-member is added while fewer than RPS_Const.ROLE_COUNT_IN_PVE_TEAM are
    /// present, otherwise the team-full dialog appears. The dialog paths hide the overlay here; the
    /// add and remove paths leave that to Set2DHUDInfo.
    /// </summary>
    private void SetRoleBtnLogic(bool ibool, int iID)
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading();
        NotDoubleClick = true;

        SetTeamChangeBool(true);
        RoleMain mNowSelect = Singleton<RoleMainModule>.Ins.GetRoleBySerialID(iID);

        List<RoleMain> mOldRoleMainList = new List<RoleMain>();
        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            foreach (RoleMain mCacheRole in Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMember())
            {
                if (mCacheRole != null)
                {
                    mOldRoleMainList.Add(mCacheRole);
                }
            }
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            foreach (RoleMain mCacheRole in Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMember())
            {
                if (mCacheRole != null)
                {
                    mOldRoleMainList.Add(mCacheRole);
                }
            }
        }
        else
        {
            foreach (RoleMain mCacheRole in Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember())
            {
                if (mCacheRole != null)
                {
                    mOldRoleMainList.Add(mCacheRole);
                }
            }
        }

        // The role's position in the shown list is its scroll data index. When the scroll returns
        // no object or no transform, mCacheHero stays null and only team data and models change
        // here.
        int iChangeIndex = -1;
        for (int i = 0; i < mTempCacheRoleMain.Count; i++)
        {
            if (mTempCacheRoleMain[i] != null && mTempCacheRoleMain[i].serialID == iID)
            {
                iChangeIndex = i;
                break;
            }
        }

        bool mIsNowSet = false;
        List<RoleMain> mCacheRoleMainList = new List<RoleMain>();
        mCacheRoleMainList.AddRange(GetNowUseTeam());

        if (mCacheRoleMainList != null)
        {
            foreach (RoleMain iCacheRole in mCacheRoleMainList)
            {
                if (iCacheRole != null && iCacheRole.serialID == iID)
                {
                    mIsNowSet = true;
                    break;
                }
            }
        }

        ScrollObjectOnScreen iDataIndexObject = null;
        MyHeroMember mCacheHero = null;

        if (iChangeIndex >= 0)
        {
            iDataIndexObject = TeamLoopScroll.GetDataIndexObject(iChangeIndex);
            mCacheHero = null;
            if (iDataIndexObject != null && iDataIndexObject.objectTransform != null)
            {
                mCacheHero = iDataIndexObject.objectTransform.gameObject.GetComponent<MyHeroMember>();
            }
        }

        if (mIsNowSet == true)
        {
            // The count covers non-null members only, so a team holding just this role keeps it;
            // StopUpdateUI is reset when the dialog closes.
            if (mOldRoleMainList.Count == 1)
            {
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.UIPhrase.Team.team_not_null), () =>
                {
                    StopUpdateUI = false;
                });
                Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            }
            else
            {
                if (mCacheHero != null)
                {
                    mCacheHero.SetTeamStatus(false);
                    mCacheHero.SetIsSelect(false);
                }
                OnSequenceRoleLocation(false, mNowSelect);
            }
        }
        else
        {
            // Example with capacity 5: four members means the role is added; five means the
            // team-full dialog and the team is left as it is.
            if (mOldRoleMainList.Count < RPS_Const.ROLE_COUNT_IN_PVE_TEAM)
            {
                if (mCacheHero != null)
                {
                    mCacheHero.SetTeamStatus(true);
                    mCacheHero.SetIsSelect(true);
                }
                OnSequenceRoleLocation(true, mNowSelect);
            }
            else
            {
                StopUpdateUI = false;
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.UIPhrase.Team.TeamFull));
                Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
            }
        }
    }

    /// <summary>
    /// BtnClickEvent儲存訊息用，但在此沒有使用.
    /// </summary>
    /// <param name="ibool"></param>
    /// <param name="iIndex"></param>
    private void OnSelectBtnLogic(bool ibool, int iIndex)
    {
        // Handler for the team-slot buttons wired in Awake, where iIndex is the team number 1 to
        // 5. Unsaved edits to the current slot are saved first, and the switch runs only after a
        // successful save, so a failed or empty save keeps the old slot.
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage");
        if (TeamHasChange == true)
        {
            StopUpdateUI = false;
            mSendTeamChangeCallBackNeedLoading = false;
            SendSetTeamPacket(() =>
            {
                SwitchTeamNum(iIndex);
            });
        }
        else
            SwitchTeamNum(iIndex);
    }

    /// <summary>
    /// Makes team number iTeamNum the PVE team in use and redraws from it. StopAllCoroutines stops
    /// every coroutine running on this view before the new rebuild starts. The input lock is lifted
    /// by Set2DHUDInfo once the new team's models are in place.
    /// </summary>
    private void SwitchTeamNum(int iTeamNum)
    {
        Singleton<LoadingViewModule>.Ins.AlphaLoading();
        NotDoubleClick = true;
        StopAllCoroutines();
        Singleton<TeamModule>.Ins.SetPVETeamInUse((TeamType)iTeamNum);
        SelectBtnGobj(iTeamNum, true);
        SetRoleTeamInfo();
        SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
    }

    /// <summary>
    /// 設定按鈕開啟，用圖片切換
    /// </summary>
    private void SelectBtnGobj(int iTeamNumber, bool iEnable)
    {
        // Enabling first resets all five pairs to off, so only one slot shows its on image. Team n
        // uses indices 2(n-1) and 2(n-1)+1; for team 3 that is select_on_3 at 4 and select_off_3
        // at 5. Numbers outside 1 to 5 change nothing beyond the reset.
        if (iEnable)
        {
            CloseAllTeamNum();
        }

        switch (iTeamNumber)
        {
            case 1:
                SelectBtnGobjList[(int)eSelectBtn.select_on_1].SetActive(iEnable);
                SelectBtnGobjList[(int)eSelectBtn.select_off_1].SetActive(!iEnable);
                break;

            case 2:
                SelectBtnGobjList[(int)eSelectBtn.select_on_2].SetActive(iEnable);
                SelectBtnGobjList[(int)eSelectBtn.select_off_2].SetActive(!iEnable);
                break;

            case 3:
                SelectBtnGobjList[(int)eSelectBtn.select_on_3].SetActive(iEnable);
                SelectBtnGobjList[(int)eSelectBtn.select_off_3].SetActive(!iEnable);
                break;

            case 4:
                SelectBtnGobjList[(int)eSelectBtn.select_on_4].SetActive(iEnable);
                SelectBtnGobjList[(int)eSelectBtn.select_off_4].SetActive(!iEnable);
                break;

            case 5:
                SelectBtnGobjList[(int)eSelectBtn.select_on_5].SetActive(iEnable);
                SelectBtnGobjList[(int)eSelectBtn.select_off_5].SetActive(!iEnable);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// 關閉所有隊伍按鈕，設定圖片
    /// </summary>
    private void CloseAllTeamNum()
    {
        SelectBtnGobjList[(int)eSelectBtn.select_on_1].SetActive(false);
        SelectBtnGobjList[(int)eSelectBtn.select_off_1].SetActive(true);
        SelectBtnGobjList[(int)eSelectBtn.select_on_2].SetActive(false);
        SelectBtnGobjList[(int)eSelectBtn.select_off_2].SetActive(true);
        SelectBtnGobjList[(int)eSelectBtn.select_on_3].SetActive(false);
        SelectBtnGobjList[(int)eSelectBtn.select_off_3].SetActive(true);
        SelectBtnGobjList[(int)eSelectBtn.select_on_4].SetActive(false);
        SelectBtnGobjList[(int)eSelectBtn.select_off_4].SetActive(true);
        SelectBtnGobjList[(int)eSelectBtn.select_on_5].SetActive(false);
        SelectBtnGobjList[(int)eSelectBtn.select_off_5].SetActive(true);
    }

    /// <summary>
    /// Teardown step of the exit chain: hides the model root and destroys the camera object
    /// DelayOpenTeamRoot stored in StageModule.EdetorGO, then runs iCallBack.
    /// </summary>
    private void OnClearModel(Action iCallBack = null)
    {
        if (m_RoleModelParent != null)
        {
            m_RoleModelParent.SetActive(false);
        }
        Destroy(Singleton<StageModule>.Ins.EdetorGO);
        if (iCallBack != null)
        {
            iCallBack();
        }
    }

    /// <summary>
    /// Pools and clears the displayed models before PVE_StartClick sends the fight request, then
    /// runs iCallBack. As in Clear3DModel, all of this happens before the coroutine's only yield.
    /// </summary>
    private IEnumerator DeleteRoleModel(Action iCallBack = null)
    {
        if (m_Role_Model.Count > 0)
        {
            foreach (KeyValuePair<int, GameObject> iModel in m_Role_Model)
            {
                AddRoleToPool(iModel.Key, iModel.Value);
            }
            m_Role_Model.Clear();
        }
        if (iCallBack != null)
        {
            iCallBack();
        }
        yield return new WaitForEndOfFrame();
    }

    private void Awake()
    {
        // Resets the exit flags and finds the UI objects. The loop visits indices 1, 3, 5, 7 and
        // 9, the off images of teams 1 to 5, and gives each child named Btn a handler carrying the
        // team number. Because SelectBtnGobj hides the off image of the selected slot, only
        // unselected slots can be tapped.
        mNeedDestroyUI = false;
        mIsClearModel = false;
        SelectAllGobj = GetGO("select_all");

        SelectBtnGobjList = GetGOs(SelectBtnText);
        ModelPool = GetGO("ModelPool");
        mEditsteamNum_Text = GetGO("EditsteamNum_Text").GetComponent<Text>();

        int iTeamNum = 1;
        for (int i = 1; i < SelectBtnGobjList.Length; i += 2)
        {
            GameObject iSelitchBtn = GetGO(SelectBtnGobjList[i].transform, "Btn");
            iSelitchBtn.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(iTeamNum++, OnSelectBtnLogic);
        }
        // Highlights the slot of the PVE team in use, snapshots its member IDs and shows its
        // power.
        SelectBtnGobj((int)Singleton<TeamModule>.Ins.GetPVE_InUseTeam().teamType, true);

        NowUseTeamSeriaID.AddRange(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMemberID().ToList());

        SetTeamPower();

        var ReButton = CreateReturnButton_AndAutoAddParent();
        ReButton.AddComponent<ReturnBtnScript>();
        ReButton.GetComponent<ReturnBtnScript>().SetReturnBtnTitleName(eSystemIDData.Team);
        ReButton.GetComponent<ReturnBtnScript>().AddReturnBtnCloseEvent(OnEscKeyCalled, "26_05");

        var mHomeBtnGo = CreateHomeButton_AndAutoAddParent();
        // The home button is refused while auto fight is on; otherwise mNeedDestroyUI makes the
        // exit chain go home instead of dismissing this view.
        mHomeBtnGo.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
        {
            if (Singleton<StageModule>.Ins.IsNeedAutoFight)
            {
                //先HomeButton不可點
                Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_autobattle_tip));
            }
            else
            {
                mNeedDestroyUI = true;
                OnEscKeyCalled();
            }
        };

        GetGO("TotalFighting_Text").SetText(GetGameText(eGameText.UIPhrase.Team.allPower));

        mConditionGo = GetGO("StarList");
        mConditionStar1 = GetGO(mConditionGo.transform, "Star1");
        mConditionStar2 = GetGO(mConditionGo.transform, "Star2");
        mConditionStar3 = GetGO(mConditionGo.transform, "Star3");

        GameObject InfoRoot = GetGO("Info");
        GetGO(InfoRoot.transform, "Title_text_1").SetText(GetGameText(eGameText.UIPhrase.Team.info_element));
        GetGO(InfoRoot.transform, "Title_text_2").SetText(GetGameText(eGameText.UIPhrase.Team.info_type));
        GetGO(GetGO("guard").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Team.info_defense));
        GetGO(GetGO("fighters").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Team.info_attack_front));
        GetGO(GetGO("archer").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Team.info_attack_select));
        GetGO(GetGO("master").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Team.info_attack_range));
        GetGO(GetGO("priest").transform, "Text").SetText(GetGameText(eGameText.UIPhrase.Team.info_help));
    }

    /// <summary>
    /// Runs iCallBack at once when nothing changed, otherwise only after a successful save, so a
    /// rejected or empty team keeps the view open.
    /// </summary>
    private void OnChangeTeamBFCallBack(Action iCallBack)
    {
        if (TeamHasChange == true)
        {
            mSendTeamChangeCallBackNeedLoading = false;
            SendSetTeamPacket(iCallBack);
        }
        else
        {
            if (iCallBack != null)
            {
                iCallBack();
            }
        }
    }

    /// <summary>
    /// First draw for the mode: each branch refreshes the role list and builds models from the
    /// mode's team. The slot selector appears only for modes that edit the PVE team in use, and
    /// star conditions only for PVE, Daily and Activity. A mode not listed draws nothing.
    /// </summary>
    private void SetEditTeamType(eEditTeamType iUseTeamType)
    {
        if (iUseTeamType == eEditTeamType.PVE
            || iUseTeamType == eEditTeamType.Daily
            || iUseTeamType == eEditTeamType.Activity)
        {
            SetRoleTeamInfo();
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
            SelectAllGobj.SetActive(true);
            SetConditionStatus(true);
        }
        else if (iUseTeamType == eEditTeamType.ROLE)
        {
            SetRoleTeamInfo();
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
            SelectAllGobj.SetActive(true);
            SetConditionStatus(false);
        }
        else if (iUseTeamType == eEditTeamType.PVP_DEF)
        {
            SetRoleTeamInfo();
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVPTeam().GetAllMember());
            SelectAllGobj.SetActive(false);
            SetConditionStatus(false);
        }
        else if (iUseTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            SetRoleTeamInfo();
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetWuDouPvPTeam().GetAllMember());
            SelectAllGobj.SetActive(false);
            SetConditionStatus(false);
        }
        else if (iUseTeamType == eEditTeamType.PVP)
        {
            SetRoleTeamInfo();
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
            SelectAllGobj.SetActive(true);
            SetConditionStatus(false);
        }
        else if (iUseTeamType == eEditTeamType.WuDouPVP)
        {
            SetRoleTeamInfo();
            SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
            SelectAllGobj.SetActive(true);
            SetConditionStatus(false);
        }
    }

    /// <summary>
    /// Shows the current section's three star conditions, lighting each star whose starCount entry
    /// is positive. starCount is created or padded with zeros to three entries on the section data
    /// itself, so later reads also see three. Example: [1] becomes [1, 0, 0] and only the first
    /// star is lit.
    /// </summary>
    private void SetConditionStatus(bool iStatus)
    {
        if (iStatus == false)
        {
            mConditionGo.SetActive(false);
            return;
        }

        StageSectionData mCondition = Singleton<StageModule>.Ins.nowSection;
        if (mCondition.starCount == null)
        {
            mCondition.starCount = new List<int>();
        }
        for (int i = 0; i < 3; i++)
        {
            if (mCondition.starCount.Count <= i)
                mCondition.starCount.Add(0);

            GameObject mStar = null;
            string mStarDesc = string.Empty;
            if (i == 0)
            {
                mStar = mConditionStar1;
                mStarDesc = mCondition.starCondition1.GetRealDesc();
            }
            else if (i == 1)
            {
                mStar = mConditionStar2;
                mStarDesc = mCondition.starCondition2.GetRealDesc();
            }
            else
            {
                mStar = mConditionStar3;
                mStarDesc = mCondition.starCondition3.GetRealDesc();
            }

            if (mStar == null)
            {
                continue;
            }

            GameObject mStarOn = GetGO(mStar.transform, "Star");
            Text mConditionText = GetGO(mStar.transform, "Text").GetComponent<Text>();
            if (mStarOn != null)
            {
                mStarOn.SetActive(mCondition.starCount[i] > 0);
            }
            if (mConditionText != null)
            {
                mConditionText.text = mStarDesc;
            }
        }

        mConditionGo.SetActive(true);
    }

    /// <summary>
    /// Maps slot indices 0 to RPS_Const.ROLE_COUNT_IN_PVE_TEAM - 1 to the given HUDs in order, so
    /// iHero2D needs at least that many entries. These indices match member array positions used by
    /// NewSet3DModelInfo and Set2DHUDInfo.
    /// </summary>
    private void Init2D_HUD(BaseHero2DMember[] iHero2D)
    {
        m2D_HeroList = new Dictionary<int, HeroRole2DMember>();
        for (int i = 0; i < RPS_Const.ROLE_COUNT_IN_PVE_TEAM; i++)
        {
            HeroRole2DMember iModel = new HeroRole2DMember();
            iModel.Hero2DM = new BaseHero2DMember();
            iModel.Hero2DM = iHero2D[i];
            m2D_HeroList.Add(i, iModel);
        }
    }

    /// <summary>
    /// Hides a model by parenting it under ModelPool and keys it by serial ID. A serial already
    /// pooled is logged as an error and that model is left where it was.
    /// </summary>
    private void AddRoleToPool(int iSID, GameObject iModelGO)
    {
        if (RoleModelPool.ContainsKey(iSID))
        {
            Debug.LogError("該角色已建立在池中!,請檢查是否重覆建立");
            return;
        }

        RoleModelPool.Add(iSID, iModelGO);
        iModelGO.AddChild(ModelPool);
    }

    private bool GetModelInPool(int iSID)
    {
        return RoleModelPool.ContainsKey(iSID);
    }

    /// <summary>
    /// Destroys every pooled model and empties the pool. GetTop5RoleMain calls it before replacing
    /// the whole team.
    /// </summary>
    private void ClearAllModelInPool()
    {
        foreach (var mCacheModel in RoleModelPool)
        {
            if (mCacheModel.Value != null)
            {
                Destroy(mCacheModel.Value);
            }
        }

        RoleModelPool.Clear();
    }

    /// <summary>
    /// Removes the model from the pool as it is handed out, so it cannot be given to two slots.
    /// OnCreate3DModel checks GetModelInPool first; a miss here logs an error and returns a new
    /// empty GameObject.
    /// </summary>
    private GameObject GetModel(int iSID)
    {
        if (RoleModelPool.ContainsKey(iSID))
        {
            GameObject mBackModel = RoleModelPool[iSID];
            RoleModelPool.Remove(iSID);
            return mBackModel;
        }

        Debug.LogError("該角色不在池中,請檢查建立順序");
        return new GameObject();
    }

	private void Start ()
    {
        // The mode must come from OnCreateUISend; when it is still None an error is logged and the
        // exit chain starts.
        if (m_IsNowTeamType == eEditTeamType.None)
        {
            Debug.LogError("開啟編輯隊伍PreFab需先帶入eUseTeamType,目前未設定eUseTeamType");
            OnEscKeyCalled();
        }

        #region 隊伍表相關數據設置

        // Maps the mode to the battle type used to load the map: both PVP modes give PVP, both
        // WuDou modes give WuDouPVP, and the rest give PVE. iType equals the mode, except that any
        // mode not listed, PVE included, becomes PVE.
        eEditTeamType iType = eEditTeamType.PVE;
        eBattleType mBT = eBattleType.PVE;

        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            iType = eEditTeamType.PVP_DEF;
            mBT = eBattleType.PVP;
        }
        else if (m_IsNowTeamType == eEditTeamType.PVP)
        {
            iType = eEditTeamType.PVP;
            mBT = eBattleType.PVP;
        }
        else if (m_IsNowTeamType == eEditTeamType.ROLE)
        {
            iType = eEditTeamType.ROLE;
            mBT = eBattleType.PVE;
        }
        else if (m_IsNowTeamType == eEditTeamType.Daily)
        {
            iType = eEditTeamType.Daily;
            mBT = eBattleType.PVE;
        }
        else if (m_IsNowTeamType == eEditTeamType.Activity)
        {
            iType = eEditTeamType.Activity;
            mBT = eBattleType.PVE;
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            iType = eEditTeamType.WuDouPVP_DEF;
            mBT = eBattleType.WuDouPVP;
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP)
        {
            iType = eEditTeamType.WuDouPVP;
            mBT = eBattleType.WuDouPVP;
        }
        else
        {
            iType = eEditTeamType.PVE;
            mBT = eBattleType.PVE;
        }

        #endregion

        // ROLE mode opens the editor directly, and other modes load a map with InitMapGo first.
        // PVP and WuDouPVP read the stage ID from two OtherSettingsData rows by fixed key, while
        // PVE battles use the current section's ID.
        if (iType == eEditTeamType.ROLE)
        {
            InieTeamEdit(iType);
        }
        else
        {
            int mStageID = -1;
            if (mBT == eBattleType.PVP)
            {
                mStageID = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 91).value;
            }
            else if (mBT == eBattleType.WuDouPVP)
            {
                mStageID = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 169).value;
            }
            else
            {
                mStageID = Singleton<StageModule>.Ins.nowSection.sectionID;
            }
            InitMapGo(mStageID, mBT, () =>
            {
                InieTeamEdit(iType);
            });
        }
    }

    private void InieTeamEdit(eEditTeamType iType)
    {
        StartCoroutine(DelayOpenTeamRoot(iType));
    }

    /// <summary>
    /// Waits three frames, then shows the home background scene, takes team_hero under the
    /// StartBattle object as the model root and hides home_hero. InitTeamEditGO receives the
    /// completion callback and then the handlers for sort, filter, start and auto-assemble.
    /// Completion sets up the camera and HUDs, the Activity auto-fight toggle, the mode's first
    /// draw and UIInitEnd.
    /// </summary>
    private IEnumerator DelayOpenTeamRoot(eEditTeamType iType)
    {
        yield return null;
        yield return null;
        yield return null;

        if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
        {
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);

            StartBattle mFirstBattle = FindObjectOfType<StartBattle>();
            m_RoleModelParent = GetGO(mFirstBattle.transform, "team_hero");
            m_Home_hero = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "home_hero");
            m_Home_hero.SetActive(false);
            m_RoleModelParent.SetActive(true);
        }

        GameObject _RoleHUD_Root = GetGO(transform, "HUDTarget");

        InitTeamEditGO(() =>
        {
            Init_RTCameraAndHUD(_RoleHUD_Root, (iRTCamera, iHUDs) =>
            {
                // Without a camera the setup stops here, so SetEditTeamType and UIInitEnd do not
                // run.
                if (iRTCamera == null)
                {
                    return;
                }

                // Stored on StageModule so OnClearModel can destroy it; the anchors are its
                // children named after eRT_HeroPos, one per slot.
                Singleton<StageModule>.Ins.EdetorGO = iRTCamera;
                m_RoleModelLocationList = GetGOs(Singleton<StageModule>.Ins.EdetorGO.transform, EnumToStringArray<eRT_HeroPos>());

                Init2D_HUD(iHUDs);

                // Activity mode passes its required energy item to the global setting bar and sets
                // up the auto-fight toggle; other modes use the default bar.
                if (m_IsNowTeamType == eEditTeamType.Activity)
                {
                    SpecialSectionData mCacheSSD = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(Singleton<StageModule>.Ins.nowSection.sectionID);
                    Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, mCacheSSD.energyItemRequir);

                    mAutoFightRoot = GetGO(transform, "Auto_Battle");
                    if (mAutoFightRoot != null)
                    {
                        mAutoFightCheck = GetGO(mAutoFightRoot.transform, "OwnImage");
                        mAutoFightText = GetGO(mAutoFightRoot.transform, "Text").GetComponent<Text>();
                        mAutoBattleCollider = GetGO(transform, "ImageCollider");

                        if (!Singleton<StageModule>.Ins.IsNeedAutoFight)
                        {
                            mAutoFightText.text = GetGameText(eGameText.UIPhrase.Stage.prepareAutoBattle);
                        }
                    }
                    mAutoFightRoot.SetActive(true);
                    mAutoFightCheck.SetActive(false);
                    mAutoBattleCollider.SetActive(false);
                    mAutoBattleCollider.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
                    {
                        Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_autobattle_tip));
                    };
                    // Each press flips StageModule's auto-fight flag. The check mark and the
                    // blocking collider follow the new state, and the label returns to the prepare
                    // text when it is turned off.
                    mAutoFightRoot.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
                    {
                        bool mNowStatus = !Singleton<StageModule>.Ins.IsNeedAutoFight;
                        Singleton<StageModule>.Ins.SetAutoFightStatus(mNowStatus);

                        CheckIsNeedAuto(mAutoFightText);
                        mAutoFightCheck.SetActive(mNowStatus);
                        mAutoBattleCollider.SetActive(mNowStatus);
                        if (!mNowStatus)
                        {
                            mAutoFightText.text = GetGameText(eGameText.UIPhrase.Stage.prepareAutoBattle);
                        }
                    };
                }
                else
                {
                    Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
                }

                SetEditTeamType(m_IsNowTeamType);
                UIInitEnd();
            });
        }, iType, () =>
        {
            //sort開啟並回到第一個位置
            SortChangeClick();
        }, () =>
        {
            //filter開啟並回到第一個位置
            FilterChangeClick();
        }, () =>
        {
            StartBtnClick();
        }, null, () =>
        {
            GetTop5RoleMain();
        }, null);
    }

    /// <summary>
    /// 屬性排序功能
    /// </summary>
    private void SortChangeClick()
    {
        //sort開啟並回到第一個位置
        StopUpdateUI = false;

        // Reorders the cached list by the current condition and order and redraws it through
        // SetRoleTeamInfo, which orders it once more.
        mSeqRoleMain = Singleton<RoleMainModule>.Ins.GetRoleMainOnlyOrder(mSeqRoleMain, this.NowCondition, this.NowOrder);
        SetRoleTeamInfo(mSeqRoleMain);
    }

    /// <summary>
    /// Asks RoleMainModule to filter and order all owned roles by the current condition and order,
    /// then redraws the list in its callback. Resetting StopUpdateUI keeps the next OnUpdateUI from
    /// redrawing the team.
    /// </summary>
    private void FilterChangeClick()
    {
        //filter開啟並回到第一個位置
        StopUpdateUI = false;
        Singleton<RoleMainModule>.Ins.GetRoleSequenceUIView(Singleton<RoleMainModule>.Ins.GetAllRole(), (iRoleMainList) =>
        {
            SetRoleTeamInfo(iRoleMainList);
        }, this.NowCondition, this.NowOrder);
    }

    /// <summary>
    /// Start button. StopUpdateUI is set so the next OnUpdateUI runs its redraw. PVE compares
    /// player energy with the section's cost, and Activity checks its required item when one is
    /// set; a shortfall opens a purchase window or a not-enough dialog and stops. Unsaved edits are
    /// then saved, and the start continues only after success. Defense modes do nothing here.
    /// </summary>
    private void StartBtnClick()
    {
        StopUpdateUI = true;

        if (m_IsNowTeamType == eEditTeamType.PVE
            || m_IsNowTeamType == eEditTeamType.Daily
            || m_IsNowTeamType == eEditTeamType.Activity)
        {
            if (m_IsNowTeamType == eEditTeamType.PVE)
            {
                if (Singleton<PlayerModule>.Ins.energy.amount < Singleton<StageModule>.Ins.nowSection.energyCost)
                {
                    Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Energy);
                    return;
                }
            }
            else if (m_IsNowTeamType == eEditTeamType.Activity)
            {
                SpecialSectionData mCacheSSD = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(Singleton<StageModule>.Ins.nowSection.sectionID);
                if (mCacheSSD.energyItemRequir != -1)
                {
                    Item mCacheItem = Singleton<ItemModule>.Ins.GetItem(mCacheSSD.energyItemRequir);
                    if (mCacheItem.amount < mCacheSSD.energyCost)
                    {
                        // A shortfall also turns auto fight off. Items matching the coin, diamond
                        // or energy IDs open that currency's purchase window, and any other item
                        // shows a dialog with its name.
                        Singleton<StageModule>.Ins.SetAutoFightStatus(false);

                        switch (mCacheSSD.energyItemRequir)
                        {
                            case RPS_Const.COINS_ID:
                                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
                                break;
                            case RPS_Const.DIAMOND_ID:
                                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
                                break;
                            case RPS_Const.ENERGY_ID:
                                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Energy);
                                break;
                            default:
                                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(GetGameText(eGameText.DialogSentence.title_system), GetGameText(eGameText.DialogSentence.message_something_not_enought, mCacheItem.Name));
                                break;
                        }
                        return;
                    }
                }
            }

            if (TeamHasChange)
            {
                // Marks the save as part of a start press, which OnSetTeamRes checks before its
                // final loading-view call.
                mSendTeamChangeCallBackNeedLoading = true;
                SendSetTeamPacket(() =>
                {
                    PVE_StartClick();
                });
            }
            else
            {
                PVE_StartClick();
            }
        }
        else if (m_IsNowTeamType == eEditTeamType.PVP)
        {
            if (TeamHasChange)
            {
                mSendTeamChangeCallBackNeedLoading = true;
                SendSetTeamPacket(() =>
                {
                    if (mPVPStartCallBack != null)
                    {
                        mPVPStartCallBack();
                    }
                });
            }
            else
            {
                if (mPVPStartCallBack != null)
                {
                    mPVPStartCallBack();
                }
            }
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP)
        {
            if (TeamHasChange)
            {
                mSendTeamChangeCallBackNeedLoading = true;
                SendSetTeamPacket(() =>
                {
                    if (mPVPStartCallBack != null)
                    {
                        mPVPStartCallBack();
                    }
                });
            }
            else
            {
                if (mPVPStartCallBack != null)
                {
                    mPVPStartCallBack();
                }
            }
        }
    }

    /// <summary>
    /// Sends the slot in use to the server, and on success pools the displayed models and requests
    /// the fight for the current section. A negative code from the first step turns auto fight off,
    /// hides the tip loading view and shows the save-team error. A negative code from the fight
    /// request hides all three loading views.
    /// </summary>
    private void PVE_StartClick()
    {
        Singleton<LoadingViewModule>.Ins.TipLoading();

        Action<int> mAction = (int outErrorCode) => {
            if (outErrorCode < 0)
            {
                Singleton<StageModule>.Ins.SetAutoFightStatus(false);
                Singleton<LoadingViewModule>.Ins.TipLoading(false);
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.save_team)
                       , Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.set_Teamerror));
            }
            else
            {
                StartCoroutine(DeleteRoleModel(() =>
                {
                    Action<int> mCallBack = (_outErrorCode) => {
                        if (_outErrorCode < 0)
                        {
                            Singleton<LoadingViewModule>.Ins.Loading(false);
                            Singleton<LoadingViewModule>.Ins.TipLoading(false);
                            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
                        }
                    };

                    //加上移除現有模型
                    Singleton<StageModule>.Ins.SyncFightingRequest(Singleton<StageModule>.Ins.nowSection.sectionID, mCallBack);
                }));
            }
        };

        RoleGrowthNetWorkModule.Ins.SetUseTeamID((int)TeamModule.Ins.GetPVE_InUseTeam().teamType, mAction);
    }

    /// <summary>
    /// Auto-assembles the edited team and marks it unsaved. Daily mode narrows the candidates by
    /// the area's restrictions, and other modes use every owned role. The GetTop5RoleMain list
    /// overload picks the members; they are sorted into positions, padded with -1 to
    /// RPS_Const.ROLE_COUNT_IN_PVE_TEAM and written to the mode's team. The attribute also offers
    /// this in the Unity Inspector context menu.
    /// </summary>
    [ContextMenu("自動組隊")]
    public void GetTop5RoleMain()
    {
        SetTeamChangeBool(true);
        List<RoleMain> mCacheRoleMainList = new List<RoleMain>();

        if (m_IsNowTeamType == eEditTeamType.Daily)
        {
            mCacheRoleMainList = new List<RoleMain>();

            List<eSexType> iSexTypeList = new List<eSexType>();
            List<eAttributeType> iAttributeTypeList = new List<eAttributeType>();
            List<int> iRoleInfoIDList = new List<int>();

            // For each restriction, sex 1 adds Male and 2 adds Female, and attributeType 1 adds
            // Patk and 2 adds Matk. Its role info IDs are added when the first is positive; other
            // values add nothing.
            if (Singleton<StageModule>.Ins.nowDailyArea.restrainID != null)
            {
                foreach (var iRestrainData in Singleton<StageModule>.Ins.nowDailyArea.restrainID)
                {
                    if (iRestrainData.sex == 1)
                        iSexTypeList.Add(eSexType.Male);
                    else if (iRestrainData.sex == 2)
                        iSexTypeList.Add(eSexType.Female);

                    if (iRestrainData.attributeType == 1)
                        iAttributeTypeList.Add(eAttributeType.Patk);
                    else if (iRestrainData.attributeType == 2)
                        iAttributeTypeList.Add(eAttributeType.Matk);

                    if (iRestrainData.roleInfoIDs[0] > 0)
                    {
                        iRoleInfoIDList.AddRange(iRestrainData.roleInfoIDs.ToList());
                    }
                }
            }

            // With listed IDs, only owned roles whose RoleDataSetting.info.roleID is listed stay
            // candidates; with none, every owned role does.
            if (iRoleInfoIDList.Count > 0)
            {
                List<RoleMain> mCacheMain = Singleton<RoleMainModule>.Ins.GetAllRole();
                foreach (RoleMain eachMain in mCacheMain)
                {
                    if (eachMain != null && iRoleInfoIDList.Contains(eachMain.RoleDataSetting.info.roleID))
                    {
                        mCacheRoleMainList.Add(eachMain);
                    }
                }
            }
            else
            {
                mCacheRoleMainList = Singleton<RoleMainModule>.Ins.GetAllRole();
            }

            // When sex or attribute is restricted, the unrestricted one of the two is widened to
            // all its values, and every listed role sort, job, element and skill type is passed.
            // The lists given to GetRoleMainOnlySort therefore narrow only in the restricted
            // dimension. Example: a female-only restriction keeps both Matk and Patk.
            if (iSexTypeList.Count != 0 || iAttributeTypeList.Count != 0)
            {
                if (iSexTypeList.Count == 0)
                {
                    iSexTypeList.Add(eSexType.Female);
                    iSexTypeList.Add(eSexType.Male);
                    iSexTypeList.Add(eSexType.NoSex);
                }

                if (iAttributeTypeList.Count == 0)
                {
                    iAttributeTypeList.Add(eAttributeType.Matk);
                    iAttributeTypeList.Add(eAttributeType.Patk);
                }

                List<eRoleSort> iRoleSortList = new List<eRoleSort>();
                iRoleSortList.Add(eRoleSort.Hero);
                iRoleSortList.Add(eRoleSort.Knight_12);
                iRoleSortList.Add(eRoleSort.Monstar_A);
                iRoleSortList.Add(eRoleSort.Monstar_B);
                iRoleSortList.Add(eRoleSort.Monstar_C);
                iRoleSortList.Add(eRoleSort.Monstar_D);

                List<eJobData> iJobTypeList = new List<eJobData>();
                iJobTypeList.Add(eJobData.archer);
                iJobTypeList.Add(eJobData.cleric);
                iJobTypeList.Add(eJobData.mage);
                iJobTypeList.Add(eJobData.rogue);
                iJobTypeList.Add(eJobData.solidier);

                List<eAttributes> iElementTypeList = new List<eAttributes>();
                iElementTypeList.Add(eAttributes.Dark);
                iElementTypeList.Add(eAttributes.Earth);
                iElementTypeList.Add(eAttributes.Fire);
                iElementTypeList.Add(eAttributes.Light);
                iElementTypeList.Add(eAttributes.Water);
                iElementTypeList.Add(eAttributes.Wind);

                //技能排序條件
                List<eActiveSkillType> iSkillTypeList = new List<eActiveSkillType>();
                iSkillTypeList.Add(eActiveSkillType.Interup);
                iSkillTypeList.Add(eActiveSkillType.StartCombo);
                iSkillTypeList.Add(eActiveSkillType.EndCombo);

                //依照設定，開始條件排序
                mCacheRoleMainList = Singleton<RoleMainModule>.Ins.GetRoleMainOnlySort(mCacheRoleMainList
                                , iSexTypeList, iAttributeTypeList, iRoleSortList, iJobTypeList, iElementTypeList, iSkillTypeList);
            }
            else
            {
                // This branch keeps the hero-ID filtering built above, or the full roster when
                // no hero IDs were given.
                mCacheRoleMainList = new List<RoleMain>(mCacheRoleMainList);
            }
        }
        else
        {
            mCacheRoleMainList = Singleton<RoleMainModule>.Ins.GetAllRole();
        }

        List<RoleMain> iRoleMain = GetTop5RoleMain(mCacheRoleMainList);
        List<int> iSerialID = new List<int>();

        // The pool is emptied first; Clear3DModel then pools the models still on display, so
        // members that stay in the new team reuse theirs.
        ClearAllModelInPool();
        if (iRoleMain.Count > 1)
        {
            iRoleMain = Singleton<RoleMainModule>.Ins.GetSortPosForTeam(iRoleMain);
        }
        foreach (RoleMain iHero in iRoleMain)
        {
            if (iHero != null)
            {
                iSerialID.Add(iHero.serialID);
            }
        }
        int iAddCount = RPS_Const.ROLE_COUNT_IN_PVE_TEAM - iSerialID.Count;
        for (int i = 0; i < iAddCount; i++)
        {
            iSerialID.Add(-1);
        }

        // Defense modes write to their own team and hide the slot selector; all other modes write
        // to the PVE team in use.
        if (m_IsNowTeamType == eEditTeamType.PVP_DEF)
        {
            Singleton<TeamModule>.Ins.GetPVPTeam().SetTeamMembers(iSerialID.ToArray());
            SelectAllGobj.SetActive(false);
        }
        else if (m_IsNowTeamType == eEditTeamType.WuDouPVP_DEF)
        {
            Singleton<TeamModule>.Ins.GetWuDouPvPTeam().SetTeamMembers(iSerialID.ToArray());
            SelectAllGobj.SetActive(false);
        }
        else
        {
            Singleton<TeamModule>.Ins.GetPVE_InUseTeam().SetTeamMembers(iSerialID.ToArray());
            SelectAllGobj.SetActive(true);
        }

        SetRoleTeamInfo();
        // Models are built from the sorted member list rather than read back from the team.
        SetRoleModelInfo(iRoleMain.ToArray());
    }

    /// <summary>
    /// Refreshes the global setting bar on every call. The redraw below runs only while
    /// StopUpdateUI is set, and only for PVE, Daily and Activity. While IsNotAddModel is true it
    /// brings back the background scene and model root, restores the Activity toggle and redraws
    /// the list and models from the PVE team in use. After OnDestroyEditTeamView it hides them
    /// instead.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        base.OnUpdateUI(iDestroyUIClassType, iObject);

        if (m_IsNowTeamType == eEditTeamType.Activity)
        {
            SpecialSectionData mCacheSSD = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(Singleton<StageModule>.Ins.nowSection.sectionID);
            Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, mCacheSSD.energyItemRequir);
        }
        else
        {
            Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
        }

        if (StopUpdateUI == true)
        {
            if (m_IsNowTeamType == eEditTeamType.PVE
                || m_IsNowTeamType == eEditTeamType.Daily
                || m_IsNowTeamType == eEditTeamType.Activity)
            {
                if (m_IsNowTeamType == eEditTeamType.Activity)
                {
                    if (mAutoFightRoot != null)
                    {
                        mAutoFightRoot.SetActive(true);
                        mAutoFightCheck.SetActive(Singleton<StageModule>.Ins.IsNeedAutoFight);
                        mAutoBattleCollider.SetActive(Singleton<StageModule>.Ins.IsNeedAutoFight);

                        if (!Singleton<StageModule>.Ins.IsNeedAutoFight)
                        {
                            mAutoFightText.text = GetGameText(eGameText.UIPhrase.Stage.prepareAutoBattle);
                        }
                    }
                    CheckIsNeedAuto(mAutoFightText);
                }

                SetConditionStatus(true);

                // Daily mode calls UseNowType before the redraw.
                if (IsNotAddModel)
                {
                    if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
                    {
                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
                        if (m_RoleModelParent == null)
                        {
                            m_RoleModelParent = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "team_hero");
                            m_RoleModelParent.SetActive(true);
                        }
                        else
                        {
                            m_RoleModelParent.SetActive(true);
                        }
                        Singleton<LoadingViewModule>.Ins.Loading(false);
                    }

                    if (m_IsNowTeamType == eEditTeamType.Daily)
                    {
                        UseNowType();
                    }

                    SetRoleTeamInfo();
                    SetRoleModelInfo(Singleton<TeamModule>.Ins.GetPVE_InUseTeam().GetAllMember());
                }
                else
                {
                    if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene != null)
                    {
                        if (m_RoleModelParent == null)
                        {
                            m_RoleModelParent = GetGO(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform, "team_hero");
                            m_RoleModelParent.SetActive(false);
                        }
                        else
                        {
                            m_RoleModelParent.SetActive(false);
                        }

                        Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                    }
                }
            }
        }
        // Cleared on every call, so each redraw needs StartBtnClick to set the flag again.
        StopUpdateUI = false;
    }

    /// <summary>
    /// Turns off the model redraw in OnUpdateUI, then runs the normal exit chain, save included.
    /// </summary>
    public void OnDestroyEditTeamView()
    {
        IsNotAddModel = false;
        OnEscKeyCalled();
    }

    /// <summary>
    /// Registers the PVP or WuDouPVP start action; StartBtnClick runs it directly, or after a
    /// successful save when edits are pending.
    /// </summary>
    public void OnPvPChallengeClick(Action iClickAction)
    {
        mPVPStartCallBack = iClickAction;
    }

    /// <summary>
    /// Combining the delegates makes the caller's handler run first and OnEscKeyCalled second, each
    /// time OnSetTeamRes saves a defense team.
    /// </summary>
    public void OnPvPTeamChangeEvent(Action iOnSendBattleDataAction)
    {
        m_OnSendBattleDataAction = iOnSendBattleDataAction;
        m_OnSendBattleDataAction += OnEscKeyCalled;
    }

    /// <summary>
    /// 按下返回按鈕
    /// </summary>
    public override void OnEscKeyCalled()
    {
        // The exit chain is refused while auto fight is on. Otherwise pending edits are saved,
        // OnClearModel runs, and the first pass sets mIsClearModel and hides the background scene
        // for stage modes. For ROLE it restores home_hero and the menu, then either goes home or
        // dismisses and destroys this view. A later pass only goes home, and only when
        // mNeedDestroyUI is set.
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");

        if (Singleton<StageModule>.Ins.IsNeedAutoFight)
        {
            Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_autobattle_tip));
        }
        else
        {
            OnChangeTeamBFCallBack(() =>
            {
                OnClearModel(() =>
                {
                    if (mIsClearModel == true)
                    {
                        if (mNeedDestroyUI == true)
                        {
                            OnDirectlyGoHome();
                            mNeedDestroyUI = false;
                        }
                    }
                    else
                    {
                        mIsClearModel = true;

                        if (m_IsNowTeamType == eEditTeamType.PVE
                            || m_IsNowTeamType == eEditTeamType.Daily
                            || m_IsNowTeamType == eEditTeamType.Activity)
                        {
                            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(false);
                        }

                        if (m_IsNowTeamType == eEditTeamType.ROLE)
                        {
                            if (m_Home_hero != null)
                            {
                                m_Home_hero.SetActive(true);
                            }
                            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetMenuActiveTrue);
                        }

                        if (mNeedDestroyUI == true)
                        {
                            OnDirectlyGoHome();
                            mNeedDestroyUI = false;
                        }
                        else
                        {
                            OnUIDismiss(() =>
                            {
                                DesrtoyUIView_MySelf();
                            });
                        }
                    }
                });
            });
        }
    }

    public override void OnUIMessage(params object[] iObject)
    {
        // Any message closes the view through OnDestroyEditTeamView; its contents are not read.
        Debug.Log("Team_OnUIMessage");
        OnDestroyEditTeamView();
    }

    public override void OnDirectlyCloseThisUI()
    {
        // Destroys the view object at once, without the save or teardown that OnEscKeyCalled
        // performs.
        Destroy(this.gameObject);
    }

    public override void OnCreateUISend(params object[] iObjects)
    {
        // The first creation argument is the edit mode; Start treats None as an error, so this
        // must run before Start.
        m_IsNowTeamType = (eEditTeamType)iObjects[0];
    }
}
