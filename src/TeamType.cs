/// <summary>
/// 隊伍編號 (teamID of TeamClass): PVE1 to PVE5 are the adventure teams, PVE6 the arena (PvP)
/// defence team, WuDouPVP the WuDou PvP team.
/// </summary>
public enum TeamType
{
	PVE1 = 1,
	PVE2 = 2,
	PVE3 = 3,
	PVE4 = 4,
	PVE5 = 5,
	PVE6 = 6,
	WuDouPVP = 7,
}
