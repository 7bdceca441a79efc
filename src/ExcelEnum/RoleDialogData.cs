/*
 * Four members numbered 0 to 3, with roleVoive last at 3.
 */
namespace ExcelEnum {

	public enum RoleDialogData {
		roleDialogId,
		roleDialogText,
		roleAction,
		roleVoive,
	}

}
