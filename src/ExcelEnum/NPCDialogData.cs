/*
 * Five members numbered 0 to 4, and npcAction carries value 4.
 */
namespace ExcelEnum {

	public enum NPCDialogData {
		systemNPCDialogId,
		systemNPCModel,
		dialogType,
		dialogText,
		npcAction,
	}

}
