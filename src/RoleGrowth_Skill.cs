/*
 * Drives the skill tab of a role-growth screen: it shows the player's skill points and their
 * recovery countdown, lists the reviewed role's upgradeable skills in a scroll view, and sends
 * skill-upgrade and skill-point purchase requests. The outer class owns the list and redraws its
 * rows whenever the point total changes. It also handles the network responses and their effects.
 * The nested SkillElement draws one skill row and turns taps and long presses into upgrade
 * requests. The two share state through SkillElement's static fields: the reviewed role, one
 * shared upgrade request and the improve callback that the outer Awake registers.
 * SetCurrenReviewRole must run (through RefreshSkillView or OnSkillReviewPage) before rows are
 * filled, because every row reads the role and the request from those statics.
 */
using System;
using ExcelEnum;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleGrowth_Skill : SubUIBase
{
    /// <summary>
    /// Indexed by eSkill, so the order of names passed to GetGOs in Awake must match the enum
    /// order.
    /// </summary>
    private GameObject[] m_layout_Skill;
    private Item   m_skillPoint;
    private int    m_maxSkillPoint;
    private LayoutElmtCtrler<Skill> m_elementCtrler;
    private string m_format_minus_sec;
    /// <summary>
    /// Last skill-point total seen by LateUpdate; when the live amount differs, every row is
    /// redrawn so that costs and lock states follow the new total.
    /// </summary>
    private int    m_cacheSkillPoint;
    private int    m_cacheRoleLv = -1;
    private ParticleSystem m_particle;

    /// <summary>
    /// Each value is an index into m_layout_Skill and matches the name at the same position in
    /// Awake, e.g. LayoutScroll = 5 picks "Skill_mask".
    /// </summary>
    enum eSkill
    {
        CurrentPoint,
        PointMaxValue,
        RootCountdown,
        TxtCountdown,
        TxtTimeRule,
        LayoutScroll,
        ElementGO,
        BuySkill,
    }
    GameObject Layout(eSkill ieSkill)
    {
        return m_layout_Skill[(int) ieSkill];
    }

    /// <summary>
    /// The 'as' cast yields null if the owning main UI is not a RoleGrowth_UIView; the purchase and
    /// upgrade callbacks call into this for red-dot and fighting-power updates.
    /// </summary>
    private RoleGrowth_UIView MainUI
    {
        get
        {
            return m_underWhichMainUI as RoleGrowth_UIView;
        }
    }

    /// <summary>
    /// Looks up the child objects, builds the row controller and registers the row-improve
    /// callback. The callback sits in a static field, so the instance whose Awake ran last receives
    /// every row's improve request.
    /// </summary>
    void Awake()
    {
        m_layout_Skill = GetGOs(transform, "Text", "Text2", 
                                "SkillTime_img", "Time_Text", "SkillTimeRule_Text", 
                                "Skill_mask","Skill", "BtnAdd");

        m_skillPoint    = Singleton<PlayerModule>.Ins.skillPoint;
        m_maxSkillPoint = RPS_Const.MAX_SKILLPOINT;
        
        // The controller uses the ElementGO template for rows and calls OnUpdateSkillElement once
        // per Skill handed to SetDateToElement.
        m_elementCtrler = new LayoutElmtCtrler<Skill>(Layout(eSkill.LayoutScroll).GetComponent<ScrollRect>()
                                                     ,Layout(eSkill.ElementGO)
                                                     ,OnUpdateSkillElement);

        m_elementCtrler.AddCompentToElementToDisable<SkillElement>();
        SkillElement.SetRequestImproveLvAction(OnClick_SkillImprove);
        
        m_format_minus_sec = GetGameText(eGameText.UIPhrase.Global.format_time_minus_sec);

        Layout(eSkill.BuySkill).AddComponent<BtnClickEvent>().OnBtnClickCall = SetBuySkillAction;
        // Seeds the cache so that the first LateUpdate only redraws rows if the point total
        // changed after Awake.
        SetCacheSkillPoint();
    }

    /// <summary>
    /// The countdown stays hidden until LateUpdate sees points below the maximum; the rule text and
    /// the "/max" label are fixed and are set only here.
    /// </summary>
    void Start()
    {
        Layout(eSkill.RootCountdown).SetActive(false);
        ExtendFunction.SetText(Layout(eSkill.TxtTimeRule)
                              ,eGameText.UIPhrase.CharacterGrowth.skill_recover_tip_text,m_maxSkillPoint);
        
        ExtendFunction.SetText(Layout(eSkill.PointMaxValue)
        ,GetGameText(eGameText.UIPhrase.Global.Slash) + m_maxSkillPoint );
        SetSkillPointNum();
    }
    /// <summary>
    /// SetBuySkillContent reads BuyPointGoldDataList[0], so an empty list is filled first by a VIP
    /// detail request. The loading counter is incremented before the request and decremented inside
    /// its callback.
    /// </summary>
    void SetBuySkillAction()
    {
        if (Singleton<VipModule>.Ins.BuyPointGoldDataList.Count <= 0)
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<VipNetWorkModule>.Ins.RequestVIPDetailPacket(() =>
                {
                    SetBuySkillContent();
                    Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
                });
        }
        else
        {
            SetBuySkillContent();
        }
    }

    /// <summary>
    /// Builds the purchase dialog text; the project VIP setting picks between two templates, and
    /// both get the same four arguments. The buy button's callback receives the remaining count and
    /// the cost as they were when the dialog was built.
    /// </summary>
    void SetBuySkillContent()
    {
        int _OpenSkillMaxTime = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 142).value;
        int _canBuyTimes = Singleton<VipModule>.Ins.BuyPointGoldDataList[0].buySkillCount;
        int _vipMaxTime = Singleton<VipModule>.Ins.GetVipLimitData(eVipLimitType.Skill);
        string _content = string.Empty;
        if (RPS_ProjectSettings.Get_VipState)
        {
            _content = string.Format(GetGameText(eGameText.DialogSentence.message_content_buy_skill), _OpenSkillMaxTime, _canBuyTimes, _vipMaxTime, Singleton<PlayerModule>.Ins.diamond.amount);
        }
        else
        {
            _content = string.Format(GetGameText(eGameText.DialogSentence.message_content_buy_skill_novip), _OpenSkillMaxTime, _canBuyTimes, _vipMaxTime, Singleton<PlayerModule>.Ins.diamond.amount);
        }

        // This settings value is both shown as the diamond price in the dialog and passed to
        // OnBuySkillAction as the cost that is checked.
        int _costOne = Singleton<SettingsModule>.Ins.GetSettingsObj_ByPrimaryKey<OtherSettingsData>(ExcelEnum.OtherSettingsData.otherSettingsID, 141).value;

        Singleton<GlobalUIModule>.Ins.OneOrTwoBtn_MessageWithDiamond_TextDialog(true, false,
            GetGameText(eGameText.DialogSentence.message_title_buy_skill), _content, string.Empty,
            GetGameText(eGameText.UIPhrase.Global.buy), string.Empty, _costOne.ToString(),
            () => { }
            , () => { OnBuySkillAction(_canBuyTimes, _costOne); }, _canBuyTimes, _vipMaxTime);
    }

    /// <summary>
    /// The remaining count is checked before diamonds, so a player with 0 buys left and too few
    /// diamonds sees the max-times hint, not the store. On success, the response redraws the rows
    /// and both red dots before the loading counter drops.
    /// </summary>
    void OnBuySkillAction(int iCanBuyTimes, int iCost)
    {
        if (iCanBuyTimes <= 0)
        {
            Singleton<SoundModule>.Ins.PlaySE("20_BuyingFail");
            Singleton<HintViewModule>.Ins.ShowText(GetGameText(eGameText.DialogSentence.message_buy_time_max));
        }
        else if (Singleton<PlayerModule>.Ins.IsDiamondNotEnoughToPay(iCost))
        {
            Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Diamond);
        }
        else
        {
            Singleton<LoadingViewModule>.Ins.LoadingCount_Add();
            Singleton<VipNetWorkModule>.Ins.RequestBuySkillPacket(() =>
               {
                   Singleton<SoundModule>.Ins.PlaySE("19_BuyingSuccess");
                   UpdateSkillScroll();
                   MainUI.OnRedDotUpdate_ScrollIcon();
                   MainUI.OnRedDotUpdate_SkillLable();
                   Singleton<LoadingViewModule>.Ins.LoadingCount_Sub();
               });
        }

    }


    /// <summary>
    /// Runs every frame from LateUpdate. The buy button shows only at 0 or fewer points, e.g. 0
    /// shows it and 1 hides it.
    /// </summary>
    void SetSkillPointNum()
    {
        ExtendFunction.SetText( Layout(eSkill.CurrentPoint) , m_skillPoint.amount.ToString() );
        Layout(eSkill.BuySkill).SetActive(m_skillPoint.amount <= 0? true:false);
    }

    /// <summary>
    /// Called by the row controller for each skill. SetSkill must come before OnSettingLayout,
    /// because the layout reads the SkillUpgrade that SetSkill builds. Only the row at sibling
    /// index 0 gets the fixed input id.
    /// </summary>
    void OnUpdateSkillElement(GameObject iSkillElmtGo, Skill iSkill)
    {
            iSkillElmtGo.SetActive(true);

            SkillElement _element = iSkillElmtGo.GetComponent<SkillElement>();
            _element.SetSkill(iSkill);
            _element.OnSettingLayout();

            if (iSkillElmtGo.transform.GetSiblingIndex() == 0)
            {
                _element.SetBtnInputId("01_13");
            }
    }

    void SetCacheSkillPoint()
    {
        m_cacheSkillPoint = m_skillPoint.amount;
    }

    /// <summary>
    /// Below the maximum, it redraws the rows when the total changed, shows the countdown and
    /// formats its minutes and seconds components, e.g. 4:07 gives 4 and 7. At or above the
    /// maximum, it only hides the countdown, and the cache is left untouched there.
    /// </summary>
    void LateUpdate()
    {
        SetSkillPointNum();

        if (m_skillPoint.amount < m_maxSkillPoint)
        {
            if (m_cacheSkillPoint != m_skillPoint.amount)
            {
                SetCacheSkillPoint();
                UpdateSkillScroll();
            }

            if (!Layout(eSkill.RootCountdown).activeInHierarchy)
            {
                Layout(eSkill.RootCountdown).SetActive(true);
            }

            TimeSpan _time = Singleton<AutoRecoverModule>.Ins.SkillCountDownTime();
            ExtendFunction.SetText(
                Layout(eSkill.TxtCountdown),
                string.Format(m_format_minus_sec, _time.Minutes, _time.Seconds));
        }
        else if (Layout(eSkill.RootCountdown).activeInHierarchy)
        {
            Layout(eSkill.RootCountdown).SetActive(false);
        }
    }

    /// <summary>
    /// Reads the static role shared with every SkillElement.
    /// </summary>
    private RoleMain CurrentRole
    {
        get
        {
            return SkillElement.CurrentRole;
        }
    }

    /// <summary>
    /// Refills the rows for the clicked role and keeps the current scroll position.
    /// </summary>
    public void RefreshSkillView()
    {
        OnSettingSkillOnScroll(false);
    }

    /// <summary>
    /// Refills the rows like RefreshSkillView, then also moves the scroll content and closes a
    /// loading overlay if one is showing.
    /// </summary>
    public void OnSkillReviewPage()
    {
        OnSettingSkillOnScroll(true);
    }

    /// <summary>
    /// The static role must be set first, because SetCurrenReviewRole also recreates the shared
    /// request, and the rows built by SetDateToElement read both. The skill collection is copied
    /// into a new List before it is handed over.
    /// </summary>
    void OnSettingSkillOnScroll(bool iIsSetLocalPostionForScroll)
    {
        SkillElement.SetCurrenReviewRole(Singleton<UIPreferecneModule>.Ins.getClickRoleMainData());
        m_cacheRoleLv = CurrentRole.Level;
        m_elementCtrler.SetDateToElement(new List<Skill>(CurrentRole.GetUpgardeSkills()));

        if (iIsSetLocalPostionForScroll)
        {
            RectTransform _content = Layout(eSkill.LayoutScroll).GetComponent<ScrollRect>().content;
            _content.localPosition = new Vector3(
                _content.transform.localPosition.x,
                -999,
                _content.localPosition.z
                );

            if (Singleton<LoadingViewModule>.Ins.isLoading) {
                Singleton<LoadingViewModule>.Ins.Loading(false);
            }
        }
    }

    /// <summary>
    /// Supplied from outside; PlayImproveSkillVFX plays it on every upgrade response, so it has to
    /// be set before the first upgrade.
    /// </summary>
    public void SetVFX_forImproveSkill(ParticleSystem iParticle)
    {
        m_particle = iParticle;
    }

    void PlayImproveSkillVFX()
    {
        m_particle.Play();
    }

    /// <summary>
    /// Redraws every child of the scroll content in place without rebuilding the rows; each child
    /// is expected to carry a SkillElement.
    /// </summary>
    void UpdateSkillScroll()
    {
        ScrollRect _rectTrans = Layout(eSkill.LayoutScroll).GetComponent<ScrollRect>();
        Transform _content = _rectTrans.content;
        foreach (Transform _tr in _content)
        {
            _tr.GetComponent<SkillElement>().OnUpdateLayout();
        }
    }

    /// <summary>
    /// Upgrade response handler. The red dots are updated only when this row can no longer upgrade.
    /// The power hint compares the snapshot taken in OnSettingReq_Initial with the role's current
    /// power.
    /// </summary>
    void OnEffect_ImproveLv(SkillElement iSkillElmt)
    {
        PlayImproveSkillVFX();
        iSkillElmt.OnUpdateLayout();
        if (iSkillElmt.IsCantUpgrade())
        {
            MainUI.OnRedDotUpdate_SkillLable();
            MainUI.OnRedDotUpdate_ScrollIcon();
        }
        MainUI.OnSettingRoleFightingPower();
        Singleton<HintForceViewModule>.Ins.ShowFightingForce(iSkillElmt.RolePower_Previously, CurrentRole.RolePower);
    }

    /// <summary>
    /// The request is the single static one, so its type and level are the values this row last
    /// wrote through OnSettingReq_Initial and SetImproveLv; the response handler is appended to it
    /// before sending.
    /// </summary>
    void OnClick_SkillImprove(SkillElement iSkillElmt)
    {
        RoleGrowthNetWorkModule.SkillUpgradeReq _req = iSkillElmt.ToReq();
        _req.ResponseAction += () => { OnEffect_ImproveLv(iSkillElmt); };
        Singleton<RoleGrowthNetWorkModule>.Ins.UpgradeSkill(_req);
    }
    void OnEndLongPress_ImproveLv(SkillElement iSkillElmt)
    {
    }

    public bool IsReqSkillUpgrade()
    {
        return false;
    }

    public void ReqSkillUpgrade(Action iResAction)
    {
    }

    /// <summary>
    /// One row of the skill list. Its instance fields describe this row's skill; the statics are
    /// shared by all rows and by the outer class.
    /// </summary>
    public class SkillElement : SubUIBase
    {
        private enum eMain
        {
            Root_SkillIcon,
            Txt_SkillName,
            Txt_SkillLv,
            Txt_Describe,
            Click_ImproveLv,
            UI_OffState,
            UI_LockState,
            Txt_LockReason,
            Txt_ImproveCost,
            Group_SP,
            Txt_SpCost,
            Txt_SkillType,
            UI_FateSymbol,
            UI_GoldFrame,
            Group_Sec,
            Txt_SpandSec,
            Txt_CricleAtk,
            Group_SkillTypeInfo,
            Group_Property,
            Txt_Property_Main,
            Txt_Property_Main_Value,
        }
        private GameObject[] m_layout_Main;

        /// <summary>
        /// Role power before the upgrade, captured in OnSettingReq_Initial and read by the outer
        /// class to show the power change.
        /// </summary>
        private int m_rolePower_Previously;
        private LongPressImproveSkill m_longPressSkill;
        /// <summary>
        /// Rebuilt by SetSkill for each bind; CurrentSkill, cost and state all come from it.
        /// </summary>
        private RoleMainInGrowth.SkillUpgrade m_skillUpgrade;
        /// <summary>
        /// Registered once by the outer Awake; both the single tap and the end of a long press call
        /// it to send the request.
        /// </summary>
        private static Action<SkillElement> m_stc_improveLvAction;
        private static RoleMain m_stc_TargetRole;
        private static RoleGrowthNetWorkModule.SkillUpgradeReq m_stc_UpgradeReq;

        GameObject Layout(eMain ieMain)
        {
            return m_layout_Main[(int) ieMain];
        }

        /// <summary>
        /// The whole row opens the detail dialog; the improve button takes a tap for one level and
        /// a long press for repeated levels, with -1 as the custom data.
        /// </summary>
        void Awake()
        {
            m_layout_Main = GetGOs(
            "Root",
            "Skill_Name_Text",
            "Skill_LV_Text",
            "Skill_Comtent_Text",
            "Skill_Button",
            "Skill_Buttonof",
            "Skill_Button_Lock",
            "skillName_Text",
            "skillNum_Text",
            "SP",
            "SpText",
            "Text_SkillType",
            "Line",
            "Frame_gold",

            "SecType",
            "Text_SecType",

            "Text_SkillTip",
            "Type",
            "Property",
            "PropertyTitle_Text",
            "Property_Text"
            );

            ExtendFunction.GetorAddComponent<BtnClickEvent>(gameObject).OnBtnClickCall = OnClick_Detail;
            ExtendFunction.GetorAddComponent<BtnClickEvent>(Layout( eMain.Click_ImproveLv)).OnBtnClickCall = OnClick_ImproveLv;
            ExtendFunction.GetorAddComponent<LongPressEvent>(Layout( eMain.Click_ImproveLv)).SetLongPress_CallWithCustomObj<int>
                ( -1 
                , OnStartPress_ImporveLv
                , OnEndPress_ImproveLv
                , OnLongPress_ImproveLv);


            Layout(eMain.Root_SkillIcon).AddComponent<CacheSkillIcon_SubUI>();

            ExtendFunction.SetText(Layout(eMain.Txt_Property_Main), eGameText.UIPhrase.CharacterGrowth.main_property);


        }

        void OnClick_Detail()
        {
                string _title = CurrentSkill.SkillData.skillName;
                string _content = GetSkillContent();
                Singleton<GlobalUIModule>.Ins.OneBtnOK_Message_TextDialog(_title, _content, null);
        }

        /// <summary>
        /// With too few coins, the coin store opens and nothing is sent. Otherwise it snapshots
        /// power and type, sets a level step of 1 and lets the outer callback send the request.
        /// </summary>
        void OnClick_ImproveLv()
        {
            PlaySE("14_SkillUpgrade");

            if (IsCoinNotEnoughToUpgrade())
            {
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
            }
            else
            {
                OnSettingReq_Initial();

                SetImproveLv(1);
                m_stc_improveLvAction(this); // 只升等一次

            }
        }

        /// <summary>
        /// Starts a new accumulator from the row's current upgrade helper and snapshots power and
        /// skill type for the request.
        /// </summary>
        void OnStartPress_ImporveLv(bool iBool, int iCustomData)
        {
            m_longPressSkill = new LongPressImproveSkill( m_skillUpgrade );
            OnSettingReq_Initial();
        }

        /// <summary>
        /// Each tick acts only while the state is CanUpgrade: it deducts coin and SP locally,
        /// raises the role's skill level locally and sets the request level to tick count + 1, e.g.
        /// iImproveValue 2 sends 3. The press ends early once the redraw hides the improve button.
        /// </summary>
        void OnLongPress_ImproveLv(int iImproveValue, int iCustomData)
        {
            if( m_longPressSkill.IsCanImproveLv() ) {
                 m_longPressSkill.AddCostCoinAndSP( GetCost_UpgradeSkill()  );
                 CurrentRole.Skill_ImproveLv( GetSkillType() );
                 SetImproveLv( iImproveValue + 1 );

                if( OnLongPressUpdateLayout() ) { OnCantImporveLvEvent(); }
            }
        }

        void OnCantImporveLvEvent()
        {
            OnEndPress_ImproveLv(false,0);
        }

        /// <summary>
        /// Gives the role the Skill captured when the press started, then hands this row to the
        /// outer callback, which sends the shared request.
        /// </summary>
        void OnEndPress_ImproveLv(bool iBool, int iCustomData)
        {
            CurrentRole.SetSkill( m_longPressSkill.ToSkill() );
            m_stc_improveLvAction(this);
        }

        /// <summary>
        /// Must run before the level is set, because it records the pre-upgrade power and writes
        /// this row's skill type into the shared request.
        /// </summary>
        void OnSettingReq_Initial()
        {
            m_rolePower_Previously = CurrentRole.RolePower;
            m_stc_UpgradeReq.SetType(GetSkillType() );
        }

        void SetImproveLv(int iImproveLv)
        {
            m_stc_UpgradeReq.SetImproveLv( iImproveLv );
        }


        int GetCost_UpgradeSkill()
        {
            return m_skillUpgrade.GetCost_UpgradeSkill() ;
        }

        bool IsCoinNotEnoughToUpgrade()
        {
            return m_skillUpgrade.IsCoinNotEnoughToUpgrade() ;
        }

         

        /// <summary>
        /// For awakening skills, the role's awakeSub skill, if it has one, supplies the
        /// description; otherwise the main skill's own description is used.
        /// </summary>
        string GetSkillContent()
        {
            string _content = CurrentSkill.SkillData.N_Get_SkillDes(CurrentSkill, CurrentRole, true);
            if (CurrentSkill.IsAwakeType()) {
                Skill _sub = CurrentRole.GetSkill(SkillEnum.eSkillType.awakeSub);
                if (_sub != null) {
                    _content = CurrentSkill.SkillData.N_Get_SkillDes(_sub, CurrentRole, true);
                }
            }
            return _content; 
        }

        /// <summary>
        /// Passive skills are checked first. FlashStart and any unlisted start type share the
        /// default branch: keepTime &gt; 0 gives guidance, otherwise flash_start.
        /// </summary>
        eGameText.UIPhrase.CharacterGrowth GetSkillStartType()
        {
            if (CurrentSkill.IsPassiveType())
            {
                return eGameText.UIPhrase.CharacterGrowth.passive;
            }
            else
            {
                switch (CurrentSkill.SkillData.GetStartType())
                {
                    case SkillEnum.eStartType.FlashStart:
                    default:
                        if (CurrentSkill.SkillData.keepTime > 0)
                        {
                            return eGameText.UIPhrase.CharacterGrowth.guidance;
                        }
                        else
                        {
                            return eGameText.UIPhrase.CharacterGrowth.flash_start;
                        }
                    case SkillEnum.eStartType.Singing:
                        return eGameText.UIPhrase.CharacterGrowth.singing;
                    case SkillEnum.eStartType.CounterAttack:
                        return eGameText.UIPhrase.CharacterGrowth.counter_attack;
                    case SkillEnum.eStartType.Thorns:
                        return eGameText.UIPhrase.CharacterGrowth.thorns;
                }
            }
        }

        /// <summary>
        /// Loop skills show a cooldown line instead of the type group. Guidance and singing also
        /// show the seconds group with the keep or sing time, and other types leave it hidden.
        /// </summary>
        void SetSkillType(eGameText.UIPhrase.CharacterGrowth iSkillTypeName)
        {
            bool _isLoopSkill = CurrentSkill.SkillType == SkillEnum.eSkillType.loop;

            Layout(eMain.Group_SkillTypeInfo).SetActive(!_isLoopSkill);
            Layout(eMain.Group_Sec).SetActive(false);
            Layout(eMain.Txt_CricleAtk).SetActive( _isLoopSkill );


            if ( _isLoopSkill )
            {
                ExtendFunction.SetText(Layout(eMain.Txt_CricleAtk), eGameText.UIPhrase.CharacterGrowth.format_loop_skill, CurrentSkill.SkillData.cooldown);
            }
            else
            {
                switch (iSkillTypeName)
                {
                    case eGameText.UIPhrase.CharacterGrowth.guidance:
                        Layout(eMain.Group_Sec).SetActive(true);
                        ExtendFunction.SetText(Layout(eMain.Txt_SpandSec), eGameText.UIPhrase.Global.format_sec, CurrentSkill.SkillData.GetKeepTime());
                        break;
                    case eGameText.UIPhrase.CharacterGrowth.singing:
                        Layout(eMain.Group_Sec).SetActive(true);
                        ExtendFunction.SetText(Layout(eMain.Txt_SpandSec), eGameText.UIPhrase.Global.format_sec, CurrentSkill.SkillData.GetSingTime());
                        break;
                }

                Layout(eMain.Group_SkillTypeInfo).SetActive(true);
                ExtendFunction.SetText(Layout(eMain.Txt_SkillType), iSkillTypeName);
            }
        }

        Skill CurrentSkill
        {
            get { return m_skillUpgrade.TargetSkill;}
        }

        /// <summary>
        /// Only the skill's type is used; the helper looks the skill up on CurrentRole, so the
        /// static role must already be set.
        /// </summary>
        public void SetSkill(Skill iSkill)
        {
            m_skillUpgrade = new RoleMainInGrowth.SkillUpgrade(CurrentRole, iSkill.SkillType);
        }

        /// <summary>
        /// Fills the parts of the row that don't change with the level, then calls OnUpdateLayout.
        /// The SP cost of an awakening skill adds its awakeSub skill's cost, e.g. 2 + 1 shows 3. A
        /// total of 0 hides the bar and shows the cost label followed by the "none" text.
        /// </summary>
        public void OnSettingLayout()
        {
            Layout(eMain.Root_SkillIcon).GetComponent<CacheSkillIcon_SubUI>().SetSkill( 
                 CurrentRole,
                 CurrentSkill,
                 _iconGobj => { } );
            ExtendFunction.SetText(Layout(eMain.Txt_SkillName), CurrentSkill.GetSkillNameWithType() );
            SetSkillType(GetSkillStartType());
            Layout(eMain.UI_FateSymbol).SetActive( CurrentRole.DestinySkillPart.Contains( CurrentSkill.SkillType ));
            Layout(eMain.UI_GoldFrame).SetActive( CurrentSkill.IsSpecialSkill() );

            int _usedSp = CurrentSkill.GetSkillSpCost();
            if(CurrentSkill.IsAwakeType()){
                Skill _sub = CurrentRole.GetSkill(SkillEnum.eSkillType.awakeSub);
                if (_sub != null) {
                    _usedSp += _sub.GetSkillSpCost();
                }
            }
            Transform _tr = Layout(eMain.Group_SP).transform;
            if (_usedSp == 0) {
                GetGO(_tr, "SPbar1").SetActive(false);
                GetGO(_tr, "SpCost").SetActive(false);
                ExtendFunction.SetText(Layout(eMain.Txt_SpCost),
                                       GetGameText(eGameText.UIPhrase.CharacterGrowth.cost_sp) + GetGameText(eGameText.UIPhrase.Global.none));
            }
            else
            {
                GetGO(_tr, "SPbar1").SetActive(true);
                ExtendFunction.SetText(GetGO(_tr, "SpCost"), _usedSp.ToString());
                ExtendFunction.SetText(Layout(eMain.Txt_SpCost), eGameText.UIPhrase.CharacterGrowth.cost_sp);
            }

            // 屬性
            Layout(eMain.Group_Property).SetActive(CurrentSkill.SkillData.defSkillData.effectProperty != null);
            if (Layout(eMain.Group_Property).activeSelf) {
                ExtendFunction.SetText(Layout(eMain.Txt_Property_Main_Value),CurrentSkill.SkillData.defSkillData.effectProperty.name);
            }

            OnUpdateLayout();
        }

        /// <summary>
        /// Returns true when the redraw has hidden the improve button, i.e. the state is no longer
        /// CanUpgrade.
        /// </summary>
        bool OnLongPressUpdateLayout()
        {
            OnUpdateLayout();
                    
            return ! Layout( eMain.Click_ImproveLv ).activeSelf;
        }

        /// <summary>
        /// A negative cost shows the dash text. Each limit state writes its reason and then jumps
        /// to LockState to show the lock UI; RoleStateLimit shows the required quality + 1, e.g. 2
        /// shows 3. States not listed leave the buttons as they were.
        /// </summary>
        public void OnUpdateLayout()
        {
            ExtendFunction.SetText(Layout(eMain.Txt_SkillLv), eGameText.UIPhrase.Global.lv_text, CurrentSkill.Level);
            ExtendFunction.SetText(Layout(eMain.Txt_Describe), GetSkillContent());
            string _cost = GetCost_UpgradeSkill() >= 0 ? GetCost_UpgradeSkill().ToString() : GetGameText(eGameText.UIPhrase.Global.dashdash);
            ExtendFunction.SetText(Layout(eMain.Txt_ImproveCost), _cost);

            switch (m_skillUpgrade.eSkillState)
            {
                case RoleMainInGrowth.eSkillState.CanUpgrade:
                    Layout(eMain.Click_ImproveLv).SetActive(true);
                    Layout(eMain.UI_OffState).SetActive(false);
                    Layout(eMain.UI_LockState).SetActive(false);
                    break;
                case RoleMainInGrowth.eSkillState.SkillLvMax:
                    Layout(eMain.Click_ImproveLv).SetActive(false);
                    Layout(eMain.UI_OffState).SetActive(false);
                    Layout(eMain.UI_LockState).SetActive(false);
                    break;
                case RoleMainInGrowth.eSkillState.RoleLvLimit:
                    ExtendFunction.SetText(Layout(eMain.Txt_LockReason), eGameText.DialogSentence.skill_d_001);
                    goto case RoleMainInGrowth.eSkillState.LockState;
                case RoleMainInGrowth.eSkillState.MoneyLimit:
                    ExtendFunction.SetText(Layout(eMain.Txt_LockReason),eGameText.UIPhrase.Global.coin_not_enough);
                    goto case RoleMainInGrowth.eSkillState.LockState;
                case RoleMainInGrowth.eSkillState.SkillPointLimit:
                    ExtendFunction.SetText(Layout(eMain.Txt_LockReason), eGameText.UIPhrase.CharacterGrowth.skill_point_not_enough);
                    goto case RoleMainInGrowth.eSkillState.LockState;
                case RoleMainInGrowth.eSkillState.RoleStateLimit:
                    ExtendFunction.SetText(Layout(eMain.Txt_LockReason), eGameText.UIPhrase.CharacterGrowth.open_quality, CurrentSkill.ReqRoleQuality + 1);
                    goto case RoleMainInGrowth.eSkillState.LockState;
                case RoleMainInGrowth.eSkillState.LockState:
                    Layout(eMain.Click_ImproveLv).SetActive(false);
                    Layout(eMain.UI_OffState).SetActive(false);
                    Layout(eMain.UI_LockState).SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// Writes the id only when it differs from the current one.
        /// </summary>
        public void SetBtnInputId(string iInputId)
        {
            var _input = Layout(eMain.Click_ImproveLv).GetComponent<BtnClickEvent>();
            if (!_input.InputID.Equals(iInputId))
            {
                _input.InputID = iInputId;
            }
        }

        public SkillEnum.eSkillType GetSkillType()
        {
            return CurrentSkill.SkillType;
        }

        public bool IsCantUpgrade()
        {
            return ! m_skillUpgrade.IsSkillCanUpgrade();
        }

        public int RolePower_Previously
        {
            get{ return m_rolePower_Previously;}
        }

        /// <summary>
        /// Returns the shared static request, so every row hands out the same object.
        /// </summary>
        public RoleGrowthNetWorkModule.SkillUpgradeReq ToReq()
        {
            return m_stc_UpgradeReq;
        }

        public static void SetRequestImproveLvAction( Action<SkillElement> iImproveLvAction)
        {
            m_stc_improveLvAction = iImproveLvAction;
        }

        /// <summary>
        /// Replaces the role and the shared request together, so the request always belongs to the
        /// role under review.
        /// </summary>
        public static void SetCurrenReviewRole(RoleMain iTargetRole)
        {
            m_stc_TargetRole = iTargetRole;
            m_stc_UpgradeReq = RoleGrowthNetWorkModule.SkillUpgradeReq.ToCreate( iTargetRole );
        }

        public static RoleMain CurrentRole
        {
            get { return m_stc_TargetRole; }
        }

        /// <summary>
        /// State of one long press: the Skill at press start plus running coin and SP totals.
        /// </summary>
        private class LongPressImproveSkill
        {
            private Skill m_skill_Previous;
            private int   m_sum_CostCoin;
            private int   m_sum_UsedSP;
            private RoleMainInGrowth.SkillUpgrade m_skillUpgrade;

            public LongPressImproveSkill( RoleMainInGrowth.SkillUpgrade iSkillUpgrade )
            {
                m_skillUpgrade = iSkillUpgrade;
                m_skill_Previous = iSkillUpgrade.TargetSkill;
                m_sum_CostCoin = 0;
                m_sum_UsedSP = 0;
            }

            /// <summary>
            /// Each level counts as one SP plus its coin cost and deducts both from the player
            /// module at once.
            /// </summary>
            public void AddCostCoinAndSP(int iCostCoin)
            {
                    m_sum_CostCoin += iCostCoin;
                    m_sum_UsedSP++;
                    Singleton<PlayerModule>.Ins.OnUsedSP();
                    Singleton<PlayerModule>.Ins.OnCostCoin(iCostCoin);
            }

            public bool IsCanImproveLv()
            {
                return m_skillUpgrade.eSkillState == RoleMainInGrowth.eSkillState.CanUpgrade;
            }

            /// <summary>
            /// Returns the Skill that the helper held when this accumulator was built.
            /// </summary>
            public Skill ToSkill()
            {
                return m_skill_Previous;
            }
            public int ToCost()
            {
                return m_sum_CostCoin;
            }
        }
    }

}
