using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void FirstLaunchOpensTheTitleWithoutAnId()
		{
			using (Play play = new Play().Boot())
			{
				play.Run("wait 2");

				Assert.Equal("TitleScene", play.Scene);
				Assert.Equal("", play.Text("Canvas/MainRoot/UserIdText"));
				Assert.Equal("Ver.1.0.4", play.Text("Canvas/MainRoot/VersionText"));
				Assert.Contains("StartButton", play.Run("show"));
			}
		}

		[Fact]
		public void SavedUserShowsItsIdOnTheTitle()
		{
			using (Play play = new Play())
			{
				// Written before Boot so the title finds this user at launch; it shows the display
				// id, not the unique id.
				SaveData.SaveBasic(new Dictionary<string, object> { { "UserUniqueId", "u-1" }, { "UserDisplayId", "1000042" } }, SaveData.Type.User);
				play.Boot();
				play.Run("wait 2");

				Assert.Contains("UserIdText \"ID:1000042\"", play.Run("show"));
			}
		}
	}
}
