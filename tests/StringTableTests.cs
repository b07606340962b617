using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using Xunit;

namespace Tests
{
	// J1: the string table the server sends in GameService.upgrade, as DataStr reads it.
	public class StringTableTests
	{
		[Fact]
		public void NestedKeysResolveAndMissingKeysAreMarked()
		{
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
				// The game the other tests share reads the sample table: put it back.
				DataStr.initData(JsonReader.Deserialize<Dictionary<string, object>>(
					File.ReadAllText(Path.Combine(Game.Repo, "stubs/GameServer/data/include/strings.json"))));
			}
		}
	}
}
