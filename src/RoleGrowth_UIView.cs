/*
 * Runs the role growth screen: a looping horizontal list of owned roles and role shards, a 3D
 * model or CG preview of the selected role, a base info panel, and tabbed sub pages for equipment,
 * skills, transfer and fate. Awake finds GameObjects by name into arrays indexed by private enums
 * and wires every click handler, then Start loads the scene camera and the first model. Picking an
 * icon goes through OnChangeRoleModle, which stores the role in m_current_RoleWithShred and
 * m_cultivateRole, then SetRole3DModel reloads the model and redraws the hero page, the visible
 * tab and the tab red dots. Model loads are asynchronous; a counter pairs each started load with
 * the loading overlay, which is released once every pending load has finished. Sorting reorders
 * m_lzt_RoleWithShred in place and refills the scroll from it, so list indices stay valid only
 * until the next sort.
 */
using SkillEnum;
using System;
using System.Collections;
using System.Collections.Generic;
using UISpace;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen's state is the selected role (m_cultivateRole and its list entry
/// m_current_RoleWithShred), the sorted list behind the scroll, the last clicked tab and the sub
/// page components, which are created on a tab's first visit. Other screens reach it through
/// OnUIMessage and OnUpdateUI when they close.
/// </summary>
public class RoleGrowth_UIView : MainUIBase
{
    /// <summary>
    /// Values index m_layout_PageLable, so their order has to match the button names passed to
    /// GetGOs in Awake, from Btn_Hero to Btn_Story.
    /// </summary>
    public enum ePageLable
    {
        Hero,
        Equip,
        Skill,
        Transfer,
        Fate,
        Story
    }

    /// <summary>
    /// The first element of the params array given to OnUIMessage; OnUIMessage acts only on
    /// OnUpdateUI.
    /// </summary>
    public enum eCharacterUIMessage
    {
        ChangeHeroScrollLayer,
        OnUpdateUI
    }

    /// <summary>
    /// Stored as an int on each list entry through GetCharacterReviewType, so each role remembers
    /// whether it was last shown as a 3D model or as a CG.
    /// </summary>
    public enum eCharacterReview
    {
        Type3D,
        TypeCG
    }


    /// <summary>
    /// Main的主要操作ui
    /// </summary>
    private enum eMain
    {
        //      General Layout
        Group_HeroScroll            ,
        /// <summary>
        /// Each member's value is an index into m_layout_MainGObjs, so the member order must match
        /// the name order in the GetGOs call in Awake; adding a member without adding its name at
        /// the same position shifts every later lookup.
        /// </summary>
        Scroll_Herolzt              ,   //  角色列表
        Click_SortType              ,   //  排序按鈕
        Click_SortUpOrDown          ,
        ReturnBtn                   ,
        //
        //      Layer Layout
        Root_RoleInfo               ,
        Root_EquipInfo              ,
        Root_SkillInfo              ,   //  技能
        Root_Transfer               ,   //  轉生
        Root_Fate                   ,   //  宿命
        Root_Story                  ,   //  記事
        //
        //      Except Layer Layout
        Group_SwitchFuncBtn         ,   //  要換 物他功能時 需要隱藏(轉生與宿命介面)
        Click_DragPlane             ,   //  牌子旋轉
        Click_ComposeTeam           ,
        Click_Fashion               ,
        Click_SystemTutorial        ,
        Group_RoleDetail            ,   //      角色屬性詳細
        Click_Interaction           ,
        Group_FightAndStar          ,
    }


    /// <summary>
    /// Ties one tab to its on/off button visuals and to the page root it shows;
    /// m_last_ClickLableBtn holds the current one and IsReview compares its eLable.
    /// </summary>
    private class LableData
    {
        public ePageLable eLable;
        public OnOffBtnLayout LableBtn;
        public GameObject SubUIView;
    }


    /// <summary>
    /// Holds two GameObjects and always sets their active states opposite to each other, so exactly
    /// one of them is visible after either call.
    /// </summary>
    private class OnOffBtnLayout
    {
        private GameObject m_onState;
        private GameObject m_offState;

        public OnOffBtnLayout(GameObject iOnState, GameObject iOffState)
        {
            m_onState = iOnState;
            m_offState = iOffState;
        }

        public void OnState()
        {
            m_onState.SetActive(true);
            m_offState.SetActive(false);
        }

        public void OffState()
        {
            m_onState.SetActive(false);
            m_offState.SetActive(true);
        }
    }


    /// <summary>
    /// Filled once in Awake; Layout(eMain) reads it by enum value.
    /// </summary>
    private GameObject[] m_layout_MainGObjs;




    private GameObject Layout(eMain ieMain)
    {
        return m_layout_MainGObjs[(int)ieMain];
    }


    /// <summary>
    /// These helpers search for the named child under the given layout entry on each call instead
    /// of caching it; every caller here passes Group_FightAndStar.
    /// </summary>
    private GameObject GO_IntoAbilityDetail(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "fightBtn");
    }


    private GameObject GO_RoleStar(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "HeroStar");
    }


    private GameObject GO_FightTxt(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "fighting_Text");
    }


    private GameObject GO_FightValue(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "total_fighting_Text");
    }


    private GameObject GO_3DReview(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "3DBtn");
    }


    private GameObject GO_CGReview(eMain ieMain)
    {
        return GetGO(Layout(ieMain).transform, "CGBtn");
    }


    /// <summary>
    /// Tab buttons found under Group_SwitchFuncBtn, read through Layout(ePageLable).
    /// </summary>
    private GameObject[] m_layout_PageLable;




    private GameObject Layout(ePageLable iePageLable)
    {
        return m_layout_PageLable[(int)iePageLable];
    }



    /// <summary>
    /// The selected role is read from UIPreferecneModule and set first, because building the list
    /// ends in RefillCellsAtScroll, which looks up the current role's index and stores its list
    /// entry as m_current_RoleWithShred.
    /// </summary>
    public override void OnCreateUISend(params object[] iObjects)
    {
        OnSettingCultivate(Singleton<UIPreferecneModule>.Ins.getClickRoleMainData());
        OnCreateRoleIconAtScroll();
    }



    /// <summary>
    /// Called with the type of the screen that just closed, and picks what to refresh. The checks
    /// form three independent groups, so a type can hit one branch in each; a closing
    /// SkinShop_UIView, for example, skips the first two groups and only reloads the current model.
    /// </summary>
    public override void OnUpdateUI(Type iDestroyUIClassType, params object[] iObject)
    {
        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnUpdate);

        if (iDestroyUIClassType == typeof(CharacterGrowth_Steam_UIView))
        {
            OnRefreshRoleInTeamState();
            OnUpdate_RoleIconAtScroll();
        }
        if (iDestroyUIClassType == typeof(RoleGrowth_ExpBook))
        {
            OnSettingRoleLv_Exp();
        }
        else if (iDestroyUIClassType == typeof(RoleGrowth_TransferReview))              // 返回該介面播放
        {
            // Coming back from the transfer review shows the tab group again and plays the
            // room-out animation so the main model is visible.
            OpenGroup_SwitchFuncBtn();
            OnTransferRoleRoomOut();                                    // 如果在libary 中看角色 則不需要暗掉
        }
        else if (iDestroyUIClassType == typeof(Global_Congratulation_UIView))
        {
            // While the promote star view still exists the hero page and scroll are left as they
            // are.
            if (!IsPromoteStarMainUIOnScene())
            {
                OnSettingHeroPage();
                RefillCellsAtScroll();
            }
        }
        else if (iDestroyUIClassType == typeof(Global_CongratulationGet_UIView))        // 背景只要有cg 動畫結束後會回來的介面就 refreash
        {
            Reflash4SubUI();
        }


        if (iDestroyUIClassType == typeof(SkinShop_UIView))
        {
            ChangeToNowCultivateRole();
        }
        else if (iDestroyUIClassType == typeof(Global_MainUI_GetMaterial))
        {
            // After getting material, the shard entry held in m_roleShred_notOwn is refreshed; on
            // the Transfer tab its red dot and material counts are also updated, and the Fate
            // branch does nothing.
            OnUpdateRoleElement_forShred();

            if (IsReview(ePageLable.Transfer))
            {
                OnRedDotUpdate_TransferLable();
                m_subUI_Transfer.OnUpdate_MaterialAmount_AndBtnState();
            }
            else if (IsReview(ePageLable.Fate))
            { }
        }
    }


    /// <summary>
    /// iObject[0] must be an eCharacterUIMessage; for OnUpdateUI the second element is passed on as
    /// the closed screen's Type, and it arrives as null when it is not a Type.
    /// </summary>
    public override void OnUIMessage(params object[] iObject)
    {
        eCharacterUIMessage tMessage = (eCharacterUIMessage)iObject[0];
        if (tMessage == eCharacterUIMessage.OnUpdateUI)
            OnUpdateUI(iObject[1] as Type);
    }


    /// <summary>
    /// After a transfer the list is sorted and refilled again and the model is reloaded, with the
    /// victory animation played once it has loaded.
    /// </summary>
    public void OnUpdate_RoleTransfer()
    {
        OnUpdate_RoleIconAtScroll();
        ChangeNextRankRoleModel();
    }



    /// <summary>
    /// True means descending: OnSortLzt_RoleIconOnScrll multiplies the comparator result by -1.
    /// SortUpOrDown.OnSwitchState writes it back through a ref after each click.
    /// </summary>
    private bool m_isSortDown = true;



    /// <summary>
    /// Awake starts with the down image showing, which matches m_isSortDown starting true.
    /// OnSwitchState flips both images and then reports whether the down image is now active, so
    /// the flag always follows the visible image.
    /// </summary>
    public class SortUpOrDown : SubUIBase
    {
        private GameObject m_up;
        private GameObject m_down;

        private void Awake()
        {
            GameObject[] tGos = GetGOs("UpImage", "DownImage", "UpText", "DownText");
            m_up = tGos[0];
            m_down = tGos[1];

            ExtendFunction.SetText(tGos[2], eGameText.UIPhrase.Global.sort_rise);
            ExtendFunction.SetText(tGos[3], eGameText.UIPhrase.Global.sort_descend);

            m_down.SetActive(true);
            m_up.SetActive(false);
        }

        public void OnSwitchState(ref bool iRef_IsSortDown)
        {
            m_up.SetActive(!m_up.activeSelf);
            m_down.SetActive(!m_down.activeSelf);
            iRef_IsSortDown = m_down.activeSelf;
        }

        public void SetBtnClickListener(Action iClickEvent)
        {
            // Adds a new BtnClickEvent on each call, so it is called once, from Awake.
            gameObject.AddComponent<BtnClickEvent>().OnBtnClickCall = iClickEvent;
        }
    }


    /// <summary>
    /// Number of model loads started by SetRole3DModel that have not finished yet; the loading
    /// overlay is released only when it drops back to zero.
    /// </summary>
    private int m_createCouter;
    private LoadingViewModule m_loadingModule;
    private RoleMainModule m_roleModule;
    /// <summary>
    /// Stays false until the first model load finishes; that first finish calls UIInitEnd instead
    /// of hiding the overlay.
    /// </summary>
    private bool m_isUIInitEnd;


    /// <summary>
    /// Scene objects are torn down before the dismiss animation; once the dismiss finishes the
    /// loading overlay is shown and this view destroys itself.
    /// </summary>
    public override void OnEscKeyCalled()
    {
        OnCloseSetting();
        OnUIDismiss(() => {
            OnLoading();
            DesrtoyUIView_MySelf();
        });
    }


    public override void OnDirectlyCloseThisUI()
    {
        OnCloseSetting();
        Destroy(gameObject);
    }


    /// <summary>
    /// Destroys objects that are not children of this UI: the current model, the camera and effect
    /// prefabs in m_lzt_NeedDestoryGo, and the transfer preview models. It also closes any open exp
    /// book or promote star views, calls OnCloseAllRoleNewState on the role module and tells
    /// GlobalSettingModule this view is being destroyed.
    /// </summary>
    private void OnCloseSetting()
    {
        Destroy(m_cacheRoleModel);
        OnCloseOtherMainUI();

        if (m_reviewRoleTransform != null)
            m_reviewRoleTransform.DestroyRoleModleGO();
        for (int i = 0, iMax = m_lzt_NeedDestoryGo.Count; i < iMax; i++)
            Destroy(m_lzt_NeedDestoryGo[i]);

        m_roleModule.OnCloseAllRoleNewState();

        Singleton<GlobalSettingModule>.Ins.SetAllGlobalSetting(this, eSettingState.OnDestroy);
    }

    #region Reflash data between camera clip

    private void IncreaseCounter()
    {
        m_createCouter++;
    }


    /// <summary>
    /// Decrements before comparing: with two loads in flight (counter 2) the first finish gives 1
    /// and returns false, the second gives 0 and returns true.
    /// </summary>
    private bool IsCounterMinusToZero()
    {
        return --m_createCouter == 0;
    }


    /// <summary>
    /// Guarded so an overlay that is already showing is not started again.
    /// </summary>
    private void OnLoading()
    {
        if (!m_loadingModule.isLoading)
            m_loadingModule.Loading(true, false);
    }


    private void OnAlphaLoading()
    {
        if (!m_loadingModule.isAlphaLoading)
            m_loadingModule.AlphaLoading(true);
    }


    /// <summary>
    /// Hides only one overlay per call: the alpha overlay if it is showing, otherwise the normal
    /// one.
    /// </summary>
    private void OffLoading()
    {
        if (m_loadingModule.isAlphaLoading) OffAlphaLoading();
        else m_loadingModule.Loading(false, false);
    }


    private void OffAlphaLoading()
    {
        if (m_loadingModule.isAlphaLoading)
            m_loadingModule.AlphaLoading(false);
    }


    /// <summary>
    /// The first call ends initialisation through UIInitEnd; every later call hides the loading
    /// overlay.
    /// </summary>
    private void OffLoadingWithCallInitialEnd()
    {
        if (!m_isUIInitEnd)
        {
            m_isUIInitEnd = true;
            UIInitEnd();
        }
        else
            OffLoading();
    }


    /// <summary>
    /// Waits 0.2 seconds of scaled time before running the action; a null action is accepted and
    /// skipped.
    /// </summary>
    private IEnumerator DelayTime(Action iExecuteAction)
    {
        yield return new WaitForSeconds(0.2f);
        if (iExecuteAction != null)
            iExecuteAction();
    }


    private void WaitTime(Action iExecuteAcion)
    {
        StartCoroutine(DelayTime(iExecuteAcion));
    }

    #endregion


    /// <summary>
    /// Reuses a BtnClickEvent already on the object, so repeated calls do not stack components; the
    /// InputID is written only when it differs.
    /// </summary>
    private BtnClickEvent GetClickBtn_AndSetInputId(GameObject iClickGo, string iInputId)
    {
        BtnClickEvent tBtnClickEvent = ExtendFunction.GetorAddComponent<BtnClickEvent>(iClickGo);
        if (tBtnClickEvent.InputID != iInputId)
            tBtnClickEvent.InputID = iInputId;
        return tBtnClickEvent;
    }


    /// <summary>
    /// The input id defaults to "-1" when no tutorial step is tied to the button.
    /// </summary>
    private void SetClickComponent(eMain ieMain, Action iClickAction, string iInputId = "-1")
    {
        GetClickBtn_AndSetInputId(Layout(ieMain), iInputId).OnBtnClickCall = iClickAction;
    }


    /// <summary>
    /// Name lookups come first: the tab buttons are searched under Group_SwitchFuncBtn, so
    /// m_layout_MainGObjs must be filled before m_layout_PageLable, and both before
    /// InitialPageLable and Initial_HeroLayoutObj.
    /// </summary>
    void Awake()
    {
        m_layout_MainGObjs = GetGOs("heroSelect"            ,
                                    "heroSelect_mask"       ,
                                    "SortingProject"        ,
                                    "Sorting"               ,
                                    "ReturnBtn_Root"        ,
                                    "A_content_Scroll_1"    , // Info
                                    "A_content_Scroll_2_parent"    , // Equip
                                    "A_content_Scroll_3_parent"    , // Skill
                                    "A_content_Scroll_4_parent"    , // Transfer
                                    "A_content_Scroll_5_parent"    , // Fate
                                    "A_content_Scroll_6_parent"    , // Story
                                    "A_Componet_ButtonGruop2"  ,
                                    "RoleDragPlane"             ,
                                    "team_Btn"                  ,
                                    "Fashion_Btn"               ,
                                    "InfoBtn"                   ,
                                    "Atlas_alone_hero"          ,
                                    "Talk_Btn"                  ,
                                    "Scroll_1");
        m_layout_PageLable = GetGOs(Layout(eMain.Group_SwitchFuncBtn).transform,
                                    "Btn_Hero"                  ,
                                    "Btn_Equip"                 ,
                                    "Btn_Skill"                 ,
                                    "Btn_Transfer"              ,
                                    "Btn_Fate"                  ,
                                    "Btn_Story");

        m_loadingModule = Singleton<LoadingViewModule>.Ins;
        m_roleModule = Singleton<RoleMainModule>.Ins;




        // The click handler is static and shared by every list cell; it is set here before any
        // cell binds an icon, because SetRoleIcon copies it into each icon's BtnClickEvent.
        RoleElement.SetRoleIconClickAction(OnClick_ScrlRoleIcon_IsOwnedRole);
        // The template element gets RoleElement before the scroll is initialised, because
        // OnScrollCreateOrUpdate_RoleElement reads that component from every element transform it
        // is given.
        GameObject tScrollElement = GetGO(Layout(eMain.Group_HeroScroll).transform, "PlayerIcon_root");
        tScrollElement.AddComponent<RoleElement>();


        m_loopScroll_RoleLzt = Layout(eMain.Scroll_Herolzt).AddComponent<LoopHorizontalScrollRect>();
        m_loopScroll_RoleLzt.InitLoopScrollRect(tScrollElement, OnScrollCreateOrUpdate_RoleElement);


        ReturnBtnScript mReturnBtnScript = CreateReturnButton_AndAutoAddParent().AddComponent<ReturnBtnScript>();
        mReturnBtnScript.AddReturnBtnCloseEvent(OnClick_Return, "01_06");
        mReturnBtnScript.SetReturnBtnTitleName(eSystemIDData.RoleMain);
        mReturnBtnScript.AddInfoBtnEvent(OnClick_IntoSystemTutorial, "-1");


        // The home button is only created when not in iPhone X mode.
        if (!TeldatiaDefineStatic.IsiPhoneXMode)
        {
            BtnClickEvent HomeBtnEvent = CreateHomeButton_AndAutoAddParent().GetComponent<BtnClickEvent>();
            HomeBtnEvent.InputID = "10_15";
        }


        // OnSettingCultivate calls SetRole on this component, so it has to exist before any role
        // is selected.
        m_interactionWithRole = ExtendFunction.GetorAddComponent<InteractionWithRole>(GetGO("Talk"));

        Initial_HeroLayoutObj();
        InitialPageLable();

        SetClickComponent(eMain.Click_DragPlane, OnClick_InteractionWithRole);
        SetClickComponent(eMain.Click_Interaction, OnClick_InteractionWithRole);
        SetClickComponent(eMain.Click_SystemTutorial, OnClick_IntoSystemTutorial);
        GetClickBtn_AndSetInputId(GO_IntoAbilityDetail(eMain.Group_FightAndStar), "-1").OnBtnClickCall = OnClick_IntoRoleAbilityDetail;
        Layout(eMain.Click_SortUpOrDown).AddComponent<SortUpOrDown>().SetBtnClickListener(OnClick_SortUpAndDown);

        Layout(eMain.Group_RoleDetail).AddComponent<RoleGrowth_AbilityDetail>();


        // The initial sort type is read through the QuickSortLayout with the key
        // "CharacterGrowth.eSortType".
        QuickSortLayout tQuickSortLayout = Layout(eMain.Click_SortType).AddComponent<QuickSortLayout>();
        tQuickSortLayout.SetOnQuickSortClickListener(OnClick_ComfirmSortType);
        m_eQuikSortType = tQuickSortLayout.GetValue_ByLocalKEY("CharacterGrowth.eSortType");


        // Parent for CG objects; SetCGObject clears and refills its children for each role.
        m_cacheCGRoot = GetGO("CG_Root");
    }

    /// <summary>
    /// Needs m_cultivateRole and m_current_RoleWithShred already set: the skill list, star row,
    /// fighting power and red dots all read them. The model load ends by closing the home screen's
    /// info objects.
    /// </summary>
    void Start()
    {
        InitialRole3DModel(() => {
            Singleton<Home_UIView>.Ins.CloseHomeInfoObjs();
        });
        SetSkills();
        OnSettingRoleStarAndFightingPower();
        ExtendFunction.SetText(GO_FightTxt(eMain.Group_FightAndStar), eGameText.UIPhrase.Global.fighting_power);
        ExtendFunction.SetText(GetGO(Layout(eMain.Click_ComposeTeam).transform, "Text"), eGameText.UIPhrase.SpecialWord.team);
        ExtendFunction.SetText(GetGO(Layout(eMain.Click_Fashion).transform, "Text"), eGameText.UIPhrase.SpecialWord.role_dress);
    }

    #region Role3DModel
    /// <summary>
    /// The selected role; NowCultivateRole returns it and OnSettingCultivate is the only place here
    /// that sets it.
    /// </summary>
    private RoleMain m_cultivateRole;


    private InteractionWithRole m_interactionWithRole;


    /// <summary>
    /// Created once; a non-null value means the scene setup in Create3DModelCamera has already run.
    /// </summary>
    private GameObject m_RoleCameraToDelete;
    private GameObject m_hero_scene;
    private GameObject m_hero_model_root;
    private ParticleSystem m_particle_UseExpBookAndImproveSkillLv;
    private ParticleSystem m_particle_RolePromoteQuality;
    /// <summary>
    /// Camera and effect prefabs placed in the scene rather than under this UI, which is why
    /// OnCloseSetting destroys them by hand.
    /// </summary>
    private List<GameObject> m_lzt_NeedDestoryGo;
    private GameObject m_cacheRoleModel;



    private GameObject m_cacheCGRoot;



    /// <summary>
    /// Finds the list entry whose role info id matches the requested role and opens the summon
    /// dialog for it.
    /// </summary>
    public void OnClick_FateRoleShredIcon(RoleMain iWannaSummonRole)
    {
        int tFindIdx = FindTargetIdx_FromLzt((iRoleShred) => {
            return iRoleShred.IsSameRoleInfoID(iWannaSummonRole);
        });
        OnRequest_SummonRole(m_lzt_RoleWithShred[tFindIdx]);
    }


    /// <summary>
    /// Does nothing unless the interaction component has a dialog for the current role; the current
    /// model is passed so the interaction can act on it.
    /// </summary>
    private void OnClick_InteractionWithRole()
    {
        if (m_interactionWithRole.IsExistDialog())
            m_interactionWithRole.Interaction(m_cacheRoleModel);
    }


    private void OnClick_IntoSystemTutorial()
    {
        OnLoading();
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_Rule>("Global_MainUI_rule", (iUIView) => {
            iUIView.ShowRuleView(GetGameText(eGameText.GuideSentence.role_Title_1), GetGameText(eGameText.GuideSentence.role_Content_1));
            OffLoading();
        });
    }


    private void CloseRoleInteractionDialogue()
    {
        m_interactionWithRole.CloseRoleInteractionDialogue();
    }


    private void OnUpdateInteractionBtnState()
    {
        Layout(eMain.Click_Interaction).SetActive(m_interactionWithRole.IsExistDialog());
    }


    private void OnClick_IntoRoleAbilityDetail()
    {
        Layout(eMain.Group_RoleDetail).SetActive(true);
        OnReviewRoleAbilityDetail();
    }

    /// <summary>
    /// Fills the detail panel for the current role; OnSettingRoleDetail also calls it when the
    /// panel is already open so the numbers follow changes.
    /// </summary>
    private void OnReviewRoleAbilityDetail()
    {
        Layout(eMain.Group_RoleDetail).GetComponent<RoleGrowth_AbilityDetail>().SetReviewRoleAbilityDetail(NowCultivateRole());
    }

    private void OnCloseRoleAbilityDetail()
    {
        Layout(eMain.Group_RoleDetail).SetActive(false);
    }
    #endregion




    private void InitialRole3DModel(Action iOverCallbackAction)
    {
        SetRole3DModel(NowCultivateRole(), iOverCallbackAction);
    }


    private void ChangeToNowCultivateRole()
    {
        SetRole3DModel(NowCultivateRole());
    }


    /// <summary>
    /// The first call turns on the home background scene, finds home_hero under the StartBattle
    /// object, plays the room-out animation and starts three async prefab loads; the model callback
    /// runs when the camera arrives. Later calls run the callback straight away. The two effect
    /// loads are not ordered against the model load, so the particle fields may be assigned after
    /// the first model appears.
    /// </summary>
    private void Create3DModelCamera(Action SetRole3DModel)
    {
        if (m_RoleCameraToDelete == null)
        {
            m_lzt_NeedDestoryGo = new List<GameObject>();

            Singleton<UIPreferecneModule>.Ins.CurrentHomeBGScene.SetActive(true);
            var bScene = FindObjectOfType<StartBattle>();
            m_hero_scene = GetGO(bScene.transform, "home_hero");
            m_hero_model_root = GetGO(m_hero_scene.transform, "HeroRoot");
            m_hero_scene.SetActive(true);
            OnTransferRoleRoomOut();

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("Hero_Camera", (iRTCameraGObj) => {
                m_RoleCameraToDelete = iRTCameraGObj;
                m_lzt_NeedDestoryGo.Add(iRTCameraGObj);

                Utility.AddChild(iRTCameraGObj, GetGO(m_hero_scene.transform, "HeroCameraRoot"));
                // The camera follows the model root, so any model parented there is framed.
                iRTCameraGObj.GetComponent<SmoothCameraMove>().target = m_hero_model_root.transform;

                SetRole3DModel();
            }, false);

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("vfx_Heroupgrade_hero", (iVfxGobj) => {
                m_lzt_NeedDestoryGo.Add(iVfxGobj);
                Utility.AddChild(iVfxGobj, m_hero_model_root);
                m_particle_RolePromoteQuality = iVfxGobj.transform.GetChild(0).GetComponent<ParticleSystem>();
            }, false);
            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("vfx_Heroupgrade_skill", (iVfxGobj) => {
                m_lzt_NeedDestoryGo.Add(iVfxGobj);
                Utility.AddChild(iVfxGobj, m_hero_model_root);
                m_particle_UseExpBookAndImproveSkillLv = iVfxGobj.transform.GetChild(0).GetComponent<ParticleSystem>();
            }, false);
        }
        else
            SetRole3DModel();
    }
    #region ReviewRoleModel
    /// <summary>
    /// Handles the transfer preview: a next-rank model under HeroSoulRoot and, for a role wearing a
    /// costume, a hidden copy of its origin model under the main model root. Pending loads are
    /// counted in m_loadingCounter, and when the last one finishes the loading-over callback runs
    /// and the overlay is hidden.
    /// </summary>
    private class ReviewRoleTransformModel
    {
        private Action m_loadingOverAction;
        private ModelRotateComponent m_modelRotateComp;

        private GameObject m_root_NextStepRole;
        private GameObject m_root_OriginRole;

        private RoleMain m_nextRankRole;
        private GameObject m_nextRankModleGO;

        private GameObject m_originModle;
        private string m_currentRoleOriginModle;

        private int m_loadingCounter;


        public ReviewRoleTransformModel(GameObject iRootGO_NextStepRole, GameObject iRootGO_OriginRole, ModelRotateComponent iModelRotateComp, Action iLoadingOverAction)
        {
            m_root_NextStepRole = iRootGO_NextStepRole;
            m_root_OriginRole = iRootGO_OriginRole;
            m_modelRotateComp = iModelRotateComp;
            m_loadingOverAction = iLoadingOverAction;
        }


        /// <summary>
        /// When the requested role differs from m_nextRankRole the preview models are loaded;
        /// otherwise the existing next-rank model is handed back to the rotate component and the
        /// loading-over action runs at once. The origin copy is rebuilt only when the current
        /// role's origin model id changed, and created only when that role wears a costume.
        /// </summary>
        public void ChangeRole3DModle(RoleMain iCurrentRole, RoleMain iNextRankRole)
        {
            if (m_nextRankRole != iNextRankRole)
            {
                OnLoading();
                m_nextRankRole = iCurrentRole;
                CreateOrChangeModle(iNextRankRole, (iRole3DModleGO) => {
                    m_nextRankModleGO = iRole3DModleGO;
                    // The drag plane now rotates the preview model instead of the main model.
                    m_modelRotateComp.SetRotateModel(iRole3DModleGO, 10);

                    Utility.AddChild_OnlyMe(iRole3DModleGO, m_root_NextStepRole);
                });
                if (m_currentRoleOriginModle != iCurrentRole.ModelID_Origin)
                {
                    m_currentRoleOriginModle = iCurrentRole.ModelID_Origin;
                    Destroy(m_originModle);
                    if (iCurrentRole.IsWearCostume())
                        CreateOrChangeModle(iCurrentRole, (iRole3DModleGO) => {
                            m_originModle = iRole3DModleGO;
                            // Kept hidden until OnActiveOriginModle shows it inside the transform
                            // room.
                            m_originModle.SetActive(false);
                            Utility.AddChild(iRole3DModleGO, m_root_OriginRole);
                        });
                }
            }
            else
            {
                m_modelRotateComp.SetRotateModel(m_nextRankModleGO, 10);

                ExecuteLoadingOverAction();
            }
        }


        /// <summary>
        /// Returns whether an origin copy exists (Unity's object-to-bool check), so callers swap
        /// the main model's visibility only when there is a copy to swap with.
        /// </summary>
        public bool OnDisableOriginModle()
        {
            if (m_originModle)
                m_originModle.SetActive(false);

            return m_originModle;
        }


        public bool OnActiveOriginModle()
        {
            if (m_originModle)
                m_originModle.SetActive(true);

            return m_originModle;
        }


        public void DestroyRoleModleGO()
        {
            Destroy(m_originModle);
            Destroy(m_nextRankModleGO);
        }


        private void OnLoading()
        {
            Singleton<LoadingViewModule>.Ins.Loading(true, false);
        }


        private void OffLoading()
        {
            Singleton<LoadingViewModule>.Ins.Loading(false, false);
        }


        /// <summary>
        /// The counter goes up before the async request and down inside its callback, so the two
        /// loads started by one ChangeRole3DModle call lead to a single loading-over action after
        /// both have arrived.
        /// </summary>
        private void CreateOrChangeModle(RoleMain iTargetRole, Action<GameObject> iCreateModelOverCallback)
        {
            m_loadingCounter++;

            Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(iTargetRole.ModelID_Origin, iTargetRole.StarLv, (iRole3DModel) => {
                iCreateModelOverCallback(iRole3DModel);

                m_loadingCounter--;
                if (m_loadingCounter == 0)
                    ExecuteLoadingOverAction();
            });
        }


        /// <summary>
        /// Hides the overlay through LoadingViewModule directly, not through the outer view's
        /// guarded helpers.
        /// </summary>
        private void ExecuteLoadingOverAction()
        {
            m_loadingOverAction();
            OffLoading();
        }
    }
    #endregion
    private ReviewRoleTransformModel m_reviewRoleTransform;
    private AnimatorController m_transformAnimator;
    #region Role3DChange
    /// <summary>
    /// Points the drag plane back at the main model, undoing a transfer preview.
    /// </summary>
    private void OnSettingDragPlaneOriginalRole()
    {
        GetModelRotateComponent().SetRotateModel(m_cacheRoleModel, 10);
    }


    /// <summary>
    /// GetorAddComponent keeps a single rotate component on the drag plane however often this is
    /// called.
    /// </summary>
    private ModelRotateComponent GetModelRotateComponent()
    {
        return ExtendFunction.GetorAddComponent<ModelRotateComponent>(Layout(eMain.Click_DragPlane));
    }


    private void SetRole3DModel(RoleMain iTargetRole)
    {
        SetRole3DModel(iTargetRole, null);
    }


    /// <summary>
    /// Loading is shown and the counter raised only once the camera exists. When the model arrives
    /// the old cached model is destroyed and replaced, and it is shown, and the camera placed, only
    /// when the role's list entry is in 3D mode. The hero page, visible tab and red dots are
    /// redrawn synchronously at the end, before the model arrives.
    /// </summary>
    private void SetRole3DModel(RoleMain iTargetRole, Action iOnChangeModelOverEvent)
    {
        Create3DModelCamera(() => {
            OnLoading();
            IncreaseCounter();

            SetCGObject(iTargetRole);

            Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(iTargetRole.RoleModelID, iTargetRole.StarLv, (iRole3DModel) => {
                if (m_cacheRoleModel != null)
                    Destroy(m_cacheRoleModel);

                if (IsOnTransformRoomInState() && iTargetRole.IsWearCostume())
                    iRole3DModel.SetActive(false);

                m_cacheRoleModel = iRole3DModel;
                Utility.AddChild(iRole3DModel, m_hero_model_root);


                Vector3 tUpAxis;
                Vector3 tModelPos = new RoleModelSize(iRole3DModel).GetModelPos_OutRotate(out tUpAxis);
                // Reads the per-role display mode from the list entry of the role that is current
                // when the load finishes.
                bool isSameState = m_lzt_RoleWithShred[GetIdx_NowReviewRole()].GetCharacterReviewType == (int)eCharacterReview.Type3D ? true : false;
                m_cacheRoleModel.SetActive(isSameState);

                if (isSameState)
                    m_RoleCameraToDelete.GetComponent<SmoothCameraMove>().SetPosAndRotation(tModelPos, tUpAxis);

                // The drag plane goes back to the main model unless the Transfer tab is currently
                // showing its transfer preview.
                if (!IsReview(ePageLable.Transfer) || !m_subUI_Transfer.IsReviewModel_RoleTransfer())
                    OnSettingDragPlaneOriginalRole();

                // When this was the last pending load, the overlay is released, or on the first
                // load initialisation ends.
                if (IsCounterMinusToZero())
                    OffLoadingWithCallInitialEnd();

                if (iOnChangeModelOverEvent != null)
                    iOnChangeModelOverEvent();
            });
        });

        OnSettingHeroPage();
        Reflash4SubUI();
        SetAllLableRedDots();
    }
    #endregion
    #region ReviewRoleCG
    /// <summary>
    /// The visible button names the current mode and clicking it switches to the other one: the 3D
    /// button hides the model and shows the CG, the CG button does the opposite. The new mode is
    /// stored on the list entry so it is restored the next time this role is selected.
    /// </summary>
    private void OnCharacterReviewBtnClick(bool iBtnStatus, eCharacterReview iEnumOnClick)
    {
        Singleton<SoundModule>.Ins.PlaySE("04_ClickToUse1", string.Empty);

        switch (iEnumOnClick)
        {
            case eCharacterReview.Type3D:
                if (m_cacheRoleModel != null)
                    m_cacheRoleModel.SetActive(false);

                m_cacheCGRoot.SetActive(true);
                m_lzt_RoleWithShred[GetIdx_NowReviewRole()].GetCharacterReviewType = (int)eCharacterReview.TypeCG;
                break;

            case eCharacterReview.TypeCG:
                if (m_cacheRoleModel != null)
                    m_cacheRoleModel.SetActive(true);

                m_cacheCGRoot.SetActive(false);
                m_lzt_RoleWithShred[GetIdx_NowReviewRole()].GetCharacterReviewType = (int)eCharacterReview.Type3D;
                break;


            default:
                break;
        }

        SetCharacterReviewBtnState();
    }


    /// <summary>
    /// In 3D mode only the 3D button is shown, in CG mode only the CG button.
    /// </summary>
    private void SetCharacterReviewBtnState()
    {
        bool isSameState = m_lzt_RoleWithShred[GetIdx_NowReviewRole()].GetCharacterReviewType == (int)eCharacterReview.Type3D ? true : false;
        GO_3DReview(eMain.Group_FightAndStar).SetActive(isSameState);
        GO_CGReview(eMain.Group_FightAndStar).SetActive(!isSameState);
    }


    /// <summary>
    /// Old CG children are destroyed first; Unity defers Destroy to the end of the frame, so
    /// childCount stays fixed while the loop runs. A new CG is built only for roles the role module
    /// marks as needing one, and its root is shown only in CG mode; otherwise the root's active
    /// state is left unchanged.
    /// </summary>
    private void SetCGObject(RoleMain iTargetRole)
    {
        if (m_cacheCGRoot.transform.childCount > 0)
        {
            for (int i = 0; i < m_cacheCGRoot.transform.childCount; i++)
            {
                GameObject tDestoryCG = m_cacheCGRoot.transform.GetChild(i).gameObject;
                Destroy(tDestoryCG);
            }
        }
        if (m_roleModule.IsNeedCG(iTargetRole))
        {
            if (m_cacheCGRoot.GetComponent<Global_CG_Create>() == null)
                m_cacheCGRoot.AddComponent<Global_CG_Create>();
            m_cacheCGRoot.GetComponent<Global_CG_Create>().CreateCG(iTargetRole, eCGType.Hero, m_cacheCGRoot);

            bool isSameState = m_lzt_RoleWithShred[GetIdx_NowReviewRole()].GetCharacterReviewType == (int)eCharacterReview.TypeCG ? true : false;
            m_cacheCGRoot.SetActive(isSameState);
        }
    }
    #endregion
    #region ReviewRoleModel


    /// <summary>
    /// Outside the tutorial, Return first closes an open equipment layer or leaves the transfer
    /// preview; false means Return closes the whole screen.
    /// </summary>
    private bool IsSpecificBackForPage()
    {
        if (!Singleton<TeachingModule>.Ins.GetTeachingStatus())
        {
            if (IsReview(ePageLable.Equip))         return m_subUI_Equip.IsReviewFirstLayer()
                                                     || m_subUI_Equip.IsReviewSecondLayer();
            else if (IsReview(ePageLable.Transfer)) return m_subUI_Transfer.IsReviewModel_RoleTransfer();
        }
        return false;
    }


    /// <summary>
    /// Only the visible tab is refreshed; Story has no branch, so nothing happens on that tab.
    /// </summary>
    private void Reflash4SubUI()
    {
        if (IsReview(ePageLable.Hero))
            SetSkills();
        else if (IsReview(ePageLable.Equip))
            m_subUI_Equip.RefreshTransferView();
        else if (IsReview(ePageLable.Skill))
            m_subUI_Skill.RefreshSkillView();
        else if (IsReview(ePageLable.Transfer))
            OnUpdata_TransferPageReviewRole();
        else if (IsReview(ePageLable.Fate))
            m_subUI_Fate.ResetFateLayout();
    }


    /// <summary>
    /// The animator wrapper is created on first use. If the room-in state is not playing yet it is
    /// played and the origin copy is shown afterwards; if it already is, the copy is shown at once.
    /// </summary>
    private void OnTransferRoleRoomIn()
    {
        if (m_transformAnimator == null)
            m_transformAnimator = new AnimatorController(m_hero_scene.GetComponent<Animator>(), "HeroSoul_in_Anima");

        if (!IsOnTransformRoomInState())
            m_transformAnimator.PlayListOf(0, OnActiveOriginModle_OnReviewTransformModel);
        else
            OnActiveOriginModle_OnReviewTransformModel();
    }


    /// <summary>
    /// Called from Create3DModelCamera before any preview exists; m_transformAnimator is null then,
    /// so IsOnTransformRoomInState is false and the &amp;&amp; never reaches m_reviewRoleTransform.
    /// When the room was open and an origin copy existed, the main model is shown again in its
    /// place.
    /// </summary>
    private void OnTransferRoleRoomOut()
    {
        if (IsOnTransformRoomInState() && m_reviewRoleTransform.OnDisableOriginModle())
            m_cacheRoleModel.SetActive(true);

        OnSettingDragPlaneOriginalRole();
        m_hero_scene.GetComponent<Animator>().Play("HeroSoul_out_Anima");
    }


    /// <summary>
    /// False until OnTransferRoleRoomIn has created the animator wrapper.
    /// </summary>
    private bool IsOnTransformRoomInState()
    {
        return m_transformAnimator != null && m_transformAnimator.IsNameState("HeroSoul_in_Anima");
    }


    /// <summary>
    /// The origin copy stands in for the main model while the transform room is open, so the main
    /// model is hidden only when a copy exists.
    /// </summary>
    private void OnActiveOriginModle_OnReviewTransformModel()
    {
        if (m_reviewRoleTransform.OnActiveOriginModle())
            m_cacheRoleModel.SetActive(false);
    }


    /// <summary>
    /// Needs m_hero_scene, so it must come after Create3DModelCamera. The helper is built on first
    /// use with OnTransferRoleRoomIn as its load-finished callback, so the room-in animation starts
    /// once the preview models have loaded.
    /// </summary>
    public void ReviewNextRankRoleModel(RoleMain iNextRankRole)
    {
        if (m_reviewRoleTransform == null)
            m_reviewRoleTransform = new ReviewRoleTransformModel(GetGO(m_hero_scene.transform, "HeroSoulRoot"),
                                                                 m_hero_model_root,
                                                                 GetModelRotateComponent(),
                                                                 OnTransferRoleRoomIn);
        m_reviewRoleTransform.ChangeRole3DModle(NowCultivateRole(), iNextRankRole);
    }
    #endregion

    #region Role Star And FightingPower
    /// <summary>
    /// Children are visible when their index is below the star level: StarLv 3 with five children
    /// leaves indices 0 to 2 on and 3 to 4 off.
    /// </summary>
    private void OnSettingRoleStarUI()
    {
        Transform tStarRootTrans = GO_RoleStar(eMain.Group_FightAndStar).transform;
        int tChildIdx = tStarRootTrans.childCount - 1;
        int tRoleStarLv = NowCultivateRole().StarLv;

        for (int i = tChildIdx; i >= 0; i--)
            tStarRootTrans.GetChild(i).gameObject.SetActive(i < tRoleStarLv);
    }


    /// <summary>
    /// The review buttons get their click handlers only once; roles without a CG have both buttons
    /// hidden, and roles with one show the button for their stored mode.
    /// </summary>
    public void OnSettingRoleFightingPower()
    {
        ExtendFunction.SetText(GO_FightValue(eMain.Group_FightAndStar), NowCultivateRole().RolePower.ToString());
        OnSettingRoleDetail();

        if (m_roleModule.IsNeedCG(NowCultivateRole()))
        {
            if (GO_3DReview(eMain.Group_FightAndStar).GetComponent<BtnClickEvent>() == null)
                GO_3DReview(eMain.Group_FightAndStar).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eCharacterReview>(eCharacterReview.Type3D, OnCharacterReviewBtnClick);
            if (GO_CGReview(eMain.Group_FightAndStar).GetComponent<BtnClickEvent>() == null)
                GO_CGReview(eMain.Group_FightAndStar).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eCharacterReview>(eCharacterReview.TypeCG, OnCharacterReviewBtnClick);
            SetCharacterReviewBtnState();
        }
        else
        {
            GO_3DReview(eMain.Group_FightAndStar).SetActive(false);
            GO_CGReview(eMain.Group_FightAndStar).SetActive(false);
        }
    }


    private void OnSettingRoleStarAndFightingPower()
    {
        OnSettingRoleStarUI();
        OnSettingRoleFightingPower();
    }
    #endregion


    #region Page lable
    /// <summary>
    /// The current tab; InitialPageLable sets it to the Hero tab, and IsReview reads it, so no
    /// IsReview call can come before InitialPageLable.
    /// </summary>
    private LableData m_last_ClickLableBtn;
    private RoleGrowth_Equip m_subUI_Equip;
    private RoleGrowth_Skill m_subUI_Skill;
    private RoleGrowth_Transfer m_subUI_Transfer;
    private RoleGrowth_Fate m_subUI_Fate;


    /// <summary>
    /// Every tab gets its label text, its page root and a click handler; the Story and Fate tab
    /// buttons are then hidden. Team and fashion buttons share OnMenuBtnClick and carry their eMain
    /// value as the click payload.
    /// </summary>
    private void InitialPageLable()
    {
        m_last_ClickLableBtn = CreateLableBtn(eGameText.UIPhrase.SpecialWord.info,   ePageLable.Hero,     eMain.Root_RoleInfo);
        CreateLableBtn(eGameText.UIPhrase.SpecialWord.equip,  ePageLable.Equip,    eMain.Root_EquipInfo,"01_02");
        CreateLableBtn(eGameText.UIPhrase.SpecialWord.skill,  ePageLable.Skill,    eMain.Root_SkillInfo,"01_12");
        CreateLableBtn(eGameText.UIPhrase.SpecialWord.job,    ePageLable.Transfer, eMain.Root_Transfer,"01_14");
        CreateLableBtn(eGameText.UIPhrase.SpecialWord.combination,ePageLable.Fate,     eMain.Root_Fate,"01_15");
        CreateLableBtn(eGameText.UIPhrase.CharacterGrowth.story,ePageLable.Story, eMain.Root_Story);
        //  Other Function
        Layout(ePageLable.Story).SetActive(false);

        Layout(ePageLable.Fate).SetActive(false);

        Layout(eMain.Click_ComposeTeam).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eMain>(eMain.Click_ComposeTeam, OnMenuBtnClick, "01_01");

        Layout(eMain.Click_Fashion).AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<eMain>(eMain.Click_Fashion, OnMenuBtnClick);
    }


    /// <summary>
    /// Each tab button carries its own Global_RedPoint child.
    /// </summary>
    private GameObject GetPageRedDot(ePageLable iePageLable)
    {
        return GetGO(Layout(iePageLable).transform, "Global_RedPoint");
    }
    #region Red Dot
    public void ClosePageRedDot(ePageLable iePageLable)
    {
        GetPageRedDot(iePageLable).SetActive(false);
    }


    private void OpenPageRedDot(ePageLable iePageLable)
    {
        GetPageRedDot(iePageLable).SetActive(true);
    }


    public void OnRedDotUpdate_EquipLable()
    {
        OnRedDotUpdate(ePageLable.Equip, RoleMainInGrowth.eRedDotType.Equipment_Red);
    }


    private void OnRedDotUpdate_TransferLable()
    {
        OnRedDotUpdate(ePageLable.Transfer, RoleMainInGrowth.eRedDotType.Transformer);
    }


    public void OnRedDotUpdate_SkillLable()
    {
        OnRedDotUpdate(ePageLable.Skill, RoleMainInGrowth.eRedDotType.SkillUpgrade);
    }


    /// <summary>
    /// The Fate result is also mirrored onto a second red dot, Global_RedPoint_Fate, under the
    /// Equip tab button.
    /// </summary>
    public void OnRedDotUpdate_FateLable()
    {
        bool tIsOnFateRedDot = OnRedDotUpdate(ePageLable.Fate, RoleMainInGrowth.eRedDotType.Fate);
        GetGO(Layout(ePageLable.Equip).transform, "Global_RedPoint_Fate").SetActive(tIsOnFateRedDot);
    }


    /// <summary>
    /// The current list entry cast to RoleMainInGrowth; every red dot query goes through it.
    /// </summary>
    private RoleMainInGrowth GetRedDotDataforCurrentRole()
    {
        return m_current_RoleWithShred as RoleMainInGrowth;
    }


    private bool IsShowRedDotFor(RoleMainInGrowth.eRedDotType ieRedDotType)
    {
        return GetRedDotDataforCurrentRole().IsRedDotBy(ieRedDotType);
    }


    /// <summary>
    /// Shows or hides the tab's red dot from the current role's data and returns the shown state.
    /// </summary>
    private bool OnRedDotUpdate(ePageLable iePageLable, RoleMainInGrowth.eRedDotType ieRedDotType)
    {
        bool tIsOnRedDot = IsShowRedDotFor(ieRedDotType);
        if (tIsOnRedDot) OpenPageRedDot(iePageLable);
        else ClosePageRedDot(iePageLable);
        return tIsOnRedDot;
    }


    /// <summary>
    /// The Hero tab uses the BasisInfo red dot type; the other tabs use their own update methods.
    /// </summary>
    private void SetAllLableRedDots()
    {
        OnRedDotUpdate(ePageLable.Hero, RoleMainInGrowth.eRedDotType.BasisInfo);
        OnRedDotUpdate_EquipLable();
        OnRedDotUpdate_SkillLable();
        OnRedDotUpdate_TransferLable();
        OnRedDotUpdate_FateLable();
    }
    #endregion

    /// <summary>
    /// The label text is set only when the button has a Bg_Text child. The new LableData is bound
    /// as the click payload, so OnClick_PageLable receives the tab that was pressed.
    /// </summary>
    private LableData CreateLableBtn(object ieSpecialWord, ePageLable iePageLable, eMain ieMain, string iInputID = "-1")
    {
        GameObject tLable = Layout(iePageLable);

        GameObject tText = GetGO(tLable.transform, "Bg_Text");
        if (tText != null)
        {
            ExtendFunction.SetText(tText, ieSpecialWord);
        }

        LableData tLableData = CreateLableData(iePageLable, tLable.transform);
        tLableData.SubUIView = Layout(ieMain);
        tLable.AddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj<LableData>(tLableData, OnClick_PageLable, iInputID);

        return tLableData;
    }


    /// <summary>
    /// Checkmark is the on state and Background the off state of the tab button.
    /// </summary>
    private LableData CreateLableData(ePageLable iPageLable, Transform iOnOffBtnTrans)
    {
        return new LableData
        {
            eLable = iPageLable,
            LableBtn = new OnOffBtnLayout(GetGO(iOnOffBtnTrans, "Checkmark"), GetGO(iOnOffBtnTrans, "Background"))
        };
    }




    private void OnMenuBtnClick(bool iBtnStatus, eMain iEnumOnClick)
    {
        Singleton<SoundModule>.Ins.PlaySE("04_ClickToUse1", string.Empty);

        switch (iEnumOnClick)
        {
            case eMain.Click_ComposeTeam:
                OnLoading();
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<CharacterGrowth_Steam_UIView>("Role0_team", (CharacterGrowth_Steam_UIView cw) => {
                    OffLoading();
                }, eEditTeamType.ROLE);
                break;

            case eMain.Click_Fashion:
                Singleton<CostumeModule>.Ins.GoToCostumeView(NowCultivateRole());
                break;


            default:
                break;
        }
    }


    /// <summary>
    /// Inside the equipment page the second layer is closed before the first, one layer per press;
    /// when Return is handled this way it returns before the back sound and the screen stays open.
    /// </summary>
    private void OnClick_Return()
    {
        if (IsSpecificBackForPage())
        {
            if (IsReview(ePageLable.Equip))
            {
                if (m_subUI_Equip.IsReviewSecondLayer())
                    m_subUI_Equip.CloseSecondLayer();
                else if (m_subUI_Equip.IsReviewFirstLayer())
                    m_subUI_Equip.CloseOneLayer();
            }

            else if (IsReview(ePageLable.Transfer))
                m_subUI_Transfer.OnQuit_ReviewTransferRoleModel();

            return;
        } PlaySE("02_ClickBack");
        OnEscKeyCalled();
    }


    /// <summary>
    /// Clicking the current tab only plays the sound. Otherwise the old page is hidden, the new one
    /// shown and the previous tab remembered. Leaving for any tab other than Hero closes the
    /// ability detail and refreshes, then closes, the exp book and promote star views. Sub pages
    /// are created on first visit and refreshed on later ones.
    /// </summary>
    private void OnClick_PageLable(bool iBtnStatus, LableData iClick_IntoLable)
    {
        PlaySE("03_SwitchPage");

        if (m_last_ClickLableBtn == iClick_IntoLable)
            return;
        else if (m_last_ClickLableBtn != null)
        {
            m_last_ClickLableBtn.LableBtn.OffState();
            m_last_ClickLableBtn.SubUIView.SetActive(false);
        }

        iClick_IntoLable.LableBtn.OnState();
        iClick_IntoLable.SubUIView.SetActive(true);
        ePageLable tCloseOneLable = m_last_ClickLableBtn.eLable;
        m_last_ClickLableBtn = iClick_IntoLable;

        if (iClick_IntoLable.eLable != ePageLable.Hero)
        {
            OnCloseRoleAbilityDetail();

            OnUpdateMainInfo();
            OnCloseOtherMainUI();
        }

        OnRedDotUpdate_SkillLable();

        switch (iClick_IntoLable.eLable)
        {
            case ePageLable.Hero:
                // The skill list is rebuilt only when coming from another tab.
                if (tCloseOneLable != ePageLable.Hero)
                    SetSkills();
                break;


            case ePageLable.Equip:
                if (m_subUI_Equip == null)
                {
                    OnLoading();
                    // The sub page prefab loads asynchronously; the Equip page also waits 0.2
                    // seconds before hiding the overlay and activating.
                    CreateSubUI<RoleGrowth_Equip>("A_content_Scroll_2", (iSubUIGO) => {
                        if (IsMainUIExist<RoleGrowth_Equip>(iSubUIGO.gameObject, eMain.Root_EquipInfo, out m_subUI_Equip))
                            WaitTime(() => {
                                OffLoading();
                                m_subUI_Equip.OnActiveUIView();
                            });
                    });
                }
                else if (m_subUI_Equip.IsReviewRoleChange())
                    m_subUI_Equip.RefreshTransferView();
                break;


            case ePageLable.Skill:
                if (m_subUI_Skill == null)
                {
                    OnLoading();
                    CreateSubUI<RoleGrowth_Skill>("A_content_Scroll_3", (iSubUIGO) => {
                        if (IsMainUIExist<RoleGrowth_Skill>(iSubUIGO.gameObject, eMain.Root_SkillInfo, out m_subUI_Skill))
                        {
                            // The skill page is given the shared skill and exp effect so it can
                            // play it when a skill level rises.
                            m_subUI_Skill.SetVFX_forImproveSkill(m_particle_UseExpBookAndImproveSkillLv);
                            m_subUI_Skill.OnSkillReviewPage();
                        }
                    });
                }
                else
                    m_subUI_Skill.OnSkillReviewPage();
                break;


            case ePageLable.Transfer:
                if (m_subUI_Transfer == null)
                {
                    CreateSubUI<RoleGrowth_Transfer>("A_content_Scroll_4", (iSubUIGO) => {
                        if (IsMainUIExist<RoleGrowth_Transfer>(iSubUIGO.gameObject, eMain.Root_Transfer, out m_subUI_Transfer))
                        {
                            // The transfer page is given the promote quality effect created in
                            // Create3DModelCamera.
                            m_subUI_Transfer.SetVFX_forOnTransfer(m_particle_RolePromoteQuality);
                            m_subUI_Transfer.ReflashTransferView();
                        }
                    });
                }
                else
                {
                    OnUpdata_TransferPageReviewRole();
                    m_subUI_Transfer.ReflashTransferView();
                }
                break;


            case ePageLable.Fate:
                if (m_subUI_Fate == null)
                {
                    CreateSubUI<RoleGrowth_Fate>("A_content_Scroll_5", (iSubUIGO) => {
                        if (IsMainUIExist<RoleGrowth_Fate>(iSubUIGO.gameObject, eMain.Root_Fate, out m_subUI_Fate))
                        {  }
                    });
                }
                else
                {
                    m_subUI_Fate.ResetFateLayout();
                }
                break;

            default:
                break;
        }

    }


    /// <summary>
    /// The sub page loads asynchronously, so this view may be gone when it arrives; Unity's bool
    /// check on gameObject is then false and the loaded object is destroyed. Otherwise the
    /// component is attached, linked to this view and parented under its page root, and in iPhone X
    /// mode the root's top offset is set per page type while its x is kept.
    /// </summary>
    private bool IsMainUIExist<T>(GameObject iSubUIGObj, eMain ieMain_ParentGO, out T iOut_SubUI) where T : SubUIBase
    {
        iOut_SubUI = null;
        bool isExist = (bool)gameObject;

        if (!isExist)
            Destroy(iSubUIGObj);
        else
        {
            iOut_SubUI = ExtendFunction.GetorAddComponent<T>(iSubUIGObj);
            iOut_SubUI.SetUnderWhichMainUI(this);



            GameObject tParentGO = Layout(ieMain_ParentGO);
            Utility.AddChild(iSubUIGObj, tParentGO);
            RectTransform tRT = tParentGO.GetComponent<RectTransform>();
            Vector2 tTemp = tRT.offsetMax;
            if (TeldatiaDefineStatic.IsiPhoneXMode)
            {
                if(iOut_SubUI is RoleGrowth_Equip)
                    tRT.offsetMax = new Vector2(tTemp.x, -1);
                else if (iOut_SubUI is RoleGrowth_Skill)
                    tRT.offsetMax = new Vector2(tTemp.x, -77.5f);
                else if (iOut_SubUI is RoleGrowth_Transfer)
                    tRT.offsetMax = new Vector2(tTemp.x, -1);
                else if (iOut_SubUI is RoleGrowth_Fate)
                    tRT.offsetMax = new Vector2(tTemp.x, -3.1f);
            }
        }

        return isExist;
    }
    #endregion
    #region Skill
    private void CheckSkillUpgrade()
    {
    }


    /// <summary>
    /// The skill element controller gets a new list copied from the role's upgrade skills.
    /// </summary>
    private void SetSkills()
    {
        m_skillElmtCtrler.SetDateToElement(new List<Skill>(NowCultivateRole().GetUpgardeSkills()));
    }


    /// <summary>
    /// A skill is locked when its required quality is above the role's: ReqRoleQuality 3 against
    /// quality 2 shows the lock and hides the level, while 2 against 3 shows the level.
    /// </summary>
    private void OnSkillIconUpdate(GameObject iElmt_Skill, Skill iSkill)
    {
        if (!iElmt_Skill.activeSelf)
            iElmt_Skill.SetActive(true);

        RoleMain tRole = NowCultivateRole();
        CacheSkillIcon_SubUI tCacheSkillIcon_SubUI = iElmt_Skill.transform.GetChild(0).GetComponent<CacheSkillIcon_SubUI>();
        tCacheSkillIcon_SubUI.SetSkill(tRole, iSkill, (iSkillIcon) => {
            bool isLockState = iSkill.ReqRoleQuality > tRole.RoleDataSetting.quality;
            iSkillIcon.SetLockStatus(isLockState);
            iSkillIcon.SetLvStatus(!isLockState);
            iSkillIcon.SetLv(iSkill.Level);
        });
    }
    #endregion


    #region Bottom Left Function Btn‧Review‧Detail
    /// <summary>
    /// Main的次要ui
    /// </summary>
    private enum eInfo
    {
        /// <summary>
        /// Values index m_layout_heroInfo and must keep the order of the names in
        /// Initial_HeroLayoutObj; Click_ElementEffect, for example, is the object named "SexBg".
        /// </summary>
        Click_ElementEffect ,
        Group_RoleBaseInfo  ,   // 基礎資訊 Group
        HeroJob_Icon        ,
        HeroName            ,
        HeroJobText         ,
        HeroSmallName       ,
        Lv_Update           ,
        Lv_Text             ,
        Lv_Bar              ,
        Lv_BarText          ,
        Lv_Btn              ,
        Lv_BtnOff           ,
        Lv_Btn_Text         ,
        Lv_Btn_Tip          ,
        ChaQuality          ,
        ChaQuality_StarAll  ,
        ChaQuality_Btn      ,
        UI_OffState_Promote ,
        UI_RedDot_RolePromote,
        ChaQuality_Bar      ,
        ChaQuality_BarText  ,
        Group_AbQuality_1   ,
        Txt_Title_AbQuality_1,
        Txt_AbQuality_1     ,
        Group_AbQuality_2   ,
        Txt_Title_AbQuality_2,
        Txt_AbQuality_2     ,
        Group_AbQuality_3   ,
        Txt_Title_AbQuality_3,
        Txt_AbQuality_3     ,
        Group_AbQuality_4   ,
        Txt_Title_AbQuality_4,
        Txt_AbQuality_4     ,
        Group_AbQuality_5   ,
        Txt_Title_AbQuality_5,
        Txt_AbQuality_5     ,
        Group_RootAtk       ,
        Group_RootJobBadge  ,
        Root_IconAtkType    ,
        Root_IconElementType,
        Root_IconJobBadgeType   ,
        Root_IconSkillFeature   ,                            //技能相關的圖示(不存在則不顯示為防呆)
        Txt_LimitLv         ,
        Txt_Tip_MaxLv       ,
        Txt_Quality         ,
        Txt_QualityNowLv    ,
        Txt_Name_CV         ,
        Anima_PromoteRole   ,
        Txt_Plus_Lv         ,
        Txt_Plus_Star       ,
        Txt_Btn_IntoPromote ,
        Scroll_Skill        ,
        UIElmt_Skill        ,
        Txt_Race            ,
        Txt_Rarity          ,
        Root_RarityIcon     ,
        Txt_SpecialBattleType,
    }


    private GameObject[] m_layout_heroInfo;
    private AnimatorController m_anima_PromoteRoleStar;
    /// <summary>
    /// Fills the skill scroll with one element per skill through OnSkillIconUpdate.
    /// </summary>
    private LayoutElmtCtrler<Skill> m_skillElmtCtrler;


    private GameObject Layout(eInfo ieInfo)
    {
        return m_layout_heroInfo[(int)ieInfo];
    }


    /// <summary>
    /// Lookups are done under Root_RoleInfo. Components added here are later fetched with
    /// GetComponent, so this must run before OnSettingHeroPage.
    /// </summary>
    private void Initial_HeroLayoutObj()
    {
        m_layout_heroInfo = GetGOs(Layout(eMain.Root_RoleInfo).transform,
                                   "SexBg",
                                   "Role",
                                   "attribute_Icon",
                                   "Hero_NameText",
                                   "Hero_JobText",
                                   "Hero_SmallNameText",
                                   "LV_Update",
                                   "LV_Update_Text",
                                   "LV_UpdateExp",
                                   "LV_UpdateExp_BarText",
                                   "LvAddBtn",
                                   "LV_Update_off",
                                   "LV_UpdateBtn_Text",
                                   "LvUpTip",
                                   "SoulShard",
                                   "SoulShard_StarAll",
                                   "ShardAddBtn",
                                   "Shard_Update_off",
                                   "ShardUpTip",
                                   "SoulShard_Exp",
                                   "SoulShardNum_Text",
                                   "HPBar",
                                   "HP_Title",
                                   "HP_Text",
                                   "ATKBar",
                                   "ATK_Title",
                                   "ATK_Text",
                                   "pDefBar",
                                   "pDef_Title",
                                   "pDef_Text",
                                   "mDefBar",
                                   "mDef_Title",
                                   "mDef_Text",
                                   "PowerBar",
                                   "Power_Title",
                                   "Pow_Text",
                                   "attackTypeBg",
                                   "JobBg",
                                   "IconRoot_attackType",
                                   "IconRoot_Sex",
                                   "IconRoot_Job",
                                   "IconRoot_SkillFeature",
                                   "LV_Update_Text2",
                                   "Txt_Tip_MaxLV",
                                   "Quality_Text",
                                   "CurrentQualityLv_Text",
                                   "CV_NameText",
                                   "AClass",
                                   "LV_UpdateBtnAdd_Text",
                                   "Shard_UpdateBtnAdd_Text",
                                   "Shard_UpdateBtn_Text",
                                   "Skill_mask",
                                   "SkillsIcon",
                                   "Race_Text",
                                   "Text_Rarity",
                                   "Root_Rarity",
                                   "Strong_Text");
        // Every skill element clone starts from this template, so each one carries a
        // CacheSkillIcon_SubUI under its first child.
        GetGO(Layout(eInfo.UIElmt_Skill).transform, "Root").AddComponent<CacheSkillIcon_SubUI>();


        m_anima_PromoteRoleStar = new AnimatorController(Layout(eInfo.Anima_PromoteRole).GetComponent<Animator>(), "AClass_Anima");
        m_skillElmtCtrler = new LayoutElmtCtrler<Skill>(Layout(eInfo.Scroll_Skill).GetComponent<ScrollRect>(),
                                                        Layout(eInfo.UIElmt_Skill),
                                                        OnSkillIconUpdate);
        Layout(eInfo.Lv_Bar).AddComponent<ImgBarContorller>();
        Layout(eInfo.ChaQuality_Bar).AddComponent<ImgBarContorller>();
        Layout(eInfo.ChaQuality_Btn).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_IntoPromoteRole;
        Layout(eInfo.ChaQuality_Btn).GetComponent<BtnClickEvent>().InputID = "01_10";
        Layout(eInfo.Lv_Btn).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_IntoUseExpBook;
        Layout(eInfo.Lv_Btn).GetComponent<BtnClickEvent>().InputID = "01_07";
        Layout(eInfo.Click_ElementEffect).AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_IntoElementEffect;
        Layout(eInfo.Root_IconAtkType).AddComponent<SimpleIcon>();
        Layout(eInfo.Root_IconElementType).AddComponent<SimpleIcon>();
        Layout(eInfo.Root_IconJobBadgeType).AddComponent<SimpleIcon>();
        Layout(eInfo.Root_IconSkillFeature).AddComponent<AttackTypeController>();
        Layout(eInfo.HeroJob_Icon).AddComponent<SimpleIcon>();
        Layout(eInfo.Group_RootAtk).AddComponent<Global_MainUI_LongPress_Tip>();
        Layout(eInfo.Group_RootJobBadge).AddComponent<Global_MainUI_LongPress_Tip>();

        Layout(eInfo.Lv_Btn_Tip).SetActive(false);
        // The max level tip is formatted with RPS_Const.LimitRoleLvByOtherSetting.
        ExtendFunction.SetText(Layout(eInfo.Txt_Tip_MaxLv), eGameText.UIPhrase.CharacterGrowth.format_tip_max_lv, RPS_Const.LimitRoleLvByOtherSetting);
        ExtendFunction.SetText(Layout(eInfo.Txt_Quality), eGameText.UIPhrase.SpecialWord.job);
        ExtendFunction.SetText(Layout(eInfo.Txt_Plus_Lv), eGameText.UIPhrase.Global.plus_text);
        ExtendFunction.SetText(Layout(eInfo.Lv_Btn_Text), eGameText.UIPhrase.SpecialWord.level);
        ExtendFunction.SetText(Layout(eInfo.Txt_Plus_Star), eGameText.UIPhrase.Global.plus_text);
        ExtendFunction.SetText(Layout(eInfo.Txt_Btn_IntoPromote), eGameText.UIPhrase.SpecialWord.star);
        ExtendFunction.SetText(Layout(eInfo.Txt_Rarity), eGameText.UIPhrase.CharacterGrowth.rarity);
    }

    #region Role Base Info
    /// <summary>
    /// The bar text is the max text when experience is full, otherwise the fraction ExpDividend
    /// over ExpDivisor; the bar width comes from ExpPercentage.
    /// </summary>
    private void OnSettingRoleLv_Exp()
    {
        RoleMain tTargetRole = NowCultivateRole();

        ExtendFunction.SetText(Layout(eInfo.Lv_Text), eGameText.UIPhrase.Global.lv_text, tTargetRole.Level);

        RoleExp tRoleExp = tTargetRole.RoleExpWhitPercentage;

        string tBarText = tTargetRole.IsExpFull() ? GetGameText(eGameText.UIPhrase.Global.max_text)
                                                  : GetGameText(eGameText.UIPhrase.Global.fraction, tRoleExp.ExpDividend, tRoleExp.ExpDivisor);

        SetBarTmp(Layout(eInfo.Lv_Bar), tRoleExp.ExpPercentage, Layout(eInfo.Lv_BarText), tBarText);
    }


    /// <summary>
    /// Redraws every part of the hero page from the current role, then refreshes any open exp book
    /// or promote star view and the star row and fighting power.
    /// </summary>
    private void OnSettingHeroPage()
    {
        RoleMain tCurrentRole = NowCultivateRole();
        SetRole3Base(tCurrentRole);
        SetStars(Layout(eInfo.ChaQuality_StarAll).transform, tCurrentRole.StarLv);

        OnSettingRoleLv_Exp();
        OnSettingRoleShredBar();
        OnSettingHeroAbilityRadar(tCurrentRole);
        OnUpdateInteractionBtnState();
        OnUpdateOtherMainUI();
        OnSettingRoleStarAndFightingPower();
    }


    private void SetRole3Base(RoleMain iCurrentRole)
    {
        ExtendFunction.SetText(Layout(eInfo.HeroName), iCurrentRole.Name_byQuality);
        ExtendFunction.SetText(Layout(eInfo.HeroJobText), iCurrentRole.Title);
        ExtendFunction.SetText(Layout(eInfo.HeroSmallName), iCurrentRole.InfoSetting.qualityState);
        ExtendFunction.SetText(Layout(eInfo.Txt_LimitLv), eGameText.UIPhrase.Global.fraction2, iCurrentRole.MaxLv);
        ExtendFunction.SetText(Layout(eInfo.Txt_QualityNowLv), iCurrentRole.GetCurrentQuality().ToString());
        // The CV line is shown only when cvState differs from the text form of
        // RPS_Const.NullDataOnSetting.
        bool isOnCvInfo = !iCurrentRole.InfoSetting.cvState.Equals(RPS_Const.NullDataOnSetting.ToString());
        if (isOnCvInfo)
            ExtendFunction.SetText(Layout(eInfo.Txt_Name_CV), eGameText.UIPhrase.CharacterGrowth.cv, iCurrentRole.InfoSetting.cvState);
        Layout(eInfo.Txt_Name_CV).SetActive(isOnCvInfo);
        ExtendFunction.SetText(Layout(eInfo.Txt_Race), iCurrentRole.InfoSetting.race);
        ExtendFunction.SetText(Layout(eInfo.Txt_SpecialBattleType), iCurrentRole.SpecialBattleType);


        // Reset here; OnSettingRoleShredBar decides the promote red dot afterwards.
        Layout(eInfo.UI_RedDot_RolePromote).SetActive(false);
        Layout(eInfo.Root_IconAtkType).GetComponent<SimpleIcon>().SetIcon(iCurrentRole.InfoSetting.GetAtkIconID());
        Layout(eInfo.Root_IconElementType).GetComponent<SimpleIcon>().SetIcon(RPSUtility.Convert.ToElementTypeAsset(iCurrentRole));
        Layout(eInfo.Root_IconJobBadgeType).GetComponent<SimpleIcon>().SetIcon(RPSUtility.Convert.ToSingleJobBadgeAsset(iCurrentRole));
        Layout(eInfo.HeroJob_Icon).GetComponent<SimpleIcon>().SetIcon(Utility.GetJobBadgeAssetID(iCurrentRole));
        ExtendFunction.GetorAddComponent<SimpleIcon>(Layout(eInfo.Root_RarityIcon)).SetIcon(iCurrentRole.QualificationSetting.ui_AssetId);

        Layout(eInfo.Root_IconSkillFeature).SetActive(true);
        // The skill feature root is shown first and hidden again if the callback gets no icon for
        // the active skill.
        Layout(eInfo.Root_IconSkillFeature).GetComponent<AttackTypeController>().AddAttackPrefab(iCurrentRole.GetSkill(eSkillType.active), (iIcon) => {
            if (!iIcon)
                Layout(eInfo.Root_IconSkillFeature).SetActive(false);
        });
        Layout(eInfo.Group_RootAtk).GetComponent<Global_MainUI_LongPress_Tip>().SetData_ForTextTipOnly(GetGameText(eGameText.UIPhrase.CharacterGrowth.format_role_type, iCurrentRole.InfoSetting.Name_Attribute()), 0);
        // The job badge group reuses the tip component added at init, like the attack group.
        Layout(eInfo.Group_RootJobBadge).GetComponent<Global_MainUI_LongPress_Tip>().SetData_ForTextTipOnly(GetGameText(eGameText.UIPhrase.CharacterGrowth.format_job_type, iCurrentRole.InfoSetting.Name_Job()), 0);
    }


    /// <summary>
    /// A negative required amount shows the max text. Owned 12 against required 20 shows "12/20", a
    /// 0.6 bar, the off state and no red dot; owned 25 against 20 hides the off state and shows the
    /// red dot.
    /// </summary>
    private void OnSettingRoleShredBar()
    {
        int tOwnedRoleShredByUISetting = GetAmount_PromoteItem();
        int tNextRankRoleShredUISetting = GetAmount_ReqPromoteItem();

        string tRoleShredInfoString = tNextRankRoleShredUISetting < 0 ? GetGameText(eGameText.UIPhrase.Global.max_text) :
                                                                        GetGameText(eGameText.UIPhrase.Global.fraction, tOwnedRoleShredByUISetting, tNextRankRoleShredUISetting);
        float tRoleShredAmount = (float)tOwnedRoleShredByUISetting / tNextRankRoleShredUISetting;

        SetBarTmp(Layout(eInfo.ChaQuality_Bar), tRoleShredAmount, Layout(eInfo.ChaQuality_BarText), tRoleShredInfoString);
        Layout(eInfo.UI_OffState_Promote).SetActive(tOwnedRoleShredByUISetting < tNextRankRoleShredUISetting || tNextRankRoleShredUISetting < 0);
        Layout(eInfo.UI_RedDot_RolePromote).SetActive(!Layout(eInfo.UI_OffState_Promote).activeSelf);
    }


    /// <summary>
    /// Five titles come from the job data and five score icons are coloured from the matching radar
    /// values.
    /// </summary>
    private void OnSettingHeroAbilityRadar(RoleMain iTargetRole)
    {
        JobData tJob = iTargetRole.InfoSetting.jobType;
        RoleMain.RadarProperty tRadarProperty = iTargetRole.GetRadarValue();

        ExtendFunction.SetText(Layout(eInfo.Txt_Title_AbQuality_1), tJob.jobFeatureProperty1);
        ExtendFunction.SetText(Layout(eInfo.Txt_Title_AbQuality_2), tJob.jobFeatureProperty2);
        ExtendFunction.SetText(Layout(eInfo.Txt_Title_AbQuality_3), tJob.jobFeatureProperty3);
        ExtendFunction.SetText(Layout(eInfo.Txt_Title_AbQuality_4), tJob.jobFeatureProperty4);
        ExtendFunction.SetText(Layout(eInfo.Txt_Title_AbQuality_5), tJob.jobFeatureProperty5);
        InstantiateScroeObjFor(eInfo.Group_AbQuality_1, tRadarProperty.AbQuality_1);
        InstantiateScroeObjFor(eInfo.Group_AbQuality_2, tRadarProperty.AbQuality_2);
        InstantiateScroeObjFor(eInfo.Group_AbQuality_3, tRadarProperty.AbQuality_3);
        InstantiateScroeObjFor(eInfo.Group_AbQuality_4, tRadarProperty.AbQuality_4);
        InstantiateScroeObjFor(eInfo.Group_AbQuality_5, tRadarProperty.AbQuality_5);
    }


    private void OnSettingRoleDetail()
    {
        if (IsOnReviewRoleAbilityDetail())
            OnReviewRoleAbilityDetail();
    }
    #endregion


    private void InstantiateScroeObjFor(eInfo ieInfo_AbQuality, int iRadarSettingValue)
    {
        GameObject tScoreGO = GetGO(Layout(ieInfo_AbQuality).transform, "Score_root");
        ExtendFunction.GetorAddComponent<SimpleIcon>(tScoreGO).SetIcon(RPSUtility.Convert.ToAbilityQualityColor(iRadarSettingValue));
    }


    /// <summary>
    /// Only runs for star counts up to 6; each child has a Star object. starnum 4 with six children
    /// turns on the first four.
    /// </summary>
    private void SetStars(Transform StarObj, int starnum)
    {
        byte StarCount = 0;
        if (starnum <= 6)
        {
            foreach (Transform childTrans in StarObj)
            {
                GetGO(childTrans, "Star").SetActive(StarCount < starnum);
                StarCount++;
            }
        }
    }


    private void SetBarTmp(GameObject BarImg, float barFillAmount, GameObject BarText, string barText)
    {
        BarImg.GetComponent<ImgBarContorller>().SetWidthBy(barFillAmount);
        ExtendFunction.SetText(BarText, barText);
    }
    #endregion


    #region Openrate Other UI
    /// <summary>
    /// References to views opened on the stack; Unity's bool check reads them as false once those
    /// views are destroyed, which the IsXxxOnScene checks rely on.
    /// </summary>
    private RoleGrowth_ExpBook m_expBook_mainUI;
    private RoleGrowth_PromoteStar m_mainUI_PromoteStar;


    private void OnClick_IntoElementEffect()
    {
        PlaySE("01_ClickInto");
        OnLoading();
        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleGrowth_ElementEffect>("Role1", (iUIView) => {
            OffLoading();
        });
    }


    private void OnClick_IntoPromoteRole()
    {
        PlaySE("01_ClickInto");
        OnLoading();

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleGrowth_PromoteStar>("Role1", (iUIView) => {
            m_mainUI_PromoteStar = iUIView;
            m_mainUI_PromoteStar.SetOnClickPromoteStarEvent(OnRequest_PromoteRole);
            m_mainUI_PromoteStar.OnSettingLayout(m_current_RoleWithShred);
            OffLoading();
        });
    }


    /// <summary>
    /// Checks run in order: max star, then item count, then coin, so a role at max star gets the
    /// max message even when items are short. Not enough coin opens the currency purchase window
    /// instead of sending a request.
    /// </summary>
    private void OnRequest_PromoteRole()
    {
        if (IsPromoteToMaxStar())
            HintViewMessge(GetGameText(eGameText.DialogSentence.message_star_max));
        else if (IsNotEnoughItemToPromote())
            HintViewMessge(GetGameText(eGameText.UIPhrase.HintTip.tip_sth_failure, GetGameText(eGameText.UIPhrase.LongPressTip.piece)));
        else if (Singleton<PlayerModule>.Ins.IsCoinNotEnoughToPay(GetCultivateRole_PromoteCostCoin()))
            Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
        else
        {
            OnLoading();

            RoleMain tRole = NowCultivateRole();
            // The power before promotion is kept so the force popup can compare old and new
            // values.
            int tOldRolePower = tRole.RolePower;
            Singleton<RoleGrowthNetWorkModule>.Ins.RequestPromoteRoleStar(tRole.serialID, () =>
            {
                PlaySE("10_MagnitudeUpgrade");

                // The shard amount is updated before the icon refresh so the icon reads the new
                // counts.
                m_current_RoleWithShred.OnUpdateShredAmount();                                      // 順序不要改動
                OnUpdate_CurrentRoleIconAtScroll();
                CalculateBattleValue();
                OffLoading();
                OnAlphaLoading();

                m_particle_UseExpBookAndImproveSkillLv.Play();
                PlayRoleVictoryAction();

                m_anima_PromoteRoleStar.PlayListOf(0, () => {
                    OffAlphaLoading();

                    // During the tutorial the star-up frame and force popup are skipped and the
                    // model is reloaded directly.
                    if (Singleton<TeachingModule>.isSingletonExist() && Singleton<TeachingModule>.Ins.GetTeachingStatus())
                        ChangeToNowCultivateRole();
                    else
                    {
                        Singleton<GlobalUIModule>.Ins.RoleStarUp_Frame(tRole, ChangeToNowCultivateRole);
                        Singleton<HintForceViewModule>.Ins.ShowFightingForce(tOldRolePower, tRole.RolePower);
                    }
                });
            });
        }
    }


    private void OnClick_IntoUseExpBook()
    {
        PlaySE("01_ClickInto");
        OnLoading();

        Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleGrowth_ExpBook>("Role1", (iUIView) => {
            m_expBook_mainUI = iUIView;
            iUIView.SetVFX_forUseExpBook(m_particle_UseExpBookAndImproveSkillLv);
            iUIView.OnInitialSetting();
            // Each level-up plays the victory pose, updates fighting power and the skill and
            // transfer red dots, and refills the list, since level changes can change the sort
            // order.
            iUIView.OnRoleImproveLevelEvent(() => {
                PlayRoleVictoryAction();
                OnSettingRoleFightingPower();
                OnRedDotUpdate_TransferLable();
                OnRedDotUpdate_SkillLable();

                RefillCellsAtScroll();
            });
        });
    }


    private bool IsExpBoolMainUIOnScene()
    {
        return m_expBook_mainUI;
    }


    private bool IsPromoteStarMainUIOnScene()
    {
        return m_mainUI_PromoteStar;
    }


    /// <summary>
    /// Keeps any open exp book or promote star view in step with the current role.
    /// </summary>
    private void OnUpdateMainInfo()
    {
        if (IsExpBoolMainUIOnScene())
            OnSettingRoleLv_Exp();
        if (IsPromoteStarMainUIOnScene())
            OnSettingRoleShredBar();
    }


    private void OnCloseOtherMainUI()
    {
        if (IsExpBoolMainUIOnScene())
            m_expBook_mainUI.OnDirectlyCloseThisUI();
        if (IsPromoteStarMainUIOnScene())
            m_mainUI_PromoteStar.OnDirectlyCloseThisUI();
    }


    /// <summary>
    /// Hides those views without destroying them; OnUpdateOtherMainUI shows them again and points
    /// them at the current role.
    /// </summary>
    private void OnDisableOtherMainUI()
    {
        if (IsExpBoolMainUIOnScene())
            m_expBook_mainUI.gameObject.SetActive(false);
        if (IsPromoteStarMainUIOnScene())
            m_mainUI_PromoteStar.gameObject.SetActive(false);
    }


    private void OnUpdateOtherMainUI()
    {
        if (IsExpBoolMainUIOnScene())
        {
            if (!m_expBook_mainUI.gameObject.activeSelf)
                m_expBook_mainUI.gameObject.SetActive(true);
            m_expBook_mainUI.OnSettingReviewRole();
        }

        if (IsPromoteStarMainUIOnScene())
        {
            if (!m_mainUI_PromoteStar.gameObject.activeSelf)
                m_mainUI_PromoteStar.gameObject.SetActive(true);
            m_mainUI_PromoteStar.OnSettingLayout(m_current_RoleWithShred);
        }
    }
    #endregion


    #region Role Card
    /// <summary>
    /// Per-cell component; the scroll reuses cells, and SetScrollData rebinds one to a list entry
    /// and index. The click handler and last clicked index are static, shared by every cell.
    /// </summary>
    private class RoleElement : SubUIBase
    {
        private static Action<bool, RoleElement> m_stc_RoleIconClickAction;
        private static int m_stc_LastClickIdx;






        /// <summary>
        /// Sorted ascending by serial id, as BinarySearch needs; OnRefreshRoleInTeamState fills it
        /// from TeamModule.
        /// </summary>
        public static List<int> Lzt_RoleSidInBattleTeam;
        private GameObject m_redDotGobj;





        private RoleMainInGrowth m_roleInGrowth;
        private RoleMainIcon m_roleIcon;
        private int m_scrollIdx;





        #region Data From Database
        private RoleMain TargetRole()
        {
            return CacheRoleWithShred().GetRole();
        }



        /// <summary>
        /// BinarySearch returns the index when found and a negative complement otherwise, so any
        /// result above -1 means the role is in a team.
        /// </summary>
        private bool IsRoleOnNowBattleTeam()
        {
            return Lzt_RoleSidInBattleTeam.BinarySearch(TargetRole().serialID) > -1;
        }


        private bool IsOwedTargetRole()
        {
            return CacheRoleWithShred().IsOwned();
        }


        private bool IsSameRoleInfoID(int iRoleInfoID)
        {
            return CacheRoleWithShred().GetRoleInfoID() == iRoleInfoID;
        }


        private bool IsNewRole()
        {
            return m_roleInGrowth.IsNewState();
        }


        private int GetAmount_OwendPromoteItem()
        {
            return CacheRoleWithShred().GetAmount_PromoteItem();
        }


        private int GetAmount_ReqPromoteItem()
        {
            return CacheRoleWithShred().GetAmount_ReqPromoteItem();
        }
        #endregion





        #region Set Icon
        /// <summary>
        /// The click component is added only once per icon. Tutorial input ids are set when the
        /// role info id matches a configured tutorial role; owned roles and shard entries use
        /// different settings, and if both of a pair match, the later assignment wins. Owned roles
        /// get the role style, red dot and long-press off; shard entries get chip style, summon red
        /// dot and long-press into the library.
        /// </summary>
        private void SetRoleIcon(RoleMainIcon iRoleIcon)
        {
            m_roleIcon = iRoleIcon;
            BtnClickEvent tBtnClickEvent = iRoleIcon.GetComponent<BtnClickEvent>();

            if (!tBtnClickEvent)
            {
                tBtnClickEvent = iRoleIcon.gameObject.AddComponent<BtnClickEvent>();
                tBtnClickEvent.SetBtnClick_CallWithCustomObj<RoleElement>(this, m_stc_RoleIconClickAction);
            }

            if (IsOwedTargetRole())
            {
                int tTutorial_roleInfoId1 = GetOtherSettingValue(eOtherSettings.Tutorial_Use_Role_1);
                int tTutorial_roleInfoId2 = GetOtherSettingValue(eOtherSettings.Tutorial_Use_Role_2);
                if (IsSameRoleInfoID(tTutorial_roleInfoId1))
                    tBtnClickEvent.InputID = "01_24";
                if (IsSameRoleInfoID(tTutorial_roleInfoId2))
                    tBtnClickEvent.InputID = "01_23";


                OnRoleIconType();
                OnUpateRedDot();
                // A reused cell shows the selection marker again when its index equals the last
                // clicked index.
                if (LastClickIdx == NowIdx)
                    OnIconState();
                m_roleIcon.OffLongPressEnterLibrary();
            }
            else
            {
                int tTutorial_roleShredInfoId1 = GetOtherSettingValue(eOtherSettings.Tutorial_Use_Role_3);
                int tTutorial_roleShredInfoId2 = GetOtherSettingValue(eOtherSettings.Tutorial_Use_Role_4);
                if (IsSameRoleInfoID(tTutorial_roleShredInfoId1))
                    tBtnClickEvent.InputID = "01_26";
                if (IsSameRoleInfoID(tTutorial_roleShredInfoId2))
                    tBtnClickEvent.InputID = "01_27";


                OnShredIconType();
                OnRedDot_ShredType();
                m_roleIcon.LongPressEnterLibary();
            }
        }


        private void OnRoleIconType()
        {
            m_roleIcon.SetIconType_Role(false);
            m_roleIcon.SetRoleProgressBar_Yellow(GetAmount_OwendPromoteItem(), GetAmount_ReqPromoteItem());
            m_roleIcon.SetInTeamStatus(IsRoleOnNowBattleTeam());
            m_roleIcon.SetNewStatus(IsNewRole());
        }


        private void OnShredIconType()
        {
            m_roleIcon.SetNewStatus(false);
            m_roleIcon.SetIconType_Chip(GetAmount_OwendPromoteItem(), GetAmount_ReqPromoteItem());
        }
        #endregion




        #region Refresh Icon
        public RoleMainWithShred CacheRoleWithShred()
        {
            return m_roleInGrowth;
        }


        public int NowIdx
        {
            get { return m_scrollIdx; }
        }


        public void OnIconRefresh()
        {
            m_roleIcon.InitRoleMainIcon(TargetRole(), (iRole, iRoleIcon) => {
                SetRoleIcon(iRoleIcon);
            });
        }
        #endregion




        #region Red Dot
        /// <summary>
        /// Errors from the red dot data are logged instead of thrown, so one bad entry does not
        /// stop the refresh of the others.
        /// </summary>
        private void SetRedDotState()
        {
            try { SetRedDotState(m_roleInGrowth.IsShowRedDot()); }
            catch { Debug.LogError("紅點判定相關資料異常"); }
        }


        private void OnRedDot_ShredType()
        {
            SetRedDotState(m_roleInGrowth.IsCanSummon());
        }


        /// <summary>
        /// The red dot object is looked up once and cached per cell.
        /// </summary>
        private void SetRedDotState(bool iIsOnRedDot)
        {
            if (!m_redDotGobj)
                m_redDotGobj = GetGO(transform, "Global_RedPoint");
            m_redDotGobj.SetActive(iIsOnRedDot);
        }
        #endregion




        /// <summary>
        /// A cell that already has an icon refreshes it in place; otherwise one is requested
        /// asynchronously. By the time it arrives the cell may have been rebound to another role or
        /// destroyed, so the icon is kept only if the role still matches and the cell is alive, and
        /// destroyed otherwise.
        /// </summary>
        public void SetScrollData(RoleMainWithShred iRoleWithShred, int iScrollIdx)
        {
            m_roleInGrowth = iRoleWithShred as RoleMainInGrowth;
            m_scrollIdx = iScrollIdx;

            if (m_roleIcon)
                OnIconRefresh();
            else
                Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(TargetRole(), (iRole, iRoleIcon) => {
                    if (iRole == TargetRole() && this)
                    {
                        Utility.AddChild(iRoleIcon.gameObject, gameObject, true);
                        SetRoleIcon(iRoleIcon);
                    }
                    else
                        Destroy(iRoleIcon.gameObject);
                });
        }


        public void OnUpateRedDot()
        {
            if (IsOwedTargetRole())
                SetRedDotState();
        }


        public void OnIconState()
        {
            m_roleIcon.SetSelectStatus(true);
        }


        public void OffIconState()
        {
            m_roleIcon.SetSelectStatus(false);
        }


        /// <summary>
        /// Wraps the given handler so that the clicked cell's index becomes the last clicked index
        /// whenever the handler returns true; the handler gets the previous index so it can
        /// deselect that cell.
        /// </summary>
        public static void SetRoleIconClickAction(Func<int, RoleElement, bool> iRoleIconClickAction)
        {
            m_stc_RoleIconClickAction = (iBool, iElement) => {
                if (iRoleIconClickAction(LastClickIdx, iElement))
                    SetLastClickIdx(iElement.m_scrollIdx);
            };
        }


        public static void SetLastClickIdx(int iLastClickIdx)
        {
            m_stc_LastClickIdx = iLastClickIdx;
        }


        private static int LastClickIdx
        {
            get { return m_stc_LastClickIdx; }
        }
    }
    #endregion
    #region Role Horizontal Scroll
    private LoopHorizontalScrollRect m_loopScroll_RoleLzt;
    /// <summary>
    /// The list entry of the selected role; red dot, promote and shard bar queries all read it.
    /// </summary>
    private RoleMainWithShred m_current_RoleWithShred;
    private AnimatorController m_roleAnimator;
    private List<RoleMainWithShred> m_lzt_RoleWithShred;       // 角色與shred 用來排序
    /// <summary>
    /// Compared by reference in OnUpdateRoleElement_forShred to find its cell.
    /// </summary>
    private RoleMainWithShred m_roleShred_notOwn;
    private QuickSortLayout.eType m_eQuikSortType;

    private ScrollObjectOnScreen GetScrollObj(int iIdx)
    {
        return m_loopScroll_RoleLzt.GetDataIndexObject(iIdx);
    }

    private LableData GetLastClickPageLableData()
    {
        return m_last_ClickLableBtn;
    }

    private bool IsReview(ePageLable iePageLable)
    {
        return GetLastClickPageLableData().eLable == iePageLable;
    }

    /// <summary>
    /// The component is fetched even when the cell is off screen; callers use it only when this
    /// returns true.
    /// </summary>
    private bool IsGobjOnScroll(int iIdx, out RoleElement iRoleElement)
    {
        ScrollObjectOnScreen tScrollObj = GetScrollObj(iIdx);
        iRoleElement = tScrollObj.GetComponent<RoleElement>();
        return tScrollObj.IsExistOnScreen();
    }

    private bool IsGetCurrentRoleElmtComp(out RoleElement iRoleElmt)
    {
        return IsGobjOnScroll(GetIdx_NowReviewRole(), out iRoleElmt);
    }


    private void OnScrollCreateOrUpdate_RoleElement(Transform iElementTrans, int iIdx)
    {
        RoleElement tIconElmtComp = iElementTrans.GetComponent<RoleElement>();
        tIconElmtComp.SetScrollData(m_lzt_RoleWithShred[iIdx], iIdx);
    }


    /// <summary>
    /// Only owned entries get IsInTeam updated, from a binary search over the sorted team serial
    /// ids.
    /// </summary>
    private void OnRefreshRoleInTeamState()
    {
        RoleElement.Lzt_RoleSidInBattleTeam = Singleton<TeamModule>.Ins.GetLzt_AllTeamRoleBySortSID();

        foreach (RoleMainWithShred tRoleWithShred in m_lzt_RoleWithShred)
        {
            if (tRoleWithShred.IsOwned())
                tRoleWithShred.IsInTeam = RoleElement.Lzt_RoleSidInBattleTeam.BinarySearch(tRoleWithShred.SID) > -1;
        }
    }


    private void OnUpdata_TransferPageReviewRole()
    {
        if (m_subUI_Transfer.IsReviewRoleChange())
        {
            m_subUI_Transfer.SetCurrentRole();
            m_subUI_Transfer.OnUpdate_ReviewTransferRole();
        }
    }
    #region Create or Destory Role Icon

    /// <summary>
    /// Builds the list, marks team members, then sorts and fills the scroll; sorting reads
    /// IsInTeam, so the order matters.
    /// </summary>
    private void OnCreateRoleIconAtScroll()
    {
        SetTotalRoleInfoList();
        OnRefreshRoleInTeamState();
        OnUpdate_RoleIconAtScroll();
    }


    /// <summary>
    /// One growth entry per role returned by GetAllRole.
    /// </summary>
    private void SetTotalRoleInfoList()
    {
        List<RoleMain> tTotalRoleList = m_roleModule.GetAllRole();
        m_lzt_RoleWithShred = new List<RoleMainWithShred>(tTotalRoleList.Count);

        for (int i = 0; i < tTotalRoleList.Count; i++)
            m_lzt_RoleWithShred.Add(tTotalRoleList[i].InGrowth);
    }


    /// <summary>
    /// For each unowned role whose shard item is in the inventory, a new growth entry is appended;
    /// the matched item is removed from the list GetItems returned so it is not matched again.
    /// </summary>
    private void SetOwnedRoleShredAtScroll()
    {
        ItemModule tItemModule = Singleton<ItemModule>.Ins;
        List<Item> tOwnedShredList = tItemModule.GetItems(eItemUseType.rolePieces);

        int tOwnedShredAmount = tOwnedShredList.Count;
        if (tOwnedShredAmount > 0)
        {
            List<RoleInfoData> tNotOwnedRoleList = m_roleModule.GetRoleInfoData_PlayerDontOwnedRole();

            foreach (RoleInfoData tRoleInfoData in tNotOwnedRoleList)
                for (int i = 0; i < tOwnedShredAmount; i++)
                    if (tOwnedShredList[i].itemID == tRoleInfoData.roleShred)
                    {
                        tOwnedShredList.RemoveAt(i);
                        tOwnedShredAmount--;

                        m_lzt_RoleWithShred.Add(new RoleMainInGrowth(RoleMain.GetInitialRole(tRoleInfoData)));
                    }
        }
        
    }


    private int GetIdx_NowReviewRole(out RoleMainWithShred iOut_RoleWithShred)
    {
        int tIdx = GetIdx_NowReviewRole();
        iOut_RoleWithShred = m_lzt_RoleWithShred[tIdx];
        return tIdx;
    }


    /// <summary>
    /// Matches by role reference, not by id, and returns -1 when the current role has no entry.
    /// </summary>
    private int GetIdx_NowReviewRole()
    {
        RoleMain tRoleNowSelected = NowCultivateRole();
        return FindTargetIdx_FromLzt((iRoleWihtShred) => {
            return iRoleWihtShred.IsSameRoleReference(tRoleNowSelected);
        });
    }
    #endregion

    /// <summary>
    /// Returns the first matching index, or -1 when nothing matches.
    /// </summary>
    private int FindTargetIdx_FromLzt(Func<RoleMainWithShred, bool> iMatchFunc)
    {
        return m_lzt_RoleWithShred.FindIndex((iRoleWithShred) => {
            return iMatchFunc(iRoleWithShred);
        });
    }


    private bool IsOnReviewRoleAbilityDetail()
    {
        return Layout(eMain.Group_RoleDetail).activeInHierarchy;
    }

    #region ClickThisUI

    /// <summary>
    /// Always returns true, so the clicked index is recorded each time. Clicking the selected role
    /// only plays the sound; another role deselects the old cell if visible, selects the new one,
    /// switches the model and closes the dialogue.
    /// </summary>
    private bool OnClick_ScrlRoleIcon_IsOwnedRole(int iLastIdx, RoleElement iRoleElement)
    {
        PlaySE("04_ClickToUse1");

        RoleMainWithShred tRoleElmtCompData = iRoleElement.CacheRoleWithShred();
        bool isIconToIntoReMoteRole = !IsEqualCultivateRole(tRoleElmtCompData);

        if (isIconToIntoReMoteRole)
        {
            RoleElement tLastClickRoleElmt;
            if (IsGobjOnScroll(iLastIdx, out tLastClickRoleElmt))
                tLastClickRoleElmt.OffIconState();

            iRoleElement.OnIconState();

            OnChangeRoleModle(tRoleElmtCompData);
            CloseRoleInteractionDialogue();
        }

        return true;
    }


    /// <summary>
    /// 召喚
    /// </summary>
    /// <param name="iRoleWithShred"></param>
    private void OnRequest_SummonRole(RoleMainWithShred iRoleWithShred)
    {
        // The confirm dialog shows the coin cost; the coin check happens after confirmation, and
        // lacking coin opens the purchase window instead.
        string tFormatString = GetGameText(eGameText.DialogSentence.message_role_summon, iRoleWithShred.GetPromoteCostCoin().ToString());
        Singleton<GlobalUIModule>.Ins.TwoBtnOKorNot_TextDialog(GetGameText(eGameText.DialogSentence.title_role_summon), tFormatString, () => {
            if (Singleton<PlayerModule>.Ins.IsCoinNotEnoughToPay(iRoleWithShred.GetPromoteCostCoin()))
                Singleton<VipModule>.Ins.OpenBuyCurrencyWindow(eCurrencyType.Coin);
            else
                Request_SummonRole(iRoleWithShred);
        });
    }
    #endregion

    /// <summary>
    /// The entry is set before the cultivate role, and OnSettingCultivate also stores the role in
    /// UIPreferecneModule and recalculates battle value before the model reload redraws the pages.
    /// </summary>
    private void OnChangeRoleModle(RoleMainWithShred iCurrentRoleWithShred)
    {
        OnSettingCurrentRoleWithShred(iCurrentRoleWithShred);
        OnSettingCultivate(m_current_RoleWithShred.GetRole());

        ChangeToNowCultivateRole();
    }


    private void ChangeNextRankRoleModel()
    {
        RoleMain tTargetRole = NowCultivateRole();
        SetRole3DModel(tTargetRole, PlayRoleVictoryAction);
    }


    /// <summary>
    /// The animator wrapper is rebuilt only when the current model's Animator is different; index 0
    /// is "Victory" and 1 is "StandbyNormal", played after victory ends.
    /// </summary>
    private void PlayRoleVictoryAction()
    {
        Animator tTargetRoleAnimator = m_cacheRoleModel.GetComponent<Animator>();

        if (m_roleAnimator == null || !m_roleAnimator.IsSameAnimator(tTargetRoleAnimator))
            m_roleAnimator = new AnimatorController(tTargetRoleAnimator, "Victory", "StandbyNormal");

        const int kVictoryIdx = 0;
        const int kFightingIdx = 1;
        m_roleAnimator.PlayCantDoubleHit(kVictoryIdx, () => {
            m_roleAnimator.PlayListOf(kFightingIdx);
        });
    }


    /// <summary>
    /// Broadcasts are turned off for the whole sequence. On success the entry is marked summoned
    /// and selected, stacked views are hidden and the list re-sorted; then a show screen plays
    /// while this view is inactive. A screen click tears that down, reactivates this view and turns
    /// broadcasts back on.
    /// </summary>
    private void Request_SummonRole(RoleMainWithShred iSummonRoleWithShred)
    {
        OnLoading();

        Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = false;

        int tTargetRoleInfoId = iSummonRoleWithShred.GetRole().RoleMainID;
        Singleton<RoleGrowthNetWorkModule>.Ins.RequestSummonRoleByShred(tTargetRoleInfoId, () => {
            iSummonRoleWithShred.OnSummoneRole();
            OnChangeRoleModle(iSummonRoleWithShred);
            OnDisableOtherMainUI();
            OnUpdate_RoleIconAtScroll();

            Singleton<UIPrefabCreatorModule>.Ins.CreateSimplePrefab("Goddess_GetChar", (iUIViewGobj) => {
                Singleton<Global_NoneStackUI_All_UIView>.Ins.SingletonUIMessage(Global_NoneStackUI_All_UIView.eRoleGlobalUIMessage.SetUpperAllClose);
                gameObject.SetActive(false);
                Singleton<UIPrefabCreatorModule>.Ins.CreateUI_NoneStack<RoleShow_UIView>("Gacha", (iUIView) => {
                    iUIView.SetRootGo_for3DModle(GetGO(iUIViewGobj.transform, "Role_Root"));
                    iUIView.SetScreenClickEvent(() => {
                        iUIView.DestroyFromHierarchy();
                        Destroy(iUIViewGobj);
                        gameObject.SetActive(true);
                        Singleton<GlobalUIModule>.Ins.ShowNewDestiny();
                        Singleton<BroadcastResNetWorkModule>.Ins.IsShowBroadcast = true;
                    });
                    // The loading overlay from the start of the request is hidden once the role
                    // show has played its victory animation.
                    iUIView.CreateRole_AndPlayVictory(NowCultivateRole(), OffLoading);
                });
            }, false);
        });
    }
    #region QuickSort
    /// <summary>
    /// Stores the chosen sort type and re-sorts straight away.
    /// </summary>
    private void OnClick_ComfirmSortType(QuickSortLayout.eType iQuikSortType)
    {
        m_eQuikSortType = iQuikSortType;
        OnUpdate_RoleIconAtScroll();
    }


    private void OnClick_SortUpAndDown()
    {
        PlaySE("05_ClickToUse2");

        Layout(eMain.Click_SortUpOrDown).GetComponent<SortUpOrDown>().OnSwitchState(ref m_isSortDown);
        OnUpdate_RoleIconAtScroll();
    }


    /// <summary>
    /// 排序方式
    /// </summary>
    private void OnUpdate_RoleIconAtScroll()
    {
        // A sort type outside these four cases leaves the list unsorted and the scroll unchanged.
        switch (m_eQuikSortType)
        {
            case QuickSortLayout.eType.FightingPower:
                OnSortRole_FightingPower();
                break;

            case QuickSortLayout.eType.Level:
                OnSortRole_RoleLv();
                break;

            case QuickSortLayout.eType.Quality:
                OnSortRole_Quality();
                break;

            case QuickSortLayout.eType.Star:
                OnSortRole_RoleStar();
                break;
        }
    }


    /// <summary>
    /// Refreshes only when the current role's cell is on screen; off-screen cells refresh when
    /// rebound.
    /// </summary>
    private void OnUpdate_CurrentRoleIconAtScroll()
    {
        RoleElement tElmt;
        if (IsGetCurrentRoleElmtComp(out tElmt))
            tElmt.OnIconRefresh();
    }


    #region Sort Mode
    private void OnSortRole_FightingPower()
    {
        OnSortLzt_RoleIconOnScrll((iRole1_withShred, iRole2_withShred) => {
            return iRole1_withShred.GetFightingPower().CompareTo(iRole2_withShred.GetFightingPower());
        });
    }


    private void OnSortRole_RoleLv()
    {
        OnSortLzt_RoleIconOnScrll((iRole1_withShred, iRole2_withShred) => {
            return iRole1_withShred.GetLv().CompareTo(iRole2_withShred.GetLv());
        });
    }


    /// <summary>
    /// 專業度
    /// </summary>
    private void OnSortRole_Quality()
    {
        OnSortLzt_RoleIconOnScrll((iRole1_withShred, iRole2_withShred) => {
            return iRole1_withShred.GetQuality().CompareTo(iRole2_withShred.GetQuality());
        });
    }


    private void OnSortRole_RoleStar()
    {
        OnSortLzt_RoleIconOnScrll((iRole1_withShred, iRole2_withShred) => {
            return iRole1_withShred.GetStar().CompareTo(iRole2_withShred.GetStar());
        });
    }


    private void OnSortLzt_RoleIconOnScrll(Func<RoleMainWithShred, RoleMainWithShred, int> iFunc_Comparable)
    {
        // The first visible role is found before sorting so the scroll keeps starting at the same
        // role afterwards.
        int tStartIdx = GetStartIdx();
        int tSort = m_isSortDown ? -1 : 1;          // sort method
        m_lzt_RoleWithShred.Sort((iRoleWithShred1, iRoleWithShred2) =>
        {
            // Owned pairs: new roles first, then team members, then the chosen key with the
            // direction applied, then ascending role info id. Descending with power 500 against
            // 300 gives 1 times -1, so the 500 role comes first.
            if (iRoleWithShred1.IsOwned() && iRoleWithShred2.IsOwned())                      // base
            {                                                                                // 1. 玩家新獲得的role
                if (iRoleWithShred1.IsNewState() && !iRoleWithShred2.IsNewState())           // 2. 如果role被team選擇   00  10  01  11(roleWithShred1 roleWithShred2)
                    return -1;
                if (!iRoleWithShred1.IsNewState() && iRoleWithShred2.IsNewState())
                    return 1;

                if (iRoleWithShred1.IsInTeam && !iRoleWithShred2.IsInTeam)
                    return -1;
                if (!iRoleWithShred1.IsInTeam && iRoleWithShred2.IsInTeam)
                    return 1;


                int tMaxtrix = tSort * iFunc_Comparable(iRoleWithShred1, iRoleWithShred2);
                if (tMaxtrix == 0)
                    tMaxtrix = iRoleWithShred1.GetRoleInfoID().CompareTo(iRoleWithShred2.GetRoleInfoID());
                return tMaxtrix;
            }

            else if (!iRoleWithShred1.IsOwned() && iRoleWithShred2.IsOwned())                // 3. 提供召喚的角色在已取得後面
            {
                // Between an owned and an unowned entry, a summonable shard entry goes before the
                // owned role and any other shard entry goes after it.
                if (iRoleWithShred1.IsCanSummon())
                    return -1;
                else
                    return 1;
            }
            else if (iRoleWithShred1.IsOwned() && !iRoleWithShred2.IsOwned())
            {
                if (iRoleWithShred2.IsCanSummon())
                    return 1;
                else
                    return -1;
            }

            // Two unowned entries: summonable ones first, then by required shard amount with the
            // direction applied, then ascending role info id.
            if (!iRoleWithShred1.IsCanSummon() && iRoleWithShred2.IsCanSummon())                // 4. 在可召喚之間排序
                return 1;
            if (iRoleWithShred1.IsCanSummon() && !iRoleWithShred2.IsCanSummon())
                return -1;


            int tQuikSortMaxtrix = tSort * iRoleWithShred1.GetAmount_ReqPromoteItem().CompareTo(iRoleWithShred2.GetAmount_ReqPromoteItem());
            if (tQuikSortMaxtrix == 0)
                tQuikSortMaxtrix = iRoleWithShred1.GetRoleInfoID().CompareTo(iRoleWithShred2.GetRoleInfoID());
            return tQuikSortMaxtrix;
        });

        RefillCellsAtScroll(tStartIdx);
    }
    #endregion


    /// <summary>
    /// Finds the list index of the role in the scroll content's first child, matched by role info
    /// id; with no children it stays 0.
    /// </summary>
    private int GetStartIdx()
    {
        int tStartIdx = 0;
        Transform tScrollContent = m_loopScroll_RoleLzt.content;
        if (tScrollContent.childCount > 0)
        {
            RoleMainWithShred tFirstRoleAtScroll = tScrollContent.GetChild(0).GetComponent<RoleElement>().CacheRoleWithShred();
            tStartIdx = FindTargetIdx_FromLzt((iRoleWithShred) => {
                return iRoleWithShred.IsSameRoleInfoID(tFirstRoleAtScroll.GetRole());
            });
        }
        return tStartIdx;
    }


    private void RefillCellsAtScroll()
    {
        RefillCellsAtScroll(GetStartIdx());
    }


    /// <summary>
    /// After a sort the current role's index is found again and stored as the last clicked index so
    /// its cell shows selected; totalCount is synced when entries were added, then cells are
    /// refilled from the given start index.
    /// </summary>
    private void RefillCellsAtScroll(int iStartIndex)
    {
        RoleMainWithShred tWannaRole;
        int tIdx = GetIdx_NowReviewRole(out tWannaRole);
        RoleElement.SetLastClickIdx(tIdx);                      //  還原與更新點選設定

        OnSettingCurrentRoleWithShred(tWannaRole);
        if (m_loopScroll_RoleLzt.totalCount != m_lzt_RoleWithShred.Count)
        {
            m_loopScroll_RoleLzt.totalCount = m_lzt_RoleWithShred.Count;
        }
        m_loopScroll_RoleLzt.RefillCells(iStartIndex);
    }
    #endregion




    /// <summary>
    /// Finds the stored shard entry by reference and refreshes its cell only when it is on screen.
    /// </summary>
    private void OnUpdateRoleElement_forShred()
    {
        if (m_roleShred_notOwn != null)
        {
            int tIdx = FindTargetIdx_FromLzt((iRoleShred) => {
                return iRoleShred == m_roleShred_notOwn;
            });

            ScrollObjectOnScreen tScrollObj = GetScrollObj(tIdx);
            if (tScrollObj.IsExistOnScreen())
                tScrollObj.GetComponent<RoleElement>().OnIconRefresh();
        }
    }


    /// <summary>
    /// Places the given UI right after the hero scroll group among its siblings, so it draws above
    /// the list: group index 3 puts it at index 4.
    /// </summary>
    public void SetChildUILayoutAfterHeroScroll(Transform iUITrans)
    {
        int tGroupIdx = Layout(eMain.Group_HeroScroll).transform.GetSiblingIndex();
        Transform tParent = Layout(eMain.Group_HeroScroll).transform.parent;
        iUITrans.SetParent(tParent);
        iUITrans.SetSiblingIndex(tGroupIdx + 1);
    }


    /// <summary>
    /// Walks only the cells that exist in the scroll content.
    /// </summary>
    public void OnRedDotUpdate_ScrollIcon()
    {
        Transform tScrollContent = m_loopScroll_RoleLzt.content;

        foreach (Transform tElmtTran in tScrollContent)
            tElmtTran.GetComponent<RoleElement>().OnUpateRedDot();
    }


    public void OnRedDotUpdate_CurrentRoleIcon()
    {
        RoleElement tElmt;
        if (IsGetCurrentRoleElmtComp(out tElmt))
            tElmt.OnUpateRedDot();
    }
    #endregion
    #region Game Properity Cancaulation
    private void OnSettingCurrentRoleWithShred(RoleMainWithShred iRoleMainWithShred)
    {
        m_current_RoleWithShred = iRoleMainWithShred;
    }


    /// <summary>
    /// Stores the role, hands it to the interaction component, saves it in UIPreferecneModule for
    /// when this screen is created again, and recalculates battle value.
    /// </summary>
    private void OnSettingCultivate(RoleMain iTargetRole)
    {
        m_cultivateRole = iTargetRole;
        m_interactionWithRole.SetRole(iTargetRole);
        Singleton<UIPreferecneModule>.Ins.setClickRoleMainData(iTargetRole);

        CalculateBattleValue();                                     //包含影響王
    }


    private RoleMain NowCultivateRole()
    {
        return m_cultivateRole;
    }


    /// <summary>
    /// Recalculates battle value for the current role with the RoleUiTypeResetAll mode.
    /// </summary>
    private void CalculateBattleValue()
    {
        BattleValueFormula.Ins.InitRoleInfo(NowCultivateRole(), Global_CalculateBV_FromGetController.eGetType_ForLeaderCalculate.RoleUiTypeResetAll);
    }


    private bool IsEqualCultivateRole(RoleMainWithShred iClickRoleOnScroll)
    {
        return NowCultivateRole().Equals(iClickRoleOnScroll.GetRole());
    }
    #endregion
    #region Promote Condition
    /// <summary>
    /// True when more shards are needed than owned: need 20 with 15 owned gives true.
    /// </summary>
    private bool IsNotEnoughItemToPromote()
    {
        return GetAmount_ReqPromoteItem() > GetAmount_PromoteItem();
    }


    /// <summary>
    /// A required amount equal to RPS_Const.NullDataOnSetting marks a role that is already at max
    /// star.
    /// </summary>
    private bool IsPromoteToMaxStar()
    {
        return GetAmount_ReqPromoteItem() == RPS_Const.NullDataOnSetting;
    }


    private int GetAmount_ReqPromoteItem()
    {
        return m_current_RoleWithShred.GetAmount_ReqPromoteItem();
    }


    private int GetAmount_PromoteItem()
    {
        return m_current_RoleWithShred.GetAmount_PromoteItem();
    }


    private int GetCultivateRole_PromoteCostCoin()
    {
        return m_current_RoleWithShred.GetPromoteCostCoin();
    }
    #endregion


    /// <summary>
    /// Hides the tab row; OnUpdateUI shows it again when the transfer review screen closes.
    /// </summary>
    public void CloseGroup_SwitchFuncBtn()
    {
        Layout(eMain.Group_SwitchFuncBtn).SetActive(false);
    }


    public void OpenGroup_SwitchFuncBtn()
    {
        Layout(eMain.Group_SwitchFuncBtn).SetActive(true);
    }
}
