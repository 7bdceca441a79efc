/*
 * Five members numbered 0 to 4, and trainerTeam is the last value.
 */
namespace ExcelEnum {

	public enum PVPTrainerData {
		pvpTrainerID,
		lowerCPBound,
		trainerLV,
		trainerStar,
		trainerTeam,
	}

}
