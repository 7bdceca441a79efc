/// <summary>
/// The Heal_Op skill effect (made by TimeToEffect from the effect type's name). Heals the target by its own stat.
/// </summary>
public class Heal_OpEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.HealToActor(iEffect, true);
    }
}
