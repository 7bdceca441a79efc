/// <summary>
/// 登入帳號類型 (socialAccountType of the account login packet)
/// </summary>
public enum eAccountType
{
	None = 0,
	Guest,
	FaceBook,
	TeldatiaAccount,
	TestAccount,
	CustomSelect,
}
