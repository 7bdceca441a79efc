/// <summary>
/// The SetHpMaxPercent skill effect (made by TimeToEffect from the effect type's name). Sets the target's HP to a share of its maximum.
/// </summary>
public class SetHpMaxPercentEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.SetHPToActor(iEffect, true);
    }
}
