/*
 * Drives a Unity team-editing screen. InitTeamEditGO loads the team-edit prefab under the
 * "Fight_team_Root" child, wires the filter, sort-condition and sort-order buttons, and sets up
 * one start-button layout for the current eEditTeamType. It then loads a hidden RoleMainIcon
 * template before calling the finish callback. Derived views fill a looping scroll list with hero
 * or friend rows through the protected helpers, which load attack-type and role icons
 * asynchronously and store them in MyHeroBaseUI holders. A render-texture camera root is kept in a
 * static field and shared across instances, while each instance builds its own per-slot 2D HUDs
 * that follow actors in that camera's view. The mIsLoadingUI flag makes the sort, filter, page and
 * one-touch clicks return early while it is set.
 */
using com.teldatia.game.protobuf;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EditTeamUIView_Base : MainUIBase 
{
    #region 編輯1Member

    /// <summary>
    /// Row holder that remembers selection, in-team, dead and green-bar state, because the
    /// RoleMainIcon arrives later from an async load. Setters made before the icon exists are
    /// replayed when Icon is assigned.
    /// </summary>
    public class MyHeroBaseUI : MonoBehaviour
    {
        /// <summary>
        /// Stays null until SetInfoContent or SetFriInfoContent gets an icon back. Until then the
        /// setters below only record state.
        /// </summary>
        private RoleMainIcon mIcon;

        public GameObject FatherGo;

        /// <summary>
        /// Indexed by eInfoContent. Entries may be null, and the fill helpers check most of them
        /// before use.
        /// </summary>
        public GameObject[] InfoContents;
        
        private bool mIsSelect = false;

        private bool mIsTeamStatus = false;

        private bool mIsDead = false;

        /// <summary>
        /// -1 marks "never set". The Icon setter replays only values above 0, so a stored 0 is not
        /// pushed to a newly assigned icon, although SetGreenPercent pushes any value to an icon
        /// that already exists.
        /// </summary>
        private float mGreenPercent = -1;
        
        public RoleMainIcon Icon
        {
            get
            {
                return mIcon;
            }
            set
            {
                // The field is assigned before the null check, so assigning null clears the icon
                // and only logs an error. Only true flags are replayed, because a fresh icon is
                // assumed to start in the cleared state.
                mIcon = value;
                if (mIcon != null)
                {
                    //如果資料有存儲，要把它紀錄下來
                    if (mIsSelect)
                    {
                        mIcon.SetCheckStatus(true);
                    }
                    if (mIsTeamStatus)
                    {
                        mIcon.SetInTeamStatus(true);
                    }
                    if (mGreenPercent > 0)
                    {
                        mIcon.SetRoleProgressBar_Green(mGreenPercent);
                    }

                    if (mIsDead)
                    {
                        mIcon.SetDieStatus(true);
                    }
                    // Runs on every non-null assignment, after the stored states have been
                    // applied.
                    mIcon.LongPressEnterLibary();
                }
                else
                {
                    Debug.LogError("RoleMainIcon == NULL~!!");
                }
            }
        }

        public bool IsSelect { get { return mIsSelect; } }

        /// <summary>
        /// Stores the flag first and then pushes it to the icon if there is one, so a later Icon
        /// assignment still sees the value.
        /// </summary>
        public void SetIsSelect(bool iStatus)
        {
            mIsSelect = iStatus;
            if (mIcon != null)
            {
                mIcon.SetCheckStatus(mIsSelect);
            }
        }

        public bool IsTeamStatus { get { return mIsTeamStatus; } }
        public void SetTeamStatus(bool iStatus)
        {
            mIsTeamStatus = iStatus;
            if (mIcon != null)
            {
                mIcon.SetInTeamStatus(iStatus);
            }
        }
        /// <summary>
        /// The stored value is what the Icon setter replays. Calling this with 0 or less before the
        /// icon arrives means no green bar is applied on assignment.
        /// </summary>
        public void SetGreenPercent(float iValue)
        {
            mGreenPercent = iValue;
            if (mIcon != null)
            {
                mIcon.SetRoleProgressBar_Green(mGreenPercent);
            }
        }
        public bool IsDead { get { return mIsDead; } }
        public void SetDead(bool iStatus)
        {
            mIsDead = iStatus;
            if (mIcon != null)
            {
                mIcon.SetDieStatus(mIsDead);
            }
        }
    }

    /// <summary>
    /// Row for one of the player's own heroes. FightPower is shown as given and is not recomputed
    /// here.
    /// </summary>
    public class MyHeroMember : MyHeroBaseUI
    {
        public RoleMain RoleMain;
        public int FightPower;
    }

    /// <summary>
    /// Row for a friend's hero. The click callback gets FriendData.playerID rather than a role
    /// serial.
    /// </summary>
    public class FriendMember : MyHeroBaseUI
    {
        public WorldBossInvitedClass FriendData;
        public int Power;
        public RoleMain RoleMain;
    }

    #endregion 編輯1Member

    #region 2DMember

    /// <summary>
    /// One on-screen HUD slot built by Add_HUD. Hero2DGO is filled from child names listed in
    /// e2DHeroGo order, so each e2DHeroGo value is used as an index into it.
    /// </summary>
    public class BaseHero2DMember
    {
        /// <summary>
        /// Target改成ActorRoot
        /// </summary>
        public UIFollowTarget HUD;
        
        /// <summary>
        /// 2DHUD
        /// </summary>
        public GameObject Hero2DMainRoot;

        /// <summary>
        /// 2DHUD
        /// </summary>
        public GameObject[] Hero2DGO;

        #region Procceure

        /// <summary>
        /// Points HUD at the actor's UI_Root when it can find an ActorRoots component on iGo or on
        /// one of its direct children. A null iGo leaves the HUD unchanged.
        /// </summary>
        public void SetHUDFollow(GameObject iGo)
        {
            ActorRoots mActor = null;

            if (iGo == null)
            {
                return;
            }
            mActor = iGo.GetComponent<ActorRoots>();

            //抓不到自己身上的ActorRoots就跑下面去抓
            if (mActor == null)
            {
                // Searches only one level down and stops at the first child that has ActorRoots.
                // Deeper descendants are not checked.
                for (int i = 0; i < iGo.transform.childCount; i++)
                {
                    mActor = iGo.transform.GetChild(i).GetComponent<ActorRoots>();
                    if (mActor != null)
                    {
                        break;
                    }
                }
            }

            if (mActor == null)
            {
                Debug.LogError("ActorRoot 為空~!!");
                // With no ActorRoots found, the HUD follows iGo itself, and HUD.enabled is left as
                // it was.
                HUD.target = iGo.transform;
            }
            else 
            {
                if (HUD != null)
                {
                    if (mActor.UI_Root != null)
                    {
                        // UI_Root is preferred, and the object's own transform is the fallback
                        // when UI_Root is missing.
                        HUD.target = mActor.UI_Root.transform;
                    }
                    else
                    {
                        HUD.target = iGo.transform;
                        Debug.LogError("UI Root Is NUll~!! Check Again~!!");
                    }
                    // The HUD is enabled only on the path where ActorRoots was found.
                    HUD.enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows a hero by its own stats: level, quality name, power from BattleValueInterFace, job
        /// badge and stars. The player-avatar root is hidden in this overload.
        /// </summary>
        public void SetUIInfo(RoleMain iRoleMain)
        {
            // The root is activated first, because Add_HUD leaves every slot inactive.
            Hero2DMainRoot.SetActive(true);

            //設置等級
            Hero2DGO[(int)e2DHeroGo.Lv_Text].GetComponent<UnityEngine.UI.Text>().text = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.lv_text), iRoleMain.Level.ToString());
            //設置職業
            Hero2DGO[(int)e2DHeroGo.Name_Text].GetComponent<UnityEngine.UI.Text>().text = iRoleMain.Name3D_byQuality;
            // This overload has no player avatar, so the avatar root is hidden.
            Hero2DGO[(int)e2DHeroGo.IconRoot].SetActive(false);
            //設置戰力
            Hero2DGO[(int)e2DHeroGo.ValueText].GetComponent<UnityEngine.UI.Text>().text = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.battle_value), BattleValueInterFace.GetRolesPower(iRoleMain).ToString());

            //設置職業Icon
            string mJobBadgePath = Utility.GetJobBadgeAssetID(iRoleMain);
            // The badge loads asynchronously. AddChild_OnlyMe is used under Job_Icon_Root, so a
            // later load takes the place of the earlier badge in that slot.
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(mJobBadgePath, delegate(GameObject iJobicon)
            {
                if (iJobicon != null)
                {
                    Utility.AddChild_OnlyMe(iJobicon, Hero2DGO[(int)e2DHeroGo.Job_Icon_Root]);
                }
            },false);

            //設置星等
            SetStar(iRoleMain.StarLv);
        }

        /// <summary>
        /// Shows a player's leader role. Level, stars and the badge come from
        /// iIconClass.leaderRole, the name is the account nickname, and the social avatar is loaded
        /// into IconRoot.
        /// </summary>
        public void SetUIInfo(IconClass iIconClass, RoleMain iRoleMain)
        {
            Hero2DMainRoot.SetActive(true);

            //設置等級
            Hero2DGO[(int)e2DHeroGo.Lv_Text].GetComponent<UnityEngine.UI.Text>().text = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.lv_text), iIconClass.leaderRole.roleLV.ToString());
            //設置職業
            Hero2DGO[(int)e2DHeroGo.Name_Text].GetComponent<UnityEngine.UI.Text>().text = iIconClass.accNickName;
            Hero2DGO[(int)e2DHeroGo.IconRoot].SetActive(true);

            //設置星等
            SetStar(iIconClass.leaderRole.roleStar);

            //設置戰力
            string mPower = string.Empty;
            // Power comes from the given RoleMain when there is one, otherwise from a RoleMain
            // rebuilt from the leader role through RPSUtility.Convert.ToLvConstruct.
            if (iRoleMain != null)
            {
                mPower = BattleValueInterFace.GetRolesPower(iRoleMain).ToString();
            }
            else
            {
                mPower = BattleValueInterFace.GetRolesPower(RPSUtility.Convert.ToLvConstruct(iIconClass.leaderRole)).ToString();
            }
            Hero2DGO[(int)e2DHeroGo.ValueText].GetComponent<UnityEngine.UI.Text>().text = string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.UIPhrase.Global.battle_value), mPower.ToString());

            //設置職業Icon
            RoleMain mRoleMain = RPSUtility.Convert.ToLvConstruct(iIconClass.leaderRole);
            // The badge always uses the leader role converted again, even when iRoleMain was
            // passed in.
            string mJobBadgePath = Utility.GetJobBadgeAssetID(mRoleMain);
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(mJobBadgePath, delegate(GameObject iJobicon)
            {
                if (iJobicon != null)
                {
                    Utility.AddChild_OnlyMe(iJobicon, Hero2DGO[(int)e2DHeroGo.Job_Icon_Root]);
                }
            },false);

            //設置頭像
            Singleton<GlobalIconModule>.Ins.GetPlayerIcon(iIconClass, PlayerIcon.ePlayerIconType.SOCIAL_PIC, delegate(IconClass iICon, PlayerIcon iPlayerIcon)
            {
                // A failed avatar load just leaves IconRoot as it was.
                if (iPlayerIcon == null)
                {
                    return;
                }
                Utility.AddChild_OnlyMe(iPlayerIcon.gameObject, Hero2DGO[(int)e2DHeroGo.IconRoot]);
            });
        }

        /// <summary>
        /// Turns the six star objects, Star1 to Star6, on or off in order. For example, iStar = 3
        /// turns on Star1 to Star3 and turns off Star4 to Star6, an iStar of 6 or more lights all
        /// six, and 0 or less lights none.
        /// </summary>
        private void SetStar(int iStar)
        {
            // The bound of 6 is fixed and matches the six Star entries of e2DHeroGo.
            for (int i = 6, mCount = 0; mCount < i; mCount++)
            {
                if (mCount < iStar)
                {
                    Hero2DGO[(int)e2DHeroGo.Star1 + mCount].SetActive(true);
                }
                else
                {
                    Hero2DGO[(int)e2DHeroGo.Star1 + mCount].SetActive(false);
                }
            }
        }

        #endregion Procceure
    }

    /// <summary>
    /// Names of child objects inside a Role2DHUD instance. EnumToStringArray drops None, and the
    /// remaining names go to GetGOs in value order, so IconRoot = 0 through Job_Icon_Root = 10 line
    /// up with Hero2DGO indices. Adding or reordering members changes which child each index refers
    /// to.
    /// </summary>
    public enum e2DHeroGo
    {
        None=-1,

        /// <summary>
        /// Icon Root
        /// </summary>
        IconRoot=0,
        /// <summary>
        /// Lv文字物件
        /// </summary>
        Lv_Text=1,
        /// <summary>
        /// 名字文字物件
        /// </summary>
        Name_Text=2,

        /// <summary>
        /// Star1 to Star6 must stay consecutive, because SetStar adds an offset of 0 to 5 to Star1.
        /// </summary>
        Star1=3,
        Star2=4,
        Star3=5,
        Star4=6,
        Star5=7,
        Star6=8,

        /// <summary>
        /// 物件
        /// </summary>
        ValueText=9,

        /// <summary>
        /// 職業Icon
        /// </summary>
        Job_Icon_Root=10,
    }

    #endregion 2DMember

    #region 自己的成員們

    /// <summary>
    /// Sort state that derived views read through NowCondition and NowOrder. InitTeamEditGO resets
    /// it to FightingPower with descending order.
    /// </summary>
    private eSequenceCondition mNowCondition = eSequenceCondition.FightingPower;
    private eSequenceOrder mNowOrder = eSequenceOrder.Down;
    private List<RoleMain> mSeqRoleMain = new List<RoleMain>();
    /// <summary>
    /// Taken from the singleton when the instance is built. InitMapGo does nothing when it is null.
    /// </summary>
    private BattleMapSystem mBattleMapSys = Singleton<BattleMapSystem>.Ins;
    #endregion

    #region Function

    private GameObject mBaseRootGo;
    /// <summary>
    /// Asset ID of the team-edit prefab that InitTeamEditGO loads under Fight_team_Root.
    /// </summary>
    private const string TeamEdit_AssetID = "Fight_team_Anime";

    private UnityEngine.UI.Text mNowConditionText;
    private GameObject mDownImage;
    private GameObject mUpImage;

    private GameObject mConditionRoot;
    /// <summary>
    /// Four dropdown entries created by InitSortType. Each index equals the int value of its
    /// eSequenceCondition.
    /// </summary>
    private GameObject[] mSelectConditionGo;

    /// <summary>
    /// Added to the FriendMask object by CheckNowUseEditType. It stays null until the prefab has
    /// loaded, and the list helpers skip their work while it is null.
    /// </summary>
    private UnityEngine.UI.LoopVerticalScrollRect mTeamLoopScroll;

    private GameObject mHeroListCopy;

    private GameObject mHeroListRoot;

    private GameObject mWorldBoss_Tip;

    private GameObject mNormal_Tip;

    private GameObject mOneTouch_Btn;

    /// <summary>
    /// Not set explicitly until a page click happens, so it starts at the enum default 0, which is
    /// Btn_Friend and not None.
    /// </summary>
    private eEditTeam mNowPage;

    /// <summary>
    /// The Btn_Friend and Btn_My toggles, indexed by eEditTeam. They are only filled in the
    /// WorldBoss layout.
    /// </summary>
    private GameObject[] TeamPage;

    /// <summary>
    /// Callbacks supplied to InitTeamEditGO. Each one is null-checked before it is called, so any
    /// of them may be left out.
    /// </summary>
    private Action<eEditTeam> TeamPageClick;

    private Action mSortChange;

    private Action mFilterChange;

    private Action mStartClick;

    private Action mEditClick;

    public override void OnCreateUISend(params object[] iObject)
    {
    }

    public override void OnDirectlyCloseThisUI()
    {
    }

    public override void OnEscKeyCalled()
    {
        // Plays the dismiss transition first, and the view is destroyed only in its completion
        // callback.
        OnUIDismiss(() => DesrtoyUIView_MySelf());
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    /// <summary>
    /// Clears the loading guard and reapplies global settings each time the view is refreshed.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {
        ResetLoadingUIStatus();
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);
    }

    /// <summary>
    /// Page size used by GetPageRoleMain.
    /// </summary>
    private const int MaxRoleCount = 10;

    private bool mIsEditMode = false;

    /// <summary>
    /// While this is true, the filter, sort-order, sort-condition, world-boss page and one-touch
    /// clicks return early.
    /// </summary>
    private bool mIsLoadingUI = false;

    /// <summary>
    /// Hidden template icon loaded at the end of InitTeamEditGO. The fill helpers clone it when it
    /// exists and otherwise ask GlobalIconModule for a fresh icon.
    /// </summary>
    private RoleMainIcon commandRoleMainIcon;

    public eSequenceCondition NowCondition { get { return mNowCondition; } }

    public eSequenceOrder NowOrder { get { return mNowOrder; } }

    public UnityEngine.UI.LoopVerticalScrollRect TeamLoopScroll { get { return mTeamLoopScroll; } }

    public eEditTeam NowPage { get { return mNowPage; } }

    public bool IsEditMode { get { return mIsEditMode; } }

    private eEditTeamType mNowEditType = eEditTeamType.None;

    #endregion Function

    #region BOSS編輯隊伍類型

    #region 函式開啟關閉判定

    /// <summary>
    /// Static, so the render-texture camera root outlives this view instance and is reused by the
    /// next call to Init_RTCameraAndHUD. The instance fields mRT_Camera and mHUDs are rebuilt for
    /// each new view.
    /// </summary>
    private static GameObject mRT_Root = null;

    /// <summary>
    /// Hides or shows the shared camera root without destroying it. Both methods do nothing before
    /// it has been created.
    /// </summary>
    public static void CloseRTCamera()
    {
        if (mRT_Root != null)
        {
            mRT_Root.SetActive(false);
        }
    }

    public static void OpenRTCamera()
    {
        if (mRT_Root != null)
        {
            mRT_Root.SetActive(true);
        }
    }

    #endregion 函式開啟關閉判定

    #region Member變數

    /// <summary>
    /// RT Camera
    /// </summary>
    private Camera mRT_Camera;

    /// <summary>
    /// 目前位置上的角色
    /// </summary>
    private BaseHero2DMember[] mHUDs;

    /// <summary>
    /// RTCamera ID
    /// </summary>
    private const string RTCAMERA_ID = "Fight_hero_root";

    /// <summary>
    /// 角色ID
    /// </summary>
    private const string ROLEHUD_ID = "Role2DHUD";

    #endregion Member變數

    #region Type
    /// <summary>
    /// Five named slots between the None and Max sentinels.
    /// </summary>
    public enum eRT_HeroPos
    {
        None=-1,
        hero_01,
        hero_02,
        hero_03,
        hero_04,
        hero_05,
        Max
    }
    #endregion

    #endregion 

    #region Function

    public void ResetLoadingUIStatus()
    {
        mIsLoadingUI = false;
    }

    /// <summary>
    /// When StageModule reports that auto fight is pending, it starts that module's countdown on
    /// iText and calls the start callback when the countdown completes. mStartClick is read at that
    /// time, so the callback stored last is the one used.
    /// </summary>
    public void CheckIsNeedAuto(UnityEngine.UI.Text iText)
    {
        bool mIsAuto = Singleton<StageModule>.Ins.IsNeedAutoFight;
        if (mIsAuto)
        {
            Singleton<StageModule>.Ins.StartAutoCountDown(iText, delegate
            {
                if (mStartClick != null)
                {
                    mStartClick();
                }
            });
        }
    }

    /// <summary>
    /// Returns one zero-based page of up to MaxRoleCount roles. For example, with 25 roles, page 2
    /// starts at index 20, stops at the list end and returns 5 roles, and page 3 returns an empty
    /// list. A null list also gives an empty list.
    /// </summary>
    public List<RoleMain> GetPageRoleMain(List<RoleMain> iAllRoleMain, int iPage)
    {
        if (iAllRoleMain == null)
        {
            return new List<RoleMain>();
        }

        List<RoleMain> mTargetRoleMains = new List<RoleMain>();

        int mTargetpage = (iPage) * MaxRoleCount;
        
        for (int i = mTargetpage, mCount = (iPage + 1) * MaxRoleCount; i < mCount; i++)
        {
            // Stops early on the last, partial page instead of reading past the end.
            if (i >= iAllRoleMain.Count)
            {
                break;
            }
            
            mTargetRoleMains.Add(iAllRoleMain[i]);
            
        }

        return mTargetRoleMains;
    }

    /// <summary>
    /// Entry point that derived views call once their root exists. Auto fight is switched off, the
    /// callbacks are stored, the sort is reset, and the prefab is loaded. iFinish runs only after
    /// both the prefab and the RoleMainIcon template have loaded.
    /// </summary>
    public void InitTeamEditGO(Action iFinish, eEditTeamType iEditType, Action iSortChange, Action iFilterChange, Action iStartBtnClick, Action<eEditTeam> iClickTeamPage = null, Action iAutoTeam = null, Action iOpenEditMode = null)
    {       
        Singleton<StageModule>.Ins.SetAutoFightStatus(false);
    
        GameObject _teamRoot = GetGO(gameObject.transform, "Fight_team_Root");
        
        mIsLoadingUI = false;

        //TeamRoot會在有需要的UI才會被放下去，所以這裡可能是NULL~!!
        if (_teamRoot == null)
        {
            // When the root is missing, nothing is set up and iFinish is never called.
            return;
        }
        
        mNowEditType = iEditType;
        TeamPageClick = iClickTeamPage;
        mSortChange = iSortChange;
        mFilterChange = iFilterChange;
        mStartClick = iStartBtnClick;
        mEditClick = iOpenEditMode;

        // The sort is reset on every init, so a reopened screen always starts sorted by fighting
        // power, descending.
        mNowCondition = eSequenceCondition.FightingPower;
        mNowOrder = eSequenceOrder.Down;
        
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(TeamEdit_AssetID,
         delegate(GameObject iGO)
         {
             if (iGO != null)
             {
                 Utility.AddChild(iGO, _teamRoot);
                 mOneTouch_Btn = GetGO(_teamRoot.transform, "OneTouch_Btn");
                 if (iAutoTeam == null)
                 {
                     mOneTouch_Btn.SetActive(false);
                 }
                 else
                 {
                     mOneTouch_Btn.SetActive(true);
                     // A handler is attached only when the button has no BtnClickEvent yet. On a
                     // later init the existing handler keeps the iAutoTeam it captured the first
                     // time.
                     if (mOneTouch_Btn.GetComponent<BtnClickEvent>() == null)
                     {
                         ExtendFunction.GetorAddComponent<BtnClickEvent>(mOneTouch_Btn).OnBtnClickCall = delegate()
                         {
                             if (mIsLoadingUI)
                             {
                                 return;
                             }

                             if (iAutoTeam != null)
                             {
                                 iAutoTeam();
                             }
                         };
                     }

                     mOneTouch_Btn.GetComponent<BtnClickEvent>().InputID = "26_06";
                 }
                 // Must be stored before CheckNowUseEditType, because every type handler looks up
                 // its buttons under mBaseRootGo.
                 mBaseRootGo = iGO;
                 // InitBaseBtn must run before InitSortType, because SetSequenceCondition writes
                 // to mNowConditionText, which InitBaseBtn looks up.
                 InitBaseBtn(iGO);
                 
                 InitSortType(iGO);

                 CheckNowUseEditType();

                 // The template is kept inactive under the prefab, and clones are activated by the
                 // fill helpers. iFinish waits for it, so rows built after init can use the clone
                 // path.
                 Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("RoleMainIcon", delegate (GameObject go)
                 {
                     commandRoleMainIcon = ExtendFunction.GetorAddComponent<RoleMainIcon>(go);
                     go.gameObject.SetActive(false);
                     Utility.AddChild(go.gameObject, iGO);
                     if (iFinish != null)
                     {
                         iFinish();
                     }
                 },false);
             }
         });
    }

    /// <summary>
    /// Finds the filter, sort-condition and sort-order buttons, attaches their click handlers, and
    /// caches the objects that later handlers toggle.
    /// </summary>
    private void InitBaseBtn(GameObject iGo)
    {
        if (iGo == null)
        {
            return;
        }

        GameObject mSelectBtn = GetGO(iGo.transform, "Select_Btn");
        ExtendFunction.GetorAddComponent<BtnClickEvent>(mSelectBtn).OnBtnClickCall = SelectBtn_Click;

        GameObject mConditionBtn = GetGO(iGo.transform, "Soring_Condition");
        mNowConditionText = GetGO(mConditionBtn.transform, "Text").GetComponent<UnityEngine.UI.Text>();
        ExtendFunction.GetorAddComponent<BtnClickEvent>(mConditionBtn).OnBtnClickCall = ConditionBtn_Click;

        GameObject mOrderBtn = GetGO(iGo.transform, "Soring_Order");
        mDownImage = GetGO(mOrderBtn.transform, "DownImage");
        mUpImage = GetGO(mOrderBtn.transform, "UpImage");
        ExtendFunction.GetorAddComponent<BtnClickEvent>(mOrderBtn).OnBtnClickCall = OrderBtn_Click;
        
        //文字
        mWorldBoss_Tip = GetGO("World_Tip");
        // Both tip texts are set once here. Later handlers only switch which tip is visible.
        GetGO(mWorldBoss_Tip.transform, "InfoText").GetComponent<UnityEngine.UI.Text>().text = GetGameText(eGameText.UIPhrase.Team.tip_worldBossTip);

        mNormal_Tip = GetGO("Normal_Tip");
        GetGO(mNormal_Tip.transform, "InfoText").GetComponent<UnityEngine.UI.Text>().text = GetGameText(eGameText.UIPhrase.Team.tip_normalTip);
    }

    #endregion Function

    #region func

    /// <summary>
    /// 預設需要設定地圖時
    /// </summary>
    /// <param name="iId"></param>
    /// <param name="iBattleType"></param>
    /// <param name="iCallBack"></param>
    public void InitMapGo(int iId, eBattleType iBattleType, Action iCallBack)
    {
        // Calls iCallBack only when the map data has a non-empty mapAssetID. A null map system,
        // null map data or an empty asset ID means the callback never runs, so callers must not
        // rely on it in those cases.
        if (mBattleMapSys != null)
        {
            mBattleMapSys.SetMapData(iId, iBattleType);
            MapData mMapData = mBattleMapSys.GetMapData();

            if (mMapData != null)
            {
                if (!string.IsNullOrEmpty(mMapData.mapAssetID) && mMapData.mapAssetID.Length > 0)
                {
                    //只有當地圖不同時才需要進行Loading
                    if (Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name != mMapData.mapAssetID)
                    {
                        Singleton<SceneModule>.Ins.LoadLevel(mMapData.mapAssetID, delegate (GameObject iGo)
                        {
                            // The loaded scene is swapped in after a short frame delay by the
                            // coroutine below.
                            StartCoroutine(DelayShowEditTeamData(iGo, iCallBack));
                        });
                    }
                    else if (iCallBack != null)
                    {
                        iCallBack();
                    }
                }
            }
        }
    }

/// <summary>
/// 延遲3格影格再顯示Editeam內容
/// </summary>
/// <param name="iGo"></param>
/// <param name="iCallBack"></param>
/// <returns></returns>
    private IEnumerator DelayShowEditTeamData(GameObject iGo, Action iCallBack)
    {
        // Waits three frames after the level has loaded before replacing the background.
        yield return null;
        yield return null;
        yield return null;
        // When the load returned null, the old background is kept, but the callback still runs.
        if (iGo != null)
        {
            // The old background is deleted by its name before the new object takes its place and
            // is activated.
            Singleton<SceneModule>.Ins.DeleteSceneObj(Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.name);
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene = iGo;
            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
        }

        if (iCallBack != null)
        {
            iCallBack();
        }
    }

    /// <summary>
    /// The click sound plays even when the loading guard then blocks the action.
    /// </summary>
    private void SelectBtn_Click()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

        //正在載入頭像不給過
        if (mIsLoadingUI)
        {
            return;
        }

        if (mFilterChange != null)
        {
            mFilterChange();
        }
    }

    /// <summary>
    /// Opens or closes the sort dropdown. This click is not blocked by the loading guard.
    /// </summary>
    private void ConditionBtn_Click()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

        if (!mConditionRoot.activeInHierarchy)
        {
            mConditionRoot.SetActive(true);
        }
        else
        {
            mConditionRoot.SetActive(false);
        }
    }

    /// <summary>
    /// Flips between Down and Up, shows the matching arrow, and asks the derived view to re-sort.
    /// Nothing changes while loading.
    /// </summary>
    private void OrderBtn_Click()
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

        //正在載入頭像不給過
        if (mIsLoadingUI)
        {
            return;
        }

        if (mNowOrder == eSequenceOrder.Down)
        {
            mNowOrder = eSequenceOrder.Up;
        }
        else
        {
            mNowOrder = eSequenceOrder.Down;
        }
                
        mDownImage.SetActive(mNowOrder == eSequenceOrder.Down);
        mUpImage.SetActive(mNowOrder == eSequenceOrder.Up);
        if (mSortChange != null)
        {
            mSortChange();
        }
    }

    /// <summary>
    /// 要進行排序類型
    /// </summary>
    /// <param name="iGo"></param>
    private void InitSortType(GameObject iGo)
    {
        // Builds the four-entry sort dropdown from the hidden "copy" template under "Connent" and
        // highlights the current condition. Without either object the array stays unbuilt.
        if (iGo == null)
        {
            return;
        }

        
        mConditionRoot = GetGO(iGo.transform, "SortingList");
        GameObject mCopy = GetGO(mConditionRoot.transform, "copy");
        GameObject mConnect = GetGO(mConditionRoot.transform, "Connent");

        if (mCopy == null || mConnect == null)
        {
            return;
        }

        mCopy.SetActive(false);

        // Four entries, one for each condition handled below. Index i is used directly as the
        // eSequenceCondition value.
        mSelectConditionGo = new GameObject[4];

        for (int i = 0; i < 4; i++)
        {
            GameObject mNowGo = GameObject.Instantiate<GameObject>(mCopy);
            mNowGo.SetActive(true);
            Utility.AddChild(mNowGo, mConnect);
            UnityEngine.UI.Text m1Text = GetGO(mNowGo.transform, "Text").GetComponent<UnityEngine.UI.Text>();
            if (i == (int)eSequenceCondition.LV)
            {
                m1Text.text = GetConditionStr(eSequenceCondition.LV);
            }
            else if (i == (int)eSequenceCondition.FightingPower)
            {
                m1Text.text = GetConditionStr(eSequenceCondition.FightingPower);
            }
            else if (i == (int)eSequenceCondition.Quality)
            {
                m1Text.text = GetConditionStr(eSequenceCondition.Quality);
            }
            else if (i == (int)eSequenceCondition.Star)
            {
                m1Text.text = GetConditionStr(eSequenceCondition.Star);
            }
            else
            {
                Debug.LogError("超出範圍~!!請檢察 eSequenceCondition");
            }
            mSelectConditionGo[i] = mNowGo;
            // Each entry passes its own index to SequenceConditionClick.
            ExtendFunction.GetorAddComponent<BtnClickEvent>(mSelectConditionGo[i]).SetBtnClick_CallWithCustomObj(i, SequenceConditionClick);
        }
        
        // Highlights the current default and closes the dropdown so that it starts hidden.
        SetSequenceCondition((int)mNowCondition);
    }

    /// <summary>
    /// Maps a condition to its localized label. Unknown values log an error and give an empty
    /// label.
    /// </summary>
    private string GetConditionStr(eSequenceCondition iType)
    {
        if (iType == eSequenceCondition.LV)
        {
            return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_level);
        }
        else if (iType == eSequenceCondition.FightingPower)
        {
            return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_fighting);
        }
        else if (iType == eSequenceCondition.Quality)
        {
            return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_quality);
        }
        else if (iType == eSequenceCondition.Star)
        {
            return GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_star);
        }
        else
        {
            Debug.LogError("超出範圍~!!請檢察 eSequenceCondition");

            return string.Empty;
        }
    }

    /// <summary>
    /// Applies the clicked index and calls mSortChange only when the condition really changed. For
    /// example, clicking FightingPower while it is already current just closes the dropdown. iState
    /// is not used.
    /// </summary>
    void SequenceConditionClick(bool iState, int iNum)
    {
        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");

        //正在載入頭像不給過
        if (mIsLoadingUI)
        {
            return;
        }
                                
        // Runs before the comparison, so the highlight and label update and the dropdown closes
        // even when nothing is re-sorted.
        SetSequenceCondition(iNum);

        //數字為0,1,2,3代表eSequenceCondition為0,1,2,3
        if ((int)mNowCondition != iNum)
        {
            mNowCondition = (eSequenceCondition)iNum;
            //這邊這邊要重新排序
            if (mSortChange != null)
            {
                mSortChange();
            }
        }
    }

    /// <summary>
    /// Shows the "Select" child only on the chosen entry, updates the button label and closes the
    /// dropdown. It needs mSelectConditionGo to have all four entries.
    /// </summary>
    private void SetSequenceCondition(int iNum)
    {
        for (int i = 0; i < 4; i++)
        {
            GameObject mSelect = GetGO(mSelectConditionGo[i].transform, "Select");
            if (i == iNum)
            {
                mSelect.SetActive(true);
            }
            else
            {
                mSelect.SetActive(false);
            }
        }
        mNowConditionText.text = GetConditionStr((eSequenceCondition)iNum);
        mConditionRoot.SetActive(false);
    }

    /// <summary>
    /// Sets up the loop scroll on FriendMask using Hero_ListCopy as the cell template, then applies
    /// the layout for the current edit type.
    /// </summary>
    private void CheckNowUseEditType()
    {
        //抓出共通放入WorldBoss的東西
        GameObject mFriendMask = GetGO(mBaseRootGo.transform, "FriendMask");
        mTeamLoopScroll = ExtendFunction.GetorAddComponent<UnityEngine.UI.LoopVerticalScrollRect>(mFriendMask);
        mHeroListCopy = GetGO(mBaseRootGo.transform, "Hero_ListCopy");
        mHeroListRoot = GetGO(mBaseRootGo.transform, "Hero_ContentFather");
        mTeamLoopScroll.InitLoopScrollRect(mHeroListCopy, null);
        UseNowType();        
    }

    /// <summary>
    /// Public, so a derived view can reapply the layout, for example after counts have changed.
    /// Unhandled types only log an error.
    /// </summary>
    public void UseNowType()
    {
        switch (mNowEditType)
        {
            case eEditTeamType.WorldBoss:
                {
                    WorldBossType_Handle();
                }
                break;
            case eEditTeamType.Experiment:
                {
                    ExperimentType_Handle();
                }
                break;                
            case eEditTeamType.PVE:
                {
                    PVEType_Handle();
                }
                break;
            case eEditTeamType.Daily:
                {
                    DailyType_Handler();
                }
                break;
            case eEditTeamType.ROLE:
                {
                    RoleType_Handle();
                }
                break;
            case eEditTeamType.PVP:
                {
                    PVPType_Handle();
                }
                break;
            case eEditTeamType.WuDouPVP:
                {
                    WuDouPVPType_Handle();
                }
                break;
            case eEditTeamType.PVP_DEF:
                {
                    PVP_DEFType_Handle();
                }
                break;
            case eEditTeamType.WuDouPVP_DEF:
                {
                    WuDouPVP_DEFType_Handle();
                }
                break;            
            case eEditTeamType.Activity:
                {
                    ActivityType_Handle();
                }
                break;
            case eEditTeamType.Yimo:
                {
                    YimoType_Handle();
                }
                break;                
            default:
                {
                    Debug.LogError("尚未處理到的類型~!! mNowEditType ");
                }
                break;
        }
    }

    /// <summary>
    /// Shows the world-boss tip and chooses a start button. The free button is used when no
    /// extra-buy item is configured or attempts remain, and the paid "World_Money_Btn" is used once
    /// nowTimes reaches 0.
    /// </summary>
    private void WorldBossType_Handle()
    {
        mWorldBoss_Tip.SetActive(true);
        mNormal_Tip.SetActive(false);        
        bool IsMoneyType = false;
        GameObject mWorldBoss_Btn = null;
        
        // With no extra-buy item configured, the free button is always used, whatever nowTimes is.
        if (Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem == null)
        {
            mWorldBoss_Btn = GetGO(mBaseRootGo.transform, "World_Btn");
        }
        else
        {
            int mMoneyCount = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 43).value;
            
            //還有次數上限
            if (Singleton<WorldBossModule>.Ins.nowTimes > 0)
            {
                //唯一次數
                mWorldBoss_Btn = GetGO(mBaseRootGo.transform, "World_Btn");
            }
            else        //已經超過次數上限了
            {
                mWorldBoss_Btn = GetGO(mBaseRootGo.transform, "World_Money_Btn");
                IsMoneyType = true;
            }
        }
        mWorldBoss_Btn.SetActive(true);

        if (!IsMoneyType)
        {
            UnityEngine.UI.Text mBtnText = GetGO(mWorldBoss_Btn.transform, "NumText").GetComponent<UnityEngine.UI.Text>();
		    if (mBtnText != null)
		    {
			    // Formats the attempts text from nowTimes and maxTimes with the localized fraction
			    // pattern.
			    string s = String.Format(GetGameText(eGameText.UIPhrase.Global.fraction) ,Singleton<WorldBossModule>.Ins.nowTimes ,Singleton<WorldBossModule>.Ins.maxTimes);
			    mBtnText.text = s;
		    }
		    ExtendFunction.GetorAddComponent<BtnClickEvent>(mWorldBoss_Btn).OnBtnClickCall = delegate ()
            {
                if (mStartClick != null)
                {
                    mStartClick();
                }
            };
        }
        else
        {
            //道具物件
            UnityEngine.UI.Text mWorldBoss_ItemAmount = GetGO(mWorldBoss_Btn.transform, "NumText").GetComponent<UnityEngine.UI.Text>();
            mWorldBoss_ItemAmount.text = Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem.amount.ToString();
            
            ExtendFunction.GetorAddComponent<BtnClickEvent>(mWorldBoss_Btn).OnBtnClickCall = delegate()
            {
                //道具不足則不給交易，要玩家買
                if (Singleton<ItemModule>.Ins.GetItem(Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem.itemID).amount < Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem.amount)
                {
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty, string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_something_not_enought),
                        Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem.Name), null);
                    return;
                }

                string mContent = string.Empty;
                mContent = string.Format(GetGameText(eGameText.DialogSentence.message_content_resetWBCount),
                    Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem.Name, Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem.amount.ToString());
                
                //最後購買鑽石的時候，要打MessageDialog，讓玩家確認。
                Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_MessageWithDiamond_TextDialog(
                    GetGameText(eGameText.DialogSentence.message_title_resetWBCount),
                    mContent, Singleton<WorldBossModule>.Ins.ExtraBuyNeedItem.amount, delegate ()
                    {
                        // The loading view is shown before the buy packet is sent. mStartClick
                        // runs only from the packet's completion callback.
                        Singleton<LoadingViewModule>.Ins.Loading(true, false);
                        //發包叫不出道具是跳錯誤訊息，但是使用DirectUseItemPacket則只會跳回傳失敗道具不足
                        Singleton<WorldBossModule>.Ins.SyncBuyExtraCountPacket(delegate ()
                        {
                            if (mStartClick != null)
                            {
                                mStartClick();
                            }
                        });
                    }, delegate ()
                    {
                        //不做事

                    }, null);
            };
        }
        // The InputID is set only when a BtnClickEvent exists, which the branches above ensure.
        if(mWorldBoss_Btn.GetComponent<BtnClickEvent>() != null)
        {
            mWorldBoss_Btn.GetComponent<BtnClickEvent>().InputID = "26_09";
        }

        GameObject mPageGrop = GetGO(mBaseRootGo.transform, "World_PageGruop");
        mPageGrop.SetActive(true);
        // Looks up the page toggles by the names Btn_Friend and Btn_My, so indices 0 and 1 match
        // eEditTeam.
        TeamPage = GetGOs(mPageGrop.transform, EnumToStringArray<eEditTeam>());
        ExtendFunction.GetorAddComponent<BtnClickEvent>(TeamPage[(int)eEditTeam.Btn_Friend]).SetBtnClick_CallWithCustomObj(eEditTeam.Btn_Friend, WorldBossTeamPageClick);
        ExtendFunction.GetorAddComponent<BtnClickEvent>(TeamPage[(int)eEditTeam.Btn_My]).SetBtnClick_CallWithCustomObj(eEditTeam.Btn_My, WorldBossTeamPageClick);
    }

    /// <summary>
    /// The Experiment layout shows the normal tip and the Experiment_Btn, which simply calls
    /// mStartClick.
    /// </summary>
    private void ExperimentType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);        
        GameObject mASE_Btn = GetGO(mBaseRootGo.transform, "Experiment_Btn"); 

        mASE_Btn.SetActive(true);

        ExtendFunction.GetorAddComponent<BtnClickEvent>(mASE_Btn).OnBtnClickCall = delegate ()
        {           
            if (mStartClick != null)
            {
                mStartClick();
            }
        };

        mASE_Btn.GetComponent<BtnClickEvent>().InputID = "26_07";
    }

    /// <summary>
    /// The PVE layout shows the energy cost of StageModule's current section on the button.
    /// </summary>
    private void PVEType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);
        GameObject mPVE_Btn = GetGO(mBaseRootGo.transform, "PVE_Btn");

        mPVE_Btn.SetActive(true);
        GameObject mPVE_EnergyNum = GetGO(mPVE_Btn.transform, "NumText");
        mPVE_EnergyNum.GetComponent<Text>().text = Singleton<StageModule>.Ins.nowSection.energyCost.ToString();
        BtnClickEvent mBtn = ExtendFunction.GetorAddComponent<BtnClickEvent>(mPVE_Btn);
        mBtn.OnBtnClickCall = delegate ()
        {
            if (mStartClick != null)
            {
                mStartClick();
            }
        };
        mBtn.InputID = "26_01";
    }

    /// <summary>
    /// The Activity layout reads the cost from the special-section data. An energyItemRequir of -1
    /// hides the cost icon, ENERGY_ID shows the built-in stamina icon, and any other item loads
    /// that item's own icon.
    /// </summary>
    private void ActivityType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);
        GameObject mPVE_Btn = GetGO(mBaseRootGo.transform, "PVE_Btn");

        mPVE_Btn.SetActive(true);

        SpecialSectionData mSpecialEnergy = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(Singleton<StageModule>.Ins.nowSection.sectionID);
        
        GameObject mPVE_EnergyNum = GetGO(mPVE_Btn.transform, "NumText");
        mPVE_EnergyNum.GetComponent<Text>().text = mSpecialEnergy.energyCost.ToString();

        GameObject _energy = GetGO(mPVE_Btn.transform, "UiIconRoot");
        GameObject _stamina=GetGO(_energy.transform,"Item_003_Ui");
        //初始先設定
        if (_energy!=null)
        {
            // -1 means no cost item, so the icon root is hidden. RPS_Const.ENERGY_ID uses the
            // built-in stamina icon. Any other ID loads that item's own icon.
            if (mSpecialEnergy.energyItemRequir == -1)
            {
                _energy.SetActive(false);
            }

            else if (mSpecialEnergy.energyItemRequir == RPS_Const.ENERGY_ID)
            {
                _energy.SetActive(true);
                if (_stamina!=null)
                {
                    _stamina.SetActive(true);
                }                
            }
            else
            {
                _energy.SetActive(true);
                if (_stamina!=null)
                {
                    _stamina.SetActive(false);
                }
                
                Item eItem = Singleton<ItemModule>.Ins.GetItem(mSpecialEnergy.energyItemRequir);
                string NowUseAssetPath = eItem.ItemDataSetting.uiAssetID;

                // An item whose uiAssetID is "-1" falls back to its iconAssetID.
                if (NowUseAssetPath == "-1")
                {
                    NowUseAssetPath = eItem.ItemDataSetting.iconAssetID;
                }

                Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(NowUseAssetPath, delegate (GameObject _obj)
                {
                    // AddChild is used here rather than AddChild_OnlyMe, so the loaded icon is
                    // added next to any existing children.
                    Utility.AddChild(_obj, _energy);
                }, false);
            }
        }

        BtnClickEvent mBtn = ExtendFunction.GetorAddComponent<BtnClickEvent>(mPVE_Btn);
        mBtn.OnBtnClickCall = delegate ()
        {
            //第二次之後顯示是否自動進行角色編組
            if (Singleton<StageModule>.Ins.IsNeedAutoFight)
            {
                Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_autobattle_tip));
                return;
            }
            if (mStartClick != null)
            {
                mStartClick();
            }
        };
    }

    /// <summary>
    /// The Daily layout is like Activity, but the number shown is sweepRequireItemAmount and there
    /// is no stamina-icon special case. Any item other than -1 loads its own icon, which replaces
    /// the earlier one through AddChild_OnlyMe.
    /// </summary>
    private void DailyType_Handler()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);
        GameObject mPVE_Btn = GetGO(mBaseRootGo.transform, "PVE_Btn");

        mPVE_Btn.SetActive(true);

        SpecialSectionData mSpecialEnergy = Singleton<StageModule>.Ins.GetSpecialSectionBySectionID(Singleton<StageModule>.Ins.nowSection.sectionID);

        //初始先設定
        GameObject _energy = GetGO(mPVE_Btn.transform, "UiIconRoot");
        if (_energy != null)
        {
            if (mSpecialEnergy.energyItemRequir == -1)
            {
                _energy.SetActive(false);
            }
            else
            {
                _energy.SetActive(true);
                Item eItem = Singleton<ItemModule>.Ins.GetItem(mSpecialEnergy.energyItemRequir);
                string NowUseAssetPath = eItem.ItemDataSetting.uiAssetID;

                if (NowUseAssetPath == "-1")
                {
                    NowUseAssetPath = eItem.ItemDataSetting.iconAssetID;
                }

                Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(NowUseAssetPath, delegate (GameObject _obj)
                { 
                    Utility.AddChild_OnlyMe(_obj, _energy);
                }, false);
            }
        }
        
        GameObject mPVE_EnergyNum = GetGO(mPVE_Btn.transform, "NumText");
        mPVE_EnergyNum.GetComponent<Text>().text = mSpecialEnergy.sweepRequireItemAmount.ToString();
        BtnClickEvent mBtn = ExtendFunction.GetorAddComponent<BtnClickEvent>(mPVE_Btn);
        mBtn.OnBtnClickCall = delegate ()
        {
            if (mStartClick != null)
            {
                mStartClick();
            }
        };
    }

    /// <summary>
    /// Yimo reuses Experiment_Btn and relabels its StartText with the Yimo start text.
    /// </summary>
    private void YimoType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);
        GameObject mYimo_Btn = GetGO(mBaseRootGo.transform, "Experiment_Btn");
        GameObject startText = GetGO(mYimo_Btn.transform, "StartText");
        ExtendFunction.SetText(startText, GetGameText(eGameText.UIPhrase.Yimo.battle_start));
        mYimo_Btn.SetActive(true);
        
        ExtendFunction.GetorAddComponent<BtnClickEvent>(mYimo_Btn).OnBtnClickCall = delegate ()
        {
            if (mStartClick != null)
            {
                mStartClick();
            }
        };
    }

    /// <summary>
    /// Role, PVP_DEF and WuDouPVP_DEF only choose the tip. No start button is activated for them
    /// here.
    /// </summary>
    private void RoleType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);      
    }

    /// <summary>
    /// When the PvP module reports that a paid attempt is needed, it shows PVP_Money_Btn with the
    /// cost written to NumText. Otherwise it shows the free PVP_Btn. Both wire the same start
    /// callback.
    /// </summary>
    private void PVPType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);
        
        GameObject mPVP_Btn = null;

        int mPVPMoneyCount = -1;
        
        // The out value is written only for display, and -1 is its initial value before the call.
        if (Singleton<PvPNetWorkModule>.Ins.IsNeedBuyCountToStartFight(out mPVPMoneyCount))
        {
            //沒次數了改成花錢的
            mPVP_Btn = GetGO(mBaseRootGo.transform, "PVP_Money_Btn");
            Text mBtnText = GetGO(mPVP_Btn.transform, "NumText").GetComponent<Text>();
            mBtnText.text = mPVPMoneyCount.ToString();
        }
        else
        {
            mPVP_Btn = GetGO(mBaseRootGo.transform, "PVP_Btn");
        }

        mPVP_Btn.SetActive(true);

        ExtendFunction.GetorAddComponent<BtnClickEvent>(mPVP_Btn).OnBtnClickCall = delegate ()
        {            
            if (mStartClick != null)
            {
                mStartClick();
            }
        };

        mPVP_Btn.GetComponent<BtnClickEvent>().InputID = "26_08";
    }

    /// <summary>
    /// The same free or paid choice as PVP, using the WuDou module. No InputID is assigned here.
    /// </summary>
    private void WuDouPVPType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);

        GameObject mWuDouPVP_Btn = null;

        int WuDouPVPMoneyCount = -1;

        if (Singleton<WuDouPvPNetWorkModule>.Ins.IsNeedBuyCountToStartFight(out WuDouPVPMoneyCount))
        {
            //沒次數了改成花錢的
            mWuDouPVP_Btn = GetGO(mBaseRootGo.transform, "PVP_Money_Btn");
            Text mBtnText = GetGO(mWuDouPVP_Btn.transform, "NumText").GetComponent<Text>();
            mBtnText.text = WuDouPVPMoneyCount.ToString();
        }
        else
        {
            mWuDouPVP_Btn = GetGO(mBaseRootGo.transform, "PVP_Btn");
        }

        mWuDouPVP_Btn.SetActive(true);

        ExtendFunction.GetorAddComponent<BtnClickEvent>(mWuDouPVP_Btn).OnBtnClickCall = delegate ()
        {
            if (mStartClick != null)
            {
                mStartClick();
            }
        };
    }

    private void PVP_DEFType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);
    }

    private void WuDouPVP_DEFType_Handle()
    {
        mWorldBoss_Tip.SetActive(false);
        mNormal_Tip.SetActive(true);
    }

    /// <summary>
    /// Selects a world-boss page from code, as if its toggle had been clicked.
    /// </summary>
    public void SetWorldBossTeamPageClick(eEditTeam iType)
    {
        //要設置開
        WorldBossTeamPageClick(true, iType);
    }

    /// <summary>
    /// Switches between the friend and own-hero pages. While loading, both toggles are reverted so
    /// that the current page stays checked and no callback runs.
    /// </summary>
    private void WorldBossTeamPageClick(bool iState, eEditTeam iType)
    {
        if (mIsLoadingUI)
        {
            TeamPage[(int)iType].GetComponent<UnityEngine.UI.Toggle>().isOn = false;
            TeamPage[(int)mNowPage].GetComponent<UnityEngine.UI.Toggle>().isOn = true;
            return;
        }

        TeamPage[(int)iType].GetComponent<UnityEngine.UI.Toggle>().isOn = true;

        mNowPage = iType;

        // The world-boss tip is shown only on the friend page, and the normal tip is shown on the
        // own-hero page.
        if (mNowPage == eEditTeam.Btn_Friend)
        {
            mWorldBoss_Tip.SetActive(true);
            mNormal_Tip.SetActive(false);
        }
        else
        {
            mWorldBoss_Tip.SetActive(false);
            mNormal_Tip.SetActive(true);
        }
        
        if (TeamPageClick != null)
        {
            TeamPageClick(mNowPage);
        }
    }

    /// <summary>
    /// Rebinds the loop scroll to the caller's cell-fill callback and the new count, then rebuilds
    /// the visible cells from the start.
    /// </summary>
    protected void AddFriendHeroContentForLoop(List<RoleMain> iFriendRoles, Action<Transform, int> iRefreshUI)
    {
        if (mTeamLoopScroll != null)
        {
            mTeamLoopScroll.ItemDisplayAction = iRefreshUI;
            mTeamLoopScroll.totalCount = iFriendRoles.Count;
            mTeamLoopScroll.RefillCells();
        }
    }
    

    /// <summary>
    /// A positive iStartIndex refills starting at that index. Zero and negative values both refill
    /// from the start.
    /// </summary>
    protected void AddMyHeroContentForLoop(List<RoleMain> iRoleMains, Action<Transform, int> iRefreshUI, int iStartIndex = -1)
    {
        if (mTeamLoopScroll != null)
        {
            mTeamLoopScroll.ItemDisplayAction = iRefreshUI;
            mTeamLoopScroll.totalCount = iRoleMains.Count;

            if (iStartIndex > 0)
            {
                mTeamLoopScroll.RefillCells(iStartIndex);
            }
            else
            {
                mTeamLoopScroll.RefillCells();
            }            
        }
    }

    //-------------------------------------------
    protected void SetInfoContent(MyHeroMember iHeroM, Action<bool, int> iCallBack, bool iShowRecommand = false)
    {
        if (iHeroM == null)
        {
            return;
        }

        if (iHeroM.RoleMain == null)
        {
            return;
        }

        // InfoContents must contain the nameText and FightNumText entries, because these two are
        // used without a null check.
        iHeroM.InfoContents[(int)eInfoContent.nameText].GetComponent<UnityEngine.UI.Text>().text = iHeroM.RoleMain.Name_byQuality;
        iHeroM.InfoContents[(int)eInfoContent.FightNumText].GetComponent<UnityEngine.UI.Text>().text = iHeroM.FightPower.ToString();
        if (iHeroM.InfoContents[(int)eInfoContent.Reco]!=null)
        {
            iHeroM.InfoContents[(int)eInfoContent.Reco].SetActive(iShowRecommand);
        }

        if(iHeroM.InfoContents[(int)eInfoContent.Sex_Root]!=null)
        {
            iHeroM.InfoContents[(int)eInfoContent.Sex_Root].SetActive(false);
        }        

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iHeroM.RoleMain.RoleDataSetting.info.GetAtkIconID(), delegate(GameObject iGo)
        {
            if (iGo != null)
            {
                if (iHeroM.InfoContents[(int)eInfoContent.attackType_Root]!=null)
                {
                    GameObject mIcon = GetGO(iHeroM.InfoContents[(int)eInfoContent.attackType_Root].transform, "IconRoot");
                    Utility.AddChild_OnlyMe(iGo, mIcon);
                }                
                else
                {
                    // A loaded attack icon with nowhere to go is destroyed rather than left
                    // behind.
                    Destroy(iGo);
                }
            }
        },false);

        if (commandRoleMainIcon != null)
        {
            // Fast path that clones the hidden template and initializes the clone with this role,
            // instead of requesting a new icon from GlobalIconModule.
            GameObject mComGo = UnityEngine.Object.Instantiate(commandRoleMainIcon.gameObject);
            if (mComGo != null)
            {
                RoleMainIcon mRoleMainIcon = ExtendFunction.GetorAddComponent<RoleMainIcon>(mComGo);
                mComGo.SetActive(true);
                mRoleMainIcon.InitRoleMainIcon(iHeroM.RoleMain, delegate (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon)
                {
                    if (iRoleMainIcon == null)
                    {
                        return;
                    }

                    iRoleMainIcon.SetIconType_Role(false);
                    // Assigning Icon replays any selection, team, dead or green state set while
                    // the icon was loading.
                    iHeroM.Icon = iRoleMainIcon;
                    // The click callback receives the role's serialID, so handlers can find the
                    // hero without holding the row.
                    ExtendFunction.GetorAddComponent<BtnClickEvent>(iRoleMainIcon.gameObject).SetBtnClick_CallWithCustomObj(iHeroM.RoleMain.serialID, iCallBack);
                    if (iHeroM.InfoContents[(int)eInfoContent.Icon_Root] != null)
                    {
                        Utility.AddChild_OnlyMe(iRoleMainIcon.gameObject, iHeroM.InfoContents[(int)eInfoContent.Icon_Root]);
                    }
                    else
                    {
                        GameObject.Destroy(iRoleMainIcon.gameObject);
                    }
                },false);
            }            
        }
        else
        {
            // Fallback when the template has not loaded. GlobalIconModule supplies the icon
            // instead.
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(iHeroM.RoleMain, delegate(RoleMain iRoleMain, RoleMainIcon iRoleMainIcon)
            {
                if (iRoleMainIcon == null)
                {
                    return;
                }

                iRoleMainIcon.SetIconType_Role(false);
                iHeroM.Icon = iRoleMainIcon;
                ExtendFunction.GetorAddComponent<BtnClickEvent>(iRoleMainIcon.gameObject).SetBtnClick_CallWithCustomObj(iHeroM.RoleMain.serialID, iCallBack);
                if (iHeroM.InfoContents[(int)eInfoContent.Icon_Root] != null)
                {
                    Utility.AddChild(iRoleMainIcon.gameObject, iHeroM.InfoContents[(int)eInfoContent.Icon_Root]);
                }
                else
                {
                    GameObject.Destroy(iRoleMainIcon.gameObject);
                }
                Destroy(iHeroM.FatherGo);
            },false, true);
        }        
    }

    //-------------------------------------------
    protected void SetFriInfoContent(FriendMember iFriendM, Action<bool, int> iCallBack, GameObject iFatherRoot = null)
    {
        if (iFriendM == null)
        {
            return;
        }
        if (iFriendM.FriendData == null)
        {
            return;
        }
        FriendMember mFriendM = iFriendM;
        // The displayed name is the friend's account nickname, not the hero's name.
        iFriendM.InfoContents[(int)eInfoContent.nameText].GetComponent<UnityEngine.UI.Text>().text = iFriendM.FriendData.detailClass.iconClassData.accNickName;
        iFriendM.InfoContents[(int)eInfoContent.FightNumText].GetComponent<UnityEngine.UI.Text>().text = iFriendM.Power.ToString();
        if (iFriendM.InfoContents[(int)eInfoContent.Sex_Root] != null)
        {
            iFriendM.InfoContents[(int)eInfoContent.Sex_Root].SetActive(false);
        }

        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(iFriendM.RoleMain.RoleDataSetting.info.GetAtkIconID(), delegate (GameObject iGo)
        {
            if (iGo != null)
            {
                if (iFriendM.InfoContents[(int)eInfoContent.attackType_Root] != null)
                {
                    GameObject mIcon = GetGO(iFriendM.InfoContents[(int)eInfoContent.attackType_Root].transform, "IconRoot");
                    Utility.AddChild_OnlyMe(iGo, mIcon);
                }
                else
                {
                    Destroy(iGo);
                }
            }
        },false);
        if (commandRoleMainIcon != null)
        {
            GameObject mComGo = UnityEngine.Object.Instantiate(commandRoleMainIcon.gameObject);
            if (mComGo != null)
            {
                RoleMainIcon mRoleMainIcon = mComGo.GetComponent<RoleMainIcon>();
                mComGo.SetActive(true);
                mRoleMainIcon.InitRoleMainIcon(iFriendM.RoleMain, delegate (RoleMain iRoleMain, RoleMainIcon iRoleMainIcon)
                {
                    if (iRoleMainIcon == null)
                    {
                        return;
                    }

                    iRoleMainIcon.SetIconType_Role(false);
                    iFriendM.Icon = iRoleMainIcon;

                    ExtendFunction.GetorAddComponent<BtnClickEvent>(iRoleMainIcon.gameObject).SetBtnClick_CallWithCustomObj(iFriendM.FriendData.playerID, iCallBack);
                    if (iFriendM.InfoContents[(int)eInfoContent.Icon_Root] != null)
                    {
                        Utility.AddChild_OnlyMe(iRoleMainIcon.gameObject, iFriendM.InfoContents[(int)eInfoContent.Icon_Root]);
                    }
                    else
                    {
                        GameObject.Destroy(iRoleMainIcon.gameObject);
                    }

                    // Moving the row under iFatherRoot happens inside the icon callback, so it
                    // takes place only after the icon has been created.
                    if (iFatherRoot != null)
                    {
                        Utility.AddChild_OnlyMe(iFriendM.FatherGo, iFatherRoot);
                    }
                },false);
            }
        }
        else
        {
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(iFriendM.RoleMain, delegate(RoleMain iRoleMain, RoleMainIcon iRoleMainIcon)
            {
                if (iRoleMainIcon == null)
                {
                    return;
                }

                iRoleMainIcon.SetIconType_Role(false);
                iFriendM.Icon = iRoleMainIcon;

                ExtendFunction.GetorAddComponent<BtnClickEvent>(iRoleMainIcon.gameObject).SetBtnClick_CallWithCustomObj(iFriendM.FriendData.playerID, iCallBack);
                if (iFriendM.InfoContents[(int)eInfoContent.Icon_Root] != null)
                {
                    Utility.AddChild_OnlyMe(iRoleMainIcon.gameObject, iFriendM.InfoContents[(int)eInfoContent.Icon_Root]);
                }
                else
                {
                    GameObject.Destroy(iRoleMainIcon.gameObject);
                }

                if (iFatherRoot != null)
                {
                    Utility.AddChild_OnlyMe(iFriendM.FatherGo, iFatherRoot);
                }
                else
                {
                    Destroy(iFriendM.FatherGo);
                }
            },false, true);
        }

    }

    /// <summary>
    /// 要求列舉把它列出來是哪些
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public string[] EnumToStringArray<T>()
    {
        // Returns the enum's member names with "none" and "max" removed, compared
        // case-insensitively. Enum.GetNames lists them by value, so for eInfoContent the result is
        // the seven names from Image_Btn to Reco, at indices 0 to 6.
        List<string> mEnums = new List<string>();

        foreach (string mEmum in Enum.GetNames(typeof(T)))
        {
            if (mEmum == null)
            {
                continue;
            }
            var mString = mEmum.ToString().ToLower();
            if (mString != "none" && mString != "max")
            {
                mEnums.Add(mEmum.ToString());
            }        
        }
        return mEnums.ToArray();
    }

    /// <summary>
    /// 初始化RenderTexture攝影機以及畫面組合
    /// </summary>
    /// <param name="iRoleHUD_Root"></param>
    public void Init_RTCameraAndHUD(GameObject iRoleHUD_Root, Action<GameObject, BaseHero2DMember[]> iCallBack)
    {
        //如果已經有就不用再開了
        if (mRT_Root == null)
        {
            Singleton<UIViewRTCameraModule>.Ins.CloseAllRTCamera();
            Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera(RTCAMERA_ID, delegate(GameObject iRT_WorldFight)
            {
                if (iRT_WorldFight == null)
                {
                    return;
                }

                iRT_WorldFight.gameObject.SetActive(true);
                mRT_Root = iRT_WorldFight;

                mRT_Camera = GetGO(mRT_Root.transform, "main_Camera").GetComponent<Camera>();
                           
                Check_HUD(iRoleHUD_Root, iCallBack);
            });
        }
        else
        {
            // A new view instance reusing the static root still has to find its own camera
            // reference.
            if (mRT_Camera == null)
            {
                mRT_Camera = GetGO(mRT_Root.transform, "main_Camera").GetComponent<Camera>();
            }
            Check_HUD(iRoleHUD_Root, iCallBack);
        }
    }

    /// <summary>
    /// Builds the HUD slots once per instance and afterwards hands back the cached array. If
    /// Add_HUD reports null, mHUDs stays null and the callback receives null, so the next call
    /// tries again.
    /// </summary>
    private void Check_HUD(GameObject iRoleHUD_Root, Action<GameObject, BaseHero2DMember[]> iCallBack)
    {
        if (mHUDs == null)
        {
            Add_HUD(iRoleHUD_Root, delegate (BaseHero2DMember[] iHUDs)
            {
                //設置角色進來
                mHUDs = iHUDs;
                if (iCallBack != null)
                {
                    iCallBack(mRT_Root, mHUDs);
                }
            });
        }
        else
        {
            if (iCallBack != null)
            {
                iCallBack(mRT_Root, mHUDs);
            }
        }
    }
    /// <summary>
    /// 擴充 RTCamera & HUD
    /// </summary>
    /// <param name="iRoleHUD_Root"></param>
    private void Add_HUD(GameObject iRoleHUD_Root, Action<BaseHero2DMember[]> iCallBack)
    {
        GameObject _roleHUDGO = null;
        // If the prefab fails to load, iCallBack gets null and no HUD slots are built.
        Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(ROLEHUD_ID, (GameObject iGO) =>
        {
            _roleHUDGO = iGO;
            if (_roleHUDGO != null)
            {
                // The loaded prefab serves only as a clone source, so it is hidden and destroyed
                // after the loop.
                _roleHUDGO.SetActive(false);
            }
            else
            {
                if (iCallBack != null)
                {
                    iCallBack(null);
                }
                return;
            }

            List<BaseHero2DMember> mList = new List<BaseHero2DMember>();
            for (int i = 0; i < RPS_Const.ROLE_COUNT_IN_PVE_TEAM; i++)
            {
                BaseHero2DMember mHeroM = new BaseHero2DMember();
                GameObject mGo = GameObject.Instantiate(_roleHUDGO) as GameObject;
                if (mGo != null)
                {
                    // Clones are named ROLEHUD_0, ROLEHUD_1 and so on, matching their array index.
                    mGo.name = "ROLEHUD_" + i.ToString();
                    Utility.AddChild(mGo, iRoleHUD_Root);
                    UIFollowTarget mUIF = mGo.GetComponent<UIFollowTarget>();
                    if (mUIF == null)
                    {
                        mUIF = ExtendFunction.GetorAddComponent<UIFollowTarget>(mGo);
                    }
                    mHeroM.HUD = mUIF;
                    mHeroM.HUD.gameCamera = mRT_Camera;
                    mHeroM.HUD.uiCamera = Singleton<CameraModule>.Ins.Camera2D;

                    mHeroM.Hero2DGO = GetGOs(mGo.transform, EnumToStringArray<e2DHeroGo>());

                    mHeroM.Hero2DMainRoot = mGo;
                    mHeroM.Hero2DMainRoot.SetActive(false);
                }

                // A slot is added even if cloning failed, so the array length always equals the
                // team size.
                mList.Add(mHeroM);
            }
            if (_roleHUDGO != null)
            {
                Destroy(_roleHUDGO);
            }
            
            if (iCallBack != null)
            {
                iCallBack(mList.ToArray());
            }
        },false);
    }

    /// <summary>
    /// 此函數用來取得所有防守隊伍中前5高戰力的　RoleMain
    /// </summary>
    public List<RoleMain> GetTop5RoleMain(List<RoleMain> iTargetRole)
    {
        // Sorts by fighting power, descending, through RoleMainModule and keeps the first
        // ROLE_COUNT_IN_PVE_TEAM roles. A null input or a null sort result gives null, and a
        // shorter list is returned whole.
        if (iTargetRole == null)
        {
            return null;
        }
        
        List<RoleMain> mRole = new List<RoleMain>();
        mRole = Singleton<RoleMainModule>.Ins.GetRoleMainOnlyOrder(iTargetRole, eSequenceCondition.FightingPower, eSequenceOrder.Down);

        List<RoleMain> mTop5 = new List<RoleMain>();
        if (mRole == null)
        {
            return null;
        }
        for (int i = 0; i < mRole.Count; i++)
        {
            //取前5高戰力 For EditTeam
            if (i < RPS_Const.ROLE_COUNT_IN_PVE_TEAM)
            {
                mTop5.Add(mRole[i]);
            }
            else
            {
                break;
            }
        }

        return mTop5;
    }

    //-------------------------------------------
    #endregion func

    #region enums

    public enum eEditTeam
    {
        /// <summary>
        /// Btn_Friend = 0 and Btn_My = 1 are the indices into TeamPage and also the names looked up
        /// under World_PageGruop.
        /// </summary>
        None = -1,
        Btn_Friend,
        Btn_My,
    }

    #region InfoContent

    public enum eInfoContent
    {
        /// <summary>
        /// Values from Image_Btn = 0 to Reco = 6 index MyHeroBaseUI.InfoContents. None and Max are
        /// sentinels that EnumToStringArray would drop.
        /// </summary>
        None = -1,
        Image_Btn,
        Icon_Root,
        FightNumText,
        nameText,
        Sex_Root,
        attackType_Root,
        Reco,
        Max
    }

    #endregion InfoContent

    #endregion enums
}
