using System.Collections.Generic;
using System.Reflection;
using JsonFx.Json;
using Xunit;

namespace Tests
{
	// The string table the server sends in GameService.upgrade, as DataStr reads it.
	public class StringTableTests
	{
		[Fact]
		public void NestedKeysResolveAndMissingKeysAreMarked()
		{
			// The table is the running game's too: it is put back after.
			object table = typeof(DataStr).GetProperty("instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null, null);
			FieldInfo dict = typeof(DataStr).GetField("dict", BindingFlags.NonPublic | BindingFlags.Instance);
			object kept = dict.GetValue(table);
			try
			{
				DataStr.initData(JsonReader.Deserialize<Dictionary<string, object>>(
					"{\"common\":{\"ok\":\"OK\",\"level\":\"Level {0}\"}}"));

				Assert.Equal("OK", DataStr.getString("Common.OK"));
				Assert.Equal("Level 5", DataStr.getString("common.level", 5));
				Assert.Equal("@_common.missing", DataStr.getString("common.missing"));
				Assert.Equal("@_common", DataStr.getString("common"));
			}
			finally
			{
				dict.SetValue(table, kept);
			}
		}
	}
}
