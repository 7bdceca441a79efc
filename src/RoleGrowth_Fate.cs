/*
 * Rebuilds the destiny list each time ResetFateLayout runs. The rows made last time are destroyed
 * first. Then one active copy of the hidden "Fate" template is added under "Content" for each
 * destiny that IsExistFate, with its name, its content text and its "Active" marker set from that
 * destiny. Start runs it once, and callers can run it again after the role or its destinies
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宿命分頁: every destiny of the role under review, with its name, what it gives and whether it
/// is active. One row is copied from the "Fate" template per destiny.
/// </summary>
public class RoleGrowth_Fate : SubUIBase
{
    private GameObject m_template;
    private GameObject m_root;
    private List<GameObject> m_rows = new List<GameObject>();

    void Awake()
    {
        m_template = GetGO("Fate");
        m_root = GetGO("Content");
        // The template stays hidden, so only its copies are shown.
        if (m_template != null) { m_template.SetActive(false); }
    }

    void Start()
    {
        ResetFateLayout();
    }

    public void ResetFateLayout()
    {
        foreach (GameObject _row in m_rows)
        {
            Destroy(_row);
        }
        m_rows.Clear();
        // The old rows are already cleared before this return, so a missing template or root
        // leaves the list empty.
        if (m_template == null || m_root == null) { return; }

        RoleMain _role = Singleton<UIPreferecneModule>.Ins.getClickRoleMainData();
        List<RoleDestiny> _destinies = _role.GetAllRoleDestiny();
        if (_destinies == null) { return; }

        foreach (RoleDestiny _destiny in _destinies)
        {
            if (!_destiny.IsExistFate()) { continue; }
            GameObject _row = Instantiate(m_template);
            Utility.AddChild(_row, m_root);
            _row.SetActive(true);
            SetTextIfExist(GetGO(_row.transform, "Name_Text"), _destiny.Name);
            SetTextIfExist(GetGO(_row.transform, "Content_Text"), _destiny.GetTxt_DestinyContent());
            GameObject _active = GetGO(_row.transform, "Active");
            if (_active != null) { _active.SetActive(_destiny.IsActive()); }
            m_rows.Add(_row);
        }
    }

    private static void SetTextIfExist(GameObject iGO, string iText)
    {
        if (iGO != null) { iGO.SetText(iText); }
    }
}
