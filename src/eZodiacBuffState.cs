/// <summary>
/// Three states valued 0 to 2; Normal is the default value.
/// </summary>
public enum eZodiacBuffState
{
	Normal,
	Good,
	Great
}
