using Assets.Scripts.Battle.CoBattle.Controller;
using Assets.Scripts.Battle.CoBattle.Model;

/// <summary>
/// A battle actor of a co-battle. A skill of a party member's actor goes through the host: the
/// owner asks (RequestSkill reaches the host), the host answers (ResponseSkill reaches every
/// member), the owner casts it with the usual checks and every other member replays it
/// (ReviewSkill2), so each client shows the same fight.
/// </summary>
public class NewActor : Actor
{
    /// <summary>True when this client drives the actor; the others only replay it.</summary>
    public bool action = true;

    private ActorSync mSync;

    private ActorSync Sync
    {
        get
        {
            if (mSync == null)
            {
                mSync = GetComponent<ActorSync>();
            }
            return mSync;
        }
    }

    public override void NormalControl()
    {
        if (!action)
        {
            return;
        }
        base.NormalControl();
    }

    /// <summary>
    /// The host gets a member's request: it answers it to the whole party.
    /// </summary>
    public void RequestSkill(SkillEnum.eSkillType iType)
    {
        if (!CoBattleModel.Ins.IsServer() || Sync == null)
        {
            return;
        }
        Sync.CmdReqponseSkill(iType);
    }

    /// <summary>
    /// The host allowed the skill: the owner casts it and tells the others to replay it.
    /// </summary>
    public void ResponseSkill(SkillEnum.eSkillType iType, bool iIsLocal)
    {
        if (!iIsLocal)
        {
            return;
        }
        if (UseActiveOrAwakeSkill(iType, true) && Sync != null)
        {
            Sync.CmdPlaySkill(iType);
        }
    }

    /// <summary>
    /// Replays a skill that the owner cast on its client.
    /// </summary>
    public void ReviewSkill2(SkillEnum.eSkillType iType)
    {
        if (IsDead || memberData.ActorSkills[(int)iType] == null)
        {
            return;
        }
        ReviewSkill(iType);
    }
}
