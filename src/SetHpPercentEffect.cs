/// <summary>
/// The SetHpPercent skill effect (made by TimeToEffect from the effect type's name). Sets the target's HP to a share of what it has.
/// </summary>
public class SetHpPercentEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.SetHPToActor(iEffect, false);
    }
}
