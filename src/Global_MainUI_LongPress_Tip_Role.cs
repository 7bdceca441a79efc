/*
 * Shows a role's detail popup, opened by long-pressing a role, and lets the player step through
 * every quality stage of that role with arrow buttons. Awake resolves the named child objects into
 * an array indexed by eMain, wires the buttons and builds list controllers for skills and fates.
 * Start requests a render-texture camera asynchronously. LongPressReviewRole must then be called:
 * it builds the chain of quality steps, picks the starting index and fills every panel. Arrow
 * clicks only move the index and refresh the per-step panels, reloading the 3D model just when its
 * ID changes. The nested ElementGO_Fate fills one fate row and calls back through a static
 * reference to open the fate equip window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Global_MainUI_LongPress_Tip_Role : MainUIBase
{
  /// <summary>
  /// Indexed by (int)eMain, so the names passed to GetGOs in Awake must stay in the same order as
  /// the enum members.
  /// </summary>
  private GameObject[] m_layout_main;
  /// <summary>
  /// Position in m_lzt_RoleWithShred of the step on display; it stays -1 until LongPressReviewRole
  /// sets it.
  /// </summary>
  private int m_idx_reviewRole = -1;
  private LayoutElmtCtrler<Skill> m_skillElmtCtrler;
  private LayoutElmtCtrler<RoleDestiny> m_fateElmtCtrler;
  private GameObject m_RTCameraGroup;
  private SmoothCameraMove m_RTCameraComp;
  /// <summary>
  /// Model ID of the step shown before the last index change; IsRoleModeIDChange compares against
  /// it so ChangeRoleModel can skip reloading an identical model.
  /// </summary>
  private string m_tempRoleModelID;
  private RoleMain m_currentQualityRole;
  /// <summary>
  /// Every quality step of the role, from the initial role to the last step, in the order
  /// Check_CacheRoleStep finds them.
  /// </summary>
  private List<RoleMainWithShred> m_lzt_RoleWithShred;
  private int m_starLv;
  /// <summary>
  /// Last 3D model loaded by ChangeRoleModel; the interaction button passes it to
  /// InteractionWithRole.
  /// </summary>
  private GameObject m_cacheRole3DModel;

  public override void OnCreateUISend(params object[] iObject)
  {
  }

  /// <summary>
  /// Tears down the camera group before destroying the view, because that group is created through
  /// the prefab module in Start and is not destroyed with this object here.
  /// </summary>
  public override void OnDirectlyCloseThisUI()
  {
    this.OnCloseSetting();
    UnityEngine.Object.Destroy(this.gameObject);
  }

  /// <summary>
  /// Also bound to the close button. When the fate equip window is open, the first press closes
  /// only that window and a second press closes the popup.
  /// </summary>
  public override void OnEscKeyCalled()
  {
    if (this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Root_FateEquipWindow).activeSelf && this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Root_FateEquipWindow).GetComponent<FateEquipWindow>())
    {
      this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Root_FateEquipWindow).GetComponent<FateEquipWindow>().OffActive();
    }
    else
    {
      this.OnCloseSetting();
      this.DesrtoyUIView_MySelf();
    }
  }

  public override void OnUIMessage(params object[] iObject)
  {
  }

  public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
  {
  }

  /// <summary>
  /// Releases the render-texture camera created in Start; without this it would outlive the popup.
  /// </summary>
  private void OnCloseSetting()
  {
    UnityEngine.Object.Destroy(this.m_RTCameraGroup);
  }

  private GameObject Layout(Global_MainUI_LongPress_Tip_Role.eMain ieLayout)
  {
    // The enum value is used directly as the array index.
    return this.m_layout_main[(int) ieLayout];
  }

  private GameObject Layout_RoleBase(string iUIName)
  {
    return this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_RoleBase).transform, iUIName);
  }

  private GameObject Layout_RoleAbility(string iUIName)
  {
    return this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_RoleAbility).transform, iUIName);
  }

  private GameObject Layout_Fate(string iUIName)
  {
    return this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_Fate).transform, iUIName);
  }

  private void OpenLoading()
  {
    Singleton<LoadingViewModule>.Ins.Loading(true, false);
  }

  private void CloseLoading()
  {
    Singleton<LoadingViewModule>.Ins.Loading(false, false);
  }

  private void Awake()
  {
    // Eighteen names for eighteen eMain members; inserting or reordering a name shifts every later
    // lookup.
    this.m_layout_main = this.GetGOs("Close_Btn", "RoleDragPlane", "Get_Btn", "Talk_Btn", "Arrow_Right_Btn", "Arrow_Left_Btn", "Role_Base", "Role_Ability", "content", "Story", "Talk", "Equip_window_Root", "IconRoot_SkillFeature", "SoulShard_StarAll", "Screen", "TitleText", "Text_clickChangeModel", "CV_NameText");
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewNextModel).AddComponent<BtnClickEvent>().OnBtnClickCall = this.OnClick_NextStepModel;
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewPreviousModel).AddComponent<BtnClickEvent>().OnBtnClickCall = this.OnClick_PreviousStepModel;
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_Close).AddComponent<BtnClickEvent>().OnBtnClickCall = this.OnEscKeyCalled;
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_Interaction).AddComponent<BtnClickEvent>().OnBtnClickCall = this.OnClick_InteractionWithRole;
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_GainWay).AddComponent<BtnClickEvent>().OnBtnClickCall = this.OnClick_IntoGetRoleShred;
    // The drag plane gets a drag receiver and a rotator; the rotator only gets its target model
    // later, in ChangeRoleModel.
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_RoleDragPlane).AddComponent<DragEvent>();
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_RoleDragPlane).AddComponent<ModelRotateComponent>();
    this.Layout_RoleBase("SexBg").AddComponent<BtnClickEvent>().OnBtnClickCall = OnClick_IntoElementEffect;
    // The "together" object is the template that fate rows are cloned from. It is hidden so the
    // template itself never shows, and OnElementUpdate_RoleFate activates each clone.
    this.Layout_Fate("together").SetActive(false);
    this.Layout_Fate("together").AddComponent<Global_MainUI_LongPress_Tip_Role.ElementGO_Fate>();
    // OnElementUpdate_RoleSkillState reaches this component through GetChild(0) on each clone, so
    // IconRoot has to stay the first child of the skill template.
    this.GetGO(this.Layout_RoleAbility("skill_content_copy").transform, "IconRoot").AddComponent<CacheSkillIcon_SubUI>();
    // Each controller clones its template once per data item passed to SetDateToElement and hands
    // the clone and the item to the given update callback.
    this.m_skillElmtCtrler = new LayoutElmtCtrler<Skill>(this.Layout_RoleAbility("skill_content"), this.Layout_RoleAbility("skill_content_copy"),  OnElementUpdate_RoleSkillState, (ScrollRect) null);
    this.m_fateElmtCtrler = new LayoutElmtCtrler<RoleDestiny>(this.Layout_Fate("root"), this.Layout_Fate("together"), OnElementUpdate_RoleFate, (ScrollRect) null);
    // Static, so every fate row reaches this popup; an instance that runs Awake later replaces the
    // reference.
    Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.MainUI = this;
  }

  /// <summary>
  /// The camera callback may run after LongPressReviewRole. It is what sets m_RTCameraComp and
  /// m_RTCameraGroup, which ChangeRoleModel's model callback relies on.
  /// </summary>
  private void Start()
  {
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_Story).SetActive(false);
    ExtendFunction.SetText(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Txt_Title), eGameText.UIPhrase.RoleLibraryUI.title);
    ExtendFunction.SetText(this.Layout_RoleAbility("Power_Title"), eGameText.UIPhrase.Ranking.battle_force);
    ExtendFunction.SetText(this.Layout_RoleAbility("Rarity_Title"), eGameText.UIPhrase.CharacterGrowth.rarity);
    ExtendFunction.SetText(this.Layout_RoleBase("Quality_Text"), eGameText.UIPhrase.CharacterGrowth.rank);
    Singleton<UIPrefabCreatorModule>.Ins.CreateRTCamera("RTCamera_LongPress_Role", iRTCamera =>
    {
      this.m_RTCameraGroup = iRTCamera;
      GameObject rtCamera = this.GetGO(this.m_RTCameraGroup.transform, "RTCamera");
      // The raw image displays whatever the render camera draws into its target texture.
      this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.UI_RendenTexture_Role).GetComponent<RawImage>().texture = (Texture) rtCamera.GetComponent<Camera>().targetTexture;
      this.m_RTCameraComp = rtCamera.GetComponent<SmoothCameraMove>();
      // The camera follows the root_Model node, which is where ChangeRoleModel parents each loaded
      // model.
      this.m_RTCameraComp.target = this.GetGO(this.m_RTCameraGroup.transform, "root_Model").transform;
      this.UIInitEnd();
    });
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_GainWay).SetActive(false);
  }

  /// <summary>
  /// Must run before the index changes, so the stored ID belongs to the step being left.
  /// </summary>
  private void CacheTempRoleModelID()
  {
    this.m_tempRoleModelID = this.GetRole().ModelID_Origin;
  }

  private bool IsRoleModeIDChange()
  {
    return !this.GetRole().ModelID_Origin.Equals(this.m_tempRoleModelID);
  }

  /// <summary>
  /// Re-shows the previous arrow, then moves one step forward. The index is not bounds-checked
  /// here; hiding the next arrow on the last step is what keeps it inside the list.
  /// </summary>
  private void OnClick_NextStepModel()
  {
    if (!this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewPreviousModel).activeSelf)
      this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewPreviousModel).SetActive(true);
    this.CacheTempRoleModelID();
    ++this.m_idx_reviewRole;
    this.SetCurrentQualityRole();
    this.ChangeRoleModel();
    this.CheckAndCloseArrow_ReviewNextModel();
  }

  /// <summary>
  /// Mirror of OnClick_NextStepModel: re-shows the next arrow, moves one step back and hides the
  /// previous arrow at index 0.
  /// </summary>
  private void OnClick_PreviousStepModel()
  {
    if (!this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewNextModel).activeSelf)
      this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewNextModel).SetActive(true);
    this.CacheTempRoleModelID();
    --this.m_idx_reviewRole;
    this.SetCurrentQualityRole();
    this.ChangeRoleModel();
    this.CheckAndCloseArrow_ReviewPreivousModel();
  }

  /// <summary>
  /// Plays the interaction against the model currently loaded by ChangeRoleModel.
  /// </summary>
  private void OnClick_InteractionWithRole()
  {
    InteractionWithRole interaction =
      ExtendFunction.GetorAddComponent<InteractionWithRole>(
        Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_InteractionWithRole));
    interaction.Interaction(this.m_cacheRole3DModel);
  }

  /// <summary>
  /// Shows the loading overlay until the material-source UI has been created; the role's shard item
  /// is passed to that UI.
  /// </summary>
  private void OnClick_IntoGetRoleShred()
  {
    this.OpenLoading();
    
    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<Global_MainUI_GetMaterial>("Global_GetMaterial", iUIView_GetMaterial => this.CloseLoading(), this.GetRole().InfoSetting.roleShred);
  }

  /// <summary>
  /// Same loading pattern as OnClick_IntoGetRoleShred, but opens the element-effect view.
  /// </summary>
  private void OnClick_IntoElementEffect()
  {
    this.PlaySE("01_ClickInto");
    this.OpenLoading();

    Singleton<UIPrefabCreatorModule>.Ins.CreateUI_OnStack<RoleGrowth_ElementEffect>("Role1", iUIView => this.CloseLoading());
  }

  /// <summary>
  /// Public so ElementGO_Fate rows can open the window through their static MainUI reference.
  /// </summary>
  public void OnClick_IntoFateEquipWindow(RoleDestiny iDestiny)
  {
    ExtendFunction.GetorAddComponent<FateEquipWindow>(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Root_FateEquipWindow)).OpenWindow(iDestiny);
  }

  /// <summary>
  /// Refreshes only the parts that differ between quality steps: name, title, quality number,
  /// power, rarity icon, tip text and skill list. ChangeRoleModel runs it on every step change,
  /// while base info, radar and fates are filled once per LongPressReviewRole.
  /// </summary>
  private void OnSettingRoleQualityChange()
  {
    ExtendFunction.SetText(this.Layout_RoleBase("Hero_NameText"), this.GetRole().Name_byQuality);
    ExtendFunction.SetText(this.Layout_RoleBase("Hero_JobText"), this.GetRole().Title);
    int currentQuality = this.GetRole().GetCurrentQuality();
    ExtendFunction.SetText(this.Layout_RoleBase("CurrentQualityLv_Text"), currentQuality.ToString());
    ExtendFunction.SetText(this.Layout_RoleAbility("Power_Text"), BattleValueInterFace.GetRolesPower(this.GetRole()).ToString());
    ExtendFunction.GetorAddComponent<SimpleIcon>(this.Layout_RoleAbility("Rarity")).SetIcon(this.GetRole().QualificationSetting.ui_AssetId);
    // The current quality number is inserted into the localized tip.
    ExtendFunction.SetText(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Txt_Tip_ClickChangeModel), eGameText.UIPhrase.RoleLibraryUI.dress_vocation, currentQuality);
    // The skill list is copied into a new List before it is handed to the controller.
    this.m_skillElmtCtrler.SetDateToElement(new List<Skill>((IEnumerable<Skill>) this.GetRole().GetUpgardeSkills()));
  }

  /// <summary>
  /// A skill counts as locked when its required quality is above the displayed step's quality; for
  /// example, a requirement of 3 against quality 2 is locked. Level details are shown only when the
  /// role is owned, and they are hidden for locked skills.
  /// </summary>
  private void OnElementUpdate_RoleSkillState(GameObject iSkillContentCopy, Skill iSkill)
  {
    RoleMain role = this.GetRole();
    bool _isSkillLock = iSkill.ReqRoleQuality > role.RoleDataSetting.quality;
    iSkillContentCopy.SetActive(true);
    iSkillContentCopy.transform.GetChild(0).GetComponent<CacheSkillIcon_SubUI>().SetSkill(role, iSkill, iSkillIcon =>
    {
      iSkillIcon.SetLockStatus(_isSkillLock);
      if (this.GetRoleWithShred().IsOwned())
      {
        iSkillIcon.SetLvStatus(!_isSkillLock);
        iSkillIcon.SetLv(iSkill.Level);
      }
    });
  }

  /// <summary>
  /// Clones start inactive because the template was hidden in Awake, so each clone is activated
  /// before its fate is filled in.
  /// </summary>
  private void OnElementUpdate_RoleFate(GameObject iElementGobj, RoleDestiny iDestiny)
  {
    if (!iElementGobj.activeSelf)
      iElementGobj.SetActive(true);
    iElementGobj.GetComponent<Global_MainUI_LongPress_Tip_Role.ElementGO_Fate>().OnSettingRoleDestiny(iDestiny);
  }

  /// <summary>
  /// Fills the panels that do not change between quality steps. It runs once per
  /// LongPressReviewRole, using the step selected there.
  /// </summary>
  private void OnSettingRoleBaseInfo()
  {
    RoleInfoData infoSetting = this.GetRole().InfoSetting;
    ExtendFunction.SetText(this.Layout_RoleBase("Race_Text"), infoSetting.race);
    ExtendFunction.SetText(this.Layout_RoleBase("Strong_Text"), this.GetRole().SpecialBattleType);
    ExtendFunction.SetText(this.Layout_RoleBase("Hero_SmallNameText"), infoSetting.qualityState);
    this.Layout_RoleBase("IconRoot_attackType").AddComponent<SimpleIcon>().SetIcon(infoSetting.GetAtkIconID());
    this.Layout_RoleBase("IconRoot_Sex").AddComponent<SimpleIcon>().SetIcon(RPSUtility.Convert.ToElementTypeAsset(this.GetRole()));
    this.Layout_RoleBase("IconRoot_Job").AddComponent<SimpleIcon>().SetIcon(RPSUtility.Convert.ToSingleJobBadgeAsset(this.GetRole()));
    this.Layout_RoleBase("attribute_Icon").AddComponent<SimpleIcon>().SetIcon(Utility.GetJobBadgeAssetID(this.GetRole()));
    this.Layout_RoleBase("attackTypeBg").AddComponent<Global_MainUI_LongPress_Tip>().SetData_ForTextTipOnly(this.GetGameText(eGameText.UIPhrase.CharacterGrowth.format_role_type, infoSetting.Name_Attribute()), 0f);
    this.Layout_RoleBase("JobBg").AddComponent<Global_MainUI_LongPress_Tip>().SetData_ForTextTipOnly(this.GetGameText(eGameText.UIPhrase.CharacterGrowth.format_job_type, infoSetting.Name_Job()), 0f);
    // When the active skill yields no feature icon, the callback hides the whole feature slot.
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.IconRoot_SkillFeature).AddComponent<AttackTypeController>().AddAttackPrefab(this.GetRole().GetSkill(SkillEnum.eSkillType.active), iIcon =>
    {
      if (!iIcon)
        this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.IconRoot_SkillFeature).SetActive(false);
    });
    // The CV name is shown only when the setting differs from the constant used for empty data.
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Txt_Name_CV).SetActive(!infoSetting.cvState.Equals(RPS_Const.NullDataOnSetting.ToString()));
    if (this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Txt_Name_CV).activeSelf)
      ExtendFunction.SetText(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Txt_Name_CV), eGameText.UIPhrase.CharacterGrowth.cv, infoSetting.cvState);
    RoleMainWithShred shred = this.GetRoleWithShred();
    int ownedShards = shred.GetAmount_PromoteItem();
    int reqShards = shred.GetAmount_ReqPromoteItem();
    bool isOwned = Singleton<RoleMainModule>.Ins.IsOwnedRolebyInfoID(shred.GetRoleInfoID());
    // A negative requirement shows the max text. Otherwise the text is an owned/required fraction,
    // using the not-owned format when the player lacks the role. For example, 12 of 30 shards
    // gives "12" and "30" in the chosen format.
    string shardText = reqShards < 0 ? this.GetGameText(eGameText.UIPhrase.Global.max_text) : string.Format(isOwned ? this.GetGameText(eGameText.UIPhrase.Global.fraction) : this.GetGameText(eGameText.UIPhrase.RoleLibraryUI.role_shred_not_owned), ownedShards, reqShards);
    // The bar width is the owned-to-required ratio, so 12 of 30 gives 0.4.
    this.Layout_RoleAbility("SoulShard_Exp").AddComponent<ImgBarContorller>().SetWidthBy((float) ownedShards / (float) reqShards);
    ExtendFunction.SetText(this.Layout_RoleAbility("SoulShardNum_Text"), shardText);
    // Owned roles show their current star level; unowned roles show the initial star count from
    // the info settings.
    int starLv = isOwned ? this.GetRole().StarLv : infoSetting.initialStar;
    int childCount = this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_Star).transform.childCount;
    // The loop walks children from the last down to index 1, so child 0 is never touched. The star
    // under child i is shown when starLv > i. With 6 children and starLv 3, children 1 and 2 show
    // a star and children 3 to 5 do not.
    for (int index = childCount - 1; index > 0; --index)
      this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_Star).transform.GetChild(index).transform, "Star").SetActive(starLv > index);
  }

  /// <summary>
  /// The radar takes its outline color and axis labels from the role's job, and its five values and
  /// per-axis quality icons from GetRadarValue.
  /// </summary>
  private void OnSettingHeroAbilityRadar()
  {
    JobData jobType = this.GetRole().InfoSetting.jobType;
    Color32 color32 = (Color32) this.HexToColor(jobType.jobFeatureColor);
    Outline outline = this.Layout_RoleAbility("RadarImg").GetComponent<Outline>();
    outline.effectColor = (Color) color32;
    RadarImage radarImage = this.Layout_RoleAbility("RadarImg").GetComponent<RadarImage>();
    RoleMain.RadarProperty radarValue = this.GetRole().GetRadarValue();
    // The five radar values are passed in the order Top, RightUp, LeftUp, LeftDown, RightDown.
    radarImage.Set5Value(radarValue.Top, radarValue.RightUp, radarValue.LeftUp, radarValue.LeftDown, radarValue.RightDown);
    // Each job feature label is written to both the radar label and the matching ability title.
    ExtendFunction.SetText(this.Layout_RoleAbility("HP_Rtext"), jobType.jobFeatureProperty1);
    ExtendFunction.SetText(this.Layout_RoleAbility("HP_Title"), jobType.jobFeatureProperty1);
    ExtendFunction.SetText(this.Layout_RoleAbility("DMG_Rtext"), jobType.jobFeatureProperty2);
    ExtendFunction.SetText(this.Layout_RoleAbility("DMG_Title"), jobType.jobFeatureProperty2);
    ExtendFunction.SetText(this.Layout_RoleAbility("PDEF_Rtext"), jobType.jobFeatureProperty3);
    ExtendFunction.SetText(this.Layout_RoleAbility("pDef_Title"), jobType.jobFeatureProperty3);
    ExtendFunction.SetText(this.Layout_RoleAbility("MDEF_Rtext"), jobType.jobFeatureProperty4);
    ExtendFunction.SetText(this.Layout_RoleAbility("mDef_Title"), jobType.jobFeatureProperty4);
    ExtendFunction.SetText(this.Layout_RoleAbility("ATK_Rtext"), jobType.jobFeatureProperty5);
    ExtendFunction.SetText(this.Layout_RoleAbility("ATK_Title"), jobType.jobFeatureProperty5);
    this.InstantiateScroeObjFor("HP", radarValue.AbQuality_1);
    this.InstantiateScroeObjFor("DMG", radarValue.AbQuality_2);
    this.InstantiateScroeObjFor("pDef", radarValue.AbQuality_3);
    this.InstantiateScroeObjFor("mDef", radarValue.AbQuality_4);
    this.InstantiateScroeObjFor("ATK", radarValue.AbQuality_5);
  }

  private void OnSettingRoleFate()
  {
    this.m_fateElmtCtrler.SetDateToElement(this.GetRole().GetAllRoleDestiny());
  }

  private void OnSettingRoleInteraction()
  {
    InteractionWithRole interaction =
      ExtendFunction.GetorAddComponent<InteractionWithRole>(
        Layout(Global_MainUI_LongPress_Tip_Role.eMain.Group_InteractionWithRole));
    interaction.SetRole(this.GetRole());
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_Interaction).SetActive(interaction.IsExistDialog());
  }

  /// <summary>
  /// Reads the first six characters as RRGGBB hex pairs and sets alpha to 255; for example,
  /// "FF8000" becomes (255, 128, 0, 255).
  /// </summary>
  private Color HexToColor(string hex)
  {
    byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
    byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
    byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
    return (Color) new Color32(r, g, b, byte.MaxValue);
  }

  /// <summary>
  /// Puts the quality-color icon for one radar value under the Score_root child of the named
  /// ability row.
  /// </summary>
  private void InstantiateScroeObjFor(string iUIName, int iRadarSettingValue)
  {
    ExtendFunction.GetorAddComponent<SimpleIcon>(this.GetGO(this.Layout_RoleAbility(iUIName).transform, "Score_root")).SetIcon(RPSUtility.Convert.ToAbilityQualityColor(iRadarSettingValue));
  }

  /// <summary>
  /// Returns the step chosen by the last SetCurrentQualityRole call, not a value read live from the
  /// index.
  /// </summary>
  private RoleMain GetRole()
  {
    return this.m_currentQualityRole;
  }

  /// <summary>
  /// Must follow every change to m_idx_reviewRole, because GetRole reads only this cached value.
  /// </summary>
  private void SetCurrentQualityRole()
  {
    this.m_currentQualityRole = this.GetRoleWithShred().GetRole();
  }

  private RoleMainWithShred GetRoleWithShred()
  {
    return this.m_lzt_RoleWithShred[this.m_idx_reviewRole];
  }

  /// <summary>
  /// Last index of the chain; a chain of one step is both max and min.
  /// </summary>
  private bool IsMax_ReviewIdx()
  {
    return this.m_idx_reviewRole == this.m_lzt_RoleWithShred.Count - 1;
  }

  private bool IsMin_ReviewIdx()
  {
    return this.m_idx_reviewRole == 0;
  }

  /// <summary>
  /// Entry point that fills the popup for a role. The starting index is the role's quality enum
  /// value, used as a position in the chain built from the initial role, so step i of the chain has
  /// to have quality i. Arrows and the tip are settled before the model loads. On the first call
  /// m_tempRoleModelID is still null, so the ID check fails and the model loads.
  /// </summary>
  public void LongPressReviewRole(RoleMain iRole)
  {
    this.m_idx_reviewRole = (int) iRole.eQuality;
    this.m_lzt_RoleWithShred = new List<RoleMainWithShred>();
    this.Check_CacheRoleStep(RoleMain.GetInitialRole(iRole));
    this.SetCurrentQualityRole();
    this.CheckAndCloseArrow_ReviewNextModel();
    this.CheckAndCloseArrow_ReviewPreivousModel();
    // Runs after both arrow checks, so the tip text is hidden only when both arrows are hidden,
    // that is, when the chain has one step.
    this.CheckAndCloseTxt_ClickToChangeModel();
    this.ChangeRoleModel();
    this.CacheTempRoleModelID();
    this.OnSettingRoleBaseInfo();
    this.OnSettingHeroAbilityRadar();
    this.OnSettingRoleFate();
    this.OnSettingRoleInteraction();
  }

  /// <summary>
  /// Recursively walks the next-step links from the initial role. It computes a step's battle
  /// values when they are missing, appends one wrapper per step and stops at the first step without
  /// a next-step model.
  /// </summary>
  private void Check_CacheRoleStep(RoleMain iRole)
  {
    if (!iRole.IsBattleBaseBeCalculate())
    {
      BattleValueFormula.Ins.InitRoleInfo(iRole, -1);
    }
    this.m_lzt_RoleWithShred.Add(new RoleMainWithShred(iRole));
    if (!iRole.IsExistNextStepModel())
      return;
    this.Check_CacheRoleStep(iRole.GetNextStepRoleMain());
  }

  /// <summary>
  /// Text panels always refresh. The model reloads only when the model ID differs from the cached
  /// one, so two steps sharing a model update just their text. The loading overlay closes in the
  /// load callback, or in the catch when Create3DModel throws.
  /// </summary>
  private void ChangeRoleModel()
  {
    this.OnSettingRoleQualityChange();
    if (!this.IsRoleModeIDChange())
      return;
    this.OpenLoading();
    try
    {
      Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(this.GetRole().ModelID_Origin, iRole3DModel =>
      {
        this.m_cacheRole3DModel = iRole3DModel;
        // Gives the new model to the drag rotator with a speed factor of 10.
        this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_RoleDragPlane).GetComponent<ModelRotateComponent>().SetRotateModel(iRole3DModel, 10f);
        RoleModelSize roleModelSize = new RoleModelSize(iRole3DModel);
        Vector3 rotate;
        // The model's size determines the camera position and rotation, so models of different
        // sizes are framed by the same camera.
        Vector3 modelPosOutRotate = roleModelSize.GetModelPos_OutRotate(out rotate);
        this.m_RTCameraComp.SetPosAndRotation(modelPosOutRotate, rotate);
        // Places the model under root_Model, the node the camera follows.
        Utility.AddChild_OnlyMe(iRole3DModel, this.GetGO(this.m_RTCameraGroup.transform, "root_Model"));
        
        this.CloseLoading();
      }, false);
    }
    catch (Exception ex)
    {
      this.CloseLoading();
    }
  }

  /// <summary>
  /// Hides the next arrow only on the last step; it never shows the arrow, because the click
  /// handlers do that.
  /// </summary>
  private void CheckAndCloseArrow_ReviewNextModel()
  {
    if (!this.IsMax_ReviewIdx())
      return;
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewNextModel).SetActive(false);
  }

  /// <summary>
  /// Hides the previous arrow only on step 0.
  /// </summary>
  private void CheckAndCloseArrow_ReviewPreivousModel()
  {
    if (!this.IsMin_ReviewIdx())
      return;
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewPreviousModel).SetActive(false);
  }

  private void CheckAndCloseTxt_ClickToChangeModel()
  {
    if (this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewNextModel).activeSelf || this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Click_ReviewPreviousModel).activeSelf)
      return;
    this.Layout(Global_MainUI_LongPress_Tip_Role.eMain.Txt_Tip_ClickChangeModel).SetActive(false);
  }

  /// <summary>
  /// Member order matches the name order in Awake, because each value is an index into
  /// m_layout_main.
  /// </summary>
  private enum eMain
  {
    Click_Close,
    Click_RoleDragPlane,
    Click_GainWay,
    Click_Interaction,
    Click_ReviewNextModel,
    Click_ReviewPreviousModel,
    Group_RoleBase,
    Group_RoleAbility,
    Group_Fate,
    Group_Story,
    Group_InteractionWithRole,
    Root_FateEquipWindow,
    IconRoot_SkillFeature,
    Group_Star,
    UI_RendenTexture_Role,
    Txt_Title,
    Txt_Tip_ClickChangeModel,
    Txt_Name_CV,
  }

  /// <summary>
  /// One fate row. OnSettingRoleDestiny fills it with the master role icon, the name, the content
  /// and the lock state, then lays out either one or two partner role icons or one previewed
  /// equipment icon.
  /// </summary>
  public class ElementGO_Fate : SubUIBase
  {
    private GameObject[] m_layout_Fate;
    private RoleDestiny m_destiny;
    public static Global_MainUI_LongPress_Tip_Role MainUI;

    private GameObject Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate ieFate)
    {
      return this.m_layout_Fate[(int) ieFate];
    }

    private GameObject RootIcon(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate ieFate)
    {
      return this.GetGO(this.Layout(ieFate).transform, "Root");
    }

    private void Awake()
    {
      // Nine names in eFate order; each enum value indexes this array.
      this.m_layout_Fate = this.GetGOs("Icon_1", "Icon_2", "PlayerIconIcon", "together_Name_Text", "open_Text", "together_Comtent_Text", "together_Button_Lock", "Txt_fate_type", "Group_EqState");
      // The lock overlay starts hidden; OnSettingState later shows it for inactive fates.
      this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Lock).SetActive(false);
    }

    private void Start()
    {
      ExtendFunction.SetText(this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Lock).transform, "close_Text"), eGameText.UIPhrase.CharacterGrowth.not_open);
      ExtendFunction.SetText(this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Group_EqState).transform, "Text_BeEquipped"), eGameText.UIPhrase.CharacterGrowth.equiping);
      ExtendFunction.SetText(this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Group_EqState).transform, "Text_CanEquip"), eGameText.UIPhrase.CharacterGrowth.can_eq);
      ExtendFunction.SetText(this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Group_EqState).transform, "Text_More"), eGameText.UIPhrase.CharacterGrowth.more);
    }

    private bool IsRoleDestinyType()
    {
      return this.m_destiny.IsFateType_Role();
    }

    private bool IsDataLengthBiggerThanZero(IList iList)
    {
      return iList.Count > 0;
    }

    private void OnClick_IntoFateEquipReview()
    {
      MainUI.OnClick_IntoFateEquipWindow(this.m_destiny);
    }

    /// <summary>
    /// A role the player doesn't own has its slot moved to sibling index 2, and its icon shows chip
    /// progress (owned and required pieces) instead of the role frame.
    /// </summary>
    private void OnSettingRoleIcon(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate ieFate_RootGObj, RoleMainWithShred iRoleWithShred)
    {
      if (!iRoleWithShred.IsOwned())
        this.Layout(ieFate_RootGObj).transform.SetSiblingIndex(2);
      Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(iRoleWithShred.InitialRole(), (iRole, iRoleIcon) =>
      {
        Utility.AddChild_OnlyMe(iRoleIcon.gameObject, this.RootIcon(ieFate_RootGObj));
        if (iRoleWithShred.IsOwned())
          iRoleIcon.SetIconType_Role(true);
        else
          iRoleIcon.SetIconType_Chip(iRoleWithShred.GetAmount_PromoteItem(), iRoleWithShred.GetAmount_ReqPromoteItem());
      }, false, true);
    }

    /// <summary>
    /// Equipment always goes into the first icon slot. The callback receives the created icon so
    /// the caller can attach click handling to it.
    /// </summary>
    private void OnSettingEquipIcon(Equip iPreviewEquip, Action<GameObject> iEquipIconCreateOverAction)
    {
      Singleton<GlobalIconModule>.Ins.GetEquipIcon(iPreviewEquip, (iEquip, iEquipIcon) =>
      {
        Utility.AddChild_OnlyMe(iEquipIcon.gameObject, this.RootIcon(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Root_Fate1));
        iEquipIcon.Set_OnlyIconPic();
        iEquipIconCreateOverAction(iEquipIcon.gameObject);
      });
    }

    /// <summary>
    /// Shows at most the first two partner roles and reports the list size, so OnSettingRoleDestiny
    /// can close the second slot when there is only one.
    /// </summary>
    private void SetRoleDestinyLayout(out int iFateLength)
    {
      List<RoleMainWithShred> lzt_RoleWithShred = this.m_destiny.GetLzt_RoleWithShred();
      iFateLength = lzt_RoleWithShred.Count;
      this.OnSettingRoleIcon(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Root_Fate1, lzt_RoleWithShred[0]);
      if (lzt_RoleWithShred.Count == 2)
        this.OnSettingRoleIcon(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Root_Fate2, lzt_RoleWithShred[1]);
      this.SetTxtFateBy(eGameText.UIPhrase.CharacterGrowth.fate_role);
    }

    /// <summary>
    /// Reports a length of 1, so the second slot is always closed. Only the first equipment is
    /// previewed. If owned, the row shows "equipped" or, when a matching equipment exists, "can
    /// equip"; if not owned, the slot moves to sibling index 2. With more than one equipment, the
    /// row shows "more" and clicking the icon opens the equip window listing them.
    /// </summary>
    private void SetEquipDestinyLayout(out int iFateLength)
    {
      List<Equip> _lzt_toPreviewEquip = this.m_destiny.GetLzt_DestinyEquip();
      iFateLength = 1;
      Equip _fateEq = _lzt_toPreviewEquip[0];
      FateEquipState _fateEqState = new FateEquipState(this.m_destiny);
      this.OnSettingEquipIcon(_fateEq, iEqIconGO =>
      {
        List<Equip> un_reqSameEquipList;
        if (_fateEqState.IsOwnedFateEquip(_fateEq, out un_reqSameEquipList))
        {
          bool un_IsSameEquip;
          if (_fateEqState.IsEquippedbyMasterRole(un_reqSameEquipList, out un_IsSameEquip))
            this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Group_EqState).transform, "Text_BeEquipped").SetActive(true);
          else if (un_IsSameEquip)
            this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Group_EqState).transform, "Text_CanEquip").SetActive(true);
        }
        else
          this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Root_Fate1).transform.SetSiblingIndex(2);
        if (_lzt_toPreviewEquip.Count > 1)
        {
          this.GetGO(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Group_EqState).transform, "Text_More").SetActive(true);
          iEqIconGO.AddComponent<BtnClickEvent>().OnBtnClickCall = this.OnClick_IntoFateEquipReview;
        }
      });
      this.SetTxtFateBy(eGameText.UIPhrase.CharacterGrowth.fate_eq);
    }

    /// <summary>
    /// Hides the second icon slot and shifts the content text 72 units left to fill the gap.
    /// </summary>
    private void CloseFateIcon2()
    {
      this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Root_Fate2).SetActive(false);
      Vector3 localPosition = this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.TxtContent).transform.localPosition;
      localPosition.x -= 72f;
      this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.TxtContent).transform.localPosition = localPosition;
    }

    private void SetTxtFateBy(eGameText.UIPhrase.CharacterGrowth ieGameTxt)
    {
      ExtendFunction.SetText(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.TxtFateType), ieGameTxt);
    }

    private RoleMain GetRole()
    {
      return this.m_destiny.GetRole_Master();
    }

    /// <summary>
    /// m_destiny must be set first, because GetRole, the layout methods and OnSettingState all read
    /// it.
    /// </summary>
    public void OnSettingRoleDestiny(RoleDestiny iDestiny)
    {
      this.m_destiny = iDestiny;
      this.OnSettingRoleIcon(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.RootRole, new RoleMainWithShred(this.GetRole()));
      ExtendFunction.SetText(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.TxtContent), this.m_destiny.GetTxt_DestinyContent());
      ExtendFunction.SetText(this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.TxtName), this.m_destiny.Name);
      this.OnSettingState();
      int iFateLength;
      if (this.IsRoleDestinyType())
        this.SetRoleDestinyLayout(out iFateLength);
      else
        this.SetEquipDestinyLayout(out iFateLength);
      // Rows with two partners keep the second slot; all others collapse it.
      if (iFateLength > 1)
        return;
      this.CloseFateIcon2();
    }

    /// <summary>
    /// The lock overlay and the open label are shown as opposites according to whether the fate is
    /// active.
    /// </summary>
    public void OnSettingState()
    {
      bool isActive = this.m_destiny.IsActive();
      this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.Lock).SetActive(!isActive);
      this.Layout(Global_MainUI_LongPress_Tip_Role.ElementGO_Fate.eFate.TxtOpen).SetActive(isActive);
    }

    private enum eFate
    {
      Root_Fate1,
      Root_Fate2,
      RootRole,
      TxtName,
      TxtOpen,
      TxtContent,
      Lock,
      TxtFateType,
      Group_EqState,
    }
  }
}
