/// <summary>
/// The SetMpMaxPercent skill effect (made by TimeToEffect from the effect type's name). Sets the team's mana to a share of its maximum.
/// </summary>
public class SetMpMaxPercentEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.SetMPToActor(iEffect, true);
    }
}
