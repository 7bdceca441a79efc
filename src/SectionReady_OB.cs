/*
 * Shows the detail panel for one stage section: its title, star conditions, drops, recommended
 * heroes, sweep cost, limited-drop progress and a 3D preview of the leader enemy, plus entry,
 * one-sweep, ten-sweep and reset buttons. Awake binds named child objects into arrays indexed by
 * the enums, and ShowSectionInfo fills them for the section it is given and can later step to
 * neighbouring sections of the same area. Icon and model loads are asynchronous; each one bumps
 * mNeedLoadingCount and calls CheckLoading when it finishes, and the last one clears the loading
 * overlay and resets the scroll views. Sweeps check VIP level, stars, daily limits and energy,
 * then ask StageModule for the server sweep and open a confirm box with the results. The
 * render-texture camera that shows the model is created once and kept in StageModule.SectionGO,
 * which this panel shows, hides and destroys.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using com.teldatia.game.protobuf;
using RPSUtility;

public class SectionReady_OB : MainUIBase
{
    #region 列舉

    /// <summary>
    /// 開啟來源
    /// </summary>
    public enum eStage_OpenFrom
    {
        /// <summary>
        /// None and Max are dropped by EnumToStringArray, so only the values between them name real
        /// child objects.
        /// </summary>
        None = -1,
        GetMaterial,
        Max
    }
    /// <summary>
    /// 和章節物件的子物件一致
    /// </summary>
    public enum eSectionInfo
    {
        /// <summary>
        /// Each value from Star1 onward is also the index into mSectionInfo, because
        /// EnumToStringArray keeps the names in value order and drops None and Max.
        /// </summary>
        None = -1,
        Star1,
        Star2,
        Star3,
        PowerIcon,
        Text_Power,
        ExpIcon,
        Text_EXP,
        CoinIcon,
        Text_Money,
        TitilePropsPreview_Icon,
        LV_UpdateExp_BarText,
        LimitDropItemRoot,
        DailyDrop_Text,
        Max
    }
    /// <summary>
    /// 章節的按鈕
    /// </summary>
    public enum eSectionBtn
    {
        /// <summary>
        /// Values index mBtns. InitBtnClick and ShowSectionInfo also use the raw indices 0, 1 and 2
        /// for Ready_Btn, OneSweep_Btn_Lock and TenSweep_Btn_Lock.
        /// </summary>
        None = -1,
        Ready_Btn,
        OneSweep_Btn_Lock,
        TenSweep_Btn_Lock,
        Close_btn,
        TopBanner_Add,
        Max
    }
    /// <summary>
    /// 戰鬥隊伍
    /// </summary>
    public enum eCommandHeross
    {
        /// <summary>
        /// Values index mCommandHeroList. Hero_Copy is the template that SetCommandHero clones into
        /// HeroContent for each recommended hero.
        /// </summary>
        None = -1,
        Hero_Data,
        Hero_Copy,
        HeroContent,
        MoreHero,
        Max
    }
    /// <summary>
    /// 關卡掉落
    /// </summary>
    public enum eDropItems
    {
        /// <summary>
        /// Values index mDropItemList. Item_Copy is the template that AddItemCopy clones into
        /// Content for each drop.
        /// </summary>
        None = -1,
        Item_Copy,
        Content,
        Max
    }

    #endregion
    #region GameObject

    #region 畫面元件
    /// <summary>
    /// 进入/扫荡 按钮
    /// </summary>
    private GameObject[] mBtns;
    /// <summary>
    /// 关卡提示
    /// </summary>
    private GameObject[] mSectionInfo;
    /// <summary>
    /// 掉落道具
    /// </summary>
    private GameObject[] mDropItemList;
    /// <summary>
    /// 英雄组成
    /// </summary>
    private GameObject[] mCommandHeroList;
    private Text mSectionTitle_Text;
    private Text mSectionTip_Text;
    /// <summary>
    /// 掃蕩道具圖示
    /// </summary>
    private GameObject mRoot_SweepItem;
    /// <summary>
    /// 本关掃蕩資源
    /// </summary>
    private Text mScrollNum_Text;
    /// <summary>
    /// 禁戰區
    /// </summary>
    private Text mNoPlay_Text;
    /// <summary>
    /// 模型上方
    /// </summary>
    private GameObject mModel_Plane;
    private GameObject mRenderTextureGo;
    private GameObject mModel_pg;
    #endregion
    /// <summary>
    /// Number of star conditions per section. It is also the star total a section needs before it
    /// can be swept.
    /// </summary>
    private const int FullStarCount = 3;
    /// <summary>
    /// 3D模型
    /// </summary>
    private GameObject m3DModel;
    /// <summary>
    /// Shown when the section's sectionIcon is 1 or more.
    /// </summary>
    private GameObject mBossTag;
    /// <summary>
    /// Map bonus box. ShowSectionInfo switches between its closed and open children depending on
    /// mapBonusState.
    /// </summary>
    private GameObject mGiftGo;
    /// <summary>
    /// Step buttons to the previous and next section of the same area. CheckPreAndNextBtn sets
    /// whether they are visible.
    /// </summary>
    private GameObject mPreSection;
    private GameObject mNextSection;
    /// <summary>
    /// 推薦英雄圖示
    /// </summary>
    private List<RoleMainIcon> mCommandHeroIconList = new List<RoleMainIcon>();
    #endregion

    #region 資料

    /// <summary>
    /// Item looked up for the sweep-cost icon and the owned-count display when a section has no
    /// sweep item and no special-section override.
    /// </summary>
    private const int SandClockItemID = 200000002;
    /// <summary>
    /// Reward entries with this item ID are summed into the experience text rather than shown as
    /// drop icons.
    /// </summary>
    private const int ExpItemID = 200000017;
    /// <summary>
    /// Reward entries with this item ID are summed into the coin text rather than shown as drop
    /// icons.
    /// </summary>
    private const int MoneyItemID = 200000050;
    /// <summary>
    /// OtherSettingsData key whose value is the VIP level needed for the ten-sweep on daily stages
    /// (and on activity stages in the click handler).
    /// </summary>
    private const int DailyTenSettingID = 8;
    /// <summary>
    /// OtherSettingsData key whose value is the VIP level needed for the ten-sweep on all other
    /// stage difficulties.
    /// </summary>
    private const int SweepTenSettingID = 7;

    /// <summary>
    /// Set by OnCreateUISend. When it is GetMaterial, CheckIsCanPlay hides the Ready button so the
    /// panel only offers sweeps.
    /// </summary>
    private eStage_OpenFrom mOpenFrom = eStage_OpenFrom.None;
    private StageModule mStageModule;
    /// <summary>
    /// Section currently on screen. Sweep, reset and the star checks all read and change this
    /// object.
    /// </summary>
    private StageSectionData mSectionData;
    /// <summary>
    /// 本區章節編號
    /// </summary>
    private int mNowSectionNum;
    /// <summary>
    /// 本區所有章節數據
    /// </summary>
    private List<StageSectionData> mThisAreaSections = new List<StageSectionData>();
    /// <summary>
    /// Number of icon or model loads still pending. Each AddDrop* call and Add3DModel raise it,
    /// CheckLoading lowers it, and OnEscKeyCalled refuses to close while it is above zero.
    /// </summary>
    private int mNeedLoadingCount;
    /// <summary>
    /// 显示动画
    /// </summary>
    private bool mNeedShowStageAnima = true;
    /// <summary>
    /// 相机的RT
    /// </summary>
    private Texture mRTCameraTexture;
    #endregion

    /// <summary>
    /// Returns the names of enum T, leaving out None and Max in any letter case. Enum.GetNames
    /// orders names by value, so for these enums the result lines up with the values from 0 upward.
    /// For eDropItems it gives ["Item_Copy", "Content"], matching indices 0 and 1.
    /// </summary>
    private string[] EnumToStringArray<T>()
    {
        List<string> _stringList = new List<string>();

        string[] _array = Enum.GetNames(typeof(T));
        foreach (string _name in _array)
        {
            if (_name != null)
            {
                string _nameLower = _name.ToString().ToLower();
                if (_nameLower != "none" && _nameLower != "max")
                {
                    _stringList.Add(_name.ToString());
                }
            }
        }

        return _stringList.ToArray();
    }

    #region 基础畫面生命週期

    #region MonoBehaviour
    private void Awake()
    {
        // Resets the pending-load count and the first-show flag before any ShowSectionInfo call
        // can change them.
        mNeedLoadingCount = 0;
        mNeedShowStageAnima = true;
        mStageModule = Singleton<StageModule>.Ins;
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this);

        #region 处理基础组件
        mSectionTitle_Text = GetGO(transform, "Frame_A_TilteText").GetComponent<Text>();
        mSectionTip_Text = GetGO(transform, "Text_TipContent").GetComponent<Text>();
        mRoot_SweepItem = GetGO(transform, "Root_SweepItem");
        mScrollNum_Text = GetGO(transform, "BackpackNumText").GetComponent<Text>();
        mNoPlay_Text = GetGO(transform, "NoPlay_Text").GetComponent<Text>();
        mModel_pg = GetGO(transform, "Model_pg");
        mBossTag = GetGO(transform, "Boss_tag");
        mGiftGo = GetGO(transform, "GiftBox");
        mPreSection = GetGO(transform, "PreArea_btn");
        mNextSection = GetGO(transform, "NextArea_btn");
        // Both step buttons start hidden. CheckPreAndNextBtn shows them once a section list is
        // known.
        mPreSection.SetActive(false);
        mNextSection.SetActive(false);
        mRenderTextureGo = GetGO(transform, "Model_Plane");
        // The model display stays hidden until Add3DModel has a model loaded. The rotate component
        // lets the model on it be turned.
        mRenderTextureGo.gameObject.SetActive(false);
        mRenderTextureGo.AddComponent<ModelRotateComponent>();
        #endregion

        #region 处理列表

        //关卡提示的类型列表
        {
            // The section-info children are looked up under Level_Class, not the panel root. If
            // Level_Class is missing, mSectionInfo stays null and later indexing into it fails.
            GameObject _goInfo = GetGO(transform, "Level_Class");
            if (_goInfo != null)
            {
                mSectionInfo = GetGOs(_goInfo.transform, EnumToStringArray<eSectionInfo>());//上设置关卡奖励
            }
        }
        //按钮列表
        mBtns = GetGOs(transform, EnumToStringArray<eSectionBtn>());//退出 一键扫荡 十连扫荡动画等
        //掉落列表
        mDropItemList = GetGOs(transform, EnumToStringArray<eDropItems>());//下面滚动列表
        //组队
        mCommandHeroList = GetGOs(transform, EnumToStringArray<eCommandHeross>());

        #endregion

        #region 处理按钮组件
        // Must run after mBtns and the step buttons are bound, because it adds click handlers to
        // them.
        InitBtnClick();
        #endregion

        #region 处理文字显示
        ExtendFunction.SetText(GetGO("Text_Title_Reward"), eGameText.UIPhrase.Stage.get_reward);
        ExtendFunction.SetText(GetGO("Text_Title_Leader"), eGameText.UIPhrase.Stage.leader);
        ExtendFunction.SetText(GetGO("Text_Title_Pass"), eGameText.UIPhrase.Stage.reward_pass);
        ExtendFunction.SetText(GetGO("Text_Hero"), eGameText.UIPhrase.Stage.advise);
        #endregion
    }
    private void Start()
    {
        // Finishes base-class setup once Awake has bound every child.
        UIInitEnd();
    }
    #endregion

    /// <summary>
    /// 傳遞開啟來源
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnCreateUISend(params object[] iObject)
    {
        // The first argument, if any, must be an eStage_OpenFrom value. With no arguments the
        // source falls back to None.
        if (iObject.Length > 0)
        {
            mOpenFrom = (eStage_OpenFrom)iObject[0];
        }
        else
        {
            mOpenFrom = eStage_OpenFrom.None;
        }
    }

    /// <param name="iDestroyUIClassType"></param>
    /// <param name="iObject"></param>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        // Runs when the panel becomes current again. It reapplies the global settings with the
        // open source, refreshes the owned sweep-item count, and shows the shared RT camera again,
        // since the Ready handler hides it.
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, mOpenFrom);
        SetSweepItemNum();

        if (Singleton<StageModule>.Ins.SectionGO != null)
        {
            Singleton<StageModule>.Ins.SectionGO.SetActive(true);
        }
    }

    /// <summary>
    /// 移除模型
    /// </summary>
    private void RemoveModel(Action iCallback)
    {
        // Hides the model display, destroys every preview model under the camera root and then the
        // shared camera object, and only after that runs the callback. Both close paths depend on
        // this order.
        if (mRenderTextureGo != null)
        {
            mRenderTextureGo.SetActive(false);
        }
        // Destroy is deferred to the end of the frame, so childCount stays the same while this
        // loop runs and every child gets a destroy call.
        if (mModel_Plane != null && mModel_Plane.transform.childCount > 0)
        {
            for (int _i = 0; _i < mModel_Plane.transform.childCount; _i++)
            {
                UnityEngine.GameObject.Destroy(mModel_Plane.transform.GetChild(_i).gameObject);
            }
        }
        if (Singleton<StageModule>.Ins.SectionGO != null)
        {
            UnityEngine.GameObject.Destroy(Singleton<StageModule>.Ins.SectionGO);
        }
        if (iCallback != null)
        {
            iCallback();
        }
    }

    /// <summary>
    /// 處理esc按下的效果
    /// </summary>
    public override void OnEscKeyCalled()
    {
        Singleton<SoundModule>.Ins.PlaySE("02_ClickBack");

        // While any drop or model load is pending, Esc does nothing except play the click sound.
        // This keeps the panel from closing before the load callbacks that touch its objects have
        // run.
        if (mNeedLoadingCount > 0)
        {
            return;
        }

        Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        // Clears the alpha overlay set by ShowSectionInfo, then removes the model, runs the
        // dismiss transition and destroys this panel, in that order.
        RemoveModel(() => OnUIDismiss(() => DesrtoyUIView_MySelf()));
    }

    /// <summary>
    /// 接收介面訊息
    /// </summary>
    /// <param name="iObject"></param>
    public override void OnUIMessage(params object[] iObject)
    {
        // The first argument must be a StageModule.eStageUIMessageType. SweepAgain repeats the
        // sweep using the type stored by the previous Sweep call.
        StageModule.eStageUIMessageType _type = (StageModule.eStageUIMessageType)iObject[0];
        switch (_type)
        {
            case StageModule.eStageUIMessageType.DesrtoyUIView:
                OnEscKeyCalled();
                break;
            case StageModule.eStageUIMessageType.SweepAgain:
                Sweep(mStageModule.sweepType);
                break;
            default:
                break;

        }
    }

    /// <summary>
    /// 直接關閉本界面
    /// </summary>
    public override void OnDirectlyCloseThisUI()
    {
        // Skips the dismiss animation and destroys the panel as soon as the model and camera have
        // been removed.
        RemoveModel(() => UnityEngine.Object.Destroy(gameObject));
    }
    #endregion

    #region 按鈕

    private void InitBtnClick()
    {
        //前一個關卡按鈕
        mPreSection.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { ReShowSectionInfo(-1); };
        //後一個關卡按鈕
        mNextSection.AddComponent<BtnClickEvent>().OnBtnClickCall = () => { ReShowSectionInfo(1); };
        //按鈕
        for (int _i = 0; _i < mBtns.Length; _i++)
        {
            // Index 2 is TenSweep_Btn_Lock. Its lock mask is shown only while the player's VIP
            // level is below the level the setting requires.
            if (_i == 2)
            {
                int _vipLvNeed = 0;
                // On activity stages the ten-sweep mask is hidden and the continue skips adding a
                // click handler, so that button never responds. The difficulty is read once here
                // in Awake.
                if (mStageModule.nowStageDifficulty == eStageDifficulty.Activity)
                {
                    GameObject _goMask = GetGO(mBtns[_i].transform, "Image");
                    if (_goMask != null)
                    {
                        _goMask.SetActive(false);
                    }
                    continue;
                }
                else if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily)
                {
                    _vipLvNeed = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, DailyTenSettingID).value;
                }
                else
                {
                    _vipLvNeed = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, SweepTenSettingID).value;
                }
                GameObject _goOne = GetGO(mBtns[_i].transform, "Image");
                if (_goOne != null)
                {
                    _goOne.SetActive(Singleton<PlayerModule>.Ins.vip < _vipLvNeed);
                }
            }
            // Every button gets its enum value as a custom object, and one shared handler switches
            // on that value.
            mBtns[_i].AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj((eSectionBtn)_i, (_status, _type) =>//添加进入关卡或扫荡等
            {
                switch (_type)
                {
                    case eSectionBtn.Close_btn:
                        OnEscKeyCalled();
                        break;
                    case eSectionBtn.Ready_Btn:
                        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                        // The team screen reads the section from StageModule, so it must be stored
                        // before that screen opens.
                        mStageModule.nowSection = mSectionData;
                        eEditTeamType _editType = eEditTeamType.PVE;
                        // Daily and activity stages use their own team edit types. All other
                        // difficulties use PVE.
                        if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily) { _editType = eEditTeamType.Daily; }
                        else if (mStageModule.nowStageDifficulty == eStageDifficulty.Activity) { _editType = eEditTeamType.Activity; }
                        else { _editType = eEditTeamType.PVE; }
                        Singleton<LoadingViewModule>.Ins.Loading(true);

                        // Opens the team screen on the UI stack. Once it is created, the home hero
                        // and the RT camera are hidden behind it and the loading overlay is
                        // cleared.
                        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<CharacterGrowth_Steam_UIView>("Role0_team", (cw) =>
                        {
                            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.transform.Find("home_hero").gameObject.SetActive(false);
                            if (Singleton<StageModule>.Ins.SectionGO != null)
                            {
                                Singleton<StageModule>.Ins.SectionGO.SetActive(false);
                            }

                            Singleton<LoadingViewModule>.Ins.Loading(false);
                        }, _editType);
                        break;
                    case eSectionBtn.OneSweep_Btn_Lock:
                        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                        int _starCounts_OneSweep = 0;
                        // Adds up the starCount entries. For example, [1,1,0] gives 2, which is
                        // below FullStarCount, so the dialog says the section must be cleared
                        // before sweeping. SetStarCount pads the list to three entries.
                        foreach (int _item in mSectionData.starCount)
                        {
                            _starCounts_OneSweep += _item;
                        }
                        if (_starCounts_OneSweep < FullStarCount)
                        {
                            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty, Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_pass_no_sweep));
                        }
                        else
                        {
                            // The loading overlay turned on here is turned off by Sweep or by its
                            // callbacks, on every path.
                            Singleton<LoadingViewModule>.Ins.Loading(true);
                            Sweep(StageModule.eSweepType.One);
                        }
                        break;
                    case eSectionBtn.TenSweep_Btn_Lock:
                        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                        int _vipLevel = 0;
                        // Picks the VIP requirement the same way as the mask in the setup loop
                        // above. If the level is too low, a hint with the required level is shown
                        // and the handler returns before the star check.
                        if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily || mStageModule.nowStageDifficulty == eStageDifficulty.Activity)
                        {
                            _vipLevel = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, DailyTenSettingID).value;
                        }
                        else
                        {
                            _vipLevel = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, SweepTenSettingID).value;
                        }
                        if (Singleton<PlayerModule>.Ins.vip < _vipLevel)//VIP等級不足不能十連掃蕩
                        {
                            Singleton<HintViewModule>.Ins.ShowText(string.Format(Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_vip_not_enough_lv), _vipLevel.ToString()));
                            return;
                        }

                        int _starCounts_TenSweep = 0;
                        foreach (int _item in mSectionData.starCount)
                        {
                            _starCounts_TenSweep += _item;
                        }
                        if (_starCounts_TenSweep < FullStarCount)//滿星關卡才能掃蕩
                        {
                            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty, Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_pass_no_sweep));
                        }
                        else
                        {
                            Singleton<LoadingViewModule>.Ins.Loading(true);
                            Sweep(StageModule.eSweepType.Ten);
                        }
                        break;
                    case eSectionBtn.TopBanner_Add:
                        Singleton<SoundModule>.Ins.PlaySE("01_ClickInto");
                        // Diamond cost and the VIP-based cap on resets for this section. A reset
                        // is offered only while extraRefreshCount is below the cap. Otherwise a
                        // "reset full" message is shown.
                        int _needDiamond = mSectionData.extraRefreshCoin;//重置需要的鑽石
                        int _maxExtraRefreshCount = Singleton<VipModule>.Ins.GetVipLimitData(eVipLimitType.Stage);
                        if (mSectionData.extraRefreshCount < _maxExtraRefreshCount)
                        {
                            // The confirm dialog shows the cost and the player's diamond balance.
                            // Only the confirm button calls ResetExtraRefreshLimitItem.
                            Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_MessageWithDiamond_TextDialog(
                                GetGameText(eGameText.DialogSentence.title_reset_item),
                                string.Format(GetGameText(eGameText.DialogSentence.message_reset_need_diamond), _needDiamond, Singleton<PlayerModule>.Ins.diamond.amount),
                                _needDiamond,
                                () => ResetExtraRefreshLimitItem(), () => { }, null);
                        }
                        else
                        {
                            Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(string.Empty, Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_reset_full));
                        }
                        break;
                }
            }, "-1");

            //開始按鈕的引導ID
            if (_i == 0)
            {
                // Gives the Ready button a fixed input ID that other modules can look it up by.
                mBtns[_i].GetComponent<BtnClickEvent>().InputID = "10_03";
            }
        }
    }

    /// <summary>
    /// A negative offset moves back one section and a positive one moves forward one, each only if
    /// the target index exists. Zero redraws the current section. Because a non-negative number is
    /// passed to ShowSectionInfo, it skips searching for the index. For example, at index 0 of 5,
    /// -1 does nothing and +1 shows index 1.
    /// </summary>
    private void ReShowSectionInfo(int iOffset)
    {
        if (mThisAreaSections == null) { return; }
        if (iOffset < 0)
        {
            if (mNowSectionNum - 1 >= 0)
            {
                mNowSectionNum--;
                ShowSectionInfo(mThisAreaSections[mNowSectionNum], mNowSectionNum);
            }
        }
        else if (iOffset > 0)
        {
            if (mNowSectionNum + 1 < mThisAreaSections.Count)
            {
                mNowSectionNum++;
                ShowSectionInfo(mThisAreaSections[mNowSectionNum], mNowSectionNum);
            }
        }
        else//刷新當前關卡
        {
            // Passing no number makes ShowSectionInfo search for the section's index again, which
            // gives back the same mNowSectionNum.
            ShowSectionInfo(mThisAreaSections[mNowSectionNum]);
        }
        CheckPreAndNextBtn();
    }

    /// <summary>
    /// Previous is hidden at index 0. Next is hidden at the last index and when the list is empty.
    /// For example, with 4 sections at index 3, Previous is shown and Next is hidden.
    /// </summary>
    private void CheckPreAndNextBtn()
    {
        if (mThisAreaSections == null) { return; }
        mPreSection.SetActive(mNowSectionNum == 0 ? false : true);
        mNextSection.SetActive((0 < mThisAreaSections.Count) ? true : false);
        if (mThisAreaSections.Count > 0)
        {
            mNextSection.SetActive(mNowSectionNum == mThisAreaSections.Count - 1 ? false : true);
        }
    }

    /// <summary>
    /// 重置关卡物品达到sectionMax
    /// </summary>
    private void ResetExtraRefreshLimitItem()
    {
        Singleton<LoadingViewModule>.Ins.Loading(true);
        // The limit display is redrawn only when the server call returns a non-negative code. The
        // overlay is cleared either way.
        Action<int> _callBack = (outErrorCode) =>
        {
            if (outErrorCode >= 0)
            {
                SetLimitItem();
            }
            Singleton<LoadingViewModule>.Ins.Loading(false);
        };
        // Asks StageModule to reset the limited-drop count for this section. The reply comes back
        // through the callback.
        mStageModule.SyncExtraRefreshLimitItem(mSectionData.sectionID, _callBack);
    }

    /// <summary>
    /// 掃蕩需要開啟ConfirmCancelBox 因為我們後面還有個動畫
    /// </summary>
    private void Sweep(StageModule.eSweepType iType)
    {
        // Stores the section and sweep type on StageModule so the team, confirm and SweepAgain
        // paths can read them back.
        mStageModule.nowSection = mSectionData;
        mStageModule.sweepType = iType;
        #region 处理总数

        int _inputTimes = 0;//你输入一键还是10连
        int _needTimesFull;//你还需要刷几次
        int _budgetTimes;//你最终能刷几次
        // Daily and activity sections are capped by the area's daily limit minus today's finished
        // runs. If no runs are left, a "times full" hint is shown and the sweep stops. Other
        // difficulties use the sweep type's numeric value as is.
        if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily || mStageModule.nowStageDifficulty == eStageDifficulty.Activity)//是不是每日任务
        {
            // GetHashCode on an int-backed enum returns its numeric value. For example, with
            // arealimit 3 and a ten-sweep, _inputTimes is 3. If 1 run is already done,
            // _needTimesFull is 2 and _budgetTimes is 2.
            _inputTimes = mSectionData.areaID.arealimit < iType.GetHashCode() ? mSectionData.areaID.arealimit : iType.GetHashCode();//取每日上限和掃蕩次數的較小值
            _needTimesFull = mSectionData.areaID.arealimit - mStageModule.GetDailyFinishTimes(mSectionData.areaID.areaID);
            if (_needTimesFull <= 0)
            {
                Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.times_is_full));
                Singleton<LoadingViewModule>.Ins.Loading(false);
                return;
            }
            _budgetTimes = _needTimesFull < _inputTimes ? _needTimesFull : _inputTimes;
        }
        else
        {
            _inputTimes = iType.GetHashCode();
            _needTimesFull = iType.GetHashCode();
            _budgetTimes = iType.GetHashCode();
        }

        #endregion
        #region 计算实际能刷几次经费
        int _times = _budgetTimes;//实际能打多少次
        int _ownEnergy = Singleton<PlayerModule>.Ins.energy.amount;//有多少体力
        // Reduces the run count to what the player's energy can pay for. For example, a budget of
        // 10, a cost of 6 and 35 energy: 60 is more than 35, so _times becomes 35/6 = 5.
        if (_ownEnergy < mStageModule.nowSection.energyCost * _times)//體力不足
        {
            _times = _ownEnergy / mStageModule.nowSection.energyCost;//玩家能打到几次 - 打到0次就跳视窗购买体力
        }
        // If energy covers no runs, the buy-energy window opens instead and no server request is
        // sent.
        if (_times <= 0)
        {
            Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Energy);
            Singleton<LoadingViewModule>.Ins.Loading(false);
            return;
        }
        #endregion
        #region 扫荡
        Action<int> _callBack = (outErrorCode) =>
        {
            if (outErrorCode >= 0)
            {
                // After a successful sweep, the confirm box opens. Daily or activity run counters
                // go up by the number of runs actually made, and the limited-drop and
                // recommendation updates are passed to the box to run later.
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Stage_ConfirmCancelBox_UIView>("Level_ConfirmCancelBox", (SCComfirmCancelBox) =>
                {
                    Singleton<LoadingViewModule>.Ins.Loading(false);
                    Singleton<LoadingViewModule>.Ins.AlphaLoading(true);
                    if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily)
                    {
                        Singleton<StageModule>.Ins.DailyCount += _times;
                    }
                    else if (mStageModule.nowStageDifficulty == eStageDifficulty.Activity)
                    {
                        Singleton<StageModule>.Ins.NowActiviyArea.ServerAreaData.passedCount += _times;
                    }
                    SCComfirmCancelBox.SetSweepAccount(() =>
                    {
                        SweepResetlimitItemInfo(_times);
                        Singleton<RecommendModule>.Ins.OnPassSection(mStageModule.nowSection, _times);
                    });
                    // A tip appears only when fewer runs were made than asked for. Energy is named
                    // as the cause when it cut the runs below the budget, and the run limit
                    // otherwise. For example, 5 runs with a budget of 10 gives the energy tip. 2
                    // runs with input 3 and a budget of 2 gives the count tip.
                    if (_times < _inputTimes)
                    {
                        if (_times < _budgetTimes)
                        {
                            SCComfirmCancelBox.SetTip(string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_energy_not_enough), _times.ToString()));
                        }
                        else
                        {
                            SCComfirmCancelBox.SetTip(string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_count_not_enough), _times.ToString()));
                        }
                    }
                });
            }
            else
            {
                Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = true;
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        };
        // Broadcasts are switched off for the length of the request. The error path above turns
        // them back on.
        Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;
        // Sends the real run count, not the count the player asked for.
        mStageModule.SyncSweepSectionPacket(mStageModule.nowSection.sectionID, _times, _callBack);
        #endregion
    }


    /// <summary>
    ///扫荡资源设置
    /// </summary>
    private void SweepResetlimitItemInfo(int iTimes)
    {
        // Goes through the first iTimes sweep results in StageModule.sweepSectionResList and adds
        // up how much of the limited drop chgToObjID each one gave. Items add their amount.
        // Equipment, gems, heroes and costumes add 1 for each run that contained a match. For
        // example, 3 runs giving 2, 0 and 5 of the limited item add 7 to limitItemCount.
        if (ExtendFunction.IsItem(mSectionData.chgToObjID))
        {
            for (int _time = 0; _time < iTimes; _time++)
            {
                ItemClass _sweepItem = mStageModule.sweepSectionResList[_time].itemList.FirstOrDefault(_item => _item.itemID == mSectionData.chgToObjID);
                if (_sweepItem != null)
                {
                    mSectionData.limitItemCount += _sweepItem.itemAmount;
                }
            }
        }
        else if (ExtendFunction.IsEquip(mSectionData.chgToObjID))
        {
            for (int _time = 0; _time < iTimes; _time++)
            {
                EquipClass _sweepItem = mStageModule.sweepSectionResList[_time].equipList.FirstOrDefault(_equip => _equip.equipID == mSectionData.chgToObjID);
                if (_sweepItem != null)
                {
                    mSectionData.limitItemCount += 1;
                }
            }
        }
        else if (ExtendFunction.IsGem(mSectionData.chgToObjID))
        {
            for (int _time = 0; _time < iTimes; _time++)
            {
                GemClass _sweepItem = mStageModule.sweepSectionResList[_time].gemList.FirstOrDefault(_gem => _gem.gemID == mSectionData.chgToObjID);
                if (_sweepItem != null)
                {
                    mSectionData.limitItemCount += 1;
                }
            }
        }
        else if (ExtendFunction.IsRoleMain(mSectionData.chgToObjID))
        {
            for (int _time = 0; _time < iTimes; _time++)
            {
                RoleClass _sweepItem = mStageModule.sweepSectionResList[_time].roleList.FirstOrDefault(_role => _role.roleID == mSectionData.chgToObjID);
                if (_sweepItem != null)
                {
                    mSectionData.limitItemCount += 1;
                }
            }
        }
        else if (ExtendFunction.IsCostumes(mSectionData.chgToObjID))
        {
            for (int _time = 0; _time < iTimes; _time++)
            {
                CostumeClass _sweepItem = mStageModule.sweepSectionResList[_time].costumeList.FirstOrDefault(_costume => _costume.costumeID == mSectionData.chgToObjID);
                if (_sweepItem != null)
                {
                    mSectionData.limitItemCount += 1;
                }
            }
        }
        else
        {
            // An ID of a kind not listed above only logs a warning. The display is still redrawn
            // below, with the count unchanged.
            Debug.LogWarning("It cant handle for setting id : " + mSectionData.chgToObjID);
        }
        SetLimitItem();
    }

    #endregion

    #region 章節提示-左邊
    /// <summary>
    /// iNum is the section's index within its area when stepping between sections. A negative
    /// value, the default, means the index is found by searching for the section's ID. Every call
    /// clears and rebuilds the drop list, schedules async icon and model loads, and turns on the
    /// alpha overlay that CheckLoading later turns off.
    /// </summary>
    public void ShowSectionInfo(StageSectionData iData, int iNum = -1)
    {

        mSectionData = iData;
        // A null section is stored and then ignored, so the previous display stays on screen.
        if (mSectionData == null) { return; }
        mNeedShowStageAnima = true;//關卡信息界面每次顯示的時候都需要動畫

        #region 取得關卡編號
        // The area's section list is loaded only while it is empty. It is kept for all later
        // calls, including calls for sections of another area.
        if (mThisAreaSections == null || mThisAreaSections.Count == 0)
        {
            mThisAreaSections = mStageModule.GetSectionListByAreaID(mSectionData.areaID.areaID);
        }
        if (iNum < 0)//給-1代表我是上面章節按鈕打開的 換章節填一個整數
        {
            for (int _i = 0; _i < mThisAreaSections.Count; _i++)
            {
                if (mThisAreaSections[_i].sectionID == mSectionData.sectionID)
                {
                    mNowSectionNum = _i;
                    break;
                }
            }
        }
        CheckPreAndNextBtn();
        #endregion

        #region 標題
        string _strTitle = string.Empty;
        if (mSectionData.areaID != null)
        {
            // Formats the area name and section name with a two-argument text template. Without an
            // area, only the section name is used.
            string _strTemp = GetGameText(eGameText.UIPhrase.Global.money_format);
            _strTitle = string.Format(_strTemp, mSectionData.areaID.areaName, mSectionData.sectionName);
        }
        else
        {
            _strTitle = mSectionData.sectionName;
        }

        mSectionTitle_Text.text = _strTitle;
        #endregion

        #region 掃蕩資料

        GetObjClass _rewardData = new GetObjClass();
        if (mSectionData.rewardID != null)
        {
            _rewardData = mSectionData.rewardID.ToGetObjClass();
        }

        // Indices 1 and 2 are the one-sweep and ten-sweep buttons. The ten-sweep figure is ten
        // times the single cost. For example, an energy cost of 6 shows "6" and "60".
        Text _oneSweepText = GetGO(mBtns[1].transform, "Text_Number").GetComponent<Text>();
        Text _tenSweepText = GetGO(mBtns[2].transform, "Text_Number").GetComponent<Text>();
        //按鈕上的需求數量
        if (mSectionData.sweepRequireItemAmount <= 0)
        {
            _oneSweepText.text = mSectionData.energyCost.ToString();
            _tenSweepText.text = (mSectionData.energyCost * 10).ToString();
        }
        else
        {
            _oneSweepText.text = mSectionData.sweepRequireItemAmount.ToString();
            _tenSweepText.text = (mSectionData.sweepRequireItemAmount * 10).ToString();
        }

        GameObject _iconRootOne = GetGO(mBtns[1].transform, "Icon");
        GameObject _iconRootTen = GetGO(mBtns[2].transform, "Icon");
        SimpleIcon _simpleIconOne = _iconRootOne.GetorAddComponent<SimpleIcon>();
        SimpleIcon _simpleIconTen = _iconRootTen.GetorAddComponent<SimpleIcon>();
        //按鈕上的Icon
        if (mSectionData.sweepRequireItemAmount <= 0)
        {
            SpecialSectionData _special = mStageModule.GetSpecialSectionBySectionID(mSectionData.sectionID);
            if (_special == null)
            {
                ItemData _sandClockData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, SandClockItemID);
                _simpleIconOne.SetIcon(_sandClockData.uiAssetID.ToString(), iGo =>
                {
                    Utility.AddChild_OnlyMe(iGo, _iconRootOne);
                });
                _simpleIconTen.SetIcon(_sandClockData.uiAssetID.ToString(), iGo =>
                {
                    Utility.AddChild_OnlyMe(iGo, _iconRootTen);
                });
            }
            else
            {
                ItemData _sandClockData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, _special.energyItemRequir);
                if (_sandClockData != null)
                {
                    _simpleIconOne.SetIcon(_sandClockData.uiAssetID.ToString(), iGo =>
                    {
                        Utility.AddChild_OnlyMe(iGo, _iconRootOne);
                    });
                    _simpleIconTen.SetIcon(_sandClockData.uiAssetID.ToString(), iGo =>
                    {
                        Utility.AddChild_OnlyMe(iGo, _iconRootTen);
                    });
                }
            }
        }
        else
        {
            _simpleIconOne.SetIcon(mSectionData.sweepRequireItem.uiAssetID.ToString(), iGo =>
            {
                Utility.AddChild_OnlyMe(iGo, _iconRootOne);
            });
            _simpleIconTen.SetIcon(mSectionData.sweepRequireItem.uiAssetID.ToString(), iGo =>
            {
                Utility.AddChild_OnlyMe(iGo, _iconRootTen);
            });
        }


        ExtendFunction.SetText(GetGO(transform, "ItemData_Text"), GetGameText(eGameText.UIPhrase.Stage.drop_text));
        ExtendFunction.SetText(GetGO(mBtns[0].transform.transform, "Text"), GetGameText(eGameText.UIPhrase.Experiment.READY));
        ExtendFunction.SetText(GetGO(mBtns[1].transform.transform, "Text_Lock"), GetGameText(eGameText.UIPhrase.GetMaterial.SWEEP_ONE));
        ExtendFunction.SetText(GetGO(mBtns[2].transform.transform, "Text_Lock"), GetGameText(eGameText.UIPhrase.GetMaterial.SWEEP_TEN));
        #endregion

        // The power icon and text are always hidden here. Experience and coin are hidden now and
        // shown again below if the reward includes them.
        mSectionInfo[(int)eSectionInfo.PowerIcon].SetActive(false);
        mSectionInfo[(int)eSectionInfo.Text_Power].SetActive(false);
        mBossTag.SetActive(iData.sectionIcon >= 1);
        if (iData.mapBonusState == StageModule.eMapRewardType.None.GetHashCode())
        {
            mGiftGo.SetActive(false);
        }
        else
        {
            mGiftGo.SetActive(true);
            GameObject _close = GetGO(mGiftGo.transform, "Box_Close");
            GameObject _open = GetGO(mGiftGo.transform, "Box_open");
            _close.SetActive(false);
            _open.SetActive(false);
            // Locked or claimable bonuses show the closed box, which opens a dialog listing the
            // bonus rewards when clicked. Any other non-None state shows the open box.
            if (iData.mapBonusState == StageModule.eMapRewardType.Lock.GetHashCode() || iData.mapBonusState == StageModule.eMapRewardType.CanReceive.GetHashCode())
            {
                _close.SetActive(true);
                _close.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
                {
                    string _strTitle2 = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_box_item);
                    string _strInfo = Singleton<SettingsModule>.Ins.GetGameText(eGameText.DialogSentence.message_no_pass_no_receive);
                    GetObjClass _mapBonus = iData.mapBonus.ToGetObjClass();
                    Singleton<GlobalUIModule>.Ins.OneBtnOK_TextDialogWithIconList(_strTitle2, _strInfo, _mapBonus);
                };
            }
            else
            {
                _open.SetActive(true);
            }
        }
        mSectionInfo[(int)eSectionInfo.ExpIcon].SetActive(false);
        mSectionInfo[(int)eSectionInfo.Text_EXP].SetActive(false);
        mSectionInfo[(int)eSectionInfo.CoinIcon].SetActive(false);
        mSectionInfo[(int)eSectionInfo.Text_Money].SetActive(false);
        // Turned off by CheckLoading when the last pending load finishes.
        Singleton<LoadingViewModule>.Ins.AlphaLoading(true);

        int _addExp = 0;
        int _addMoney = 0;
        // Destroy is deferred, so childCount stays fixed during the loop and every old drop slot
        // is removed.
        for (int _i = 0; _i < mDropItemList[1].transform.childCount; _i++)
        {
            if (mDropItemList[1].transform.GetChild(_i) != null)
            {
                GameObject.Destroy(mDropItemList[1].transform.GetChild(_i).gameObject);
            }
        }


        // Experience and coin entries are added up into the labels above. Each other reward gets a
        // drop slot and an async icon, and the pending count is raised before the load starts so
        // CheckLoading cannot reach zero early.
        for (int _i = 0; _i < _rewardData.itemList.Count; _i++)
        {
            if (_rewardData.itemList[_i].itemID == ExpItemID)
            {
                _addExp += _rewardData.itemList[_i].itemAmount;
            }
            else if (_rewardData.itemList[_i].itemID == MoneyItemID)
            {
                _addMoney += _rewardData.itemList[_i].itemAmount;
            }
            else
            {
                mNeedLoadingCount++;
                AddDropItems(_rewardData.itemList[_i]);
            }
        }
        for (int _i = 0; _i < _rewardData.equipList.Count; _i++)
        {
            mNeedLoadingCount++;
            AddDropEquip(_rewardData.equipList[_i]);
        }
        for (int _i = 0; _i < _rewardData.roleList.Count; _i++)
        {
            mNeedLoadingCount++;
            AddDropRole(_rewardData.roleList[_i]);
        }

        for (int _i = 0; _i < _rewardData.costumeList.Count; _i++)
        {
            mNeedLoadingCount++;
            AddDropCostom(_rewardData.costumeList[_i]);
        }

        //经验
        if (_addExp > 0)
        {
            mSectionInfo[(int)eSectionInfo.ExpIcon].SetActive(true);
            mSectionInfo[(int)eSectionInfo.Text_EXP].SetActive(true);
            mSectionInfo[(int)eSectionInfo.Text_EXP].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.exp), _addExp.ToString());
        }

        //金錢
        if (_addMoney > 0)
        {
            mSectionInfo[(int)eSectionInfo.CoinIcon].SetActive(true);
            mSectionInfo[(int)eSectionInfo.Text_Money].SetActive(true);
            mSectionInfo[(int)eSectionInfo.Text_Money].GetComponent<Text>().text = string.Format(GetGameText(eGameText.UIPhrase.Global.coin), _addMoney.ToString());
        }

        // These helpers read mSectionData, so they must run after it is set above. SetStarCount
        // pads starCount before any sweep handler sums it.
        SetTipTitle(mSectionData.sectionPassTip);//顯示提示
        SetCommandHero(mSectionData.sectionPassRoleRCMD);//顯示出陣建議
        SetSweepItemNum();//顯示掃蕩資源
        SetStarCount();//顯示星等
        CheckIsCanPlay();//顯示能否進入
        SetLimitItem();//顯示限制道具


        // The first call creates the RT camera, stores it on StageModule, binds the model root and
        // feeds the camera's target texture to the RawImage, and only then adds the model. Later
        // calls reuse the camera.
        if (Singleton<StageModule>.Ins.SectionGO == null)
        {
            Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_Level", (_camera) =>
            {
                Singleton<StageModule>.Ins.SectionGO = _camera;
                mModel_Plane = GetGO(_camera.transform, "root");
                GameObject _tempGO = GetGO(_camera.transform, "RTCamera");
                if (_tempGO != null && _tempGO.GetComponent<Camera>() != null)
                {
                    mRTCameraTexture = _tempGO.GetComponent<Camera>().targetTexture;
                    if (mRenderTextureGo != null && mRenderTextureGo.GetComponent<RawImage>() != null)
                    {
                        mRenderTextureGo.GetComponent<RawImage>().texture = mRTCameraTexture;
                    }
                }
                Add3DModel();
            });
        }
        else
        {
            Singleton<StageModule>.Ins.SectionGO.SetActive(true);
            // mModel_Plane is set only by the creation callback above. If it is still null,
            // Add3DModel returns without adding a model or counting a load.
            Add3DModel();
        }
    }

    /// <summary>
    /// 顯示限制道具
    /// </summary>
    private void SetLimitItem()
    {
        if (mSectionData == null) { return; }
        // A negative chgToObjID means the section has no limited drop, so its whole block is
        // hidden.
        if (mSectionData.chgToObjID < 0)
        {
            mSectionInfo[(int)eSectionInfo.LimitDropItemRoot].SetActive(false);
        }
        else
        {
            mSectionInfo[(int)eSectionInfo.LimitDropItemRoot].SetActive(true);

            string _limitCountText = string.Empty;
            // With a positive maximum, the label shows the remaining count over the maximum, for
            // example "3/10". Without one, the label is empty.
            if (mSectionData.limitItemMax > 0)
            {
                _limitCountText = string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), mSectionData.lastLimitItemCount.ToString(), mSectionData.limitItemMax.ToString());
            }
            else
            {
                _limitCountText = string.Empty;
            }
            mSectionInfo[(int)eSectionInfo.LV_UpdateExp_BarText].GetComponent<Text>().text = _limitCountText;
            mSectionInfo[(int)eSectionInfo.DailyDrop_Text].GetComponent<Text>().text = GetGameText(eGameText.UIPhrase.Stage.dailyCanRecive);
            //達到上限才顯示重置按鈕
            if (mSectionData.limitItemMax > 0)
            {
                // The reset button appears only once limitItemCount has reached the maximum, and
                // never on daily stages.
                mBtns[(int)eSectionBtn.TopBanner_Add].SetActive(mSectionData.limitItemCount >= mSectionData.limitItemMax && mStageModule.nowStageDifficulty != eStageDifficulty.Daily);
            }
            else
            {
                mBtns[(int)eSectionBtn.TopBanner_Add].SetActive(false);
            }
            // Loads the preview icon for the kind of object chgToObjID names. Items, equipment and
            // heroes replace any existing preview. Costumes are added with AddChild instead.
            if (ExtendFunction.IsItem(mSectionData.chgToObjID))
            {
                Item _item = new Item(mSectionData.chgToObjID);
                Singleton<GlobalIconModule>.Ins.GetItemIcon(_item, (iItem, iItemIcon) =>
                {
                    if (iItemIcon != null)
                    {
                        Utility.AddChild_OnlyMe(iItemIcon.gameObject, mSectionInfo[(int)eSectionInfo.TitilePropsPreview_Icon]);
                    }
                });
            }
            else if (ExtendFunction.IsEquip(mSectionData.chgToObjID))
            {
                Equip _equip = new Equip(mSectionData.chgToObjID);
                Singleton<GlobalIconModule>.Ins.GetEquipIcon(_equip, (iEquip, iEquipIcon) =>
                {
                    if (iEquipIcon.gameObject != null)
                    {
                        Utility.AddChild_OnlyMe(iEquipIcon.gameObject, mSectionInfo[(int)eSectionInfo.TitilePropsPreview_Icon]);
                    }
                });
            }
            else if (ExtendFunction.IsRoleMain(mSectionData.chgToObjID))
            {
                RoleMain _role = new RoleMain(mSectionData.chgToObjID);
                Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_role, (iRole, iRoleIcon) =>
                {
                    if (iRoleIcon.gameObject != null)
                    {
                        iRoleIcon.SetIconType_Role(false);
                        Utility.AddChild_OnlyMe(iRoleIcon.gameObject, mSectionInfo[(int)eSectionInfo.TitilePropsPreview_Icon]);
                    }
                }, false, true);
            }
            else if (ExtendFunction.IsCostumes(mSectionData.chgToObjID))
            {
                Costume _costume = new Costume(mSectionData.chgToObjID, 0, eCostumeState.have);
                Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_costume, (iCostume, iCostumeIcon) =>
                {
                    if (iCostumeIcon != null)
                    {
                        Utility.AddChild(iCostumeIcon.gameObject, mSectionInfo[(int)eSectionInfo.TitilePropsPreview_Icon], false);
                    }
                });
            }
        }


    }

    /// <summary>
    /// 顯示是否開放
    /// </summary>
    private void CheckIsCanPlay()
    {
        if (mSectionData == null) { return; }
        // Starts from the section's IsOpen flag. The branches below may clear it, and the final
        // block then hides or shows the buttons from it.
        bool _isOpen = mSectionData.IsOpen;
        if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily || mStageModule.nowStageDifficulty == eStageDifficulty.Activity)
        {
            // On daily and activity stages the ten-sweep label shows the area's run limit instead
            // of the sweep text.
            string _sweepCount = string.Format(GetGameText(eGameText.UIPhrase.Stage.sweep_count), mSectionData.areaID.arealimit.ToString());
            GetGO(mBtns[2].transform, "Text_Lock").GetComponent<Text>().text = _sweepCount;

            string _strInfo = string.Empty;
            mNoPlay_Text.gameObject.SetActive(!_isOpen);
            if (!_isOpen)
            {
                // For a closed section, the reason is the player's level when it is below
                // LVRequire, or the generic section lock otherwise.
                if (Singleton<PlayerModule>.Ins.lv < mSectionData.LVRequire)
                {
                    _strInfo = string.Format(GetGameText(eGameText.UIPhrase.Stage.level_lock), mSectionData.LVRequire);
                }
                else
                {
                    _strInfo = GetGameText(eGameText.UIPhrase.Stage.level_lock_section);
                }
            }
            else
            {
                if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily)
                {
                    // An open daily section with no daily runs left is treated as closed, and all
                    // three action buttons are hidden.
                    if (Singleton<StageModule>.Ins.LastDailyCount <= 0)
                    {
                        mNoPlay_Text.gameObject.SetActive(true);
                        _isOpen = false;
                        _strInfo = GetGameText(eGameText.UIPhrase.Stage.daily_noCountPlay);
                        mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].SetActive(false);
                        mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].SetActive(false);
                        mBtns[(int)eSectionBtn.Ready_Btn].SetActive(false);
                    }
                }
                else if (Singleton<StageModule>.Ins.NowActiviyArea.GetRemainCount <= 0)
                {
                    mNoPlay_Text.gameObject.SetActive(true);
                    _isOpen = false;
                    _strInfo = GetGameText(eGameText.UIPhrase.Stage.activity_noCountPlay);
                    mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].SetActive(false);
                    mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].SetActive(false);
                    mBtns[(int)eSectionBtn.Ready_Btn].SetActive(false);
                }
            }
            mNoPlay_Text.text = _strInfo;
        }
        else
        {
            // For story difficulties, a locked area (negative areaState) shows the area's unlock
            // level. _isOpen becomes false only in that case. The level and section-lock messages
            // in the else branch change only the text and leave _isOpen as IsOpen gave it.
            StageAreaData _area = mStageModule.GetAllAreaList().Find(x => x.areaID == mSectionData.areaID.areaID);
            if (_area.areaState < 0)
            {
                _isOpen = false;
                string _strInfo = string.Format(GetGameText(eGameText.UIPhrase.Stage.level_lock), _area.unlockLV.ToString());
                mNoPlay_Text.text = _strInfo;
                mNoPlay_Text.gameObject.SetActive(true);
            }
            else
            {
                if (mSectionData.sectionState >= 0)
                {
                    if (Singleton<PlayerModule>.Ins.lv >= mSectionData.LVRequire)
                    {
                        mNoPlay_Text.gameObject.SetActive(false);
                    }
                    else
                    {
                        string _strInfo = string.Format(GetGameText(eGameText.UIPhrase.Stage.level_lock), mSectionData.LVRequire.ToString());
                        mNoPlay_Text.text = _strInfo;
                        mNoPlay_Text.gameObject.SetActive(true);
                    }
                }
                else
                {
                    mNoPlay_Text.text = GetGameText(eGameText.UIPhrase.Stage.level_lock_section);
                    mNoPlay_Text.gameObject.SetActive(true);
                }

            }
        }

        if (!_isOpen)
        {
            mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].SetActive(false);
            mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].SetActive(false);
            mBtns[(int)eSectionBtn.Ready_Btn].SetActive(false);
        }
        else
        {
            // Normal, Hard and Elite show both sweep buttons. The BG child of each is shown only
            // when sweeping costs energy and no sweep item is needed.
            if (mStageModule.nowStageDifficulty == eStageDifficulty.Hard ||
                 mStageModule.nowStageDifficulty == eStageDifficulty.Normal ||
                 mStageModule.nowStageDifficulty == eStageDifficulty.Elite)
            {
                mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].SetActive(true);
                mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].SetActive(true);
                //不需要物品
                if (mSectionData.sweepRequireItemAmount <= 0)
                {
                    if (mSectionData.energyCost <= 0)//不需要體力
                    {
                        {//一鍵掃蕩
                            GameObject _go = GetGO(mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].transform, "BG");
                            _go.SetActive(false);
                        }
                        {//十連掃蕩
                            GameObject _go = GetGO(mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].transform, "BG");
                            _go.SetActive(false);
                        }
                    }
                    else
                    {
                        {//一鍵掃蕩
                            GameObject _go = GetGO(mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].transform, "BG");
                            _go.SetActive(true);
                        }
                        {//十連掃蕩
                            GameObject _go = GetGO(mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].transform, "BG");
                            _go.SetActive(true);
                        }
                    }
                }
            }
            else if (mStageModule.nowStageDifficulty == eStageDifficulty.Daily)//日常任务
            {
                mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].SetActive(false);
                mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].SetActive(true);
                //不需要體力
                if (mSectionData.energyCost <= 0)
                {
                    {//一鍵掃蕩
                        GameObject _go = GetGO(mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].transform, "BG");
                        _go.SetActive(false);
                    }
                }
                else
                {
                    {//一鍵掃蕩
                        GameObject _go = GetGO(mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].transform, "BG");
                        _go.SetActive(true);
                    }
                }
            }
            else if (mStageModule.nowStageDifficulty == eStageDifficulty.Activity)//活動
            {
                mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].SetActive(false);
                mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].SetActive(false);
            }
            else
            {
                // Other difficulties show the sweeps unless the section's state equals the Lock
                // state.
                mBtns[(int)eSectionBtn.OneSweep_Btn_Lock].SetActive(mSectionData.sectionState != StageModule.eSectionStateType.Lock.GetHashCode());
                mBtns[(int)eSectionBtn.TenSweep_Btn_Lock].SetActive(mSectionData.sectionState != StageModule.eSectionStateType.Lock.GetHashCode());
            }
            // Opening from GetMaterial hides Ready even for an open section.
            if (mOpenFrom == eStage_OpenFrom.GetMaterial)
            {
                mBtns[(int)eSectionBtn.Ready_Btn].SetActive(false);
            }
            else
            {
                mBtns[(int)eSectionBtn.Ready_Btn].SetActive(_isOpen);
            }
        }
    }

    /// <summary>
    /// 真正加载
    /// </summary>
    private void CheckLoading()
    {
        // Called once per finished load. Only the call that brings the count to zero or below
        // acts. It plays the entry animation the first time after a ShowSectionInfo and resets
        // only the scroll positions after that, then clears the overlay.
        mNeedLoadingCount--;
        if (mNeedLoadingCount <= 0)
        {
            if (mNeedShowStageAnima)//第一次才有动画
            {
                mNeedShowStageAnima = false;
                TeldatiaThread.Start(DelayShowUI());
            }
            else
            {
                TeldatiaThread.Start(DelayResetPos());
            }
            Singleton<LoadingViewModule>.Ins.AlphaLoading(false);
        }
    }

    /// <summary>
    /// 首次显示ui延迟动画
    /// </summary>
    private IEnumerator DelayShowUI()
    {
        GameObject _levelAnimaGo = GetGO(transform, "Level_LevelClass_close1");
        // Only runs when the animation object is inactive in the hierarchy. It is switched off,
        // then on again a frame later, and cross-faded into "In" with a 0.2 normalized transition.
        if (_levelAnimaGo.activeInHierarchy == false)
        {
            _levelAnimaGo.SetActive(false);
            yield return null;
            _levelAnimaGo.SetActive(true);

            if (_levelAnimaGo != null)
            {
                Animator _anim = _levelAnimaGo.GetComponent<Animator>();
                if (_anim != null)
                {
                    _anim.CrossFade("In", 0.2f);
                }
            }
            // Waits five frames before resetting the scroll views, so the reset comes after the
            // freshly added icons are laid out.
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            ResetItemAndHeroPos();
        }
    }
    /// <summary>
    /// 延迟重置滚动位置
    /// </summary>
    private IEnumerator DelayResetPos()
    {
        // Waits five frames before resetting the scrolls, the same delay DelayShowUI uses after
        // its animation.
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        ResetItemAndHeroPos();
    }

    /// <summary>
    /// 重置英雄和道具的位置
    /// </summary>
    private void ResetItemAndHeroPos()
    {
        // The ScrollRect sits on the parent of each content object. A normalized position of 0
        // scrolls to the left end.
        ScrollRect _itemScrollRect = mDropItemList[(int)eDropItems.Content].transform.parent.GetComponent<ScrollRect>();
        if (_itemScrollRect != null)
        {
            _itemScrollRect.horizontalNormalizedPosition = 0;
        }

        _itemScrollRect = mCommandHeroList[(int)eCommandHeross.HeroContent].transform.parent.GetComponent<ScrollRect>();
        if (_itemScrollRect != null)
        {
            _itemScrollRect.horizontalNormalizedPosition = 0;
        }
    }

    /// <summary>
    /// 添加掉落道具/模型的
    /// </summary>
    private GameObject AddItemCopy()
    {
        // Clones the hidden drop template into the drop content and returns its Icon_root child.
        // Each AddDrop* method fills that child and makes it active once its icon loads.
        GameObject _copyItemGo = UnityEngine.Object.Instantiate<GameObject>(mDropItemList[(int)eDropItems.Item_Copy]);
        Utility.AddChild(_copyItemGo, mDropItemList[(int)eDropItems.Content]);
        GameObject _IconRoot = GetGO(_copyItemGo.transform, "Icon_root");
        return _IconRoot;
    }

    /// <summary>
    /// 添加掉落道具
    /// </summary>
    /// <param name="iItemC"></param>
    private void AddDropItems(ItemClass iItemC)
    {
        // A null entry returns before any slot is made. ShowSectionInfo has already counted it as
        // pending, and nothing calls CheckLoading for it. The same holds for the other AddDrop*
        // methods.
        if (iItemC == null) { return; }

        GameObject _IconRoot = AddItemCopy();

        Singleton<GlobalIconModule>.Ins.GetItemIcon(iItemC, (iItem, iItemIcon) =>
        {
            // Lowers the pending count for this load before the icon is attached.
            CheckLoading();
            Utility.AddChild(iItemIcon.gameObject, _IconRoot, false);
            _IconRoot.SetActive(true);
        });
    }

    /// <summary>
    /// 添加掉落装备
    /// </summary>
    private void AddDropEquip(EquipClass iEquipC)
    {
        if (iEquipC == null) { return; }

        GameObject _IconRoot = AddItemCopy();

        Singleton<GlobalIconModule>.Ins.GetEquipIcon(iEquipC, (iEquip, iEquipIcon) =>
        {
            CheckLoading();
            Utility.AddChild(iEquipIcon.gameObject, _IconRoot, false);
            _IconRoot.SetActive(true);
        });
    }
    /// <summary>
    /// 添加掉落人物
    /// </summary>
    private void AddDropRole(RoleClass iRoleC)
    {
        if (iRoleC == null) { return; }

        GameObject _IconRoot = AddItemCopy();

        // The hero icon is built from the drop's RoleClass data through ToLvConstruct rather than
        // from the bare role ID.
        RoleMain _role = iRoleC.ToLvConstruct();

        Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(_role, (iRoleMain, iRoleMainIcon) =>
        {
            CheckLoading();
            iRoleMainIcon.SetIconType_Role(false);
            Utility.AddChild(iRoleMainIcon.gameObject, _IconRoot, false);
            _IconRoot.SetActive(true);
        }, false, true);
    }

    /// <summary>
    /// 添加掉落时装
    /// </summary>
    private void AddDropCostom(CostumeClass iCosC)
    {
        if (iCosC == null) { return; }

        GameObject _IconRoot = AddItemCopy();

        // Uses the drop's own costume serial ID. The preview in SetLimitItem uses 0 instead.
        Costume _costume = new Costume(iCosC.costumeID, iCosC.costumeSid, eCostumeState.have);
        Singleton<GlobalIconModule>.Ins.GetCostumeIcon(_costume, (iCostume, iCostumeIcon) =>
        {
            CheckLoading();
            Utility.AddChild(iCostumeIcon.gameObject, _IconRoot, false);
            _IconRoot.SetActive(true);
        });
    }

    /// <summary>
    /// 設置提示title
    /// </summary>
    private void SetTipTitle(string iTitle)
    {
        if (mSectionTip_Text != null)
        {
            // The string "-1" means no tip, and the tip's parent is hidden. Any other string is
            // shown.
            bool _isShow = iTitle != "-1";
            mSectionTip_Text.transform.parent.gameObject.SetActive(_isShow);
            if (_isShow)
            {
                mSectionTip_Text.text = iTitle;
            }
        }
    }

    /// <summary>
    /// 設置推薦出陣英雄列表
    /// </summary>
    private void SetCommandHero(int[] iHeros)
    {
        int _realNum = 0;
        // A null or empty list, or one whose first entry is -1, means no recommendation, so the
        // whole hero block is hidden.
        if (iHeros == null || iHeros.Length == 0 || iHeros[0] == -1)//当前关卡英雄未设置
        {
            mCommandHeroList[(int)eCommandHeross.Hero_Data].SetActive(false);
            mCommandHeroList[(int)eCommandHeross.MoreHero].SetActive(false);
        }
        else
        {
            // The "more heroes" label appears when there are three or more heroes. Every existing
            // icon and its slot are hidden first so none from a previous section remain visible.
            mCommandHeroList[(int)eCommandHeross.MoreHero].SetActive(iHeros.Length >= 3);//推荐文案是不是 3个或者多于3个
            foreach (var item in mCommandHeroIconList)
            {
                if (item != null)
                {
                    item.gameObject.SetActive(false);
                    item.gameObject.transform.parent.gameObject.SetActive(false);
                }
            }

            for (int _i = 0; _i < iHeros.Length; _i++)
            {
                // Existing icons are reused in order. For each index past the end of the list, a
                // new icon is created asynchronously.
                if (_i >= mCommandHeroIconList.Count)
                {
                    Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("RoleMainIcon", (go) =>
                    {
                        if (go != null)
                        {
                            RoleMainIcon _iRoleMainIcon = go.GetorAddComponent<RoleMainIcon>();
                            if (_iRoleMainIcon != null)
                            {
                                // _realNum is shared by all callbacks, so each created icon takes
                                // the next hero ID in the order callbacks arrive, not its loop
                                // index. Each new icon gets a slot cloned from Hero_Copy and is
                                // appended to mCommandHeroIconList for later reuse.
                                if (_realNum < iHeros.Length)
                                {
                                    RoleMain _roleMain = new RoleMain(iHeros[_realNum]);

                                    GameObject _copyGo = UnityEngine.Object.Instantiate<GameObject>(mCommandHeroList[(int)eCommandHeross.Hero_Copy]);
                                    Utility.AddChild(_copyGo, mCommandHeroList[(int)eCommandHeross.HeroContent]);
                                    GameObject _parentGo = GetGO(_copyGo.transform, "Hero_Icon");

                                    Utility.AddChild(_iRoleMainIcon.gameObject, _parentGo);
                                    mCommandHeroIconList.Add(_iRoleMainIcon);
                                    _iRoleMainIcon.gameObject.SetActive(true);

                                    _iRoleMainIcon.InitRoleMainIcon(_roleMain, (iOldHero, iOldHeroIcon) =>
                                    {
                                        iOldHeroIcon.SetIconType_Role(false);
                                        iOldHeroIcon.SetRoleLv(-1);
                                        iOldHeroIcon.SetStars(-1);
                                        iOldHeroIcon.LongPressEnterLibary();
                                    });
                                    _copyGo.SetActive(true);
                                }
                                else
                                {
                                    _iRoleMainIcon.gameObject.SetActive(false);
                                }
                                _realNum++;
                            }
                        }
                    }, false);
                }
                else
                {
                    // A reused icon and its parent slot are shown again and set to the hero with
                    // level and stars hidden, like the new icons.
                    if (_realNum < iHeros.Length)
                    {
                        RoleMain _mainRole = new RoleMain(iHeros[_realNum]);

                        mCommandHeroIconList[_i].gameObject.transform.parent.gameObject.SetActive(true);
                        mCommandHeroIconList[_i].gameObject.SetActive(true);

                        mCommandHeroIconList[_i].SetRoleLv(-1);
                        mCommandHeroIconList[_i].InitRoleMainIcon(_mainRole);
                        mCommandHeroIconList[_i].SetStars(-1);
                        mCommandHeroIconList[_i].LongPressEnterLibary();

                    }
                    else
                    {
                        mCommandHeroIconList[_i].gameObject.SetActive(false);
                    }
                    _realNum++;
                }
            }

            mCommandHeroList[(int)eCommandHeross.Hero_Data].SetActive(true);
        }
    }

    /// <summary>
    /// 設置章節信息里的掃蕩資訊
    /// </summary>
    private void SetSweepItemNum()
    {
        // Activity stages never show the owned count. Otherwise the shown item is the section's
        // sweep item, or, for energy-cost sections without one, the special section's energy item
        // or SandClockItemID. The count is hidden when the section costs nothing.
        if (Singleton<StageModule>.Ins.nowStageDifficulty == eStageDifficulty.Activity)
        {
            mScrollNum_Text.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (mSectionData.sweepRequireItemAmount <= 0)
            {
                if (mSectionData.energyCost <= 0)//不需要體力
                {
                    mScrollNum_Text.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    SpecialSectionData _special = mStageModule.GetSpecialSectionBySectionID(mSectionData.sectionID);
                    if (_special == null)
                    {
                        ItemData _sandClockData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, SandClockItemID);
                        if (_sandClockData == null)
                        {
                            mScrollNum_Text.transform.parent.gameObject.SetActive(false);
                        }
                        else
                        {
                            ShowNeedSweepItemAllCount(_sandClockData.uiAssetID, SandClockItemID);
                        }
                    }
                    else
                    {
                        if (_special.energyItemRequir <= 0)
                        {
                            mScrollNum_Text.transform.parent.gameObject.SetActive(false);
                        }
                        else
                        {
                            ItemData _sandClockData = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<ItemData>(ExcelEnum.ItemData.itemID, _special.energyItemRequir);
                            // Unlike the SandClockItemID path above, this lookup result is used
                            // without a null check.
                            ShowNeedSweepItemAllCount(_sandClockData.uiAssetID, _special.energyItemRequir);
                        }
                    }
                }
            }
            else
            {
                ShowNeedSweepItemAllCount(mSectionData.sweepRequireItem.uiAssetID, mSectionData.sweepRequireItem.itemID);
            }
        }
    }

    /// <summary>
    /// Shows the count block and loads the item's icon under mRoot_SweepItem. Counts of 10000 or
    /// more show the ninety_nine text instead of the number. For example, 12000 shows that text and
    /// 250 shows "250".
    /// </summary>
    private void ShowNeedSweepItemAllCount(string iSweepItemUIID, int iSweepItemID)
    {
        mScrollNum_Text.transform.parent.gameObject.SetActive(true);
        SimpleIcon _simpleIconTwo = mRoot_SweepItem.GetorAddComponent<SimpleIcon>();
        _simpleIconTwo.SetIcon(iSweepItemUIID.ToString(), iGo =>
        {
            if (iGo != null)
            {
                Utility.AddChild(iGo, mRoot_SweepItem);
            }
        });
        int _num = Singleton<ItemModule>.Ins.GetItem(iSweepItemID).amount;
        string _str = _num >= 10000 ? GetGameText(eGameText.UIPhrase.Global.ninety_nine) : _num.ToString();
        mScrollNum_Text.text = _str;
    }

    private void SetStarCount()
    {
        // Pads starCount on the section data with zeros up to three entries, so the sweep handlers
        // can always sum three values. Each star is lit when its entry is above zero, and the
        // condition text is shown next to it.
        if (mSectionData == null) { return; }
        if (mSectionData.starCount == null)
        {
            mSectionData.starCount = new List<int>();
        }
        for (int _i = 0; _i < FullStarCount; _i++)
        {
            if (mSectionData.starCount.Count <= _i)
            {
                mSectionData.starCount.Add(0);
            }
            GameObject _go = null;
            string _condition = string.Empty;
            if (_i == 0)
            {
                _go = mSectionInfo[(int)eSectionInfo.Star1];
                _condition = mSectionData.starCondition1.GetRealDesc();
            }
            else if (_i == 1)
            {
                _go = mSectionInfo[(int)eSectionInfo.Star2];
                _condition = mSectionData.starCondition2.GetRealDesc();
            }
            else
            {
                _go = mSectionInfo[(int)eSectionInfo.Star3];
                _condition = mSectionData.starCondition3.GetRealDesc();
            }
            if (_go == null) { continue; }

            GameObject _starGo = GetGO(_go.transform, "Star");
            Text _starText = GetGO(_go.transform, "Text").GetComponent<Text>();

            if (_starGo != null)
            {
                _starGo.SetActive(mSectionData.starCount[_i] > 0);
            }
            if (_starText != null)
            {
                _starText.text = _condition;
            }
        }
    }
    /// <summary>
    /// 添加3D模型到画布上
    /// </summary>
    private void Add3DModel()
    {
        // Both the section and the camera's model root must be set, or nothing is added and no
        // load is counted.
        if (mSectionData == null) { return; }
        if (mModel_Plane == null) { return; }
        int _startNum = 1;
        int _rankNum = 1;
        // The leader lookup also returns a level and a rank. With the defaults of 1, the labels
        // show level 1 and one star.
        RoleMain _LeaderRoleMain = mSectionData.GetLeaderRoleMain(out _startNum, out _rankNum);
        #region  3D模型的数据
        GameObject _monsterDataGo = GetGO(transform, "Monster_Data");
        if (_monsterDataGo != null)
        {
            _monsterDataGo.SetActive(true);
            Text _text = GetGO(_monsterDataGo.transform, "Lv_Text").GetComponent<Text>();
            _text.text = string.Format(GetGameText(eGameText.UIPhrase.Global.lv_text), _startNum);
            Text _nameText = GetGO(_monsterDataGo.transform, "Name_Text").GetComponent<Text>();
            _nameText.text = _LeaderRoleMain != null ? _LeaderRoleMain.Name3D_byQuality : string.Empty;
            // Six star objects named MStar1 to MStar6 are lit for indices below the rank. For
            // example, rank 4 lights MStar1 to MStar4.
            for (int _i = 0; _i < 6; _i++)
            {
                GameObject _go = GetGO(_monsterDataGo.transform, "MStar" + (_i + 1));
                if (_go != null)
                {
                    _go.SetActive(_rankNum > _i);
                }
            }
        }
        #endregion
        #region  3D模型
        // Counted before the load starts. When there is no leader, CheckLoading is still called
        // right away so the count stays balanced.
        mNeedLoadingCount++;
        if (_LeaderRoleMain != null)
        {
            Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(_LeaderRoleMain.ModelID_Origin, (_3DModel) =>
            {
                CheckLoading();
                Utility.AddChild_OnlyMe(_3DModel, mModel_Plane);
                // The first RoleMainData row for the model decides the camera anchor. Body size 1
                // uses STransform, 3 uses BTransform, and anything else uses MTransform.
                int _bodySize = Singleton<SettingsModule>.Ins.GetSettingsList_ByKey<List<RoleMainData>>(ExcelEnum.RoleMainData.roleModelID, _LeaderRoleMain.ModelID_Origin)[0].info.bodySize;

                GameObject _cameraGo = GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "RTCamera");
                if (_bodySize == 1)
                {
                    Utility.AddChild_OnlyMe(_cameraGo, GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "STransform"));
                }
                else if (_bodySize == 3)
                {
                    Utility.AddChild_OnlyMe(_cameraGo, GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "BTransform"));
                }
                else
                {
                    Utility.AddChild_OnlyMe(_cameraGo, GetGO(Singleton<StageModule>.Ins.SectionGO.transform, "MTransform"));
                }
                // Turns the loaded model on the render display with a rotation value of 10 and
                // makes the display visible.
                mRenderTextureGo.GetComponent<ModelRotateComponent>().SetRotateModel(_3DModel, 10f);
                mRenderTextureGo.gameObject.SetActive(true);
            });
        }
        else
        {
            CheckLoading();
            mRenderTextureGo.gameObject.SetActive(false);
        }
        #endregion
    }
    #endregion
}
