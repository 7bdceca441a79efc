/*
 * Shows one equip icon inside this sub-UI. The first SetEquip requests an icon from
 * GlobalIconModule and parents it here when the callback arrives; later calls re-initialise that
 * cached icon instead of creating another one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CacheEquipIcon_SubUI : SubUIBase
{
    private Equip m_equip;
    protected Equip Equip { get { return m_equip; } }

    private EquipIcon m_equipIcon;

    public virtual void SetEquip(Equip iEquip, Action<EquipIcon> iCreateOverCallbackAction)
    {
        m_equip = iEquip;

        if (m_equipIcon != null) //直接設給現有的 EquipIcon
        {
            m_equipIcon.InitEquipIcon(iEquip, (iiEquip, iEquipIcon) =>
            {
                iCreateOverCallbackAction(iEquipIcon);
            });
        }
        else //Create EquipIcon...
        {
            Singleton<GlobalIconModule>.Ins.GetEquipIcon(iEquip, (iiEquip, iEquipIcon) =>
            {
                // m_equip is set before the request, so if a newer SetEquip has run or this
                // component has been destroyed, the late icon is stale and is destroyed instead of
                // cached.
                if (iiEquip == m_equip && this)
                {
                    m_equipIcon = iEquipIcon;
                    Utility.AddChild_OnlyMe(iEquipIcon.gameObject, gameObject);
                    iCreateOverCallbackAction(iEquipIcon);
                }
                else Destroy(iEquipIcon.gameObject);
            });
        }
    }

    public void SetCheckState(bool iCheckState)
    {
        m_equipIcon.SetCheckStatus(iCheckState);
        m_equipIcon.SetSelectStatus(iCheckState);                
    }
}
