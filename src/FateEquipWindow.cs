/*
 * Shows the equipment of a destiny as icons and rebuilds them on each open. OpenWindow destroys
 * the previous open's cells before it creates one new cell per destiny equipment, so repeated
 * opens never stack icons. Each icon's fate mark comes from whether any equipment of the same
 * group is owned.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宿命裝備視窗: the equipment pieces of an equipment destiny, one icon each, marked when its
/// group is owned. Closing hides the window.
/// </summary>
public class FateEquipWindow : SubUIBase
{
    private GameObject m_root_Icons;
    private List<GameObject> m_icons = new List<GameObject>();

    void Awake()
    {
        m_root_Icons = GetGO("Root_EquipIcons");
        GameObject _close = GetGO("Btn_Close");
        if (_close != null)
        {
            _close.AddComponent<BtnClickEvent>().OnBtnClickCall = OffActive;
        }
    }

    public void OpenWindow(RoleDestiny iDestiny)
    {
        gameObject.SetActive(true);
        foreach (GameObject _icon in m_icons)
        {
            Destroy(_icon);
        }
        m_icons.Clear();

        // Without a Root_EquipIcons child, the cells hang directly under the window itself.
        GameObject _root = m_root_Icons != null ? m_root_Icons : gameObject;
        foreach (Equip _equip in iDestiny.GetLzt_DestinyEquip())
        {
            GameObject _cell = new GameObject(_equip.Name);
            Utility.AddChild(_cell, _root);
            m_icons.Add(_cell);
            // The count is taken when the window opens and captured by the icon callback, so the
            // mark shows ownership as of that moment.
            bool _isOwned = Singleton<EquipModule>.Ins.GetCount_SameGroup(_equip.EquipDataSetting) > 0;
            _cell.AddComponent<CacheEquipIcon_SubUI>().SetEquip(_equip, (EquipIcon iEquipIcon) =>
            {
                iEquipIcon.Set_FateStatus(_isOwned);
            });
        }
    }

    public void OffActive()
    {
        gameObject.SetActive(false);
    }
}
