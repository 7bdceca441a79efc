// Stand-in of the Prime31 P31RestKit helpers Json and Utils, handing on to Newtonsoft.Json.
using Newtonsoft.Json;
using UnityEngine;

namespace Prime31
{
	public static class Json
	{
		public static T decode<T>(string iJson)
		{
			return JsonConvert.DeserializeObject<T>(iJson);
		}

		/// <summary>Turns an already decoded object (as a Graph answer holds) into T.</summary>
		public static T decodeObject<T>(object iDecoded)
		{
			if (iDecoded == null)
				return default(T);
			return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(iDecoded));
		}
	}

	public static class Utils
	{
		public static void logObject(object iObject)
		{
			Debug.Log(JsonConvert.SerializeObject(iObject, Formatting.Indented));
		}
	}
}
