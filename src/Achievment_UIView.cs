/*
 * Builds the achievement page: one tab per achievement category from the settings, in settings
 * order, and for the chosen category a row per group. Each row shows how many of the group's
 * sub-achievements the player's record holds. Start makes the tabs and opens the first category; a
 * tab click rebuilds the rows for another category unless that category is already shown. Rows are
 * recreated from scratch on every switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 成就(Achievment_Main)：依類別頁籤列出成就群組與其中的細項，已達成的細項(PlayerModule.AchievementRecord)標示完成；
/// 沒達成時隱藏的群組(undoneHide)要有細項達成才顯示
/// </summary>
public class Achievment_UIView : ClosableMainUIBase
{
    /// <summary>
    /// Stays -1 while no category has been opened; OnTabClick compares against it to skip reopening
    /// the current category.
    /// </summary>
    private int m_nowCategoryID = -1;
    private GameObject m_listMain;
    private GameObject m_listSample;
    private GameObject m_tabMain;
    private GameObject m_tabSample;
    private List<GameObject> m_lzt_TabBtn = new List<GameObject>();

    void Awake()
    {
        m_listMain = GetGO(GetGO("Achievment_Mask").transform, "content");
        m_listSample = GetGO(GetGO("Achievment_Mask").transform, "ListCopy");
        m_tabMain = GetGO(GetGO("Sort_Mask").transform, "content");
        m_tabSample = GetGO(GetGO("Sort_Mask").transform, "Button");
        CreateReturnButton_AndAutoAddParent();
    }

    void Start()
    {
        List<AchievementCategoryData> _categories = Singleton<SettingsModule>.Ins.GetSettingsData<AchievementCategoryData>();
        foreach (AchievementCategoryData _category in _categories)
        {
            GameObject _tab = GameObject.Instantiate<GameObject>(m_tabSample);
            Utility.AddChild(_tab, m_tabMain);
            _tab.SetActive(true);
            GetGO(_tab.transform, "Text").SetText(_category.categoryName);
            _tab.GetorAddComponent<BtnClickEvent>().SetBtnClick_CallWithCustomObj(_category.categoryID, OnTabClick);
            m_lzt_TabBtn.Add(_tab);
        }
        if (_categories.Count > 0)
        {
            SetCategory(_categories[0].categoryID);
        }
        this.UIInitEnd();
    }

    private void OnTabClick(bool iBtnStatus, int iCategoryID)
    {
        if (iCategoryID == m_nowCategoryID)
        {
            return;
        }
        Singleton<SoundModule>.Ins.PlaySE("03_SwitchPage", string.Empty);
        SetCategory(iCategoryID);
    }

    private void SetCategory(int iCategoryID)
    {
        m_nowCategoryID = iCategoryID;
        List<AchievementCategoryData> _categories = Singleton<SettingsModule>.Ins.GetSettingsData<AchievementCategoryData>();
        // Tab i was made in Start from category i of the same settings list, so the indexes line
        // up and only the chosen category's tab shows its checkmark.
        for (int i = 0; i < m_lzt_TabBtn.Count; i++)
        {
            GetGO(m_lzt_TabBtn[i].transform, "Checkmark").SetActive(_categories[i].categoryID == iCategoryID);
        }

        for (int i = 0; i < m_listMain.transform.childCount; i++)
        {
            GameObject.Destroy(m_listMain.transform.GetChild(i).gameObject);
        }

        List<int> _record = Singleton<PlayerModule>.Ins.AchievementRecord;
        List<AchievementData> _achievements = Singleton<SettingsModule>.Ins.GetSettingsData<AchievementData>();
        // Groups without a category are left out here, as are achievements without a group below.
        IEnumerable<AchievementGroupData> _groups = Singleton<SettingsModule>.Ins.GetSettingsData<AchievementGroupData>()
            .Where(_iGroup => _iGroup.categoryID != null && _iGroup.categoryID.categoryID == iCategoryID);

        foreach (AchievementGroupData _group in _groups)
        {
            List<AchievementData> _subs = _achievements.Where(_iData => _iData.groupID != null && _iData.groupID.groupID == _group.groupID).ToList();
            // Counts the group's sub-achievements whose subID is in the player's record; for
            // example, a group of 5 with 2 recorded gives 2, shown below as a fraction of 2 and 5.
            int _doneCount = _subs.Count(_iData => _record.Contains(_iData.subID));
            // A group marked undoneHide stays hidden until at least one of its sub-achievements is
            // done.
            if (_group.undoneHide == 1 && _doneCount == 0)
            {
                continue;
            }

            GameObject _listObj = GameObject.Instantiate<GameObject>(m_listSample);
            Utility.AddChild(_listObj, m_listMain);
            _listObj.SetActive(true);
            GetGO(_listObj.transform, "Name_Text").SetText(_group.name);
            GetGO(_listObj.transform, "Info_Text").SetText(_group.depiction);
            GetGO(_listObj.transform, "NumText").SetText(string.Format(GetGameText(eGameText.UIPhrase.Global.fraction), _doneCount, _subs.Count));
            // The done mark needs every sub-achievement done and at least one to exist, so an
            // empty group shows 0 of 0 without it.
            GetGO(_listObj.transform, "Done").SetActive(_subs.Count > 0 && _doneCount == _subs.Count);
        }
    }
}
