/*
 * Twenty-eight members valued 0 to 27 by position.
 */
namespace ExcelEnum {

	public enum RoleMainData {
		roleMainID,
		info,
		tipInfo,
		roleAbility,
		element,
		quality,
		miniLvQualityUp,
		maxiLvQualityUp,
		miniStarQualityUp,
		qualityUpRoleSubID,
		givingSkin,
		roleModelID,
		roleModelID_Battle,
		roleModelID_Story,
		qualityTitle,
		qualityUpMaterial,
		radarHP,
		/// <summary>
		/// radarDMG_star1 is 17, so each radarDMG_starN equals 16 plus N, up to 22 for star6.
		/// </summary>
		radarDMG_star1,
		radarDMG_star2,
		radarDMG_star3,
		radarDMG_star4,
		radarDMG_star5,
		radarDMG_star6,
		radarPATK,
		radarPDEF,
		radarMDEF,
		roleQualification,
		bonusCPPercent,
	}

}
