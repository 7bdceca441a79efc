/*
 * Shows a newly drawn role: it puts the role's 3D model under a caller-supplied root, fills in the
 * name, title, job badge and any converted stone item, then plays rarity and star animations on
 * one Animator. A caller must call SetRootGo_for3DModle before CreateRole_AndPlayVictory, and
 * should call SetScreenClickEvent first too. The model is created asynchronously, and its callback
 * hides the name effect and then starts two coroutines. One enables screen clicks after three
 * seconds; the other plays the animations after DelaySecond. Closing the view destroys the cached
 * model.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
/// <summary>
/// 角色獲得視圖
/// </summary>
public class RoleShow_UIView : MainUIBase
{
    private enum eMain
    {
        Gacha = 0,                      //  抽卡物件
        info,                           //  動畫信息根目錄
        all,                            //  動畫總體根目錄
        NameText,                       //  動畫中角色姓名
        RoleDesText,                    //  動畫中角色說明

        Txt_RoleTitle,                  //  固定顯示的稱號
        Txt_ItemName,                   //  可能獲取道具名稱
        Txt_ItemDescripe,               //  可能獲取道具文字描述

        Click_Screen,                   //  點擊畫面
        IconRoot_JobBadge,              //  職業徽章

        IconRoot_Item,                  //  秀石Icon

        Group_SkillFeature,             //  主動技特效
        IconRoot_SkillFeature,          //  主動技特效

        Group_GetItem,                  //  取得物件的繪圖集合
        Group_Plus01,                //  +1物件
        Group_Plus02,                //  +2物件
        Group_Plus03,                //  +3物件
        Group_Plus04,                //  +4物件
        Group_Plus05,                //  +5物件
        Group_Plus06,                //  +6物件
    };

    //  所有動畫控制群
    private GameObject[] m_layout_Main;
    private Animator m_showAnimator;
    private RoleMain m_role;

    /// <summary>
    /// Wait in seconds between starting DelayPlayerAnimator and turning on the animation root.
    /// </summary>
    private float DelaySecond = 1.5f;//  進入場景1.5秒後開始播放動畫

    private GameObject m_skillFeature;
    private GameObject m_cache_3DModelGo;
    /// <summary>
    /// The plus-star group shown for a duplicate role; it is remembered so the next
    /// CreateRole_AndPlayVictory can hide it again.
    /// </summary>
    private GameObject m_plusStarGO;
    private GameObject m_root_for3DModle;
    /// <summary>
    /// Invoked with no null check by OnClick_Screen; clicks only become possible after
    /// ShowRoleFinish, which runs only when this is set.
    /// </summary>
    private System.Action m_click_ScreenAction;
    private MainUIBase m_otherMainUI;

    public override void OnCreateUISend(params object[] iObject)
    {
    }
    public override void OnEscKeyCalled()
    {
        // The model and this view are destroyed only once the dismiss callback runs.
        OnUIDismiss(() => DestroyFromHierarchy());
    }
    public override void OnDirectlyCloseThisUI()
    {
        OnDestroySetting();
        Destroy(this.gameObject);
    }
    public override void OnUIMessage(params object[] iObject) { }
    void OnDestroySetting()
    {
        DestroyCache3DModel();
    }
    public void DestroyFromHierarchy()
    {
        OnDestroySetting();
        base.DesrtoyUIView_MySelf();
    }
    public override void OnUpdateUI(System.Type iDestroyUIClassType, params object[] iObject)
    {
        // Hides this view, then tells the linked main UI which view type changed.
        gameObject.SetActive(false);
        if (m_otherMainUI)
            m_otherMainUI.OnUpdateUI(this.GetType());
    }

    #region UI
    GameObject Layout(eMain ieMain)
    {
        return m_layout_Main[(int)ieMain];
    }
    #region 初始化
    void Awake()
    {
        //  獲取UI中所有的ChildGo
        m_layout_Main = GetGOs(transform, new string[] {
            "GachaInfo", "Info", "All", "Text_Title", "Text_Content",
            "Text_Content2", "Text_Item", "Text_info",
            "Screen", "Icon",
            "Icon_Get",
            "Attack_icon", "IconRoot_Attack",
            "Get", "Plus01", "Plus02", "Plus03", "Plus04", "Plus05", "Plus06" });
        // The animation root and the stone group start hidden; DelayPlayerAnimator and
        // OnSettingPromoteStone turn them on later.
        Layout(eMain.all).SetActive(false);
        Layout(eMain.Group_GetItem).SetActive(false);

        var iClicKScreenAction = Layout(eMain.Click_Screen).AddComponent<BtnClickEvent>();
        iClicKScreenAction.OnBtnClickCall = () => OnClick_Screen();
        iClicKScreenAction.InputID = "1";

        Layout(eMain.IconRoot_JobBadge).AddComponent<SimpleIcon>();
        Layout(eMain.IconRoot_Item).AddComponent<CacheItemIcon_SubUI>();
        Layout(eMain.IconRoot_SkillFeature).AddComponent<AttackTypeController>();

        // The same Animator is used for both rarity and star states in DelayPlayerAnimator.
        m_showAnimator = Layout(eMain.all).GetComponent<Animator>();
    }
    void Start()
    {
        ExtendFunction.SetText(Layout(eMain.Txt_ItemDescripe), eGameText.UIPhrase.DrawCardUI.@get);
        UIInitEnd();
    }//Start()
    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// 按下螢幕關閉頁面
    /// </summary>
    void OnClick_Screen()
    {
        m_click_ScreenAction();
    }
    #endregion 初始化
    #endregion UI

    #region 初始化設置
    void SetRole(RoleMain iRole)
    {
        m_role = iRole;
    }
    bool IsNewRole()
    {
        // Also decides whether star animations use StarLv or StarLv - 1, and whether a plus group
        // is shown.
        return m_role.InGrowth.IsNewState();
    }
    bool IsTranslateToPromoteStone()
    {
        // Only a role that is new and already at full star gets the converted stone shown.
        return (IsNewRole() && m_role.IsFullStar());
    }
    void CreateNewRole3DModle(System.Action iCreateOverAction)
    {
        Layout(eMain.Group_SkillFeature).SetActive(true);
        // The skill group is shown first and hidden again if the callback gets no icon.
        Layout(eMain.IconRoot_SkillFeature).GetComponent<AttackTypeController>().AddAttackPrefab(m_role.GetSkill(SkillEnum.eSkillType.active),
            (iIcon) =>
            {
                if (!iIcon)
                    Layout(eMain.Group_SkillFeature).SetActive(false);
            }
        );

        // The callback may run later, so the model, layer, Victory state and follow-up effects are
        // all set inside it; iCreateOverAction runs before the animations start.
        Singleton<RolePrefabCreatorModule>.Ins.Create3DModel(m_role.RoleModelID, m_role.StarLv, (iRole3DModel) =>
        {
            Utility.AddChild_OnlyMe(iRole3DModel, m_root_for3DModle);
            m_cache_3DModelGo = iRole3DModel;
            SetLayerRecursively(iRole3DModel, LayerMask.NameToLayer("GachaChar"));
            iRole3DModel.GetComponent<Animator>().Play("Victory");

            if (iCreateOverAction != null)
                iCreateOverAction();

            HidenNameEffect();
            PlayNewRoleAnimaEffect();
        }, false);
    }
    void OnSettingRoleJobBadge()
    {
        Layout(eMain.IconRoot_JobBadge).GetComponent<SimpleIcon>().SetIcon(Utility.GetJobBadgeAssetID(m_role));
    }
    void OnSettingPromoteStone()
    {
        // The group's active state is then used as the test for filling in the item name and icon.
        Layout(eMain.Group_GetItem).SetActive(IsTranslateToPromoteStone());
        if (Layout(eMain.Group_GetItem).activeSelf)
        {
            Item iItem = RPSUtility.Convert.ToItem(m_role);
            ExtendFunction.SetText(Layout(eMain.Txt_ItemName),
                GetGameText(eGameText.UIPhrase.DrawCardUI.format_get_stone, iItem.Name, iItem.amount.ToString(), ""));
            Layout(eMain.IconRoot_Item).GetComponent<CacheItemIcon_SubUI>().SetItem(iItem, (iIcon) =>
            {
            });
        }
    }

    void SetLayerRecursively(GameObject iGo, int iLayerNumber)
    {
        if (iGo == null)
            return;
        // Includes the root itself; by default, inactive children are not returned and keep their
        // layer.
        Transform[] tArr = iGo.GetComponentsInChildren<Transform>();
        for (int i = 0; i < tArr.Length; ++i)
        {
            tArr[i].gameObject.layer = iLayerNumber;
        }
    }
    #endregion 初始化設置

    #region 動畫控制
    IEnumerator DelayPlayerAnimator()
    {
        // 設置UI狀態
        ExtendFunction.SetText(Layout(eMain.NameText), m_role.Name);
        ExtendFunction.SetText(Layout(eMain.Txt_RoleTitle), m_role.Title);
        ExtendFunction.SetText(Layout(eMain.RoleDesText), m_role.InfoSetting.qualityState);

        // 延遲開始播放動畫
        yield return new WaitForSeconds(DelaySecond);

        // 播放動畫進入準備
        Layout(eMain.all).SetActive(true);

        // Picks the whole-screen state by rarity; any other rarity value plays nothing here.
        switch (m_role.eRear)
        {
            case eRear.N:
                m_showAnimator.Play("GachaAllAnim_01");
                break;

            case eRear.R:
                m_showAnimator.Play("GachaAllAnim_02");
                break;

            case eRear.SR:
                m_showAnimator.Play("GachaAllAnim_03");
                break;

            case eRear.SSR:
                m_showAnimator.Play("GachaAllAnim_04");
                break;

            case eRear.LR:
                m_showAnimator.Play("GachaAllAnim_05");
                break;

            case eRear.UR:
                m_showAnimator.Play("GachaAllAnim_06");
                break;
            default:
                break;
        }

        // A new role uses its star level, and a duplicate uses one less. For example, a duplicate
        // at StarLv 3 maps to case 2, playing StartAnim_02 and showing Group_Plus02. Zero,
        // negative or values above 6 fall to the default and use the sixth animation.
        switch (IsNewRole() ? m_role.StarLv : (m_role.StarLv - 1))
        {
            case 1:
                PlayStarAnima("StartAnim_01", eMain.Group_Plus01);
                break;
            case 2:
                PlayStarAnima("StartAnim_02", eMain.Group_Plus02);
                break;
            case 3:
                PlayStarAnima("StartAnim_03", eMain.Group_Plus03);
                break;
            case 4:
                PlayStarAnima("StartAnim_04", eMain.Group_Plus04);
                break;
            case 5:
                PlayStarAnima("StartAnim_05", eMain.Group_Plus05);
                break;
            case 6:
                PlayStarAnima("StartAnim_06", eMain.Group_Plus06);
                break;
            default:
                {
                    PlayStarAnima("StartAnim_06", eMain.Group_Plus06);
                }
                break;
        }
    }
    void PlayStarAnima(string iState, eMain iGroup_Plus)
    {
        m_showAnimator.Play(iState);
        // Plus groups appear only for duplicates, and the shown group is kept in m_plusStarGO.
        if (!IsNewRole())
        {
            m_plusStarGO = Layout(iGroup_Plus);
            m_plusStarGO.SetActive(true);
        }
    }
    void OnSetDisablePlusStarGO()
    {
        if (m_plusStarGO)
            m_plusStarGO.SetActive(false);
    }
    IEnumerator ShowRoleFinish()
    {
        // Clicks are blocked for three seconds after the effects start, so the screen can't be
        // dismissed mid-animation.
        yield return new WaitForSeconds(3.0f);
        OnActiveClickScreenRaycastTarget();
    }
    void OnActiveClickScreenRaycastTarget()
    {
        Layout(eMain.Click_Screen).GetComponent<Image>().raycastTarget = true;
    }
    void OnDisableClickScreenRaycastTarget()
    {
        Layout(eMain.Click_Screen).GetComponent<Image>().raycastTarget = false;
    }
    public void SetRootGo_for3DModle(GameObject iRoot_for3DModle)
    {
        m_root_for3DModle = iRoot_for3DModle;
    }
    public void CreateRole_AndPlayVictory(RoleMain iRole, System.Action iCreateOverAction = null)
    {
        // Without a root there is nowhere to parent the model, so nothing is set up and an error
        // is logged.
        if (m_root_for3DModle)
        {
            // Blocks screen clicks until ShowRoleFinish enables them again.
            OnDisableClickScreenRaycastTarget();

            SetRole(iRole);
            OnSettingRoleJobBadge();
            OnSettingPromoteStone();
            // Hides the plus group left over from a previous role before the new one is shown.
            OnSetDisablePlusStarGO();
            CreateNewRole3DModle(iCreateOverAction);
        }
        else
        {
            Debug.LogError("This method must be call after \"SetRootGo_for3DModle(...)\"!");
        }
    }
    public void DestroyCache3DModel()
    {
        Destroy(m_cache_3DModelGo);
    }
    public void SetScreenClickEvent(System.Action iClickAction)
    {
        m_click_ScreenAction = iClickAction;
    }
    public void PlayNewRoleAnimaEffect()
    {
        // The click-enable coroutine starts only when a click handler exists, because
        // OnClick_Screen calls it directly.
        if (m_click_ScreenAction != null)
        {
            StartCoroutine(ShowRoleFinish());
        }

        // 動畫開始播放
        StartCoroutine(DelayPlayerAnimator());
    }
    /// <summary>
    /// Also blocks screen clicks, so a later show starts with clicks off.
    /// </summary>
    public void OnDisableUI()
    {
        gameObject.SetActive(false);
        OnDisableClickScreenRaycastTarget();
    }
    public void HidenNameEffect()
    {
        // Reactivates this object so the Animator and coroutines can run. Rebind resets the
        // animation root's Animator before the root is hidden until the delayed play.
        gameObject.SetActive(true);
        Layout(eMain.all).GetComponent<Animator>().Rebind();
        Layout(eMain.all).SetActive(false);
    }
    #endregion

    /// <summary>
    /// The target that OnUpdateUI forwards to; it may stay unset.
    /// </summary>
    public void SetOtherMainUI(MainUIBase iMainUI)
    {
        m_otherMainUI = iMainUI;
    }
}
