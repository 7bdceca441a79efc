/// <summary>
/// The SetMpPercent skill effect (made by TimeToEffect from the effect type's name). Sets the team's mana to a share of what it has.
/// </summary>
public class SetMpPercentEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.SetMPToActor(iEffect, false);
    }
}
