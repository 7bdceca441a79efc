/// <summary>
/// The BrokenFreeze skill effect (made by TimeToEffect from the effect type's name). Deals damage to the target (once, or each second while it lasts).
/// </summary>
public class BrokenFreezeEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.DmgToActor(iEffect);
    }
}
