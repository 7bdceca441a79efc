/// <summary>
/// The windRes_Per_Down skill effect (made by TimeToEffect from the effect type's name): while it lasts the
/// actor's stats and states are reckoned with it (ActorDoEffect).
/// </summary>
public class windRes_Per_DownEffect : ActorDoEffect
{
}
