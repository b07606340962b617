// Stand-in for JsonFx.Json (outside library, not rebuilt): JsonReader.Deserialize and JsonWriter.Serialize handed on to
// Newtonsoft.Json, giving the shapes JsonFx gives: Dictionary<string, object> for objects and typed arrays (else object[])
// for arrays where the target is object; public fields and read-write properties; unknown members ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrEmpty(value) || value.Trim().Length == 0)
				return default(T);
			return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Reading);
		}
	}

	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxSettings.Writing);
		}
	}

	internal static class JsonFxSettings
	{
		// Reading leaves members the data sets to null at their defaults; writing keeps nulls.
		internal static readonly JsonSerializerSettings Reading = Create(NullValueHandling.Ignore);
		internal static readonly JsonSerializerSettings Writing = Create(NullValueHandling.Include);

		private static JsonSerializerSettings Create(NullValueHandling nulls)
		{
			return new JsonSerializerSettings
			{
				ContractResolver = new ReadWriteMembersResolver(),
				Converters = { new UntypedConverter(), new StringEnumConverter() },
				DateParseHandling = DateParseHandling.None,
				NullValueHandling = nulls,
				ObjectCreationHandling = ObjectCreationHandling.Replace,
				ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
				ReferenceLoopHandling = ReferenceLoopHandling.Ignore
			};
		}
	}

	// Properties are written only when they can also be read back (a public setter), as JsonFx does.
	internal class ReadWriteMembersResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			PropertyInfo info = member as PropertyInfo;
			if (info != null && info.GetSetMethod() == null && !member.DeclaringType.Name.Contains("AnonymousType"))
				property.ShouldSerialize = o => false;
			return property;
		}
	}

	// Values read into an object-typed place (or a Hashtable's values): objects become Dictionary<string, object>, arrays a typed array when all
	// items share one type (else object[]), whole numbers int (long when too big), other numbers double.
	internal class UntypedConverter : JsonConverter
	{
		public override bool CanWrite { get { return false; } }

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(object) || objectType == typeof(Hashtable);
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			object value = ToPlain(JToken.ReadFrom(reader));
			if (objectType == typeof(Hashtable) && value is IDictionary)
				return new Hashtable((IDictionary)value);
			return value;
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		private static object ToPlain(JToken token)
		{
			switch (token.Type)
			{
			case JTokenType.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JProperty property in ((JObject)token).Properties())
					dictionary[property.Name] = ToPlain(property.Value);
				return dictionary;
			case JTokenType.Array:
				JArray array = (JArray)token;
				object[] items = new object[array.Count];
				Type common = null;
				bool mixed = false;
				for (int i = 0; i < items.Length; i++)
				{
					items[i] = ToPlain(array[i]);
					Type type = items[i] == null ? null : items[i].GetType();
					if (i == 0)
						common = type;
					else if (type != common)
						mixed = true;
				}
				if (mixed || common == null || common == typeof(object))
					return items;
				Array typed = Array.CreateInstance(common, items.Length);
				Array.Copy(items, typed, items.Length);
				return typed;
			case JTokenType.Integer:
				object number = ((JValue)token).Value;
				if (number is long && (long)number >= int.MinValue && (long)number <= int.MaxValue)
					return (int)(long)number;
				return number;
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return ((JValue)token).Value;
			}
		}
	}
}
