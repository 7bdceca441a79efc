/// <summary>
/// The PVPCast skill effect (made by TimeToEffect from the effect type's name): while it lasts the
/// actor's stats and states are reckoned with it (ActorDoEffect).
/// </summary>
public class PVPCastEffect : ActorDoEffect
{
}
