/// <summary>
/// The allElemAtk_Per_Up skill effect (made by TimeToEffect from the effect type's name): while it lasts the
/// actor's stats and states are reckoned with it (ActorDoEffect).
/// </summary>
public class allElemAtk_Per_UpEffect : ActorDoEffect
{
}
