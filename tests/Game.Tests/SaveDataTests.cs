using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class SaveDataTests
	{
		[Fact]
		public void SavedValuesComeBackWithIntegersAsLong()
		{
			using (new Play())
			{
				SaveData.SaveBasic(new Dictionary<string, object> { { "UserUniqueId", "u-1" }, { "UserUseItemStageId", 7 } }, SaveData.Type.User);

				LoadResult result = SaveData.LoadFileKey(SaveData.Type.User, "UserUseItemStageId");

				Assert.Equal(LoadResult.Type.Succeeded, result.type);
				// An int comes back boxed as long, so it is unboxed as long; unboxing it as int
				// would throw.
				Assert.Equal(7L, (long)result.data["UserUseItemStageId"]);
				Assert.Equal("u-1", (string)result.data["UserUniqueId"]);
			}
		}

		[Fact]
		public void MissingFileAndMissingKeyAreReportedApart()
		{
			using (new Play())
			{
				// No Temp file has been written yet in this fresh save folder.
				Assert.Equal(LoadResult.Type.NotFoundFile, SaveData.LoadFile(SaveData.Type.Temp).type);

				SaveData.SaveBasic(new Dictionary<string, object> { { "LastSelectedCharacterId", 3 } }, SaveData.Type.Temp);
				LoadResult result = SaveData.LoadFileKey(SaveData.Type.Temp, "LastSelectedStageId");

				// The file exists but lacks the key: NotFoundKey, with the file's other values
				// still in data.
				Assert.Equal(LoadResult.Type.NotFoundKey, result.type);
				Assert.NotNull(result.data);
			}
		}
	}
}
