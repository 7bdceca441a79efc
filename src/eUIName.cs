/// <summary>
/// UI prefab names: a member's name is the asset ID of its prefab.
/// </summary>
public enum eUIName
{
	Global_GetMaterial,
}
