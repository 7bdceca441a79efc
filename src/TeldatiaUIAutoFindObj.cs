/*
 * Marks a field with the prefab object name and the kind of value the field should get.
 */
using System;

/// <summary>
/// 標記畫面上對應到 Prefab 物件的欄位：iObjName 為物件名稱，eObjType 為欄位取得的種類。
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class TeldatiaUIAutoFindObj : Attribute
{
	public enum eObjType
	{
		/// <summary>物件本身(GameObject)或其上的元件</summary>
		Obj,
	}

	public string ObjName;
	public eObjType ObjType;

	public TeldatiaUIAutoFindObj(string iObjName, eObjType iObjType)
	{
		ObjName = iObjName;
		ObjType = iObjType;
	}
}
