// Stand-in of the JsonFx.Json plug-in, handing on to Newtonsoft.Json. Values read into a field of
// type object or Hashtable come out as JsonFx gives them: int (long when too big), double, string,
// bool, null, Dictionary<string, object> and object[], not Newtonsoft's tokens.
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { Converters = { new PlainValueConverter() } };

		public static T Deserialize<T>(string iJson)
		{
			return JsonConvert.DeserializeObject<T>(iJson, s_Settings);
		}

		sealed class PlainValueConverter : JsonConverter
		{
			public override bool CanWrite { get { return false; } }
			public override bool CanConvert(Type iObjectType) { return iObjectType == typeof(object) || iObjectType == typeof(Hashtable); }

			public override object ReadJson(Newtonsoft.Json.JsonReader iReader, Type iObjectType, object iExisting, JsonSerializer iSerializer)
			{
				JToken _token = JToken.Load(iReader);
				if (iObjectType == typeof(object) || _token.Type != JTokenType.Object)
					return ToPlain(_token);
				Hashtable _table = new Hashtable();
				foreach (JProperty _property in ((JObject)_token).Properties())
					_table[_property.Name] = ToPlain(_property.Value);
				return _table;
			}

			public override void WriteJson(JsonWriter iWriter, object iValue, JsonSerializer iSerializer)
			{
				throw new NotSupportedException();
			}

			static object ToPlain(JToken iToken)
			{
				switch (iToken.Type)
				{
					case JTokenType.Object:
						Dictionary<string, object> _dict = new Dictionary<string, object>();
						foreach (JProperty _property in ((JObject)iToken).Properties())
							_dict[_property.Name] = ToPlain(_property.Value);
						return _dict;
					case JTokenType.Array:
						JArray _array = (JArray)iToken;
						object[] _items = new object[_array.Count];
						for (int i = 0; i < _items.Length; i++)
							_items[i] = ToPlain(_array[i]);
						return _items;
					case JTokenType.Integer:
						long _long = iToken.Value<long>();
						return (_long >= int.MinValue && _long <= int.MaxValue) ? (object)(int)_long : _long;
					case JTokenType.Float:
						return iToken.Value<double>();
					case JTokenType.Null:
					case JTokenType.Undefined:
						return null;
					default:
						return ((JValue)iToken).Value;
				}
			}
		}
	}
}
