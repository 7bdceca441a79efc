/// <summary>
/// none is -1, so the default value 0 is Main_Root.
/// </summary>
public enum eVfxAnchor
{
	none = -1,
	Main_Root,
	Target_Root,
	Head_Root,
	UI_Root
}
