/*
 * Drives the hero promotion panel: it shows the clicked hero's current and next quality step, the
 * stat gains, the level, star and material requirements and any skill gained, and it sends the
 * promotion request. Awake maps named child objects onto the eMain slots, wires the preview and
 * confirm buttons and calls SetCurrentRole. That reads the clicked hero, creates the
 * ReviewEnhanceData and picks the preview role, which is the hero itself when no next step exists.
 * ReflashTransferView recomputes the stat comparison and redraws the panel. The first preview
 * click creates a RoleGrowth_TransferReview, which later clicks reuse.
 */
using UnityEngine;
using DG.Tweening;
using ExcelEnum;

public class RoleGrowth_Transfer : SubUIBase {
    /// <summary>
    /// Each value indexes m_layout_OnTransfer, so the order must match the name list in Awake;
    /// RootItem1 to RootItem3 must stay consecutive because OnSettingMaterialItem adds an offset to
    /// RootItem1.
    /// </summary>
    private enum eMain {
        Group_ItemIcons,
        RootItem1,
        RootItem2,
        RootItem3,
        TxtReqLvOnTransfer,
        Txt_ReqStar,
        ClickObj_Preview,
        ClickObj_OnTransfer,
        Txt_CurrentHeroStep,
        Txt_NextHeroStep,
        Txt_CurrentHeroJob,
        Txt_NextHeroJob,
        Txt_Ability_1,
        Txt_Ability_2,
        Txt_Ability_3,
        Txt_Ability_4,
        Txt_Ability_5,
        Group_GainNewSkill,
    }

    /// <summary>
    /// Filled once in Awake and indexed by eMain.
    /// </summary>
    private GameObject[] 		m_layout_OnTransfer;				//底下存菜單、動作按鈕資訊
    private LoadingViewModule	m_loading;

    private RoleMain    	    m_currentRole;				// 紀錄當前英雄
    private RoleMain			m_nextQualityReviewRole;	// 提供預覽，下個品質的英雄角色資訊
    private ParticleSystem      m_particle;					// 粒子系統
    /// <summary>
    /// Set from the Transformer red dot in OnUpdate_MaterialAmount_AndBtnState; it starts true, so
    /// until that runs only level and stars gate the promotion.
    /// </summary>
    private bool				m_isMaterialCanTransfer = true;

    /// <summary>
    /// Created once per SetCurrentRole; SetNextQualityReviewRole only swaps the role it enhances
    /// towards.
    /// </summary>
    private ReviewEnhanceData		m_enhanceData;
    /// <summary>
    /// Null until the first preview click creates the review UI.
    /// </summary>
    private RoleGrowth_TransferReview   m_mainUI_transferReview;

    #region multi-overload elements
    /// <summary>
    /// Casts the enum to the array index: Layout(eMain.RootItem2) returns the object found for
    /// "Transfer_Icon02".
    /// </summary>
    private GameObject Layout(eMain ieMain)
    {
        return m_layout_OnTransfer[(int)ieMain];
    }

    /// <summary>
    /// The "Btnoff" child of a button slot; this panel activates it when that action is not
    /// available.
    /// </summary>
    private GameObject OffUI_ClickBtn(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "Btnoff");
    }

    private GameObject Txt_ClickBtn(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "Text");
    }

    /// <summary>
    /// Null when the owning UI is not a RoleGrowth_UIView, because of the as cast.
    /// </summary>
    private RoleGrowth_UIView MainUI
    {
        get { return m_underWhichMainUI as RoleGrowth_UIView; }
    }
    #endregion multi-overload elements

    private void OnLoading()
    {
        m_loading.Loading(true);
    }

    private void OffLoading()
    {
        m_loading.Loading(false);
    }

    #region callback
    /// <summary>
    /// 實例化 物件，不是 實例化後 會有什麼行為，綁定事件啦、應用啦
    /// </summary>
    private void Awake()
    {
        // The result follows the order of the names, so name n lands in eMain value n; adding a
        // slot needs a name at the matching position.
        m_layout_OnTransfer = GetGOs(new string[] {
                "Bclass_Icon_all", // 待轉職專職圖示
                "Transfer_Icon01", // 角色轉職材料子Icon1
                "Transfer_Icon02", // 角色轉職材料子Icon2
                "Transfer_Icon03", // 角色轉職材料子Icon3
                "Transfer_LV_Text ", //需求等級
                "Transfer_Star_Text", //需求星數
                "Preview_Btn", //預覽下階段按鈕
                "Transfer_Btn", //直接轉職按鈕

                "Text_CurrentHeroStep", //當前轉職名稱
                "Text_NextHeroStep", //轉職後名稱
                "Text_CurrentHeroJob", //當前品質
                "Text_NextHeroJob", //轉職後品質
                "Ablilty_01", //攻擊力
                "Ablilty_02", //生命力
                "Ablilty_03", //敏捷
                "Ablilty_04", //物理防禦力
                "Ablilty_05", //魔法防禦力
                "Destiny_bg1", //isOn > 未開啟
            });

        BtnClickEvent _intoReviewNextStep   = Layout(eMain.ClickObj_Preview).AddComponent<BtnClickEvent>();
        _intoReviewNextStep.OnBtnClickCall  = OnClick_IntoPreviewNextStep;
        _intoReviewNextStep.InputID         = "01_31";

        // The confirm handler sits on the "Btn" child, while the preview handler sits on the slot
        // object itself.
        BtnClickEvent _confirmEvent         = GetGO(Layout(eMain.ClickObj_OnTransfer).transform, "Btn").AddComponent<BtnClickEvent>();
        _confirmEvent.OnBtnClickCall        = OnClick_ConfirmTransfer;
        _confirmEvent.InputID               = "01_16";

        // Added here so SetSkillPreView can fetch it with GetComponent.
        Layout(eMain.Group_GainNewSkill).AddComponent<GainSkillOnTransfer>();

        m_loading       = Singleton<LoadingViewModule>.Ins;

        // Runs in Awake so the role, enhance data and preview role exist before any refresh call.
        SetCurrentRole();
    }

    /// <summary>
    /// 在實例後的一幀呼叫，要進行初始化建議寫這裡
    /// </summary>
    private void Start()
    {
        SetText(GetGO("info_Text"),             eGameText.UIPhrase.CharacterGrowth.transfer_need_item);
        SetText(GetGO("Transfer_titleLV_Text"), eGameText.UIPhrase.CharacterGrowth.transfer_need);
        SetText(GetGO("JobText"),               eGameText.UIPhrase.CharacterGrowth.role_quality);    
        SetText(Txt_ClickBtn(eMain.ClickObj_OnTransfer),    eGameText.UIPhrase.CharacterGrowth.role_transfer);
        SetText(Txt_ClickBtn(eMain.ClickObj_Preview),       eGameText.UIPhrase.CharacterGrowth.review_transfer);
    }
    #endregion callback

    #region API - init setting
    public void SetCurrentRole()
    {
        // IsReviewRoleChange later compares the cached role with this same source.
        m_currentRole           = Singleton<UIPreferecneModule>.Ins.getClickRoleMainData();
        m_enhanceData           = CreateReviewTransferData();
        SetNextQualityReviewRole();
    }

    private void SetNextQualityReviewRole()
    {
        // With no next step the preview role is the current role, so each "next" field repeats the
        // current values and IsChangeRoleModuleAfterTransform returns false.
        if (IsRoleCanTransfer())
        {
            m_nextQualityReviewRole = m_currentRole.GetNextStepRoleMain();

            // Only a distinct next-step role is passed to BattleValueFormula.InitRoleInfo before
            // it feeds the enhance data.
            BattleValueFormula.Ins.InitRoleInfo(m_nextQualityReviewRole);
        }
        else
        {
            m_nextQualityReviewRole = m_currentRole;
        }   

        m_enhanceData.SetEnhanceRole(m_nextQualityReviewRole);
    }
    #endregion API - init setting

    #region API - outer call inner
    public void SetVFX_forOnTransfer(ParticleSystem iParticle)
    {
        // Must be set before a confirm click, which calls Play on it.
        m_particle = iParticle;
    }

    /// <summary>
    /// 提供查看資料
    /// </summary>
    /// <returns></returns>
    public RoleMain GetRole_NextQualityforReview()
    {
        return m_nextQualityReviewRole;
    }
    
    /// <summary>
    /// 是否可轉職
    /// </summary>
    /// <returns></returns>
    public bool IsRoleCanTransfer()
    {
        return m_currentRole.IsExistNextStepModel();
    }

    public bool IsReviewRoleChange()
    {
        // Lets the caller notice that another hero was clicked and call SetCurrentRole again.
        return m_currentRole != Singleton<UIPreferecneModule>.Ins.getClickRoleMainData();
    }

    public bool IsReviewModel_RoleTransfer()
    {
        // Unity's object-to-bool conversion: false while the review UI was never created or has
        // been destroyed.
        return m_mainUI_transferReview;
    }

    public void OnQuit_ReviewTransferRoleModel()
    {
        m_mainUI_transferReview.OnClick_Back();
    }

    /// <summary>
    /// After the role changes, an open review is reloaded when the next step has a different model
    /// and closed when it has the same one; the panel is redrawn in both cases.
    /// </summary>
    public void OnUpdate_ReviewTransferRole()
    {
        if (IsReviewModel_RoleTransfer())
        {
            if (IsChangeRoleModuleAfterTransform())
            {
                OnIntoReviewTransferRole();                
            }
            else
            {
                OnQuit_ReviewTransferRoleModel();
            }
        }

        ReflashTransferView();
    }

    public void OnUpdate_MaterialAmount_AndBtnState()
    {
        // Material sufficiency is read from the Transformer red-dot state rather than counted
        // here.
        m_isMaterialCanTransfer = m_currentRole.InGrowth.IsRedDotBy(RoleMainInGrowth.eRedDotType.Transformer);

        OnSettingMaterialItem(); //設定需求item

        OnUpdateClickState_OnTransfer(); //設定轉職按鈕能否轉職
    }
    #endregion API - outer call inner

    #region reflash ui layout
    public void ReflashTransferView()
    {
        // Order matters: the phase data is refreshed before the layout reads the EnhanceAbility
        // values.
        m_enhanceData.SetRoleBaseInfoInPhase();
        OnSetting_AllLayout();
    }

    // 提供給Preview_Btn       
    private void OnSetting_AllLayout()
    {      
        // set - Lv、star required layout
        SetText(Layout(eMain.TxtReqLvOnTransfer), eGameText.UIPhrase.Global.lv_text, m_currentRole.RoleDataSetting.miniLvQualityUp);
        SetText(Layout(eMain.Txt_ReqStar), eGameText.UIPhrase.CharacterGrowth.format_require_star, m_currentRole.RoleDataSetting.miniStarQualityUp);      

        // preview
        Layout(eMain.ClickObj_Preview).SetActive( IsChangeRoleModuleAfterTransform() );

        // set - transform info
        OnSetting_TransferInfoLayout();

        // prohibit 轉職能力 && 轉職預覽
        if ( false == IsRoleCanTransfer() )
        {                             
            // Overwrites the level requirement written above with the dash text.
            SetText(Layout(eMain.TxtReqLvOnTransfer), eGameText.UIPhrase.Global.dashdash);

            Layout(eMain.Group_ItemIcons).SetActive(false);

            Layout(eMain.Group_GainNewSkill).SetActive(false);

            // Both Btnoff overlays are turned on, marking confirm and preview as unavailable.
            OffUI_ClickBtn(eMain.ClickObj_OnTransfer).SetActive(true);

            OffUI_ClickBtn(eMain.ClickObj_Preview).SetActive(true);
        }       
        else
        {
            SetSkillPreView();

            // Materials, and with them m_isMaterialCanTransfer and the confirm overlay, are
            // updated only when at least one item is required.
            if( IsExistTransformItem() ) 
            {
                OnUpdate_MaterialAmount_AndBtnState();

                Layout(eMain.Group_ItemIcons).SetActive(true);

                OffUI_ClickBtn(eMain.ClickObj_Preview).SetActive(false);
            }
        }
    }

    /// <summary>
    /// <para>待轉職轉職材料，初始化介面</para>
    /// </summary>
    private void OnSettingMaterialItem()
    {
        RoleMainInGrowth.TransformItem[] _transItems = GetTransformItem();

        // Tells the icon cache how many icons to create before the slots are filled.
        CacheItemIcon_SubUI.SetCreateIconAmount( _transItems.Length );

        // Only three slots exist: with two items RootItem1 and RootItem2 are shown and RootItem3
        // is hidden; a fourth item gets no slot.
        for (byte _iconNO = 0; _iconNO < 3; _iconNO++)
        {
            Layout( (eMain)( eMain.RootItem1 + _iconNO) ).SetActive( _iconNO < _transItems.Length );
            if ( Layout( (eMain)(eMain.RootItem1 + _iconNO) ).activeSelf )
            {
                SetTransMaterials( 
                        Layout( (eMain)(eMain.RootItem1 + _iconNO) ),
                        _transItems[_iconNO] //轉職需求Item陣列
                );
            }            
        }
    }

    /// <summary>
    /// <para>按鈕：轉職由按鈕轉職 or 前往獲得轉職素材</para>
    /// </summary>
    private void OnUpdateClickState_OnTransfer()
    {
        // The overlay is on when any of level, stars or materials falls short; with level and
        // stars met but the red dot off it is still shown.
        OffUI_ClickBtn(eMain.ClickObj_OnTransfer).SetActive( false == IsRoleLv_Star_Mateiral_EnoughToTransformer() );
    }
    #endregion reflash ui layout

    #region reflash daiply element
    /// <summary>
    /// <para>設定基本資料區</para>
    /// </summary>
    private void OnSetting_TransferInfoLayout()
    {
        SetText( Layout(eMain.Txt_CurrentHeroStep) ,  m_currentRole.Name_byQuality );
        SetText( Layout(eMain.Txt_CurrentHeroJob),    eGameText.UIPhrase.CharacterGrowth.quality_text, m_currentRole.GetCurrentQuality() );

        SetText( Layout(eMain.Txt_NextHeroStep),   m_nextQualityReviewRole.Name_byQuality );
        SetText( Layout(eMain.Txt_NextHeroJob),     eGameText.UIPhrase.CharacterGrowth.quality_text, m_nextQualityReviewRole.GetCurrentQuality() );

        // Rows 1 to 5 show damage, HP, major attribute, physical and magic defence, each as a
        // name, a current value and an enhanced value.
        OnSetting_TxtAbility(eMain.Txt_Ability_1    , m_enhanceData.EnhanceAbility_Dmg);
        OnSetting_TxtAbility(eMain.Txt_Ability_2    , m_enhanceData.EnhanceAbility_Hp);
        OnSetting_TxtAbility(eMain.Txt_Ability_3    , m_enhanceData.EnhanceAbility_MajorAttribute);
        OnSetting_TxtAbility(eMain.Txt_Ability_4    , m_enhanceData.EnhanceAbility_PDef);
        OnSetting_TxtAbility(eMain.Txt_Ability_5    , m_enhanceData.EnhanceAbility_MDef);
    }

    /// <summary>
    /// <para>設定 ”基本能力預覽區”</para>
    /// </summary>
    /// <param name="ieMain"></param>
    /// <param name="iAbility"></param>
    private void OnSetting_TxtAbility(eMain ieMain, ReviewEnhanceData.Ability_Enhance iAbility)
    {
        SetText( GetGO( Layout(ieMain).transform,  "NameColume"    ),       iAbility.Name );
        SetText( GetGO( Layout(ieMain).transform, "ValueColume1" ),         iAbility.Current );
        SetText( GetGO( Layout(ieMain).transform, "ValueColume2" ),         iAbility.Enhance );
    }
    #endregion reflash dialy element

    #region 判斷方法：
    /// <summary>
    /// 转职后的信息与之前是否相同
    /// </summary>
    /// <returns></returns>
    private bool IsChangeRoleModuleAfterTransform()
    {
        // Compares origin model ids; for a role with no next step both sides are the same role, so
        // this is false.
        return m_currentRole.ModelID_Origin != m_nextQualityReviewRole.ModelID_Origin;
    }

    /// <summary>
    /// '英雄升級條件：角色LV是否足夠
    /// </summary>
    /// <returns></returns>
    private bool IsProcureToTransform_RoleLv()
    {
        return m_currentRole.IsProcureToTransform_Lv();
    }

    /// <summary>
    /// '英雄升級條件：角色星星數是否足夠
    /// </summary>
    /// <returns></returns>
    private bool IsProcureToTransform_RoleStar()
    {
        return m_currentRole.IsProcureToTransform_Star();
    }

    // 英雄升級的所有條件：角色LV、星星數、需要的item數量都足夠
    private bool IsRoleLv_Star_Mateiral_EnoughToTransformer()
    {
        // All three must hold; the material part reflects the most recent material refresh.
        return m_isMaterialCanTransfer && IsProcureToTransform_RoleLv() && IsProcureToTransform_RoleStar();
    }

    /// <summary>
    /// <para>是否可獲得轉職Item</para>
    /// 
    /// <para>有需求時，才需要item icon</para>
    /// </summary>
    private bool IsExistTransformItem()
    {
        // Drives whether the material icons are shown at all.
        return GetTransformItem().Length > 0;
    }

    /// <summary>
    /// <para>轉職需求Item陣列</para>
    /// 
    /// <para>取得必備轉職Item陣列，排除Item數量是0的Item</para>
    /// </summary>
    /// <returns></returns>
    private RoleMainInGrowth.TransformItem[] GetTransformItem()
    {
        return m_currentRole.InGrowth.ToTransformerItem();
    }
    #endregion 判斷方法：    

    #region btn click:
    /// <summary>
    /// 確認按鈕：轉職
    /// </summary>
    private void OnClick_ConfirmTransfer()
    {
        // Hints are checked in a fixed order, so only one reason is shown: level first, then
        // stars, then materials.
        PlaySE( "01_ClickInto" );

        // 需求滿足，才可轉職
        if ( true == this.IsRoleCanTransfer() )
        {            
            //如果条件足够
            if ( true == IsRoleLv_Star_Mateiral_EnoughToTransformer() )
            {
                // m_particle must have been set through SetVFX_forOnTransfer.
                m_particle.Play();
                // The clone keeps the pre-promotion data, since the quality-up frame needs the old
                // role after the response.
                RoleMain _oldTargetRole = m_currentRole.Clone();
                // Read before the request; the power hint compares it with m_currentRole.RolePower
                // read in the callback, e.g. 1200 against 1500.
                int _rolePower = _oldTargetRole.RolePower;

                Singleton<RoleGrowthNetWorkModule>.Ins.RequestRoleOnTransfer(
                    m_currentRole, () =>
                    { 
                        PlaySE("15_JobPromotion");

                        // Order: main UI first, then a new preview role, then popups, and
                        // ReflashTransferView last so the redraw uses the new preview role.
                        MainUI.OnUpdate_RoleTransfer();

                        SetNextQualityReviewRole();
                        // The quality-up frame and power hint are skipped only when a
                        // TeachingModule exists and its status is true.
                        if (Singleton<TeachingModule>.isSingletonExist())
                        {
                            if (Singleton<TeachingModule>.Ins.GetTeachingStatus())
                            {

                            }
                            else
                            {
                                Singleton<GlobalUIModule>.Ins.RoleQualityUp_Frame(_oldTargetRole, () => { });
                                Singleton<HintForceViewModule>.Ins.ShowFightingForce(_rolePower, m_currentRole.RolePower);
                            }
                        }
                        else
                        {
                            Singleton<GlobalUIModule>.Ins.RoleQualityUp_Frame(_oldTargetRole, () => { });
                            Singleton<HintForceViewModule>.Ins.ShowFightingForce(_rolePower, m_currentRole.RolePower);
                        }
                        

                        ReflashTransferView();
                    }
               );                
            }
            else 
            {
                if ( !IsProcureToTransform_RoleLv() )
                {
                    HintViewMessge( GetGameText( eGameText.DialogSentence.hero_lv_not_enough ) );
                }
                else if ( !IsProcureToTransform_RoleStar() )
                {
                    // Fills the failure text's placeholder with the star label.
                    HintViewMessge( string.Format( GetGameText(eGameText.UIPhrase.HintTip.tip_sth_failure)
                    , GetGameText(eGameText.UIPhrase.CharacterGrowth.sort_type_star) ) );
                }
                else
                {
                    if( false == m_isMaterialCanTransfer )
                    {
                        HintViewMessge( GetGameText( eGameText.DialogSentence.trans_material_not_enough ) );
                    }                    
                }
            }            
        }
        else
        {
            // Reached when the hero has no next step.
            HintViewMessge( eGameText.UIPhrase.CharacterGrowth.reach_max_quality );
        }
    }

    /// <summary>
    /// <para>btn_click：進入預覽 提升次一級角色</para>
    /// </summary>
    private void OnClick_IntoPreviewNextStep()
    {
        PlaySE( "01_ClickInto" );

        if ( true == IsRoleCanTransfer() )
        {
            MainUI.CloseGroup_SwitchFuncBtn();

            // The review UI is created once under "Role1"; later clicks reuse the stored instance.
            if ( false == IsReviewModel_RoleTransfer() )
            {
                OnLoading();

                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleGrowth_TransferReview>(
                    "Role1",
                    
                    (RoleGrowth_TransferReview iReviewUI) =>
                    {
                        m_mainUI_transferReview   = iReviewUI;
                        // Runs only after the review UI exists, since OnIntoReviewTransferRole
                        // dereferences m_mainUI_transferReview.
                        OnIntoReviewTransferRole();
                    });
            }
            else
            {
                OnIntoReviewTransferRole();
            }
        }   
    }

    private void OnIntoReviewTransferRole()
    {
        // The data must be set before OnSettingLayout lays it out.
        m_mainUI_transferReview.SetReviewTransferData( m_enhanceData );
        m_mainUI_transferReview.OnSettingLayout();

        // The main UI shows the model of the preview role.
        MainUI.ReviewNextRankRoleModel(GetRole_NextQualityforReview());   
    }

    /// <summary>
    /// <para>進入該Item獲得介面</para>
    /// </summary>
    /// <param name="iTransformItem"></param>
    private void OnClick_TransferMaterial(Item iTransformItem)
    {
        // Loading stays on until the material UI has been created, when its callback turns it off.
        OnLoading();

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_GetMaterial>(

            "Global_GetMaterial" ,

            (Global_MainUI_GetMaterial iUIView_GetMaterial) =>
            {
                OffLoading();
            }, iTransformItem.itemID);
    }
    #endregion btn click:

    #region other method:
    private ReviewEnhanceData CreateReviewTransferData()
    {
        return new ReviewEnhanceData(m_currentRole);
    }

    /// <summary>
    /// <para>設定 “轉職材料”</para>
    /// </summary>
    /// <param name="_Obj"></param>
    /// <param name="iTransformItem"></param>
    private void SetTransMaterials(GameObject _Obj, RoleMainInGrowth.TransformItem iTransformItem)
    {
        // The item carries the owned amount; the required amount comes from GetRequireAmount.
        Item _item = iTransformItem.ToItem();

        SetText(GetGO(_Obj.transform, "Name_Text"), _item.Name);

        // GetorAddComponent reuses the cache on later refreshes instead of stacking components.
        CacheItemIcon_SubUI _itemIcon = ExtendFunction.GetorAddComponent<CacheItemIcon_SubUI>(GetGO(_Obj.transform, "root"));

        _itemIcon.SetItemWithLoading( _item , (ItemIcon iItemIcon) => 
        {
            // Shows owned against required, e.g. 3 of 5.
            iItemIcon.SetNum_need( _item.amount, iTransformItem.GetRequireAmount() );

            // This guard keeps repeated refreshes from adding a second click handler to the same
            // icon.
            if( null == iItemIcon.GetComponent<BtnClickEvent>())
            {
                iItemIcon.gameObject.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<CacheItemIcon_SubUI>
                    (_itemIcon,
                    (iIsOn, iCachIcon)=> OnClick_TransferMaterial( iCachIcon.GetItem() )
                );
            }
        });
    }

    private void SetSkillPreView()
    {
        // A null result means promotion grants no new skill, and the group stays hidden.
        Skill _newSkill = Singleton<RoleMainModule>.Ins.GetNewSkill(m_nextQualityReviewRole);

        Layout(eMain.Group_GainNewSkill).SetActive(null != _newSkill);

        if ( Layout(eMain.Group_GainNewSkill).activeSelf  )
        {
            GainSkillOnTransfer _onTransfer = Layout(eMain.Group_GainNewSkill).GetComponent<GainSkillOnTransfer>();

            _onTransfer.SetRoleAndSkill(m_nextQualityReviewRole, _newSkill);
            _onTransfer.OnSettingLayout();
        }
    }
    #endregion other method:

    /// <summary>
    /// <para>獲得技能列表</para>
    /// </summary>
    public class GainSkillOnTransfer : SubUIBase
    {
        /// <summary>
        /// The icon root, skill name and description nodes are found in Awake, which also adds the
        /// CacheSkillIcon_SubUI that OnSettingLayout uses.
        /// </summary>
        private GameObject m_root_SkillIcon;
        private GameObject m_txt_SkillName;
        private GameObject m_txt_Describe;
        private void Awake()
        {
            m_root_SkillIcon    = GetGO("Root");
            m_txt_SkillName     = GetGO("Skill_Name_Text");
            m_txt_Describe      = GetGO("Skill_Comtent_Text");

            m_root_SkillIcon.AddComponent<CacheSkillIcon_SubUI>();
        }

        private void Start()
        {
            SetText( GetGO("AfterBefore_Text"), eGameText.UIPhrase.CharacterGrowth.open_after_transfer );            
        }

        private RoleMain m_nextQualityRole;
        private Skill m_newSkill;
        /// <summary>
        /// Must be called before OnSettingLayout, which reads both fields without null checks.
        /// </summary>
        public void SetRoleAndSkill(RoleMain iNextQualityRole, Skill iNewSkill)
        {
            m_nextQualityRole = iNextQualityRole;
            m_newSkill = iNewSkill;
        }

        public void OnSettingLayout()
        {
            m_root_SkillIcon.GetComponent<CacheSkillIcon_SubUI>().SetSkill( 
                m_nextQualityRole, 
                m_newSkill, 
                ( iIconGobj ) => { } 
            );

            SetText( m_txt_SkillName, m_newSkill.GetSkillNameWithType() );

            string _skillDescibe = m_newSkill.SkillData.N_Get_SkillDes(m_newSkill, m_nextQualityRole, isLevUp: true);

            // For an awake-type skill the text comes from the role's awakeSub skill when it has
            // one; otherwise the new skill's own description stays.
            if( m_newSkill.IsAwakeType() )
            {
                Skill _subSkill = m_nextQualityRole.GetSkill(SkillEnum.eSkillType.awakeSub);
                if (_subSkill != null)
                {
                    _skillDescibe = m_newSkill.SkillData.N_Get_SkillDes(_subSkill, m_nextQualityRole, isLevUp: true);
                }
            }

            SetText( m_txt_Describe, _skillDescibe );
        }
}
}
