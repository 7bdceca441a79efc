/// <summary>
/// The Heal skill effect (made by TimeToEffect from the effect type's name). Heals the target.
/// </summary>
public class HealEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.HealToActor(iEffect);
    }
}
