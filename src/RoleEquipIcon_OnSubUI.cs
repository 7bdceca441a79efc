/*
 * Adds upgrade and fate markers to the equip icon once it is ready, judged against a role shared
 * by all instances through a static field. SetReviewRole must have been called before the icon
 * callback runs, because both checks read that role then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RoleEquipIcon_OnSubUI : CacheEquipIcon_SubUI
{
    private static RoleMain m_stc_ReviewRole; //UI 預覽時，缺乏真正的裝備資料
    public static RoleMain Stc_ReviewRole { get { return m_stc_ReviewRole; } }

    public override void SetEquip(Equip iEquip, Action<EquipIcon> iCreateOverCallbackAction)
    {
        base.SetEquip(iEquip, (iEquipIcon) =>
        {
            iEquipIcon.Set_UpStatus(IsBetterEqThanNowRoleWear());
            iEquipIcon.Set_FateStatus(IsFateEquip());

            iCreateOverCallbackAction(iEquipIcon);
        });
    }

    public bool IsBetterEqThanNowRoleWear()
    {
        return Singleton<EquipModule>.Ins.IsBetterThanNowRoleWearBy(m_stc_ReviewRole, Equip);
    }

    public bool IsFateEquip()
    {
        return m_stc_ReviewRole.IsFateGroupEquip(Equip);
    }

    public static void SetReviewRole(RoleMain iTargetRole)
    {
        m_stc_ReviewRole = iTargetRole;
    }
}
