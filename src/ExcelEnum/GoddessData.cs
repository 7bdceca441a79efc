/*
 * Twelve members numbered 0 to 11, with goddessBuff1ID through goddessBuff4ID at 8 to 11.
 */
namespace ExcelEnum {

	public enum GoddessData {
		goddessID,
		goddessName,
		goddessIcon,
		goddesssPic,
		unlockgoddessLv,
		unlockPlayerLv,
		unlockStage,
		unlockOwnRoles,
		goddessBuff1ID,
		goddessBuff2ID,
		goddessBuff3ID,
		goddessBuff4ID,
	}

}
