/// <summary>
/// The boss AI of an enemy whose elite data names one (EnemyTypeData.aiNum): each step, when the
/// last one has finished, it tries the active skill, then the loop skill, then a normal attack,
/// through Actor.UseActiveOrAwakeSkillForAi, which calls back when the skill is done or refused.
/// </summary>
public class ActorAI
{
    private static readonly SkillEnum.eSkillType[] mSteps = new SkillEnum.eSkillType[]
    {
        SkillEnum.eSkillType.active,
        SkillEnum.eSkillType.loop,
        SkillEnum.eSkillType.normalAtk,
    };

    private Actor mActor;
    private bool mIsWaiting = false;
    private int mStep = 0;

    public ActorAI(Actor iActor)
    {
        mActor = iActor;
    }

    public void UpdateAIStep()
    {
        if (mIsWaiting || mActor == null || mActor.IsDead)
        {
            return;
        }

        SkillEnum.eSkillType _type = mSteps[mStep];
        mStep = (mStep + 1) % mSteps.Length;
        if (mActor.memberData.ActorSkills[(int)_type] == null)
        {
            return;
        }

        mIsWaiting = true;
        mActor.UseActiveOrAwakeSkillForAi(_type, string.Empty, string.Empty, delegate ()
        {
            mIsWaiting = false;
        });
    }
}
