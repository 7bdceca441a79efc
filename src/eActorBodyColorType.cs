/// <summary>
/// The tint of an actor's body: normal, or the colour of the state it is in.
/// </summary>
public enum eActorBodyColorType
{
	normal,
	freeze,
	burn,
	stone,
	shock,
	light,
	dark,
}
