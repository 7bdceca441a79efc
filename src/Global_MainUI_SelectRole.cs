/*
 * Shows a scrolling list of roles to pick from, sorted by a chosen stat, and reports the clicked
 * role through a callback. The opener is passed to OnCreateUISend, which sets the title and the
 * saved sort key. OnSettingSelectRole then hands in the roles and the click action, and runs the
 * first sort. Sort button clicks and quick-sort changes both re-sort the shared list and refill
 * the visible cells. Each cell fills itself from the list index that the loop scroll gives it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class Global_MainUI_SelectRole : MainUIBase
{
    /// <summary>
    /// Holds the children found in Awake, indexed by eMain, so the eMain order must match the name
    /// array passed to GetGOs.
    /// </summary>
    private GameObject[] m_layout_MainGOs;
    private LoopVerticalScrollRect m_loop_RoleUIScroll;

    /// <summary>
    /// A role whose cell gets the tutorial input ID, read from settings in Start.
    /// </summary>
    private int m_tutorialRoleInfoID;

    private QuickSortLayout.eType m_eType;
    /// <summary>
    /// When true, sort results are negated, giving a descending order.
    /// </summary>
    private bool m_isSortDown = true;

    private enum eMain
    {
        Click_back,
        Tilte_Text,
        Mask,
        Elmt_RoleUI,
        Click_QuickSort,
        Click_SortUpOrDown,
        Group_QuickSort
    }

    /// <summary>
    /// The caller's list itself, not a copy, so sorting here reorders the caller's list too.
    /// </summary>
    private List<RoleMain> m_lzt_SelectRole;

    public override void OnCreateUISend(params object[] iObject)
    {
        string _stcKey = null;
        object _sentenceID = null;

        if (iObject.Length > 0)
        {
            // Uses the Unity object bool conversion, so a non-matching or destroyed opener counts
            // as false.
            if (iObject[0] as TrainingMain_UIView)
            {
                _stcKey = "Training.eSortType";
                _sentenceID = eGameText.UIPhrase.SpecialWord.train_choose;
            }
            else if (iObject[0] as AccountInfo_UIView)
            {
                _stcKey = "AccountInfo.eSortType";
                _sentenceID = eGameText.UIPhrase.SelectBadgeUI.choice_behalf_role;
                // Hiding the group skips the quick-sort setup below, so for this opener m_eType
                // keeps its default value.
                Layout(eMain.Group_QuickSort).SetActive(false);
            }
        }

        #region OnInitial_QuickSortLayout
        if (Layout(eMain.Group_QuickSort).activeSelf)
        {
            QuickSortLayout _quickSortLayout = Layout(eMain.Click_QuickSort).AddComponent<QuickSortLayout>();
            _quickSortLayout.SetOnQuickSortClickListener(OnClick_QuickSortChange);

            // Starts from the sort type stored under the chosen key.
            m_eType = _quickSortLayout.GetValue_ByLocalKEY(_stcKey);
        }
        if (_sentenceID != null)
        {
            ExtendFunction.SetText(Layout(eMain.Tilte_Text), _sentenceID);
        }
        #endregion
    }

    public override void OnDirectlyCloseThisUI()
    {
        Destroy(this.gameObject);
    }

    public override void OnEscKeyCalled()
    {
        PlaySE("02_ClickBack");
        DesrtoyUIView_MySelf();
    }

    public override void OnUIMessage(params object[] iObject)
    {
    }

    public override void OnUpdateUI(Type iDestroyUIClassTyps, params object[] iObject)
    {

    }

    private GameObject Layout(eMain ieLayout)
    {
        return m_layout_MainGOs[(int)ieLayout];
    }

    void Awake()
    {
        m_layout_MainGOs = GetGOs(new string[]
        {
            "Btn_back",
            "Tilte_Text",
            "mask",
            "Club_CharacterInfo_copy",
            "Soring_Condition",
            "Soring_Order",
            "Group_Layout"
        });

        // The template cell stays hidden and gets its sub-UI before InitLoopScrollRect receives it
        // as the cell template.
        Layout(eMain.Elmt_RoleUI).SetActive(false);
        Layout(eMain.Elmt_RoleUI).AddComponent<RoleUIElement_SubUI>();

        Layout(eMain.Click_back).AddComponent<BtnClickEvent>().OnBtnClickCall = OnEscKeyCalled;
        Layout(eMain.Click_SortUpOrDown).AddComponent<RoleGrowth_UIView.SortUpOrDown>().SetBtnClickListener(OnClick_SortUpAndDown);
        m_loop_RoleUIScroll = Layout(eMain.Mask).AddComponent<LoopVerticalScrollRect>().
                                                 InitLoopScrollRect(Layout(eMain.Elmt_RoleUI), OnElementUpdate_RoleInfo);
    }


    void Start()
    {
        m_tutorialRoleInfoID = GetOtherSettingValue(eOtherSettings.Tutorial_Use_Role_2);
        UIInitEnd();
    }

    private void OnClick_SortUpAndDown()
    {
        PlaySE("05_ClickToUse2");
        // Passing the flag by ref lets the SortUpOrDown component flip it before the list is
        // re-sorted.
        Layout(eMain.Click_SortUpOrDown).GetComponent<RoleGrowth_UIView.SortUpOrDown>().OnSwitchState(ref m_isSortDown);
        OnUpdate_RoleIconAtScroll();
    }

    private void OnClick_QuickSortChange(QuickSortLayout.eType ieType)
    {
        m_eType = ieType;
        OnUpdate_RoleIconAtScroll();
    }

    /// <summary>
    /// Only the four listed types sort and refill, so any other m_eType value leaves the list and
    /// cells untouched.
    /// </summary>
    private void OnUpdate_RoleIconAtScroll()
    {
        switch (m_eType)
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

    private void OnElementUpdate_RoleInfo(Transform iElmtTrans, int iIdx)
    {
        // The loop scroll reuses cells, so each call rebinds the cell to whichever role is now at
        // iIdx.
        RoleMain _roleMain = m_lzt_SelectRole[iIdx];
        RoleUIElement_SubUI _subUI = iElmtTrans.GetComponent<RoleUIElement_SubUI>();

        _subUI.SetRoleMain(_roleMain);
        _subUI.OnActive();

        if (_roleMain.RoleInfoID == m_tutorialRoleInfoID)
        {
            BtnClickEvent _clickEvent = iElmtTrans.GetComponent<BtnClickEvent>();
            if (_clickEvent)
            {
                //*** 只有在新手教學戰鬥用 (角色組成) 會使用到 ***
                _clickEvent.InputID = "15_11";
            }
        }
    }

    private void OnSortRole_FightingPower()
    {
        OnSortLzt_RoleIconOnScrll((RoleMain iRole1, RoleMain iRole2) => iRole1.RolePower.CompareTo(iRole2.RolePower));
    }

    private void OnSortRole_RoleLv()
    {
        OnSortLzt_RoleIconOnScrll((RoleMain iRole1, RoleMain iRole2) => iRole1.Level.CompareTo(iRole2.Level));
    }

    private void OnSortRole_Quality()
    {
        OnSortLzt_RoleIconOnScrll((RoleMain iRole1, RoleMain iRole2) => iRole1.GetCurrentQuality().CompareTo(iRole2.GetCurrentQuality()));
    }

    private void OnSortRole_RoleStar()
    {
        OnSortLzt_RoleIconOnScrll((RoleMain iRole1, RoleMain iRole2) => iRole1.StarLv.CompareTo(iRole2.StarLv));
    }

    /// <summary>
    /// Example: with m_isSortDown true, powers 100 and 200 compare as -1, times -1 gives 1, so 200
    /// comes first. Ties are broken by ascending RoleInfoID in either direction, so IDs 3 and 5
    /// always list 3 first.
    /// </summary>
    private void OnSortLzt_RoleIconOnScrll(Func<RoleMain, RoleMain, int> iFunc_Comparable)
    {
        int _sort = m_isSortDown ? -1 : 1;
        m_lzt_SelectRole.Sort((RoleMain iRole1, RoleMain iRole2) =>
        {
            int _result = _sort * iFunc_Comparable(iRole1, iRole2);

            if(_result == 0)
            {
                _result = iRole1.RoleInfoID.CompareTo(iRole2.RoleInfoID);
            }

            return _result;
        });
        m_loop_RoleUIScroll.RefillCells_Current();
    }

    public void OnSettingSelectRole(List<RoleMain> iLzt_SelectRole, Action<RoleMain> iOnSelectRoleClick)
    {
        // An empty list is logged and rejected, leaving the previous list and count unchanged.
        if (iLzt_SelectRole.Count < 1)
        {
            Debug.LogError("角色列表總量不得少於1位!");
            return;
        }

        m_lzt_SelectRole = iLzt_SelectRole;
        // The action is static, so it is shared by every cell and replaced by each call.
        RoleUIElement_SubUI.RegisterClickActon(iOnSelectRoleClick);
        m_loop_RoleUIScroll.totalCount = m_lzt_SelectRole.Count;
        // Sorts with whatever m_eType holds at this moment, then refills the cells.
        OnUpdate_RoleIconAtScroll();
    }

    /// <summary>
    /// Binds one reused cell to a RoleMain and routes clicks on the cell and its icon to the shared
    /// static action.
    /// </summary>
    private class RoleUIElement_SubUI : SubUIBase
    {
        private enum eMain
        {
            Img_Bg,
            Hero_Icon_Root,
            Txt_HeroName,
            Txt_AbilityNumber
        }

        private GameObject[] m_ary_rootGameObjs;
        private RoleMain m_roleMain;
        private static Action<RoleMain> m_stc_clickAction;

        private GameObject Layout(eMain ieLayout)
        {
            return m_ary_rootGameObjs[(int)ieLayout];
        }

        void Awake()
        {
            m_ary_rootGameObjs = GetGOs(transform,
                                        "Img_Bg",
                                        "Hero_Icon_Root",
                                        "Text_HeroName",
                                        "Text_AbilityNumber");

            ExtendFunction.SetText(GetGO(transform, "Text_Ability"), eGameText.UIPhrase.CharacterGrowth.sort_type_fighting);
            OnSettingBtnClickAction(gameObject);
        }


        private void OnInitialSetting()
        {
            // The icon arrives through a callback. If the cell's icon root has been destroyed by
            // then, the icon is destroyed instead of attached.
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(m_roleMain, (RoleMain iRole, RoleMainIcon iRoleIcon) =>
            {
                if (Layout(eMain.Hero_Icon_Root))
                {
                    Utility.AddChild_OnlyMe(iRoleIcon.gameObject, Layout(eMain.Hero_Icon_Root));
                    iRoleIcon.SetIconType_Role(false);
                    iRoleIcon.LongPressEnterLibary();
                    iRoleIcon.GetComponent<Button>().enabled = true;
                    iRoleIcon.GetComponent<Animator>().enabled = true;
                    // The icon receives its own click handler, so clicking the icon also selects
                    // the role.
                    OnSettingBtnClickAction(iRoleIcon.gameObject);
                }
                else
                {
                    Destroy(iRoleIcon.gameObject);
                }
            }, false, true);

            ExtendFunction.SetText(Layout(eMain.Txt_HeroName), m_roleMain.Name_byQuality);
            ExtendFunction.SetText(Layout(eMain.Txt_AbilityNumber), BattleValueInterFace.GetRolesPower(m_roleMain).ToString());
        }

        private void OnSettingBtnClickAction(GameObject iClickGobj)
        {
            iClickGobj.GetorAddComponent<BtnClickEvent>().OnBtnClickCall = () =>
            {
                // Reads m_roleMain when the click happens, so a reused cell reports its current
                // role.
                m_stc_clickAction(m_roleMain);
            };
        }

        public void SetRoleMain(RoleMain iRoleMain)
        {
            m_roleMain = iRoleMain;
        }

        public void OnActive()
        {
            gameObject.SetActive(true);
            OnInitialSetting();
        }

        public RoleMain CacheRole()
        {
            return m_roleMain;
        }

        public static void RegisterClickActon(Action<RoleMain> iClickAction)
        {
            m_stc_clickAction = iClickAction;
        }
    }
}
