/*
 * Writes a string dictionary as a JSON object.
 */
using System.Collections.Generic;

public static class JsonExtension
{
	public static string toJson(this Dictionary<string, string> dic)
	{
		return JsonFx.Json.JsonWriter.Serialize(dic);
	}
}
