/*
 * Runs the draw screen: a scrolling list of draw machines, a rotating showcase of the selected
 * machine's featured rewards, single and multi-draw buttons with their costs, and a
 * pull-and-reveal sequence in a loaded 3D scene. Start asks DrawCardModule for machine data, and
 * OnSettingDrawMachineData then fills the list and selects a machine. After that, LateUpdate
 * refreshes countdowns, red dots and the showcase carousel once per refresh period. A draw passes
 * through OnBtnClick, OnClick_RequestDraw, the drag gesture read in Update, the server result in
 * OnDrawRes, animation-end callbacks into OnShowDrawResult, then ShowFinalResult and
 * OnClick_ConfirmResult, which restores the hidden UI. These steps share mDrawMachineData,
 * m_nowDrawExpense, m_nowUseDrawMachine and m_unknowBox, so the call order matters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ExcelEnum;
using com.teldatia.game.protobuf;
using UnityEngine.UI;
using UISpace;
using System;
using RPSUtility;
using UnityEngine.EventSystems;

public class DrawCard_New2UIView : MainUIBase
{
    #region - SubClass & Class -
    /// <summary>
    /// Fills the showcase role panel. RoleInfoArr must be assigned first, which Awake does, with
    /// one GameObject per eRoleInfoObj value, placed at the index equal to that value's integer.
    /// </summary>
    public class RoleInfoMember
    {
        public GameObject[] RoleInfoArr;

        /// <summary>
        /// Values index RoleInfoArr through GetHashCode, which for an int enum returns its numeric
        /// value. EnumToStringArray drops Null and Max, so the remaining names, Go_JobIcon at 0
        /// through Go_SkillRoot5 at 9, line up with array positions. Inserting a member shifts
        /// every later index and needs a child object of the same name.
        /// </summary>
        public enum eRoleInfoObj
        {
            Null = -1,
            Go_JobIcon = 0,
            Txt_Name = 1,
            Btn_Detail,
            Txt_SpecialType,
            Rarity_Root,
            Go_SkillRoot1,
            Go_SkillRoot2,
            Go_SkillRoot3,
            Go_SkillRoot4,
            Go_SkillRoot5,
            Max,
        }

        public RoleInfoMember()
        {

        }

        /// <summary>
        /// A null role returns early, so the panel keeps what it showed before. Icons are requested
        /// through callbacks and handed to Utility.AddChild_OnlyMe with their slot as parent. The
        /// detail handler is assigned, not added, so repeated calls during carousel rotation do not
        /// stack handlers.
        /// </summary>
        public void SetInfo(RoleMain iRoleMain)
        {
            if (iRoleMain == null) return;

            ExtendFunction.SetText(RoleInfoArr[eRoleInfoObj.Txt_Name.GetHashCode()], iRoleMain.Name);

            // 職業
            string jobAssetID = Utility.GetJobBadgeAssetID(iRoleMain);
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(jobAssetID, (iGo)=>
            {
                if (iGo != null)
                {
                    Utility.AddChild_OnlyMe(iGo, RoleInfoArr[eRoleInfoObj.Go_JobIcon.GetHashCode()]);
                }
            });

            // Rarity
            string rarityAssetID = iRoleMain.QualificationSetting.ui_AssetId;
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(rarityAssetID, (iGo) =>
            {
                if (iGo != null)
                {
                    Utility.AddChild_OnlyMe(iGo, RoleInfoArr[eRoleInfoObj.Rarity_Root.GetHashCode()]);
                }
            });

            // hero features
            string mRoleFeature = iRoleMain.SpecialBattleType;
            ExtendFunction.SetText(RoleInfoArr[eRoleInfoObj.Txt_SpecialType.GetHashCode()], mRoleFeature);

            //skill
            int skillLength = eRoleInfoObj.Go_SkillRoot5.GetHashCode() - eRoleInfoObj.Go_SkillRoot1.GetHashCode() + 1;
            for (int skillIdx = 0; skillIdx < skillLength; skillIdx++)
            {
                // numIdx is declared inside the loop body, so each icon callback captures its own
                // copy. A callback that captured skillIdx directly would read the shared for-loop
                // variable, which is already 5 if the callback runs after the loop.
                int numIdx;

                SkillEnum.eSkillType skillType = SkillEnum.eSkillType.none;

                if (skillIdx == 0)
                {
                    skillType = SkillEnum.eSkillType.active;
                }
                else if (skillIdx == 1)
                {
                    skillType = SkillEnum.eSkillType.loop;
                }
                else if (skillIdx == 2)
                {
                    skillType = SkillEnum.eSkillType.awake;
                }
                else if (skillIdx == 3)
                {
                    skillType = SkillEnum.eSkillType.passive1;
                }
                else if (skillIdx == 4)
                {
                    skillType = SkillEnum.eSkillType.passive2;
                }

                if (skillType == SkillEnum.eSkillType.none)
                {
                    RoleInfoArr[eRoleInfoObj.Go_SkillRoot1.GetHashCode() + skillIdx].SetActive(false);
                    continue;
                }

                Skill skill = iRoleMain.GetSkill(skillType);
                // A role without this skill type hides the slot instead of leaving an icon from a
                // previously shown role.
                if (skill == null)
                {
                    RoleInfoArr[eRoleInfoObj.Go_SkillRoot1.GetHashCode() + skillIdx].SetActive(false);
                    continue;
                }
                numIdx = skillIdx;
                Singleton<GlobalIconModule>.Ins.GetSkillIcon(skill, iRoleMain, (iSkill, iSKillIcon) =>
                {
                    // A null icon hides the slot. Otherwise the icon is parented to the slot and
                    // the slot is reactivated, since an earlier role may have left it hidden.
                    if (iSKillIcon != null)
                    {
                        Utility.AddChild_OnlyMe(iSKillIcon.gameObject, RoleInfoArr[eRoleInfoObj.Go_SkillRoot1.GetHashCode() + numIdx]);
                        RoleInfoArr[eRoleInfoObj.Go_SkillRoot1.GetHashCode() + numIdx].SetActive(true);
                    }
                    else
                    {
                        RoleInfoArr[eRoleInfoObj.Go_SkillRoot1.GetHashCode() + numIdx].SetActive(false);
                    }
                }, true);
            }

            //detail
            ExtendFunction.GetorAddComponent<BtnClickEvent>(RoleInfoArr[eRoleInfoObj.Btn_Detail.GetHashCode()]).OnBtnClickCall = () =>
            {
                // The loading overlay opens before the tip view is created and closes inside its
                // creation callback, so it covers the whole asynchronous load.
                Singleton<LoadingViewModule>.Ins.Loading(true,false);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_LongPress_Tip_Role>(
                    "Role1_HeroTip",
                    iRoleIllustrationUI =>
                    {
                        iRoleIllustrationUI.LongPressReviewRole(iRoleMain);

                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                    }
                    );
            };
        }
    }

    /// <summary>
    /// Fills the info panel used for both featured equipment and featured items. EquipInfoArr is
    /// indexed by eEquipInfoObj values in the same way as RoleInfoMember's array.
    /// </summary>
    public class EquipInfoMember
    {
        public GameObject[] EquipInfoArr;

        public enum eEquipInfoObj
        {
            Null = -1,
            Go_TypeIcon = 0,
            Txt_Name = 1,
            Btn_Detail,
            Txt_Desc,
            Max,
        }

        public EquipInfoMember()
        {

        }

        /// <summary>
        /// Equipment variant: sets the name and description text directly, shows the attribute icon
        /// slot once the icon prefab arrives, and binds the detail button to the equipment tip
        /// view.
        /// </summary>
        public void SetInfo(Equip iEquip)
        {
            if (iEquip == null) return;

            EquipInfoArr[eEquipInfoObj.Txt_Name.GetHashCode()].GetComponent<Text>().text = iEquip.Name;
            EquipInfoArr[eEquipInfoObj.Txt_Desc.GetHashCode()].GetComponent<Text>().text = iEquip.Description;
            string attributeIcon = iEquip.EquipDataSetting.GetAttributeIcon();
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab(attributeIcon, (iGo) =>
            {
                if (iGo != null)
                {
                    Utility.AddChild_OnlyMe(iGo, EquipInfoArr[eEquipInfoObj.Go_TypeIcon.GetHashCode()]);
                    EquipInfoArr[eEquipInfoObj.Go_TypeIcon.GetHashCode()].SetActive(true);
                }
            });
            //detail
            ExtendFunction.GetorAddComponent<BtnClickEvent>(EquipInfoArr[eEquipInfoObj.Btn_Detail.GetHashCode()]).OnBtnClickCall = () =>
            {
                Singleton<LoadingViewModule>.Ins.Loading(true,false);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_LongPress_Tip_Equip>("ClickTip",
                        iEqIllustrationUI =>
                        {
                            // The overlay is closed before the null check, so a failed view
                            // creation does not leave it up.
                            Singleton<LoadingViewModule>.Ins.Loading(false, false);
                            if (iEqIllustrationUI != null)
                            {
                                iEqIllustrationUI.LongPressReview(iEquip);
                            }

                        });
            };
        }

        /// <summary>
        /// Item variant: items have no attribute icon, so the type icon slot is hidden. The detail
        /// button is shown only for the pieces and rolePieces use types and is hidden for every
        /// other item.
        /// </summary>
        public void SetInfo(Item iItem)
        {
            if (iItem == null) return;

            EquipInfoArr[eEquipInfoObj.Txt_Name.GetHashCode()].GetComponent<Text>().text = iItem.Name;
            EquipInfoArr[eEquipInfoObj.Txt_Desc.GetHashCode()].GetComponent<Text>().text = RPSUtility.Logic.GetItemDescription(iItem);
            EquipInfoArr[eEquipInfoObj.Go_TypeIcon.GetHashCode()].SetActive(false);

            //detail
            if (iItem.ItemDataSetting.useType == eItemUseType.pieces.GetHashCode() ||
                iItem.ItemDataSetting.useType == eItemUseType.rolePieces.GetHashCode())
            {
                EquipInfoArr[eEquipInfoObj.Btn_Detail.GetHashCode()].SetActive(true);
                ExtendFunction.GetorAddComponent<BtnClickEvent>(EquipInfoArr[eEquipInfoObj.Btn_Detail.GetHashCode()]).OnBtnClickCall = () =>
                {
                    int equipID = 0;
                    string desc = RPSUtility.Logic.GetItemDescription(iItem, out equipID);

                    if (iItem.ItemDataSetting.useType == eItemUseType.pieces.GetHashCode())
                    {
                        Singleton<LoadingViewModule>.Ins.Loading(true, false);
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_LongPress_Tip_Equip>("ClickTip",
                                iEqIllustrationUI =>
                            {
                                Singleton<LoadingViewModule>.Ins.Loading(false, false);
                                if (iEqIllustrationUI != null)
                                {
                                    iEqIllustrationUI.LongPressReview(iItem);
                                }

                            });
                    }
                    else if (iItem.ItemDataSetting.useType == eItemUseType.rolePieces.GetHashCode())
                    {
                        // Role pieces open the role tip for the role that the item converts to,
                        // looked up through RoleMainModule by its role ID.
                        RoleMain reviewRole = Singleton<RoleMainModule>.Ins.GetRoleByInfoID(RPSUtility.Convert.ToRoleInfo(iItem).roleID);
                        OpenReviewRoleLibraryUIView(reviewRole);
                    }
                };
            }
            else
            {
                EquipInfoArr[eEquipInfoObj.Btn_Detail.GetHashCode()].SetActive(false);
            }
        }

        /// <summary>
        /// Opens the role tip only when UIViewStackModule reports no existing view of the given
        /// types, a tip-role view or a battle result view. Otherwise it runs the optional fallback
        /// callback, which the one call here leaves null.
        /// </summary>
        private void OpenReviewRoleLibraryUIView(RoleMain iReviewRole, System.Action iDontEnterLibraryCallBack = null)
        {
            if (Singleton<UIViewStackModule>.Ins.isExistThisUiType(typeof(Global_MainUI_LongPress_Tip_Role), typeof(BattleResult_UIView)) == false)
            {
                Singleton<LoadingViewModule>.Ins.Loading(true, false);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_LongPress_Tip_Role>(
                "Role1_HeroTip",
                    iRoleIllustrationUI =>
                    {
                        iRoleIllustrationUI.LongPressReviewRole(iReviewRole);

                        Singleton<LoadingViewModule>.Ins.Loading(false, false);
                    }
                    );
            }
            else
            {
                if (iDontEnterLibraryCallBack != null) iDontEnterLibraryCallBack();
            }
        }
    }

    /// <summary>
    /// List element showing one previewed draw reward. Awake caches the name text and adds a
    /// CacheIcon_SubUI under Item_root, which SetDrawReward uses, so SetDrawReward must run after
    /// Awake.
    /// </summary>
    public class DrawRewardElement : SubUIBase
    {
        private CacheIcon_SubUI m_cacheIcon_SubUI;
        private GameObject m_txt_Name;

        public DrawRewardElement()
        {

        }

        private void Awake()
        {
            m_txt_Name = GetGO("Text_name");

            m_cacheIcon_SubUI = GetGO("Item_root").AddComponent<CacheIcon_SubUI>();
        }

        public void SetDrawReward(PreviewModule.PreviewBase iDrawReward)
        {
            // The name text is set inside the icon callback, after the icon exists. Role icons
            // additionally get long-press entry to the library.
            m_cacheIcon_SubUI.SetIcon(iDrawReward, iIconBase =>
            {
                if (iIconBase is RoleMainIcon)
                {
                    (iIconBase as RoleMainIcon).LongPressEnterLibary();
                }

                ExtendFunction.SetText(m_txt_Name, iDrawReward.ToString());
            });
        }
    }
    #endregion

    #region - private , protected , public parameter -
    // main UI
    private GameObject[] mDrawMainUIs;

    // 轉蛋機台切換選單
    private UnityEngine.UI.LoopVerticalScrollRect mDrawMachineList;
    /// <summary>
    /// The machine currently shown. Many methods return early while it is null. Setting it to null
    /// before OnDrawMachineClick makes ShowDrawMachineData treat the chosen machine as new and
    /// rebuild the display.
    /// </summary>
    private DrawMachine mDrawMachineData;
    /// <summary>
    /// Machine group requested by the opener through OnCreateUISend. OnSettingDrawMachineData uses
    /// it once; any value not above 0 falls back to the first machine.
    /// </summary>
    private int mDefMachineGroup = -1;

    public MainUIBase BeCalledByMainUI;

    /// <summary>
    /// Replaced in Awake, which also fills its RoleInfoArr when the Go_RoleInfo object is found.
    /// </summary>
    private RoleInfoMember mRoleInfoMember = new RoleInfoMember();
    private EquipInfoMember mEquipMember = new EquipInfoMember();

    private GameObject[] m_layout_MainUI;

    private DrawCardModule m_drawCardModule;

    // Click Element
    private GameObject m_click_ReturnBack;
    private GameObject m_click_ReturnHomepage;
    private UnityEngine.UI.ScrollRect m_scroll_Machines;

    // 輪播
    private int mNowShowObjNum = 0;
    /// <summary>
    /// Seconds between carousel steps; Awake overwrites this from the DrawMachineShowGapTime
    /// setting.
    /// </summary>
    private float mShowGapTime = 1f;
    /// <summary>
    /// Time.time at which UpdateFreeTip next advances mNowShowObjNum.
    /// </summary>
    private float mNextShowRoleTime;
    /// <summary>
    /// ID of the role, equipment or item last built in the showcase. It is compared with the next
    /// entry so an unchanged entry is not rebuilt. -1 means nothing is shown, and
    /// ShowDrawMachineData resets it to -1 when the display is rebuilt. Role info IDs and equipment
    /// or item IDs share this one field.
    /// </summary>
    private int mLastShowObjID = -1;

    // 刷新
    private float mRefreshTime;
    /// <summary>
    /// LateUpdate refresh period in seconds. mRefreshTime holds the next due time, and
    /// mNeedForceUpdate makes the next LateUpdate run regardless of it.
    /// </summary>
    private float mRefreshGapTime = 1f;
    private bool mNeedForceUpdate;
    /// <summary>
    /// Countdown format text, fetched from game text the first time UpdateDrawList needs it and
    /// reused after that.
    /// </summary>
    private string m_formate_Countdown = string.Empty;

    // Reward
    private UnityEngine.UI.LoopVerticalScrollRect m_scroll_Reward;
    private PreviewModule.PreviewObjData m_drawReward;

    // Role Object
    private SmoothCameraMove m_smoothCameraMove;
    /// <summary>
    /// Render-texture camera group for the 3D showcase. SetFeatureObjs creates it on first use and
    /// OnCloseSetting destroys it.
    /// </summary>
    private GameObject m_group_RTCamera;

    // Animation
    enum eDrawAnima
    {
        /// <summary>
        /// Each value's position selects the matching name in m_tarAniNames, so the two lists must
        /// keep the same order. GetBestWalkOutAnima also compares walkout_lv1 to walkout_lv6 by
        /// this order.
        /// </summary>
        standby,
        interactive,
        Open_One,
        openstandby_lv1,
        close_lv1,
        Open_Ten,
        openstandby_lv2,
        close_lve2,
        walkout_lv1,
        walkout_lv2,
        walkout_lv3,
        walkout_lv4,
        walkout_lv5,
        walkout_lv6,
    }

    /// <summary>
    /// Expense of the draw in progress. OnClick_RequestDraw sets it; Update, OnDrawRes and the
    /// result steps read it.
    /// </summary>
    private DrawExpense m_nowDrawExpense;
    /// <summary>
    /// True from OpenTreasureSwitch until the pull reaches full strength and is released. While it
    /// is true, Update reads the drag gesture.
    /// </summary>
    private bool m_isTreasureOpen = false;

    private GameObject m_sceneObj_Goddess;

    private Animator m_goddessAnimator;
    /// <summary>
    /// Plays animation lists by name and reports finished ones through DoOverAction. It is built
    /// from m_tarAniNames when the scene loads.
    /// </summary>
    private UISpace.AnimatorController m_goddessAnimaCtrller;

    /// <summary>
    /// Animator state names in eDrawAnima order. PlayAnimaState indexes this array with the enum
    /// value, so Open_Ten (5) selects "Open_Ten".
    /// </summary>
    private string[] m_tarAniNames =
    {
        "Standby"
        , "interactive"
        , "Open_One"
        , "openstandby_Lv1"
        , "close_Lv1"
        , "Open_Ten"
        , "openstandby_Lv2"
        , "close_Lv2"
        , "walkout_Lv1"
        , "walkout_Lv2"
        , "walkout_Lv3"
        , "walkout_Lv4"
        , "walkout_Lv5"
        , "walkout_Lv6"
    };

    private RoleShow_UIView m_showRoleUIView;
    /// <summary>
    /// Gate for advancing to the next revealed role. The coroutine sets it true 3.5 seconds after
    /// the role show view's victory callback. A consuming click or the start of a draw-again clears
    /// it.
    /// </summary>
    private bool m_isRolePlayVictoryAnimationOver = false;

    /// <summary>
    /// Set in ShowFinalResult when a drawn role meets the star threshold, so that
    /// OnClick_ConfirmResult calls Check_FiveStarDialog. Only fresh draws reset it, so a chain of
    /// draw-agains keeps an earlier hit.
    /// </summary>
    private bool m_IsShowGiveFiveStarDialog = false;
    // Info In Result
    private DrawMachine m_nowUseDrawMachine;
    /// <summary>
    /// Card backgrounds of the current result, taken from m_unknowBox. They set the card qualities
    /// in OnDrawRes and decide the best walk-out animation.
    /// </summary>
    private List<BackGround> m_lzt_CardBackground;
    private GetObjClass m_getDrawResultObj;
    private UnknowBoxGetNewRole m_unknowBox;
    #endregion

    #region - override methods -

    /// <summary>
    /// OnCreateUI前刻的遊戲資料設定.
    /// </summary>
    public override void OnCreateUISend(params object[] iObject)
    {
        // Only an int in the first position is read; other arguments are ignored, and an empty
        // array leaves the group at -1.
        if (iObject.Length > 0 && iObject[0] is int)//判斷傳入的參數也要注意位置
        {
            mDefMachineGroup = (int)iObject[0];
        }
    }

    /// <summary>
    /// Shared teardown for both close paths. It closes the role show view, sends the OnDestroy
    /// global setting and removes the Goddess_3D scene object. It then destroys the camera group
    /// with DestroyImmediate, so the group is gone within this frame.
    /// </summary>
    private void OnCloseSetting()
    {
        if (m_showRoleUIView != null)
        {
            m_showRoleUIView.OnDirectlyCloseThisUI();
        }

        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, new object[] { eSettingState.OnDestroy });

        Singleton<SceneModule>.Ins.DeleteSceneObj("Goddess_3D");

        if (m_group_RTCamera != null)
        {
            DestroyImmediate(m_group_RTCamera);
            m_group_RTCamera = null;
        }
    }

    /// <summary>
    /// 呼叫Esc按鍵時的對應行為.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        // Teardown runs before the dismiss transition, and the view destroys itself in the dismiss
        // callback.
        OnCloseSetting();

        OnUIDismiss(() =>
        {
            DesrtoyUIView_MySelf();
        });
    }

    public override void OnDirectlyCloseThisUI()
    {
        OnCloseSetting();

        // Unlike OnEscKeyCalled, no dismiss transition runs; the GameObject is destroyed right
        // after teardown.
        Destroy(gameObject);
    }

    public override void OnUIMessage(params object[] iObject)
    {

    }

    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        // Global settings are refreshed for every closing view except the congratulation frame.
        if (iDestroyUIClassType != typeof(Global_CongratulationGet_UIView))
        {
            Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, new object[] { eSettingState.OnUpdate });
        }

        // 刷新倒數時間, 直接刷新Datamodel
        if (mDrawMachineData != null)
        {
            // A closed or changed machine makes the on-screen cells refetch their DrawMachine
            // references. The current machine is then refetched by ID so the checks below read
            // fresh data.
            if (!mDrawMachineData.IsOpen || mDrawMachineData.IsChange)
            {
                if (!mDrawMachineData.IsOpen)
                {
                    Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.UIPhrase.DrawCardUI.drawmachineover));
                }

                UpdateDrawList(true);
                mDrawMachineData = m_drawCardModule.GetDrawMachine(mDrawMachineData.MachineID);
            }
        }

        // May switch to another machine if the current one closed, then redraws the draw buttons
        // for whichever machine is current.
        CheckNowMachineIsOpen();
        ShowDrawCardBtn();
    }
    #endregion

    #region - private methods -
    /// <summary>
    /// Returns enum names with none, max and null removed (case-insensitive), in Enum.GetNames
    /// order. For eDrawMainUI the list starts with Go_3DPlane, so name position i matches enum
    /// value i. The GetGOs lookups in Awake depend on that match.
    /// </summary>
    private string[] EnumToStringArray<T>()
    {
        List<string> namesList = new List<string>();

        foreach (string enumName in System.Enum.GetNames(typeof(T)))
        {
            if (enumName == null) continue;

            string lowerEnumName = enumName.ToString().ToLower();
            if (lowerEnumName != "none" && lowerEnumName != "max" && lowerEnumName != "null")
            {
                namesList.Add(enumName.ToString());
            }
        }

        return namesList.ToArray();
    }

    private void GeneralLoading()
    {
        Singleton<LoadingViewModule>.Ins.Loading(true, false);
    }

    private void Tiploading()
    {
        Singleton<LoadingViewModule>.Ins.TipLoading(true);
    }

    private void Closeloading()
    {
        Singleton<LoadingViewModule>.Ins.Loading(false, false);
    }

    private bool IsLoading()
    {
        return Singleton<LoadingViewModule>.Ins.isLoading;
    }

    /// <summary>
    /// Indexes the Awake layout array by eDrawCard; the enum order must match the three names
    /// passed to GetGOs there.
    /// </summary>
    private GameObject Layout(eDrawCard ieDrawCard)
    {
        return m_layout_MainUI[(int)ieDrawCard];
    }

    private enum eDrawCard
    {
        Draw3DPlane,
        BgL,
        DrawMachines,
    }

    /// <summary>
    /// Each value names a child GameObject found in Awake and indexes mDrawMainUIs by its integer
    /// value. Null and Max are left out of the lookup, so a new member needs a child of the same
    /// name.
    /// </summary>
    public enum eDrawMainUI
    {
        Null = -1,

        Go_3DPlane,
        Go_2DPlane,

        Go_2DBanner,
        Btn_2DBannerDetail,

        Go_RoleInfo,
        Go_EquipInfo,

        Btn_OneDraw,
        Txt_OneDrawCount,
        Go_OneDrawRed,
        Icon_OneDraw,
        Txt_OneDrawCost,
        Txt_OneDrawDesc,
        Txt_OneDrawOtherDesc,
        Icon_OneDrawOther,

        Btn_TenDraw,
        Txt_N_DrawCount,
        Go_TenDrawRed,
        Icon_TenDraw,
        Txt_TenDrawCost,
        Txt_TenDrawDesc,
        Txt_TenDrawOtherDesc,
        Icon_TenDrawOther,

        Btn_ShowAll,
        Go_DrawList,
        Btn_SummonerStore,

        Txt_FreeTip,
        
        Max,
    }

    #region - AutoLoad Methods -
    /// <summary>
    /// Order matters here. mDrawMainUIs and the return and home buttons must exist before
    /// SetDrawOpenOrClose at the end. The role and equip arrays are looked up under their panels,
    /// which come from mDrawMainUIs.
    /// </summary>
    private void Awake()
    {
        #region - 載入Layout -
        m_layout_MainUI = GetGOs(new string[]
        {
            "screen",
            "Bg_MainL",
            "DrawcardMachine",
        });
        #endregion

        m_drawCardModule = Singleton<DrawCardModule>.Ins;

        m_click_ReturnHomepage = CreateHomeButton_AndAutoAddParent();
        m_click_ReturnHomepage.GetComponent<BtnClickEvent>().InputID = "05_10";

        m_click_ReturnBack = CreateReturnButton_AndAutoAddParent();
        ReturnBtnScript returnScript = m_click_ReturnBack.AddComponent<ReturnBtnScript>();
        returnScript.SetReturnBtnTitleName(eSystemIDData.DrawCard);
        returnScript.AddReturnBtnCloseEvent(OnClick_LeaveDrawCard, "05_06");

        #region - m_layout_MainUI -
        m_scroll_Machines = Layout(eDrawCard.DrawMachines).GetComponent<UnityEngine.UI.ScrollRect>();
        #endregion

        mDrawMainUIs = GetGOs(this.transform, EnumToStringArray<eDrawMainUI>());

        if (mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()] != null)
        {
            mRoleInfoMember = new RoleInfoMember();
            mRoleInfoMember.RoleInfoArr = GetGOs(mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()].transform, EnumToStringArray<RoleInfoMember.eRoleInfoObj>());
        }

        if (mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()] != null)
        {
            mEquipMember = new EquipInfoMember();
            mEquipMember.EquipInfoArr = GetGOs(mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()].transform, EnumToStringArray<EquipInfoMember.eEquipInfoObj>());
        }

        mDrawMachineList = mDrawMainUIs[eDrawMainUI.Go_DrawList.GetHashCode()].GetorAddComponent<UnityEngine.UI.LoopVerticalScrollRect>();
        if (mDrawMachineList != null)
        {
            // contentCopy is the hidden template the loop scroll rect receives for its cells;
            // OnUpdateMachineList fills each cell.
            GameObject contentCopyGO = this.GetGO(mDrawMachineList.gameObject.transform, "contentCopy");
            contentCopyGO.SetActive(false);
            mDrawMachineList.InitLoopScrollRect(contentCopyGO, OnUpdateMachineList);
        }

        // Binds the four buttons to OnBtnClick and passes each button's own enum value as data, so
        // one handler can switch on it.
        for (int i = 0; i < mDrawMainUIs.Length; i++)
        {
            eDrawMainUI eType = (eDrawMainUI)i;
            if (eType == eDrawMainUI.Btn_OneDraw ||
                eType == eDrawMainUI.Btn_TenDraw ||
                eType == eDrawMainUI.Btn_SummonerStore ||
                eType == eDrawMainUI.Btn_ShowAll)
            {
                mDrawMainUIs[i].GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(eType, OnBtnClick);
            }
        }

        mDrawMainUIs[eDrawMainUI.Btn_OneDraw.GetHashCode()].GetorAddComponent<BtnClickEvent>().InputID = "05_05";

        // Fide
        if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
        {
            // The 3D showcase starts hidden. Change3DRoleModel shows it once a role model is in
            // place.
            mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
            mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].GetorAddComponent<ModelRotateComponent>();
        }

        mNowShowObjNum = 0;
        mNextShowRoleTime = -1;
        mLastShowObjID = -1;
        // The setting value is divided by 1000, then floored at 1 second: 3000 gives 3 s, while
        // 500 gives 0.5 s and is raised to 1 s.
        mShowGapTime = GetOtherSettingValue(eOtherSettings.DrawMachineShowGapTime) / 1000f;
        if (mShowGapTime <= 1f)
        {
            mShowGapTime = 1f;
        }

        // Shows the browsing parts (background, list, navigation and store button) and sets the
        // store label.
        SetDrawOpenOrClose(true);
    }

    private void Start()
    {
        // Machine data arrives through a callback, and OnSettingDrawMachineData finishes
        // initialization there.
        m_drawCardModule.RequestDrawMachineData(OnSettingDrawMachineData);
    }

    /// <summary>
    /// Cell fill callback for the loop scroll rect; iNum is the list position passed to
    /// GetDrawMachineByNum. Cells for a missing machine, or for one that is closed or lacks a
    /// special item, are deactivated and skipped.
    /// </summary>
    private void OnUpdateMachineList(Transform iTrans, int iNum)
    {
        if (iTrans != null)
        {
            DC_NewListContent listContent = iTrans.gameObject.GetorAddComponent<DC_NewListContent>();

            if (listContent != null)
            {
                // ContentUIs is looked up only while the cell's IsInit reports false.
                if (listContent.IsInit == false)
                {
                    listContent.ContentUIs = GetGOs(iTrans, EnumToStringArray<DC_NewListContent.eUIs>());
                }

                DrawMachine machine = m_drawCardModule.GetDrawMachineByNum(iNum);
                if (machine != null)
                {
                    if (!(machine.IsOpen && machine.IsHasSpecialItem))
                    {
                        iTrans.gameObject.SetActive(false);
                        return;
                    }

                    iTrans.gameObject.SetActive(true);
                    listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Name.GetHashCode()].GetComponent<UnityEngine.UI.Text>().text = machine.GetStr_MachineName();

                    // An empty tip hides the tip's parent container, not just the text.
                    if (string.IsNullOrEmpty(machine.Str_DrawMachingTip))
                    {
                        listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Tip.GetHashCode()].transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        ExtendFunction.SetText(listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Tip.GetHashCode()], machine.Str_DrawMachingTip);
                        listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Tip.GetHashCode()].transform.parent.gameObject.SetActive(true);
                    }

                    // 是否被選
                    if (mDrawMachineData != null)
                    {
                        listContent.ContentUIs[DC_NewListContent.eUIs.Go_Select.GetHashCode()].gameObject.SetActive(mDrawMachineData.MachineID == machine.MachineID);
                    }
                    else
                    {
                        listContent.ContentUIs[DC_NewListContent.eUIs.Go_Select.GetHashCode()].gameObject.SetActive(false);
                    }

                    // machine icon
                    SimpleIcon simpleIcon = listContent.ContentUIs[DC_NewListContent.eUIs.Icon_root.GetHashCode()].GetorAddComponent<SimpleIcon>();
                    // An empty or "-1" group icon skips SetIcon for this cell.
                    if (simpleIcon != null &&
                        machine.SettingData != null &&
                        machine.SettingData.drawMachineGroupID != null &&
                        string.IsNullOrEmpty(machine.SettingData.drawMachineGroupID.groupIcon) == false &&
                        string.Equals(machine.SettingData.drawMachineGroupID.groupIcon, "-1") == false)
                    {
                        simpleIcon.SetIcon(machine.SettingData.drawMachineGroupID.groupIcon);
                    }

                    listContent.DrawMachine = machine;
                    // The click data is the machine ID, so OnDrawMachineClick looks up fresh
                    // machine data by ID.
                    iTrans.gameObject.GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(listContent.DrawMachine.MachineID, OnDrawMachineClick);

                    if (machine.IsHeroDraw())
                    {
                        iTrans.gameObject.GetorAddComponent<BtnClickEvent>().InputID = "05_04";
                    }


                    // 顯示紅色驚嘆號
                    bool isShowOneDrawMachine = GetIsShowOneDrawMachine(machine);
                    // The red dot shows when a roll item can pay for a draw plan that this
                    // machine's drawPlanBSwitch displays. UpdateDrawList later recomputes the dot
                    // with IsCanFreeOrUseRollDraw.
                    bool isShow_N_DrawMachine = GetIsShow_N_DrawMachine(machine);

                    bool isCanUseRollOne = false;
                    bool isCanUseRoll_N = false;

                    if (isShowOneDrawMachine)
                    {
                        DrawMachine.UseDrawItem usedRoll;
                        isCanUseRollOne = listContent.DrawMachine.IsCanDrawUseRoll_OnceDraw(out usedRoll);
                    }
                    if (isShow_N_DrawMachine)
                    {
                        DrawMachine.UseDrawItem usedRoll;
                        isCanUseRoll_N = listContent.DrawMachine.IsCanDrawUseRoll_N_Draw(out usedRoll);
                    }

                    listContent.ContentUIs[DC_NewListContent.eUIs.Go_Red.GetHashCode()].gameObject.SetActive(isCanUseRollOne || isCanUseRoll_N);
                }
                else
                {
                    iTrans.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Refreshes only the selection markers and visibility of the cells on screen, without
    /// refilling them, after the selected machine changes.
    /// </summary>
    public void UpdateNowSelectMachine()
    {
        if (mDrawMachineList != null)
        {
            List<ScrollObjectOnScreen> machineCts = mDrawMachineList.GetScrollObjectsOnScreen();
            if (machineCts != null)
            {
                foreach (ScrollObjectOnScreen ct in machineCts)
                {
                    if (ct != null && ct.objectTransform != null)
                    {
                        DC_NewListContent listContent = ct.objectTransform.gameObject.GetorAddComponent<DC_NewListContent>();
                        // With no machine on either side, nothing can be selected, so the marker
                        // is cleared.
                        if (listContent.DrawMachine == null || mDrawMachineData == null)
                        {
                            listContent.ContentUIs[DC_NewListContent.eUIs.Go_Select.GetHashCode()].SetActive(false);
                            continue;
                        }

                        if (!(listContent.DrawMachine.IsOpen && listContent.DrawMachine.IsHasSpecialItem))
                        {
                            ct.objectTransform.gameObject.SetActive(false);
                            continue;
                        }

                        ct.objectTransform.gameObject.SetActive(true);

                        // 是否被選
                        listContent.ContentUIs[DC_NewListContent.eUIs.Go_Select.GetHashCode()].SetActive(listContent.DrawMachine.MachineID == mDrawMachineData.MachineID);
                    }
                }
            }
        }
    }
    #endregion

    #region - 轉蛋機台資料 -
    /// <summary>
    /// Entry by ID. An unknown ID logs an error and keeps the current display. The same machine
    /// without IsChange returns early, so repeated clicks do not restart the carousel. Otherwise
    /// the machine's change flag is cleared and the display is rebuilt.
    /// </summary>
    public void ShowDrawMachineData(int iMachineID)
    {
        DrawMachine drawMachineData = Singleton<DrawCardModule>.Ins.GetDrawMachine(iMachineID);
        if (drawMachineData == null)
        {
            Debug.LogError(iMachineID + " 的扭蛋機台為空請檢察~!!");
            return;
        }

        if (mDrawMachineData == null)
        {
            mDrawMachineData = drawMachineData;
        }
        // 同一台而且沒有改變資料
        else if (mDrawMachineData.MachineID == drawMachineData.MachineID && drawMachineData.IsChange == false)
        {
            return;
        }

        mDrawMachineData = drawMachineData;
        mDrawMachineData.SetIsChange(false);

        ShowDrawMachineData();
    }

    /// <summary>
    /// Rebuilds the display. The carousel restarts at entry 0 with no last shown ID, and the first
    /// rotation falls due one gap from now.
    /// </summary>
    private void ShowDrawMachineData()
    {
        if (mDrawMachineData == null) return;

        mNowShowObjNum = 0;
        mLastShowObjID = -1;
        mNextShowRoleTime = Time.time + mShowGapTime;

        SetFeatureObjs();
        LoadBanner();
        ShowDrawCardBtn();
    }

    /// <summary>
    /// Hides the banner and its detail button, then downloads the small banner sprite. The banner
    /// reappears only in the callback, and only when both the object and the sprite exist. There
    /// mDrawMachineData is read at download completion: a BigBanner of "-1" clears the clicks, and
    /// any other value becomes the URL passed to the web placard.
    /// </summary>
    public void LoadBanner()
    {
        mDrawMainUIs[eDrawMainUI.Btn_2DBannerDetail.GetHashCode()].SetActive(false);

        string bannerName = mDrawMachineData.SmallBanner;

        mDrawMainUIs[eDrawMainUI.Go_2DBanner.GetHashCode()].SetActive(false);

        // 取得banner
        Singleton<UIPrefabCreatorModule>.Ins.Download_BackendPng_toSprite(bannerName, iSpri =>
        {
            if (mDrawMainUIs[eDrawMainUI.Go_2DBanner.GetHashCode()] != null && iSpri != null)
            {
                UnityEngine.UI.Image banner = GetGO(mDrawMainUIs[eDrawMainUI.Go_2DBanner.GetHashCode()].transform, "Image").GetComponent<UnityEngine.UI.Image>();
                if (banner != null)
                {
                    if (iSpri != null)
                    {
                        banner.sprite = iSpri;
                    }
                    else
                    {
                        Debug.LogError("檔案下載錯誤~!!請檢察");
                    }
                }

                mDrawMainUIs[eDrawMainUI.Go_2DBanner.GetHashCode()].SetActive(true);

                // Big Banner
                if (mDrawMachineData == null || mDrawMachineData.BigBanner.Equals("-1"))
                {
                    mDrawMainUIs[eDrawMainUI.Btn_2DBannerDetail.GetHashCode()].SetActive(false);
                    mDrawMainUIs[eDrawMainUI.Go_2DBanner.GetHashCode()].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = null;
                }
                else
                {
                    mDrawMainUIs[eDrawMainUI.Btn_2DBannerDetail.GetHashCode()].SetActive(true);
                    mDrawMainUIs[eDrawMainUI.Btn_2DBannerDetail.GetHashCode()].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = ClickBannerEvent;
                    mDrawMainUIs[eDrawMainUI.Go_2DBanner.GetHashCode()].GetorAddComponent<BtnClickEvent>().OnBtnClickCall = ClickBannerEvent;
                }
            }
        });
    }

    /// <summary>
    /// AlphaLoading covers creation of the placard view and closes in its callback. The big banner
    /// string is passed as the creation argument.
    /// </summary>
    private void ClickBannerEvent()
    {
        if (mDrawMachineData == null) return;

        string url = mDrawMachineData.BigBanner;

        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);

        // use web placard
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<WebPlacard_MainUI>("Placard_MainUI", iWebPlacard =>
        {
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        }
        , url);
    }

    /// <summary>
    /// The single draw shows for AllOpen or OpenPlanA, and GetIsShow_N_DrawMachine shows the
    /// multi-draw for AllOpen or OpenPlanB. AllClose, or any other value, hides both. A null
    /// machine hides the plan.
    /// </summary>
    private bool GetIsShowOneDrawMachine(DrawMachine iMachine)
    {
        bool isShowOneDrawMachine = false;

        if (iMachine == null) return isShowOneDrawMachine;

        isShowOneDrawMachine = iMachine.SettingData.drawPlanBSwitch == DrawCardModule.eDrawCardSwitch.AllOpen.GetHashCode()
            || iMachine.SettingData.drawPlanBSwitch == DrawCardModule.eDrawCardSwitch.OpenPlanA.GetHashCode();

        return isShowOneDrawMachine;
    }

    private bool GetIsShow_N_DrawMachine(DrawMachine iMachine)
    {
        bool isShow_N_DrawMachine = false;

        if (iMachine == null) return isShow_N_DrawMachine;

        isShow_N_DrawMachine = iMachine.SettingData.drawPlanBSwitch == DrawCardModule.eDrawCardSwitch.AllOpen.GetHashCode()
            || iMachine.SettingData.drawPlanBSwitch == DrawCardModule.eDrawCardSwitch.OpenPlanB.GetHashCode();

        return isShow_N_DrawMachine;
    }

    /// <summary>
    /// Refetches the current machine by ID. If it vanished, closed or lost its special item, the
    /// first machine in DrawMachineLzt that is open and has a special item is selected.
    /// mDrawMachineData is nulled first so the selection is treated as new. If no machine
    /// qualifies, nothing changes. A still-valid machine with IsChange set is redisplayed.
    /// </summary>
    public void CheckNowMachineIsOpen()
    {
        if (mDrawMachineData == null) return;

        mDrawMachineData = m_drawCardModule.GetDrawMachine(mDrawMachineData.MachineID);

        if (mDrawMachineData == null || mDrawMachineData.IsOpen == false || !mDrawMachineData.IsHasSpecialItem)
        {
            for (int i = 0; i < m_drawCardModule.DrawMachineLzt.Count; i++)
            {
                if (m_drawCardModule.DrawMachineLzt[i] != null && m_drawCardModule.DrawMachineLzt[i].IsOpen && m_drawCardModule.DrawMachineLzt[i].IsHasSpecialItem)
                {
                    mDrawMachineData = null;
                    mNowShowObjNum = i;
                    OnDrawMachineClick(true, m_drawCardModule.DrawMachineLzt[i].MachineID);
                    break;
                }
            }
        }
        else if (mDrawMachineData.IsChange == true)
        {
            OnDrawMachineClick(true, mDrawMachineData.MachineID);
        }
    }

    /// <summary>
    /// Builds both draw buttons from the current machine. For the single draw the cost text prefers
    /// a free draw, then a usable roll item, then the regular cost; the multi-draw has no free
    /// option. Tips that are empty or "-1" hide their container. The red dots mark a usable roll
    /// item, or a free single draw.
    /// </summary>
    public void ShowDrawCardBtn()
    {
        if (mDrawMachineData == null || mDrawMachineData.SettingData == null) return;

        bool isShowOneDrawMachine = GetIsShowOneDrawMachine(mDrawMachineData);
        bool isShow_N_DrawMachine = GetIsShow_N_DrawMachine(mDrawMachineData);

        string costStr = string.Empty;
        string costIcon = string.Empty;

        #region 1抽設定
        // 單抽顯示介面
        if (isShowOneDrawMachine == false)
        {
            mDrawMainUIs[eDrawMainUI.Btn_OneDraw.GetHashCode()].transform.parent.gameObject.SetActive(false);
            mDrawMainUIs[eDrawMainUI.Go_OneDrawRed.GetHashCode()].transform.gameObject.SetActive(false);
            mDrawMainUIs[eDrawMainUI.Txt_OneDrawDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
            mDrawMainUIs[eDrawMainUI.Txt_OneDrawOtherDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            mDrawMainUIs[eDrawMainUI.Btn_OneDraw.GetHashCode()].transform.parent.gameObject.SetActive(true);

            // Desc1
            if (string.IsNullOrEmpty(mDrawMachineData.Str_OneDrawTip) ||
                mDrawMachineData.Str_OneDrawTip.Length == 0 ||
                mDrawMachineData.Str_OneDrawTip.Equals("-1"))
            {
                mDrawMainUIs[eDrawMainUI.Txt_OneDrawDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                mDrawMainUIs[eDrawMainUI.Txt_OneDrawDesc.GetHashCode()].transform.parent.gameObject.SetActive(true);
                mDrawMainUIs[eDrawMainUI.Txt_OneDrawDesc.GetHashCode()].GetComponent<UnityEngine.UI.Text>().text = Utility.GetTextByNewLineSymbol(mDrawMachineData.Str_OneDrawTip);
            }

            // Desc2
            if (string.IsNullOrEmpty(mDrawMachineData.Str_OneDrawGetOtherItemName) ||
                mDrawMachineData.Str_OneDrawGetOtherItemName.Length == 0 ||
                mDrawMachineData.Str_OneDrawGetOtherItemName.Equals("-1"))
            {
                mDrawMainUIs[eDrawMainUI.Txt_OneDrawOtherDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                mDrawMainUIs[eDrawMainUI.Txt_OneDrawOtherDesc.GetHashCode()].transform.parent.gameObject.SetActive(true);
                mDrawMainUIs[eDrawMainUI.Txt_OneDrawOtherDesc.GetHashCode()].GetComponent<UnityEngine.UI.Text>().text = (mDrawMachineData.Str_OneDrawGetOtherItemName);

                // An item ID of 0 or less means the button shows no extra item icon.
                if (mDrawMachineData.OneDrawGetOtherItemID <= 0)
                {
                    mDrawMainUIs[eDrawMainUI.Icon_OneDrawOther.GetHashCode()].transform.gameObject.SetActive(false);
                }
                else
                {
                    Item oneDrawItem = new Item(mDrawMachineData.OneDrawGetOtherItemID);
                    if (oneDrawItem != null)
                    {
                        mDrawMainUIs[eDrawMainUI.Icon_OneDrawOther.GetHashCode()].GetorAddComponent<SimpleIcon>().SetIcon(oneDrawItem.ItemDataSetting.uiAssetID.ToString());
                        mDrawMainUIs[eDrawMainUI.Icon_OneDrawOther.GetHashCode()].transform.gameObject.SetActive(true);
                    }
                    else
                    {
                        mDrawMainUIs[eDrawMainUI.Icon_OneDrawOther.GetHashCode()].transform.gameObject.SetActive(false);
                    }
                }
            }

            // 顯示紅色驚嘆號
            bool isCanUseRoll = false;
            bool isCanFreeDraw = false;

            if (mDrawMachineData.IsCanFreeDraw())
            {
                // 單抽有免費抽
                costStr = GetGameText(eGameText.UIPhrase.Global.free);
                if (mDrawMachineData.GetCostItem_OnceDraw() != null)
                {
                    costIcon = mDrawMachineData.GetCostItem_OnceDraw().uiAssetID;
                }
                isCanFreeDraw = true;
            }
            else
            {
                DrawMachine.UseDrawItem usedRoll;
                isCanUseRoll = mDrawMachineData.IsCanDrawUseRoll_OnceDraw(out usedRoll);

                // 單抽有指定用超捲抽
                if (isCanUseRoll)
                {
                    // 指定使用超捲抽
                    costStr = usedRoll.FormatCount;
                    if (usedRoll.ItemSetting != null)
                    {
                        costIcon = usedRoll.ItemSetting.uiAssetID;
                    }
                }
                else
                {
                    // 使用物品券扣
                    costStr = mDrawMachineData.GetCost_OnceDraw().ToString();
                    if (mDrawMachineData.GetCostItem_OnceDraw() != null)
                    {
                        costIcon = mDrawMachineData.GetCostItem_OnceDraw().uiAssetID;
                    }
                }
            }

            mDrawMainUIs[eDrawMainUI.Txt_OneDrawCost.GetHashCode()].GetComponent<UnityEngine.UI.Text>().text = costStr;
            // The count label uses the drawbuy phrase with the machine's single-draw count.
            ExtendFunction.SetText(mDrawMainUIs[eDrawMainUI.Txt_OneDrawCount.GetHashCode()], eGameText.UIPhrase.DrawCardUI.drawbuy, mDrawMachineData.GetDrawTimes_OnceDraw());

            if (!string.IsNullOrEmpty(costIcon))
            {
                mDrawMainUIs[eDrawMainUI.Icon_OneDraw.GetHashCode()].GetorAddComponent<SimpleIcon>().SetIcon(costIcon);
            }

            mDrawMainUIs[eDrawMainUI.Go_OneDrawRed.GetHashCode()].transform.gameObject.SetActive(isCanUseRoll || isCanFreeDraw);
        }
        #endregion

        #region 十抽設定
        // 十抽顯示介面
        if (isShow_N_DrawMachine == false)
        {
            mDrawMainUIs[eDrawMainUI.Btn_TenDraw.GetHashCode()].transform.parent.gameObject.SetActive(false);
            mDrawMainUIs[eDrawMainUI.Go_TenDrawRed.GetHashCode()].transform.gameObject.SetActive(false);
            mDrawMainUIs[eDrawMainUI.Txt_TenDrawDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
            mDrawMainUIs[eDrawMainUI.Txt_TenDrawOtherDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
        }
        else
        {
            mDrawMainUIs[eDrawMainUI.Btn_TenDraw.GetHashCode()].transform.parent.gameObject.SetActive(true);

            // Desc1
            if (string.IsNullOrEmpty(mDrawMachineData.Str_N_DrawTip) ||
                mDrawMachineData.Str_N_DrawTip.Length == 0 ||
                mDrawMachineData.Str_N_DrawTip.Equals("-1"))
            {
                mDrawMainUIs[eDrawMainUI.Txt_TenDrawDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                mDrawMainUIs[eDrawMainUI.Txt_TenDrawDesc.GetHashCode()].transform.parent.gameObject.SetActive(true);
                mDrawMainUIs[eDrawMainUI.Txt_TenDrawDesc.GetHashCode()].GetComponent<UnityEngine.UI.Text>().text = Utility.GetTextByNewLineSymbol(mDrawMachineData.Str_N_DrawTip);
            }

            // Desc2
            if (string.IsNullOrEmpty(mDrawMachineData.Str_N_DrawGetOtherItemName) ||
                mDrawMachineData.Str_N_DrawGetOtherItemName.Length == 0 ||
                mDrawMachineData.Str_N_DrawGetOtherItemName.Equals("-1"))
            {
                mDrawMainUIs[eDrawMainUI.Txt_TenDrawOtherDesc.GetHashCode()].transform.parent.gameObject.SetActive(false);
            }
            else
            {
                mDrawMainUIs[eDrawMainUI.Txt_TenDrawOtherDesc.GetHashCode()].transform.parent.gameObject.SetActive(true);
                mDrawMainUIs[eDrawMainUI.Txt_TenDrawOtherDesc.GetHashCode()].GetComponent<UnityEngine.UI.Text>().text = (mDrawMachineData.Str_N_DrawGetOtherItemName);

                if (mDrawMachineData.N_DrawGetOtherItemID <= 0)
                {
                    mDrawMainUIs[eDrawMainUI.Icon_TenDrawOther.GetHashCode()].transform.gameObject.SetActive(false);
                }
                else
                {
                    Item ntimesItem = new Item(mDrawMachineData.N_DrawGetOtherItemID);
                    if (ntimesItem != null)
                    {
                        mDrawMainUIs[eDrawMainUI.Icon_TenDrawOther.GetHashCode()].GetorAddComponent<SimpleIcon>().SetIcon(ntimesItem.ItemDataSetting.uiAssetID.ToString());
                        mDrawMainUIs[eDrawMainUI.Icon_TenDrawOther.GetHashCode()].transform.gameObject.SetActive(true);
                    }
                    else
                    {
                        mDrawMainUIs[eDrawMainUI.Icon_TenDrawOther.GetHashCode()].transform.gameObject.SetActive(false);
                    }
                }
            }

            // 顯示紅色驚嘆號
            DrawMachine.UseDrawItem usedRoll;
            bool isCanUseRoll = mDrawMachineData.IsCanDrawUseRoll_N_Draw(out usedRoll);

            if (isCanUseRoll)
            {
                // N捲 指定使用超捲抽
                costStr = usedRoll.FormatCount;
                if (usedRoll.ItemSetting != null)
                {
                    costIcon = usedRoll.ItemSetting.uiAssetID;
                }
            }
            else
            {
                // N捲 使用物品券扣
                costStr = mDrawMachineData.GetCost_N_Draw().ToString();
                if (mDrawMachineData.GetCostItem_N_Draw() != null)
                {
                    costIcon = mDrawMachineData.GetCostItem_N_Draw().uiAssetID;
                }
            }

            mDrawMainUIs[eDrawMainUI.Txt_TenDrawCost.GetHashCode()].GetComponent<UnityEngine.UI.Text>().text = costStr;
            ExtendFunction.SetText(mDrawMainUIs[eDrawMainUI.Txt_N_DrawCount.GetHashCode()], eGameText.UIPhrase.DrawCardUI.drawbuy, mDrawMachineData.GetDrawTimes_N_Draw());
            if (!string.IsNullOrEmpty(costIcon))
            {
                mDrawMainUIs[eDrawMainUI.Icon_TenDraw.GetHashCode()].GetorAddComponent<SimpleIcon>().SetIcon(costIcon);
            }

            mDrawMainUIs[eDrawMainUI.Go_TenDrawRed.GetHashCode()].transform.gameObject.SetActive(isCanUseRoll);
        }
        #endregion
    }

    private void OnBtnClick(bool iStatus, eDrawMainUI iType)
    {
        switch (iType)
        {
            case eDrawMainUI.Btn_ShowAll:
                PlaySE("01_ClickInto");
                // ShowAll does nothing without a selected machine, though the click sound has
                // already played.
                if (mDrawMachineData == null) return;

                Singleton<LoadingViewModule>.Ins.Loading(true, false);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DrawCardReward_UIView>("Drawcard_Rewards", (_drawReward) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false, false);
                    if (_drawReward != null)
                    {
                        _drawReward.InitReviewObject(mDrawMachineData);
                    }
                });

                break;
            case eDrawMainUI.Btn_OneDraw:
            case eDrawMainUI.Btn_TenDraw:
                PlaySE("01_ClickInto");
                // Both draw buttons build a DrawExpense for the current machine with this view as
                // owner, then share the request path.
                DrawExpense drawExpense = null;
                if (iType == eDrawMainUI.Btn_OneDraw)
                {
                    drawExpense = DrawMachineUI.Create_OnceDrawExpense(mDrawMachineData, this);
                }
                else
                {
                    drawExpense = DrawMachineUI.Create_N_DrawExpense(mDrawMachineData, this);
                }
                OnClick_RequestDraw(drawExpense);
                break;
            // The store button ignores the selected machine and opens the DrawcardStore page.
            case eDrawMainUI.Btn_SummonerStore:
                GeneralLoading();

                // 各轉蛋機台商城不同
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Store_UIView>("Store_Main", (iUIView) =>
                {
                    Closeloading();
                }, eStoreSettingsData.DrawcardStore);

                break;
        }
    }

    /// <summary>
    /// 當再來一次完成的 Event.
    /// </summary>
    public void OnDrawResEvent()
    {

    }

    public void OnReturnToMainUI()
    {

    }

    // =================

    private void OnDrawMachineClick(bool iStatus, int iMachineID)
    {
        // Makes the next LateUpdate refresh the list and the free tip at once instead of waiting
        // for the refresh period.
        mNeedForceUpdate = true;
        ShowDrawMachineData(iMachineID);

        UpdateNowSelectMachine();
    }

    /// <summary>
    /// Builds the showcase for the current carousel entry and wraps mNowShowObjNum to 0 when it
    /// passes the feature count; with 3 featured roles, an index of 3 shows entry 0. Role machines
    /// use the render camera and role panel; equipment and item machines use a 2D icon with the
    /// info panel. A Null feature type hides every part, and a missing machine hides only the 3D
    /// parts.
    /// </summary>
    private void SetFeatureObjs()
    {
        if (mDrawMachineData == null)
        {
            if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
            }

            if (m_group_RTCamera != null)
            {
                m_group_RTCamera.SetActive(false);
            }
            return;
        }

        DrawMachine.eDrawMahcineFeatureType featType = mDrawMachineData.Get_FeatureType();

        // none
        if(featType == DrawMachine.eDrawMahcineFeatureType.Null)
        {
            if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
            }

            if (m_group_RTCamera != null)
            {
                m_group_RTCamera.SetActive(false);
            }

            if (mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()].SetActive(false);
            }

            if (mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()].SetActive(false);
            }

            if (mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()].SetActive(false);
            }

            return;
        }

        // role
        if (featType == DrawMachine.eDrawMahcineFeatureType.Role)
        {
            // Equip
            if (mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()].SetActive(false);
            }

            if (mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()].SetActive(false);
            }

            #region 3D
            // 取得role
            List<RoleMain> featureRole = mDrawMachineData.GetLzt_FeatureRoles();
            if (featureRole == null || featureRole.Count == 0)
            {
                if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
                {
                    mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
                }

                if (m_group_RTCamera != null)
                {
                    m_group_RTCamera.SetActive(false);
                }

                return;
            }
            // check idx
            int maxCount = featureRole.Count;
            if (mNowShowObjNum >= maxCount)
            {
                mNowShowObjNum = 0;
            }

            if (maxCount > 0)
            {
                // With the camera already built, both 3D parts are hidden here. Change3DRoleModel
                // shows them again, at once for the same role or after a new model loads.
                if (m_group_RTCamera != null)
                {
                    m_group_RTCamera.SetActive(false);

                    if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
                    {
                        mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
                    }
                    Change3DRoleModel(featureRole[mNowShowObjNum]);
                }
                else
                {
                    // First role showcase: the camera group is created through a callback. Its
                    // render texture goes to the Go_3DPlane RawImage, and its camera target is set
                    // to root_hero before Change3DRoleModel, which needs m_smoothCameraMove. The
                    // parts are hidden right after that call, and the model-load callback shows
                    // them.
                    Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Drawcard", iRTCamera =>
                    {
                        m_group_RTCamera = iRTCamera;

                        // 設定Camera
                        Camera camera = GetGO(iRTCamera.transform, "RTCamera_Drawcard").GetComponent<Camera>();
                        mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].GetComponent<RawImage>().texture = camera.targetTexture;
                        m_smoothCameraMove = camera.GetComponent<SmoothCameraMove>();
                        m_smoothCameraMove.target = GetGO(iRTCamera.transform, "root_hero").transform;
                        Change3DRoleModel(featureRole[mNowShowObjNum]);

                        m_group_RTCamera.SetActive(false);

                        if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
                        {
                            mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
                        }
                    });
                }

                if (mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()] != null)
                {
                    mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()].SetActive(true);
                }

                // The role text panel is refilled on every carousel step, even when the 3D model
                // is reused.
                mRoleInfoMember.SetInfo(featureRole[mNowShowObjNum]);
            }
            #endregion
        }
        else if(featType == DrawMachine.eDrawMahcineFeatureType.Equip)
        {
            // 3D
            if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
            }

            if (m_group_RTCamera != null)
            {
                m_group_RTCamera.SetActive(false);
            }

            // role info
            if (mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()].SetActive(false);
            }

            // equip info
            if (mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()].SetActive(true);
            }

            #region 2D
            // 取得 equip
            List<Equip> equips = mDrawMachineData.GetLzt_FeatureEquips();
            if (equips == null || equips.Count == 0)
            {
                if (mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()] != null)
                {
                    mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()].SetActive(false);
                }

                return;
            }
            // check idx
            if (mNowShowObjNum >= equips.Count)
            {
                mNowShowObjNum = 0;
            }

            // 防止多個gameObject
            if (equips[mNowShowObjNum].equipID != mLastShowObjID)
            {
                // Only a different equipment ID rebuilds the icon and panel, so a single featured
                // entry does not create a new icon on each rotation.
                Singleton<GlobalIconModule>.Ins.GetEquipIcon(equips[mNowShowObjNum], (iEquip, iEquipIcon) =>
                {
                    if (iEquipIcon != null)
                    {
                        Utility.AddChild_OnlyMe(iEquipIcon.gameObject, mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()]);
                    }

                    if (mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()] != null)
                    {
                        mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()].SetActive(true);
                    }
                });

                mEquipMember.SetInfo(equips[mNowShowObjNum]);
            }
            mLastShowObjID = equips[mNowShowObjNum].equipID;
            #endregion
        }
        else if (featType == DrawMachine.eDrawMahcineFeatureType.Item)
        {
            // 3D
            if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(false);
            }

            if (m_group_RTCamera != null)
            {
                m_group_RTCamera.SetActive(false);
            }

            // role info
            if (mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_RoleInfo.GetHashCode()].SetActive(false);
            }

            // equip info
            if (mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_EquipInfo.GetHashCode()].SetActive(true);
            }

            #region 2D
            // 取得 item
            List<Item> _items = mDrawMachineData.GetLzt_FeatureItems();
            if (_items == null || _items.Count == 0)
            {
                if (mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()] != null)
                {
                    mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()].SetActive(false);
                }

                return;
            }
            // check idx
            if (mNowShowObjNum >= _items.Count)
            {
                mNowShowObjNum = 0;
            }

            // 防止多個gameObject
            if (_items[mNowShowObjNum].itemID != mLastShowObjID)
            {
                Singleton<GlobalIconModule>.Ins.GetItemIcon(_items[mNowShowObjNum], (iItem, iItemIcon) =>
                {
                    if (iItemIcon != null)
                    {
                        Utility.AddChild_OnlyMe(iItemIcon.gameObject, mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()]);
                    }

                    if (mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()] != null)
                    {
                        mDrawMainUIs[eDrawMainUI.Go_2DPlane.GetHashCode()].SetActive(true);
                    }
                });

                mEquipMember.SetInfo(_items[mNowShowObjNum]);
            }
            mLastShowObjID = _items[mNowShowObjNum].itemID;
            #endregion
        }
    }

    /// <summary>
    /// Requires m_group_RTCamera and m_smoothCameraMove to exist. The same RoleInfoID as last time
    /// only reactivates the view. Otherwise the model is created at the role's star level, parented
    /// under the camera target, positioned by RoleModelSize and handed to ModelRotateComponent, and
    /// then the view is shown.
    /// </summary>
    private void Change3DRoleModel(RoleMain iReviewRole)
    {
        if (mLastShowObjID == iReviewRole.RoleInfoID)
        {
            m_group_RTCamera.SetActive(true);

            if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(true);
            }

            return;
        }
        mLastShowObjID = iReviewRole.RoleInfoID;

        Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(iReviewRole.RoleModelID, iReviewRole.StarLv, (i3DRoleModel) =>
        {
            Utility.AddChild_OnlyMe(i3DRoleModel, m_smoothCameraMove.target.gameObject);

            // 設定角色在展示位置
            RoleModelSize roleModelSize = new RoleModelSize(i3DRoleModel);
            Vector3 outRotation;
            Vector3 outPos = roleModelSize.GetModelPos_OutRotate(out outRotation);
            m_smoothCameraMove.SetPosAndRotation(outPos, outRotation);

            m_group_RTCamera.SetActive(true);

            if (mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()] != null)
            {
                mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].SetActive(true);
                mDrawMainUIs[eDrawMainUI.Go_3DPlane.GetHashCode()].GetorAddComponent<ModelRotateComponent>().SetRotateModel(i3DRoleModel, 10f);
            }
        }, false);
    }
    #endregion

    #region - 選擇抽獎數量 -
    /// <summary>
    /// Draw-again entry from the congratulation frame; the expense arrives with IsDrawAgain set by
    /// DrawAgain_DrawClz.
    /// </summary>
    private void OnClick_DrawAgainFromGlobalUI(DrawExpense iDrawExpense)
    {
        OnClick_RequestDraw(iDrawExpense);
    }

    /// <summary>
    /// 點擊各種方式抽卡的Button，[進行請求抽卡]
    /// </summary>
    private void OnClick_RequestDraw(DrawExpense iDrawExpense)
    {
        // 重置現實在Global_UI視窗抽卡訊息.
        if (iDrawExpense.IsDrawAgain == false)
        {
            // Only a fresh draw clears the five-star flag, so a hit earlier in a chain of
            // draw-agains still triggers the dialog at the end.
            m_IsShowGiveFiveStarDialog = false;
        }

        PlaySE("01_ClickInto");

        // 背包已滿
        if (Singleton<EquipModule>.Ins.IsEquipBagFull())
        {
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                GetGameText(eGameText.DialogSentence.message_equip_bag_full),
                GetGameText(eGameText.DialogSentence.message_equip_bag_full));
            return;
        }
        if (Singleton<ItemModule>.Ins.isItemBagFull())
        {
            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(
                GetGameText(eGameText.DialogSentence.message_item_bag_full),
                GetGameText(eGameText.DialogSentence.message_item_bag_full));
            return;
        }

        // The draw is blocked only when it is not a free single draw, no roll item can pay, and
        // the cost item is missing or short. A multi-draw costing 3000 against 2500 held is
        // blocked; a single draw with a free draw ready passes. Diamond and coin shortages open
        // the buy window, and other items show a failure hint.
        DrawMachine machineValue = m_drawCardModule.GetDrawMachine(iDrawExpense.DrawMachineId);
        DrawMachine.UseDrawItem usedRoll;
        int drawTimes = machineValue.GetDrawTimes(iDrawExpense.eDrawType);

        Item item = null;
        if (iDrawExpense.CostItem != null)
        {
            item = Singleton<ItemModule>.Ins.GetItem(iDrawExpense.CostItem.itemID);
        }

        // 物品不足, 免費抽使用
        if (((drawTimes == 1 && !machineValue.IsCanFreeDraw()) ||
             (drawTimes > 1)) &&
            (!machineValue.IsCanDrawUseRollBy(iDrawExpense.eDrawType, out usedRoll) &&
             (item == null ||
             iDrawExpense.DrawCost > item.amount)))
        {
            // 物品不足時, 彈跳購買視窗
            ItemData ItemData = iDrawExpense.CostItem;

            if (ItemData == null)
            {
                HintViewMessge(GetGameText(eGameText.UIPhrase.HintTip.tip_sth_failure, string.Empty));
            }
            else if (ItemData.IsDiamond())
            {
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
            }
            else if (ItemData.IsCoin())
            {
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
            }
            else
            {
                HintViewMessge(GetGameText(eGameText.UIPhrase.HintTip.tip_sth_failure, iDrawExpense.CostItem.name));
            }
        }
        else
        {
            ///////////////////////////////////////////////
            // 初始化要求抽獎前的準備.
            ///////////////////////////////////////////////
            if (iDrawExpense.IsDrawAgain)
            {
                // A draw-again closes the congratulation frame and leaves the scene as it is. A
                // first draw enables the pull gesture and shows the tip loading screen.
                Singleton<UIViewStackModule>.Ins.Call_DirectlyDestroyUI(new List<System.Type>() { typeof(Global_CongratulationGet_UIView) });
                GeneralLoading();
            }
            else
            {
                OpenTreasureSwitch();
                Tiploading();
            }

            m_nowUseDrawMachine = machineValue;
            m_nowDrawExpense = iDrawExpense;

            // The browsing UI, Esc, broadcasts and the global info stay off until
            // OnClick_ConfirmResult restores them.
            SetDrawOpenOrClose(false);

            // ESC禁能.
            Singleton<UIViewStackModule>.Ins.EscKeyEnable = false;

            // 關閉每隔1分鐘的跑馬燈訊息出現.
            Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;
            // 關閉右上角的角色資訊.
            Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.CloseInfoAndChat);

            // The request is sent only once the scene is ready. OnDrawRes receives the result, and
            // OnClick_ConfirmResult is passed as the second callback.
            OnCreateOrActiveTreasure(() =>
            {
                PlayStageInitialState();

                m_drawCardModule.RequestDrawReward(iDrawExpense, OnDrawRes, OnClick_ConfirmResult);
            });
        }
    }

    #endregion - 選擇抽獎數量 -

    #region - ReCall Methods -
    /// <summary>
    /// 再來一次時, 重新建構新的請求結構
    /// </summary>
    private DrawExpense DrawAgain_DrawClz()
    {
        // Rebuilds an expense of the same draw type from the current machine and owner view. Any
        // type other than N_Draw falls back to a single draw.
        DrawExpense drawAgainExpense;

        switch (m_nowDrawExpense.eDrawType)
        {
            case eDrawPlane.SingleDraw:
            default:
                drawAgainExpense = DrawMachineUI.Create_OnceDrawExpense(m_nowUseDrawMachine, GetNowUseMachineUI());
                break;
            case eDrawPlane.N_Draw:
                drawAgainExpense = DrawMachineUI.Create_N_DrawExpense(m_nowUseDrawMachine, GetNowUseMachineUI());
                break;
        }
        drawAgainExpense.IsDrawAgain = true;

        return drawAgainExpense;
    }

    /// <summary>
    /// The owner view stored in the expense; the expenses built in this class pass this view.
    /// </summary>
    private DrawCard_New2UIView GetNowUseMachineUI()
    {
        return m_nowDrawExpense.NewMachineUI;
    }
    #endregion

    #region - ClickAction -

    /// <summary>
    /// Writes InputID only when it differs from the current value.
    /// </summary>
    private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        BtnClickEvent btnClick = iClickGo.GetorAddComponent<BtnClickEvent>();
        if (btnClick.InputID != iInputId)
        {
            btnClick.InputID = iInputId;
        }

        return btnClick;
    }

    /// <summary>
    /// Binds iClickAction with iSwitchData through a button whose InputID is set to "-1". iInputId
    /// is passed separately to SetBtnClick_CallWithCustomObj.
    /// </summary>
    private void SetClickComponent<T>(GameObject iClickGo, System.Action<T> iClickAction, T iSwitchData, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(iClickGo, "-1").SetBtnClick_CallWithCustomObj(iSwitchData, (bool iBool, T iData) =>
        {
            iClickAction(iData);
        }, iInputId);
    }

    #endregion

    #region - Draw Animation Methods -
    #region - Call AnimaFunc Methods -

    /// <summary>
    /// Finishes initialization once machine data arrives. An empty list logs an error and ends
    /// initialization. The opener's group is tried once and reset to -1, with the first machine as
    /// fallback. The list is sized and refilled from the top, and mDrawMachineData is nulled so the
    /// chosen machine rebuilds the display.
    /// </summary>
    private void OnSettingDrawMachineData(List<DrawMachine> iLzt_DrawMachine)
    {
        // 防止到藥丸, 就直接跳出.
        if (m_drawCardModule.DrawMachineLzt == null || m_drawCardModule.DrawMachineLzt.Count == 0)
        {
            Debug.LogError("當前沒有任何轉蛋機 請檢查~!!");
            UIInitEnd();
            return;
        }

        DrawMachine tarMachine = null;
        if (mDefMachineGroup > 0)
        {
            tarMachine = m_drawCardModule.GetDrawMachineByGroup(mDefMachineGroup);
        }
        mDefMachineGroup = -1;

        if (tarMachine == null)
        {
            tarMachine = m_drawCardModule.GetDrawMachineByNum(0);
        }

        int machiceCount = m_drawCardModule.DrawMachineLzt.Count;
        if (mDrawMachineList != null)
        {
            mDrawMachineList.totalCount = machiceCount;
            mDrawMachineList.RefillCells(0);
        }

        mDrawMachineData = null;
        OnDrawMachineClick(true, tarMachine.MachineID);

        UIInitEnd();
    }

    /// <summary>
    /// Drag state for the pull gesture. MouseInput records the press and current positions, and
    /// Update turns their vertical difference into m_interPow.
    /// </summary>
    private bool isMouseDown = false;
    private bool isMouseUp = false;
    private Vector2 m_starPos = new Vector2();
    private Vector2 m_screenPos = new Vector2();
    /// <summary>
    /// Drag distance for full strength, a quarter of screen height: 270 pixels on a 1080-pixel
    /// screen.
    /// </summary>
    private float FingureOnDistance = Screen.height / 4f;
    private float m_interPow;

    /// <summary>
    /// Ascending m_interPow thresholds for the pull-chain sound steps. IsPlaySE_PullChain moves
    /// m_counter_pullStep across them one step per call.
    /// </summary>
    private List<float> m_chain_Sound_Float = new List<float>
    {
        0.01f
        ,0.2f
        ,0.4f
        ,0.6f
        ,0.8f
        ,1f
    };

    private byte m_counter_pullStep = 0;

    /// <summary>
    /// While the pull is open and this is not a draw-again, dragging down raises m_interPow. A
    /// 135-pixel drag against a 270-pixel full distance gives 0.5, which feeds the Animator's
    /// InterPower. After a release below 1, the value drops by 0.05 per frame until it falls below
    /// 0. Releasing at 1 or more triggers the open in MouseInput.
    /// </summary>
    private void Update()
    {
        // 偵測滑動事件.
        if (m_isTreasureOpen)
        {
            MouseInput();

            // 判斷滑動面板事件.
            if (m_nowDrawExpense.IsDrawAgain == false && IsLoading() == false)
            {
                if (isMouseUp == false)
                {
                    if (isMouseDown && m_goddessAnimator != null && m_sceneObj_Goddess.activeSelf)
                    {
                        // 儲存位移量後.
                        m_interPow = (m_starPos.y - m_screenPos.y) / FingureOnDistance;
                        // Animator來拉彈簧.
                        m_goddessAnimator.SetFloat("InterPower", m_interPow);
                    }
                }
                else // isMouseUp == true
                {
                    if (m_interPow < 1)
                    {
                        if (m_interPow >= 0)
                            m_interPow = m_interPow - 0.05f;
                        if (m_goddessAnimator != null && m_sceneObj_Goddess.activeSelf)
                            m_goddessAnimator.SetFloat("InterPower", m_interPow);
                    }
                }

                // 當步驟發生變化時, 播放聲音
                if (IsPlaySE_PullChain(m_interPow))
                {
                    if (m_interPow >= 1)
                    {
                        PlaySE("gacha_pullB");
                    }
                    else
                    {
                        PlaySE_PullChain();
                    }
                }
            }
        }
    }

    private void PlaySE_PullChain()
    {
        PlaySE("gacha_pullA");
    }

    /// <summary>
    /// Moves the step counter by at most one threshold per call and reports whether it changed.
    /// From step 0 at power 0.25, the first call passes 0.01 to reach step 1 and the next passes
    /// 0.2 to reach step 2. After that, 0.4 is not reached and 0.25 is not at or below 0.2, so the
    /// step stays. Falling to 0.2 or less steps it back down.
    /// </summary>
    private bool IsPlaySE_PullChain(float iInterPow)
    {
        int preStep = m_counter_pullStep;

        if (m_counter_pullStep < m_chain_Sound_Float.Count && iInterPow >= m_chain_Sound_Float[m_counter_pullStep])
        {
            m_counter_pullStep++;
        }
        else if (m_counter_pullStep > 0 && iInterPow <= m_chain_Sound_Float[m_counter_pullStep - 1])
        {
            m_counter_pullStep--;
        }

        return !(preStep == m_counter_pullStep);
    }

    /// <summary>
    /// A press sets both positions to the pointer, so the drag starts at zero. A release at full
    /// power closes the pull and resets the power, then plays the open animation if the teaching
    /// check for this input passes.
    /// </summary>
    private void MouseInput()
    {
        if (Input.GetMouseButtonDown(0))//滑鼠左鍵按下
        {
            isMouseDown = true;
            isMouseUp = false;

            m_screenPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            m_starPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (Input.GetMouseButton(0))
        {
            m_screenPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }

        if (Input.GetMouseButtonUp(0))
        {
            isMouseDown = false;
            isMouseUp = true;

            if (m_interPow >= 1)
            {
                m_isTreasureOpen = false;
                m_interPow = 0;

                if (TeachingModule.InputID_Occur_GetTeachingInputResult_static("05_03"))
                {
                    PlayOpenAnimatorState();
                }
            }
        }
    }

    /// <summary>
    /// A single draw plays Open_One and sets Summon_InOut-One; any other type plays Open_Ten.
    /// DoOverAction catches the end of the open animation.
    /// </summary>
    private void PlayOpenAnimatorState()
    {
        bool isOnceDraw = m_nowDrawExpense.eDrawType == eDrawPlane.SingleDraw;

        if (isOnceDraw)
        {
            PlaySE("gacha_1card");

            PlayAnimaState(eDrawAnima.Open_One);
            m_goddessAnimator.SetBool("Summon_InOut-One", true);
        }
        else
        {
            PlaySE("gacha_10cards");

            PlayAnimaState(eDrawAnima.Open_Ten);
            m_goddessAnimator.SetBool("Summon_InOut-Ten", true);
        }
    }

    /// <summary>
    /// 玩家選完數量後, 寶箱會打開.
    /// </summary>
    private void OnCreateOrActiveTreasure(System.Action iCreateDrawSceneOverCallBack)
    {
        // UnityEngine.Object's bool conversion makes a destroyed or never-loaded scene object read
        // as false, which triggers a load. DoOverAction is subscribed only on load, so later
        // reactivations add no more handlers.
        if (m_sceneObj_Goddess == false)
        {
            Singleton<SceneModule>.Ins.LoadLevel_DrawCard("Goddess_3D", (iDrawGoddess) =>
            {
                m_sceneObj_Goddess = iDrawGoddess;
                m_goddessAnimator = GetGO(iDrawGoddess.transform, "Gacha").GetComponent<Animator>();
                m_goddessAnimaCtrller = new UISpace.AnimatorController(m_goddessAnimator, m_tarAniNames);

                ExtendFunction.GetorAddComponent<BtnClickEvent>(Layout(eDrawCard.Draw3DPlane)).OnBtnClickCall = OnClick_DisplayNextDrawRole;
                Layout(eDrawCard.Draw3DPlane).GetComponent<BtnClickEvent>().InputID = "1";

                // Positions 2 and 5 match Open_One and Open_Ten in m_tarAniNames, and 4 matches
                // close_Lv1. The end of an open shows the click plane and the first reveal; the
                // end of a close returns to the interactive state.
                m_goddessAnimaCtrller.DoOverAction += (iName, iPlayListIdx) =>
                  {
                      // Open**
                      if (iPlayListIdx == 2 || iPlayListIdx == 5)
                      {
                          Layout(eDrawCard.Draw3DPlane).SetActive(true);
                          OnShowDrawResult();
                      }
                      // Close**
                      else if (iPlayListIdx == 4)
                      {
                          PlayStageInitialState();
                      }
                  };

                iCreateDrawSceneOverCallBack();
            });
        }
        else
        {
            m_sceneObj_Goddess.SetActive(true);
            iCreateDrawSceneOverCallBack();
        }
    }
    #endregion
    #region - Self Call Methods -
    /// <summary>
    /// 準備抽獎之前的動畫.
    /// </summary>
    private void PlayStageInitialState()
    {
        // 開門聲.
        PlaySE("gache_approach");
        // Plays the interactive state with the approach sound. It runs before each request and
        // again when a close animation ends.
        PlayAnimaState(eDrawAnima.interactive);
    }

    private enum eReward
    {
        btn_Item,
        btn_Equip,
        btn_Hero,
        Scroll_Reward,
        Elmt_RewardUI,
        closeBtn,
        GroupObj_SwitchPage,
    }

    private enum eRewardType
    {
        RoleReward,
        EquipReward,
        ItemReward,
        None,
    }

    #region - preview all reward -
    /// <summary>
    /// 預覽抽卡獎池內的所有物品
    /// </summary>
    private void OnClick_IntoReviewReward(DrawMachine iDrawMachineData)
    {
        PlaySE("01_ClickInto");

        Singleton<LoadingViewModule>.Ins.Loading(true, false);

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<DrawCardReward_UIView>("Drawcard_Rewards", (_drawReward) =>
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);

            if (_drawReward != null)
            {
                _drawReward.InitReviewObject(iDrawMachineData);
            }
        });
    }

    #endregion

    /// <summary>
    /// Stores the server result and takes the box and card backgrounds from the current expense, so
    /// m_nowDrawExpense must already be set.
    /// </summary>
    private void SetDrawResultToLzt(GetObjClass iGetDrawResultObj)
    {
        m_getDrawResultObj = iGetDrawResultObj;

        m_unknowBox = m_nowDrawExpense.UnknowBox;

        m_lzt_CardBackground = m_unknowBox.GetLzt_BackGround();
    }

    private bool IsExistNeedDispalyRole()
    {
        return m_unknowBox.IsExistDisplayRole();
    }

    private bool IsGetNewRole()
    {
        return m_unknowBox.IsGetNewRole();
    }

    /// <summary>
    /// 用拉桿升等發光的演示
    /// </summary>
    private void PlayGainRoleAnima(eRear ieRear)
    {
        // The walk-out animation and its sound follow the role's rarity.
        string playSE;
        PlayAnimaState(GetWalkOutAnima(ieRear, out playSE));
        PlaySE(playSE);
    }

    /// <summary>
    /// 用拉桿升等發光的演示
    /// </summary>
    private void PlayDrawOverAnima()
    {
        // Plays the best walk-out found across all result cards.
        string playSE;
        PlayAnimaState( GetBestWalkOutAnima(out playSE));
        PlaySE(playSE);
    }

    private RoleMain GetRole_NeedDisplay()
    {
        return m_unknowBox.GetNewRole();
    }

    private bool IsGetGrandReward()
    {
        return m_unknowBox.IsGetGrandReward();
    }
    #endregion

    /// <summary>
    /// Ends a draw. It hides the scene, refetches m_nowUseDrawMachine by ID so the next draw reads
    /// fresh data, and restores the browsing UI, Esc, currency info and broadcasts. It then raises
    /// the five-star dialog if the flag is set.
    /// </summary>
    private void OnClick_ConfirmResult()
    {
        PlaySE("02_ClickBack");

        // 通知UI作資料更新.
        GetNowUseMachineUI().OnReturnToMainUI();

        m_sceneObj_Goddess.SetActive(false);

        // 當玩家抽完禮物時，更新Drawdata
        m_nowUseDrawMachine = m_drawCardModule.GetDrawMachine(m_nowUseDrawMachine.MachineID);

        OnSettingUIViewHidenEffect();

        SetDrawOpenOrClose(true);

        Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.OpenCurrencyInfo);

        Singleton<UIViewStackModule>.Ins.EscKeyEnable = true;

        // 開啟左下角跳出公告
        Singleton<BroadcastResNetWorkModule>.Ins.ShowBroadcast();

        if (this.m_IsShowGiveFiveStarDialog)
        {
            RPSUtility.Logic.Check_FiveStarDialog();
        }
    }

    /// <summary>
    /// Toggles the browsing parts that are hidden during a draw; the store label is reset from game
    /// text on every call.
    /// </summary>
    private void SetDrawOpenOrClose(bool iIsActive)
    {
        Layout(eDrawCard.BgL).SetActive(iIsActive);
        Layout(eDrawCard.DrawMachines).SetActive(iIsActive);
        m_click_ReturnBack.SetActive(iIsActive);
        m_click_ReturnHomepage.SetActive(iIsActive);

        mDrawMainUIs[eDrawMainUI.Btn_SummonerStore.GetHashCode()].SetActive(iIsActive);

        // 召喚師商店
        GameObject btnStoreText = this.GetGO(mDrawMainUIs[eDrawMainUI.Btn_SummonerStore.GetHashCode()].transform, "Text");
        if (btnStoreText != null)
        {
            UnityEngine.UI.Text txtStoreName = btnStoreText.GetComponent<UnityEngine.UI.Text>();
            if (txtStoreName != null)
            {
                txtStoreName.text = GetGameText(eGameText.UIPhrase.DrawCardUI.draw_Store);
            }
        }
    }

    #region - 抽獎畫面提示設定 -

    private void OnSettingUIViewHidenEffect()
    {
        if (m_showRoleUIView != null)
        {
            m_showRoleUIView.HidenNameEffect();
        }
    }

    /// <summary>
    /// Each call reveals one role with its rarity walk-out and victory show; clicks on the 3D plane
    /// call it again through OnClick_DisplayNextDrawRole. Once m_unknowBox reports no role to
    /// display, the best walk-out plays, the click plane is hidden and ShowFinalResult runs. When a
    /// new role was obtained, ShowNewDestiny comes first.
    /// </summary>
    private void OnShowDrawResult()
    {
        if (IsExistNeedDispalyRole())
        {
            OnSettingUIViewHidenEffect();
            RoleMain displayRole = GetRole_NeedDisplay();
            PlayGainRoleAnima(displayRole.eRear);
            ShowDrawRoles(displayRole);
        }
        else
        {
            PlayDrawOverAnima();
            Layout(eDrawCard.Draw3DPlane).SetActive(false);

            if (IsGetNewRole())
            {
                Singleton<GlobalUIModule>.Ins.ShowNewDestiny(null, ShowFinalResult, false);
            }
            else
            {
                ShowFinalResult();
            }
        }
    }

    /// <summary>
    /// Starts the victory animation; the coroutine unlocks the next click 3.5 seconds after its
    /// callback.
    /// </summary>
    private void OnPlayNewRoleAnimaEffect(RoleMain iShowRole)
    {
        m_showRoleUIView.CreateRole_AndPlayVictory(iShowRole, () =>
        {
            StartCoroutine(WaitRoleVictoryAnimationFinish());
        });
    }

    /// <summary>
    /// The role show view is created on first use and rooted at the scene's Role_Root; later roles
    /// reuse it.
    /// </summary>
    private void ShowDrawRoles(RoleMain iShowRole)
    {
        // Get現身角色並連結播放勝利動畫
        if (m_showRoleUIView == null)
        {
            GeneralLoading();
            // 呼叫玩家出現台
            Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleShow_UIView>("Gacha", (iUIView) =>
            {
                m_showRoleUIView = iUIView;
                m_showRoleUIView.SetOtherMainUI(this);
                // For 3D 角色產生位置
                m_showRoleUIView.SetRootGo_for3DModle(this.GetGO(m_sceneObj_Goddess.transform, "Role_Root"));
                OnPlayNewRoleAnimaEffect(iShowRole);
                Closeloading();
            });
        }
        else
        {
            OnPlayNewRoleAnimaEffect(iShowRole);
        }
    }

    /// <summary>
    /// Only flips the gate; clicks check it in OnClick_DisplayNextDrawRole.
    /// </summary>
    private System.Collections.IEnumerator WaitRoleVictoryAnimationFinish()
    {
        yield return new WaitForSeconds(3.5f);
        m_isRolePlayVictoryAnimationOver = true;
    }

    /// <summary>
    /// 點擊顯示新的角色
    /// </summary>
    private void OnClick_DisplayNextDrawRole()
    {
        // A click before the unlock only plays the sound.
        PlaySE("01_ClickInto");

        // 角色播放勝利動畫後, 才能按空格
        if (m_isRolePlayVictoryAnimationOver)
        {
            // Locked again at once, so a second click cannot skip ahead before the next role's
            // victory animation has finished.
            m_isRolePlayVictoryAnimationOver = false;

            // Rebind resets the Animator before the next walk-out plays.
            m_goddessAnimator.Rebind();

            // Destory Role Model
            m_showRoleUIView.DestroyCache3DModel();

            // 回向GetNewRole判斷.
            OnShowDrawResult();
        }
    }

    #endregion - 抽獎畫面提示設定 -

    /// <summary>
    /// Plays the state named at the enum's position in m_tarAniNames.
    /// </summary>
    private void PlayAnimaState(eDrawAnima ieDrawAnima)
    {
        m_goddessAnimaCtrller.PlayListOf(GetPlayAnimaState(ieDrawAnima));
    }

    private string GetPlayAnimaState(eDrawAnima ieDrawAnima)
    {
        return m_tarAniNames[(int)ieDrawAnima];
    }

    /// <summary>
    /// Picks the highest walk-out over all cards, starting from lv1 with the white sound; roles map
    /// by rarity and other cards by quality. Ties keep the earlier card, since the comparison is
    /// strict. A Blue item and an SR role both give lv3 with 03_blue, while one Gold item lifts the
    /// result to lv5.
    /// </summary>
    private eDrawAnima GetBestWalkOutAnima(out string iOut_PlaySE)
    {
        eDrawAnima bestAnima = eDrawAnima.walkout_lv1;
        iOut_PlaySE = "01_white";

        foreach (BackGround idBackGround in m_lzt_CardBackground)
        {
            string playSE;
            eDrawAnima anima = idBackGround.IsRole ? GetWalkOutAnima(idBackGround.eRear, out playSE) : GetWalkOutAnima(idBackGround.eQualityType, out playSE);
            if (anima > bestAnima)
            {
                bestAnima = anima;
                iOut_PlaySE = playSE;
            }
        }

        return bestAnima;
    }

    /// <summary>
    /// Quality map: Green to Gold give lv2 to lv5, and any other quality gives lv1 with the white
    /// sound.
    /// </summary>
    private eDrawAnima GetWalkOutAnima(eQualityTypeData ieQualityType, out string iOut_PlaySE)
    {
        eDrawAnima anima;

        switch (ieQualityType)
        {
            case eQualityTypeData.Green:
                anima = eDrawAnima.walkout_lv2;
                iOut_PlaySE = "02_green";
                break;
            case eQualityTypeData.Blue:
                anima = eDrawAnima.walkout_lv3;
                iOut_PlaySE = "03_blue";
                break;
            case eQualityTypeData.Purple:
                anima = eDrawAnima.walkout_lv4;
                iOut_PlaySE = "04_purple";
                break;
            case eQualityTypeData.Gold:
                anima = eDrawAnima.walkout_lv5;
                iOut_PlaySE = "05_gold";
                break;
            default:
                anima = eDrawAnima.walkout_lv1;
                iOut_PlaySE = "01_white";
                break;
        }

        return anima;
    }

    /// <summary>
    /// Rarity map: N to LR give lv1 to lv5. Any other rarity gives lv6 with the gold sound, the
    /// only path to lv6.
    /// </summary>
    private eDrawAnima GetWalkOutAnima(eRear ieRear, out string iOut_PlaySE)
    {
        eDrawAnima anima;

        switch (ieRear)
        {
            case eRear.N:
                anima = eDrawAnima.walkout_lv1;
                iOut_PlaySE = "01_white";
                break;
            case eRear.R:
                anima = eDrawAnima.walkout_lv2;
                iOut_PlaySE = "02_green";
                break;
            case eRear.SR:
                anima = eDrawAnima.walkout_lv3;
                iOut_PlaySE = "03_blue";
                break;
            case eRear.SSR:
                anima = eDrawAnima.walkout_lv4;
                iOut_PlaySE = "04_purple";
                break;
            case eRear.LR:
                anima = eDrawAnima.walkout_lv5;
                iOut_PlaySE = "05_gold";
                break;
            default:
                anima = eDrawAnima.walkout_lv6;
                iOut_PlaySE = "05_gold";
                break;
        }

        return anima;
    }
    #endregion
    #region - Complex Method -
    /// <summary>
    /// Flags the five-star dialog when any drawn role's StarLv reaches the value of the settings
    /// row it reads. It then builds a draw-again expense, paid with a roll item when one can pay. A
    /// closed machine gets the plain frame without draw-again. An open, unchanged machine gets the
    /// cost frame. A changed one goes by drawPlanBSwitch: AllOpen yes, AllClose no, OpenPlanA only
    /// for single draws, OpenPlanB only for multi-draws.
    /// </summary>
    private void ShowFinalResult()
    {
        foreach (RoleClass idReward in m_getDrawResultObj.roleList)
        {
            RoleMain idRoleMain = new global::RoleMain(idReward.roleID);
            if (idRoleMain.StarLv >= Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 128).value)
            {
                m_IsShowGiveFiveStarDialog = true;
                break;
            }
        }

      
        DrawExpense againDrawExpense = DrawAgain_DrawClz();
        DrawMachine.UseDrawItem usedRoll;
        if (m_nowUseDrawMachine.IsCanDrawUseRollBy(againDrawExpense.eDrawType, out usedRoll)) 
        {
            againDrawExpense.CostItem = usedRoll.ItemSetting;
            againDrawExpense.DrawCost = usedRoll.RequireAmount;
        }

        if (m_nowUseDrawMachine.IsExistDrawBonusReward(againDrawExpense.eDrawType))
        {
            // The bonus item for this draw type is stored in GlobalUIModule.SpecialItem_id before
            // either frame opens.
            GlobalUIModule.SpecialItem_id = m_nowUseDrawMachine.GetBonusItem(againDrawExpense.eDrawType).itemID;
        }

        bool isHeroDraw = false;
        bool isShowBonus = false;
        string attachTip = string.Empty;

        if (!m_nowUseDrawMachine.IsOpen)
        {
            isShowBonus = false;
            attachTip = string.Empty;
        }
        else
        {
            DrawMachine targetMachine;
            eDrawPlane targetPlan;
            // When a hero draw is current, its tip for the matching plan is attached to the frame.
            isHeroDraw = Singleton<DrawCardModule>.Ins.IsCurrentHeroDraw(out targetMachine, out targetPlan);
            if (isHeroDraw)
            {
                if (targetPlan == eDrawPlane.SingleDraw)
                {
                    attachTip = Utility.GetTextByNewLineSymbol(targetMachine.Str_OneDrawTip);
                }
                else
                {
                    attachTip = Utility.GetTextByNewLineSymbol(targetMachine.Str_N_DrawTip);
                }
            }

            if (!m_nowUseDrawMachine.IsChange)
            {
                isShowBonus = true;
            }
            else if (m_nowUseDrawMachine.SettingData.drawPlanBSwitch ==
                DrawCardModule.eDrawCardSwitch.AllOpen.GetHashCode())
            {
                isShowBonus = true;
            }
            else if (m_nowUseDrawMachine.SettingData.drawPlanBSwitch ==
                DrawCardModule.eDrawCardSwitch.AllClose.GetHashCode())
            {
                isShowBonus = false;
            }
            else if (m_nowUseDrawMachine.SettingData.drawPlanBSwitch ==
                DrawCardModule.eDrawCardSwitch.OpenPlanA.GetHashCode() &&
                     againDrawExpense.eDrawType == eDrawPlane.SingleDraw)
            {
                isShowBonus = true;
            }
            else if (m_nowUseDrawMachine.SettingData.drawPlanBSwitch ==
                DrawCardModule.eDrawCardSwitch.OpenPlanB.GetHashCode() &&
                     againDrawExpense.eDrawType == eDrawPlane.N_Draw)
            {
                isShowBonus = true;
            }
            else
            {
                isShowBonus = false;
            }
        }

        if (isShowBonus)
        {
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame_withCost<DrawExpense>(m_unknowBox.ToGetObj(), m_nowUseDrawMachine.GetDrawTimes(againDrawExpense.eDrawType), againDrawExpense.CostItem.itemID, againDrawExpense.DrawCost, againDrawExpense, OnClick_DrawAgainFromGlobalUI, OnClick_ConfirmResult, m_unknowBox.ToItemHighLigthLzt(), isHeroDraw, attachTip);
        }
        else
        {
            Singleton<GlobalUIModule>.Ins.CongratulationGetSomeThing_Frame(m_unknowBox.ToGetObj(), false, OnClick_ConfirmResult, m_unknowBox.ToItemHighLigthLzt(), GlobalUIModule.eCongratutualType.CongratutualGet, isHeroDraw, attachTip);
        }
    }
    #endregion
    #region - 物品揭曉 -

    private void OpenTreasureSwitch()
    {
        m_isTreasureOpen = true;
    }

    /// <summary>
    /// 打開寶箱時, 取得服務器寶箱內獎池物品.
    /// </summary>
    private void OnDrawRes(GetObjClass iGetDrawResultObj)
    {
        // Server result callback. It stores the result and gives the card controller the first
        // card's quality for a single draw, or all cards for a multi-draw. It raises Sign for a
        // grand reward. For a draw-again it plays the open animation at once, since no pull
        // gesture runs.
        SetDrawResultToLzt(iGetDrawResultObj);

        GoddessCardsController _cardsController = m_sceneObj_Goddess.GetorAddComponent<GoddessCardsController>();

        if (m_nowDrawExpense.eDrawType == eDrawPlane.SingleDraw)
        {
            GetNowUseMachineUI().OnDrawResEvent();
            _cardsController.SetSingleDrawQuailty(m_lzt_CardBackground[0], () =>
            {
            });
        }
        else if (m_nowDrawExpense.eDrawType == eDrawPlane.N_Draw)
        {
            _cardsController.SetTenDrawQuailty(m_lzt_CardBackground, () =>
            {
            });
        }

        if (IsGetGrandReward())
        {
            m_goddessAnimator.SetBool("Sign", true);
        }

        if (m_nowDrawExpense.IsDrawAgain)
        {
            m_isRolePlayVictoryAnimationOver = false;
            PlayOpenAnimatorState();
        }
    }

    #endregion

    #region - 刷新 -
    /// <summary>
    /// Runs once per refresh period unless forced. The due time advances in fixed steps from its
    /// first value: starting at 10.2, the next run comes after 11.2. After a stall longer than a
    /// period, it runs on consecutive frames until the due time passes Time.time.
    /// </summary>
    private void LateUpdate()
    {
        if (Time.time <= mRefreshTime && !mNeedForceUpdate) return;

        if (mRefreshTime <= 0f)
        {
            mRefreshTime = Time.time;
        }

        mNeedForceUpdate = false;
        mRefreshTime += mRefreshGapTime;

        UpdateDrawList(false);
        UpdateFreeTip();
    }

    /// <summary>
    /// Refreshes visible cells only. With iNeedReMachine, each cell refetches its DrawMachine and
    /// redraws its tip. Every call updates the red dot, the countdown and the click binding. The
    /// countdown shows only for machines that are open, have a special item, have an end time and
    /// are within activity time; it uses the days, hours, minutes and seconds of
    /// GetTimeSpane_Deadline.
    /// </summary>
    private void UpdateDrawList(bool iNeedReMachine = false)
    {
        if (mDrawMachineList == null) return;

        List<ScrollObjectOnScreen> machineCts = mDrawMachineList.GetScrollObjectsOnScreen();
        foreach (ScrollObjectOnScreen ct in machineCts)
        {
            if (ct == null || ct.objectTransform == null) continue;

            DC_NewListContent listContent = ct.objectTransform.gameObject.GetorAddComponent<DC_NewListContent>();
            if (listContent == null || listContent.DrawMachine == null) continue;

            if (iNeedReMachine)
            {
                listContent.DrawMachine = m_drawCardModule.GetDrawMachine(listContent.DrawMachine.MachineID);

                if (string.IsNullOrEmpty(listContent.DrawMachine.Str_DrawMachingTip))
                {
                    listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Tip.GetHashCode()].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    ExtendFunction.SetText(listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Tip.GetHashCode()], listContent.DrawMachine.Str_DrawMachingTip);
                    listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Tip.GetHashCode()].transform.parent.gameObject.SetActive(true);
                }
            }

            // 顯示紅色驚嘆號
            listContent.ContentUIs[DC_NewListContent.eUIs.Go_Red.GetHashCode()].SetActive(listContent.DrawMachine.IsCanFreeOrUseRollDraw());

            // 倒數時間
            GameObject timeGo = listContent.ContentUIs[DC_NewListContent.eUIs.Txt_Time.GetHashCode()];
            if (listContent.DrawMachine.IsExistEndTime() && listContent.DrawMachine.IsOpen && listContent.DrawMachine.IsHasSpecialItem && listContent.DrawMachine.IsOnActivityTime())
            {
                if (string.IsNullOrEmpty(m_formate_Countdown))
                {
                    m_formate_Countdown = GetGameText(eGameText.UIPhrase.DrawCardUI.countdownTime_format);
                }

                TimeSpan deadline = listContent.DrawMachine.GetTimeSpane_Deadline();
                ExtendFunction.SetText(timeGo, string.Format(m_formate_Countdown, deadline.Days, deadline.Hours, deadline.Minutes, deadline.Seconds));
                timeGo.SetActive(true);
            }
            else
            {
                ExtendFunction.SetText(timeGo, string.Empty);
                timeGo.SetActive(false);
            }

            ct.objectTransform.gameObject.GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(listContent.DrawMachine.MachineID, OnDrawMachineClick);

            if (listContent.DrawMachine.IsHeroDraw())
            {
                ct.objectTransform.gameObject.GetorAddComponent<BtnClickEvent>().InputID = "05_04";
            }
        }
    }

    /// <summary>
    /// Advances the carousel when due, then updates the free-draw tip. The tip is hidden when the
    /// machine has no free draws configured and shows a countdown while the next free time lies
    /// ahead. Otherwise it shows a wait text, a remaining-of-total count, or nothing. Outside the
    /// countdown, the draw buttons are also redrawn on each tick.
    /// </summary>
    private void UpdateFreeTip()
    {
        if (mDrawMachineData == null) return;

        // 輪播
        if (Time.time >= mNextShowRoleTime)
        {
            mNowShowObjNum++;
            mNextShowRoleTime = Time.time + mShowGapTime;
            SetFeatureObjs();
        }

        GameObject freeTipGo = mDrawMainUIs[eDrawMainUI.Txt_FreeTip.GetHashCode()];

        if (mDrawMachineData.GetFreeDrawCountOnSetting() <= 0)
        {
            freeTipGo.transform.parent.gameObject.SetActive(false);
            return;
        }

        TimeSpan nextFreeSpan = mDrawMachineData.GetNextFreeDrawTime() - Singleton<TimeModule>.Ins.ServerTime;
        // Ticks above 0 mean the next free time is still ahead of server time.
        if (mDrawMachineData.IsExistNextFreeDrawTime() && nextFreeSpan.Ticks > 0L)
        {
            freeTipGo.transform.parent.gameObject.SetActive(true);
            freeTipGo.GetComponent<UnityEngine.UI.Text>().text = GetCountdownTimeStr(nextFreeSpan);
        }
        else
        {
            if (mDrawMachineData.IsExistNextFreeDrawTime() && !mDrawMachineData.IsCanFreeDraw())
            {
                freeTipGo.transform.parent.gameObject.SetActive(true);
                freeTipGo.GetComponent<UnityEngine.UI.Text>().text = GetGameText(eGameText.UIPhrase.DrawCardUI.freetimestip);
            }
            else if (mDrawMachineData.IsRemainFreeDrawCount())
            {
                freeTipGo.transform.parent.gameObject.SetActive(true);
                freeTipGo.GetComponent<UnityEngine.UI.Text>().text = GetGameText(eGameText.UIPhrase.DrawCardUI.free_count_current, mDrawMachineData.GetRemainFreeDrawCount(), mDrawMachineData.GetFreeDrawCountOnSetting());
            }
            else
            {
                freeTipGo.transform.parent.gameObject.SetActive(false);
            }

            ShowDrawCardBtn();
        }
    }

    /// <summary>
    /// Fills the countdown format with the span's Hours, Minutes and Seconds components.
    /// </summary>
    private string GetCountdownTimeStr(TimeSpan iTimeSpan)
    {
        return string.Format(GetGameText(eGameText.UIPhrase.Global.formt_countdown_time), iTimeSpan.Hours, iTimeSpan.Minutes, iTimeSpan.Seconds);
    }

    /// <summary>
    /// Return-button path; it plays the back sound and then closes the same way Esc does.
    /// </summary>
    private void OnClick_LeaveDrawCard()
    {
        PlaySE("02_ClickBack");
        OnEscKeyCalled();
    }
    #endregion
    #endregion
}
