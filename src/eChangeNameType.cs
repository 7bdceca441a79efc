/*
 * Names three kinds of name change: alliance is 0, changeName 1 and inviteCode 2.
 */
using UnityEngine;

public enum eChangeNameType
{
	alliance = 0,
	changeName,
	inviteCode
}
