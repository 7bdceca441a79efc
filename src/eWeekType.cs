/// <summary>
/// Mon to Sun are 1 to 7; Sun is not 0 as in DayOfWeek.
/// </summary>
public enum eWeekType
{
	None = -1,
	Mon = 1,
	Tue,
	Wed,
	Thu,
	Fri,
	Sat,
	Sun
}
