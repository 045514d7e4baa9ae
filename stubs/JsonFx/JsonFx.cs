// Stand-in for the JsonFx.Json library (not served): handed on to System.Text.Json, writing public fields and public read/write properties as JsonFx does.
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
	static class JsonFxOptions
	{
		// JsonFx skips getter-only properties (IgnoreReadOnlyProperties would still write those of collections); a property with a setter is written and read back (after or before its field, both hold the same value).
		public static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true,
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { t => { foreach (var p in t.Properties) if (p.Set == null) p.ShouldSerialize = (o, v) => false; } } } };
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonFxOptions.options);
		}
	}

	public class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonSerializer.Deserialize<T>(value, JsonFxOptions.options);
		}
	}
}
