/// <summary>
/// The Dmg_Op skill effect (made by TimeToEffect from the effect type's name). Deals damage reckoned from the target's own stat.
/// </summary>
public class Dmg_OpEffect : ActorDoEffect
{
    public override void DoEffect(TimeToEffect iEffect)
    {
        base.DoEffect(iEffect);
        Singleton<ActorController>.Ins.DmgToActor(iEffect, true);
    }
}
