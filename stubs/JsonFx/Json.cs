// Stand-in for the JsonFx.Json library (JsonReader / JsonWriter), handed on to System.Text.Json:
// public properties and public fields, names as declared (case-sensitive), enums as numbers,
// object-typed values (e.g. Dictionary<string, object>) written with their runtime types.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace JsonFx.Json
{
	static class JsonSettings
	{
		internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
		{
			IncludeFields = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString | JsonNumberHandling.AllowNamedFloatingPointLiterals,
		};
	}

	public class JsonReader
	{
		/// <summary>The object the JSON text describes; null (default) for empty or invalid text,
		/// which the callers check for.</summary>
		public static T Deserialize<T>(string value)
		{
			object o = Deserialize(value, typeof(T));
			return o == null ? default(T) : (T)o;
		}

		static object Deserialize(string value, Type type)
		{
			if (string.IsNullOrWhiteSpace(value)) return null;
			try
			{
				return JsonSerializer.Deserialize(value, type, JsonSettings.Options);
			}
			catch (JsonException)
			{
				return null;
			}
		}
	}

	public class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonSerializer.Serialize(value, value == null ? typeof(object) : value.GetType(), JsonSettings.Options);
		}
	}
}
