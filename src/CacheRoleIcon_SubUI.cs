using System;
using UnityEngine;

/// <summary>
/// Keeps one role icon under this object: the first SetRole asks the icon module for it, later
/// calls reuse it.
/// </summary>
public class CacheRoleIcon_SubUI : SubUIBase
{
    private RoleMain m_role;
    private RoleMainIcon m_roleIcon;

    public void SetRole(RoleMain iRole, Action<RoleMainIcon> iCreateOverCallbackAction)
    {
        m_role = iRole;
        bool _isOwned = Singleton<RoleMainModule>.Ins.IsOwnedRolebySID(iRole.serialID);

        if (m_roleIcon != null)
        {
            m_roleIcon.InitRoleMainIcon(iRole, (iiRole, iRoleIcon) => { iCreateOverCallbackAction(iRoleIcon); }, _isOwned);
        }
        else
        {
            Singleton<GlobalIconModule>.Ins.GetRoleMainIcon(iRole, (iiRole, iRoleIcon) =>
            {
                if (iiRole == m_role && this)
                {
                    m_roleIcon = iRoleIcon;
                    Utility.AddChild_OnlyMe(iRoleIcon.gameObject, gameObject);
                    iCreateOverCallbackAction(iRoleIcon);
                }
                else Destroy(iRoleIcon.gameObject);
            }, _isOwned);
        }
    }
}
