/// <summary>
/// Three platforms valued 0 to 2; Facebook is the default value.
/// </summary>
public enum eSocialPlatform
{
	Facebook,
	Twitter,
	Weibo
}
