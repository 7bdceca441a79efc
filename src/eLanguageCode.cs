using UnityEngine;
using JsonFx.Json;

public enum eLanguageCode
{
	/// <summary>
	/// Codes are explicit and not contiguous; keep them fixed.
	/// </summary>
	enus = 10,		//英文
	jajp = 22,
	zhcn = 40,		//簡體中文
	zhtw = 41,		//繁體中文
}
