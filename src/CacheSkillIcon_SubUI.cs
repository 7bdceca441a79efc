using System;
using UnityEngine;

/// <summary>
/// Keeps one skill icon under this object: the first SetSkill asks the icon module for it, later
/// calls reuse it.
/// </summary>
public class CacheSkillIcon_SubUI : SubUIBase
{
    private Skill m_skill;
    private SkillIcon m_skillIcon;

    public void SetSkill(RoleMain iRole, Skill iSkill, Action<SkillIcon> iCreateOverCallbackAction)
    {
        m_skill = iSkill;

        if (m_skillIcon != null)
        {
            m_skillIcon.InitSkillIcon(iSkill, iRole, (iiSkill, iSkillIcon) => { iCreateOverCallbackAction(iSkillIcon); });
        }
        else
        {
            Singleton<GlobalIconModule>.Ins.GetSkillIcon(iSkill, iRole, (iiSkill, iSkillIcon) =>
            {
                if (iiSkill == m_skill && this)
                {
                    m_skillIcon = iSkillIcon;
                    Utility.AddChild_OnlyMe(iSkillIcon.gameObject, gameObject);
                    iCreateOverCallbackAction(iSkillIcon);
                }
                else Destroy(iSkillIcon.gameObject);
            });
        }
    }
}
