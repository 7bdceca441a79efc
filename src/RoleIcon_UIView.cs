using System;
using UnityEngine;

/// <summary>
/// One cell of the role list: the role's icon, and a click that hands the role to the list's click
/// event. Cells are recycled, so every SetupRoleData rebinds the role and the event.
/// </summary>
public class RoleIcon_UIView : SubUIBase
{
    private RoleMain m_role;
    private Action<RoleMain> m_clickEvent;

    public void SetupRoleData(RoleMain iRole, Action<RoleMain> iClickEvent)
    {
        m_role = iRole;
        m_clickEvent = iClickEvent;

        ExtendFunction.GetorAddComponent<CacheRoleIcon_SubUI>(gameObject).SetRole(iRole, (RoleMainIcon iRoleIcon) =>
        {
            iRoleIcon.SetIconType_Role();
        });
        ExtendFunction.GetorAddComponent<BtnClickEvent>(gameObject).OnBtnClickCall = OnClick_Role;
    }

    private void OnClick_Role()
    {
        if (m_clickEvent != null)
        {
            m_clickEvent(m_role);
        }
    }
}
