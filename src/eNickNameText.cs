/*
 * Nickname text slots: NAME_1 is 0 and NAME_2 is 1.
 */
using UnityEngine;

public enum eNickNameText
{
	NAME_1 = 0,
	NAME_2
}
