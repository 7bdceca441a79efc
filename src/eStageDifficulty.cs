/// <summary>
/// Elite and Hard take 2 and 3; zero, the default, has no name.
/// </summary>
public enum eStageDifficulty
{
	Daily = -1,
	Activity = -2,
	Normal = 1,
	Elite,
	Hard,
	Max = 4
}
