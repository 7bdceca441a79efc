/*
 * Dialog UI messages; DesrtoyUIView at 0 is the only one besides None at -1.
 */
using UnityEngine;
 
 public enum eDialogUIMessage
{
	None =-1,
	DesrtoyUIView = 0,
}
