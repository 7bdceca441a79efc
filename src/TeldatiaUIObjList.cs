/*
 * Holds two inspector-assigned arrays, one of strings, one of GameObjects.
 */
using UnityEngine;

public class TeldatiaUIObjList : MonoBehaviour {

	public	string[]		titleList;
	public	GameObject[]	gameObjectList;
}
