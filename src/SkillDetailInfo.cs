using UnityEngine;

/// <summary>
/// The skill detail of a hero that a long press on its battle button shows: its active, loop and
/// awake skills, one line each.
/// </summary>
public class SkillDetailInfo
{
    private static readonly SkillEnum.eSkillType[] mShowSkills = new SkillEnum.eSkillType[]
    {
        SkillEnum.eSkillType.active,
        SkillEnum.eSkillType.loop,
        SkillEnum.eSkillType.awake,
    };

    public GameObject SkillInfoRoot;
    public GameObject Skill_Copy;
    public GameObject Skill_CopyFather;
    public GameObject HeroIconRoot;
    public SkillDetailInfoMember[] SkillContents;

    public void ShowActorSkill(Actor iActor)
    {
        if (iActor == null || SkillContents == null || SkillInfoRoot == null)
        {
            return;
        }
        SkillInfoRoot.SetActive(true);
        for (int i = 0; i < SkillContents.Length; i++)
        {
            Skill _skill = null;
            if (i < mShowSkills.Length && iActor.memberData.ActorSkills != null)
            {
                _skill = iActor.memberData.ActorSkills[(int)mShowSkills[i]];
            }
            SkillContents[i].SetSkill(_skill, iActor.memberData.RoleMain);
        }
    }

    public void StopShowActorSkill()
    {
        if (SkillInfoRoot != null)
        {
            SkillInfoRoot.SetActive(false);
        }
    }
}
