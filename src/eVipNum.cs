/// <summary>
/// Ten members whose names spell their values, zero 0 to nine 9.
/// </summary>
public enum eVipNum
{
	zero,
	one,
	two,
	three,
	four,
	five,
	six,
	seven,
	eight,
	nine
}
