/*
 * Every typed method forwards to the generic SetArray or GetArray. A Vector3 is stored through the
 * float-array pair as an x, y, z triple.
 */
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// PlayerPrefs 的陣列與向量存取：值以 JSON 文字存入 PlayerPrefs 的同名 Key。
/// 讀取不存在的 Key 時，傳回空陣列，或 iDefaultSize 個 iDefaultValue。
/// </summary>
public static class PlayerPrefsX
{
	/// <summary>
	/// A null array writes nothing and returns false, leaving any earlier value under the key.
	/// </summary>
	static bool SetArray<T>(string iKey, T[] iArray)
	{
		if (iArray == null)
		{
			return false;
		}

		// The whole array is one JSON string under the key.
		PlayerPrefs.SetString(iKey, JsonConvert.SerializeObject(iArray));
		return true;
	}

	static T[] GetArray<T>(string iKey, T iDefaultValue, int iDefaultSize)
	{
		if (PlayerPrefs.HasKey(iKey))
		{
			T[] _saved = JsonConvert.DeserializeObject<T[]>(PlayerPrefs.GetString(iKey));
			// Stored text of null deserializes to null, which falls through to the default array.
			if (_saved != null)
			{
				return _saved;
			}
		}

		// Example: GetIntArray(key, 5, 3) with no saved key gives {5, 5, 5}; the one-argument
		// getters use size 0 and give an empty array.
		T[] _default = new T[iDefaultSize];
		for (int i = 0; i < iDefaultSize; i++)
		{
			_default[i] = iDefaultValue;
		}
		return _default;
	}

	public static bool SetBoolArray(string iKey, bool[] iBoolArray) { return SetArray(iKey, iBoolArray); }
	public static bool[] GetBoolArray(string iKey) { return GetArray(iKey, false, 0); }
	public static bool[] GetBoolArray(string iKey, bool iDefaultValue, int iDefaultSize) { return GetArray(iKey, iDefaultValue, iDefaultSize); }

	public static bool SetIntArray(string iKey, int[] iIntArray) { return SetArray(iKey, iIntArray); }
	public static int[] GetIntArray(string iKey) { return GetArray(iKey, 0, 0); }
	public static int[] GetIntArray(string iKey, int iDefaultValue, int iDefaultSize) { return GetArray(iKey, iDefaultValue, iDefaultSize); }

	public static bool SetFloatArray(string iKey, float[] iFloatArray) { return SetArray(iKey, iFloatArray); }
	public static float[] GetFloatArray(string iKey) { return GetArray(iKey, 0f, 0); }
	public static float[] GetFloatArray(string iKey, float iDefaultValue, int iDefaultSize) { return GetArray(iKey, iDefaultValue, iDefaultSize); }

	public static bool SetStringArray(string iKey, string[] iStringArray) { return SetArray(iKey, iStringArray); }
	/// <summary>
	/// Has no default-filled overload; a missing key gives an empty array.
	/// </summary>
	public static string[] GetStringArray(string iKey) { return GetArray<string>(iKey, null, 0); }

	public static bool SetVector3(string iKey, Vector3 iVector)
	{
		return SetFloatArray(iKey, new float[] { iVector.x, iVector.y, iVector.z });
	}

	public static Vector3 GetVector3(string iKey)
	{
		float[] _xyz = GetFloatArray(iKey);
		// Any length other than three, including a missing key, yields Vector3.zero.
		return _xyz.Length == 3 ? new Vector3(_xyz[0], _xyz[1], _xyz[2]) : Vector3.zero;
	}
}
