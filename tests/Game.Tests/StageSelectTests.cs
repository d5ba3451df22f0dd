using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class StageSelectTests
	{
		/// <summary>
		/// Stage nodes sit under this prefix by stage number: List + "1", List + "2" and so on.
		/// </summary>
		const string List = "Canvas/StageListRoot/StageListScrollView/Node0/DynamicRoot/";
		const string Select = "Canvas/CharacterSelectRoot/";

		/// <summary>At stage select, with no news from the server (unless the test sends some).</summary>
		static string Sprite(Play p, string path) { return p.Find(path).GetComponent<Image>().sprite.name; }
		/// <summary>
		/// Lit emblems and trophies are tinted white, and unlit ones are some other colour.
		/// </summary>
		static Color Tint(Play p, string path) { return p.Find(path).GetComponent<Image>().color; }
		static bool On(Play p, string path) { return p.Find(path).GetComponent<Toggle>().isOn; }
		static SceneStrideData Stride(Play p) { return p.Find("SceneStrideData").GetComponent<SceneStrideData>(); }

		[Fact]
		public void StageListShowsReachedStagesTheNewOneAndEmblems()
		{
			// With NextStageIdx at 2, stage 1 shows as cleared, stage 2 as new and stage 3 as not
			// yet reachable. MaxEmblems 2 lights silver but not gold.
			using (Play p = new Play().AtStageSelect(u => { u.NextStageIdx = 2; u.Stage(1).Clear = true; u.Stage(1).MaxEmblems = 2; }))
			{
				Assert.Equal("B-1F", p.Text(List + "1/ValidClick/Text"));
				Assert.NotNull(p.Find(List + "1/ValidClick/ClearImage"));
				Assert.NotNull(p.Find(List + "1/ValidClick/EmblemRootImage/SEImage"));
				Assert.Null(p.Find(List + "1/ValidClick/EmblemRootImage/GEImage"));
				Assert.NotNull(p.Find(List + "2/ValidClick/NewImage"));
				Assert.NotNull(p.Find(List + "3/InvalidClick"));

				// Tapping a stage that is not yet reached opens no character select.
				p.Run("tap 3", "wait 1.5");
				Assert.Null(p.Find("Canvas/CharacterSelectRoot"));
			}
		}

		[Fact]
		public void DayChangeOnTheNextStageListGoesBackToTheTitle()
		{
			using (Play p = new Play().AtStageSelect())
			{
				// Setting the login date a day back makes the next stage list see a new day.
				lock (Play.Server) p.User.LoginDate = p.User.LoginDate.AddDays(-1);
				p.Run("tap MenuButton", "tap AdvSelectButton", "wait 3", "tap BackButton", "wait 4");
				Assert.Equal("日付が変わったのでタイトルに戻ります", p.Popup);

				p.Run("tap ButtonC", "wait 1");
				Assert.Equal("TitleScene", p.Scene);
			}
		}

		[Fact]
		public void NewsShowsEachTitleUntilClosed()
		{
			using (Play p = new Play().AtStageSelect(news: true))
			{
				Assert.Equal("サービスを開始しました", p.Text("Canvas/NewsRoot/TitleText"));
				// While news is open, taps on the stage list are blocked.
				Assert.StartsWith("tap on 1 blocked", p.Run("tap 1"));

				p.Run("tap Canvas/NewsRoot/CloseButton", "wait 0.1");
				Assert.Equal("アイテム交換所のお知らせ", p.Text("Canvas/NewsRoot/TitleText"));
				p.Run("tap Canvas/NewsRoot/CloseButton", "wait 0.1");
				Assert.Null(p.Find("Canvas/NewsRoot"));
			}
		}

		[Fact]
		public void StageOpensItsCharacterSelectWithRuleScoreAndEmblems()
		{
			// HighScoreChara 2 is shown as Kanade, the same id Chara(2) unlocks below.
			using (Play p = new Play().AtStageSelect(u => { StageRecord r = u.Stage(1); r.Clear = true; r.HighScore = 1234; r.HighScoreChara = 2; r.MaxEmblems = 2; r.Gold = true; u.NextStageIdx = 2; }))
			{
				p.Run("tap 1", "wait 1.5");

				Assert.Equal("B-1F", p.Text(Select + "StageNumberText"));
				Assert.Equal("全てのカギを回収せよ", p.Text(Select + "StageRuleText"));
				Assert.Equal("+スコア1000以上", p.Text(Select + "StageSubRuleText"));
				Assert.Equal("1234", p.Text(Select + "HighScoreText"));
				Assert.Equal("Kanade", Sprite(p, Select + "HighScoreCharaImage"));
				Assert.Equal(Color.white, Tint(p, Select + "TrophyGoldImage"));
				Assert.NotEqual(Color.white, Tint(p, Select + "TrophySilverImage"));
				Assert.Equal(Color.white, Tint(p, Select + "EmblemSilverImage"));
				Assert.NotEqual(Color.white, Tint(p, Select + "EmblemGoldImage"));
				// No scene change may start on its own while the character select is open.
				Assert.Null(p.Find("Canvas/ChangeSceneFilterRoot"));
			}
		}

		[Fact]
		public void ChosenCharacterShowsItsImageStarsAndGoOrUnlock()
		{
			using (Play p = new Play().AtStageSelect(u => u.Stage(1).Clear = true))
			{
				// The last selected character is saved locally, and the character select starts on
				// it.
				SaveData.SaveBasic(new Dictionary<string, object> { { "LastSelectedCharacterId", (int)CharacterData.Id.Kanade } }, SaveData.Type.Temp);
				p.Run("tap 1", "wait 1.5");
				const string info = Select + "SelectedCharacterInfo/";
				Assert.Equal("Kanade", Sprite(p, info + "SelectedCharacterImage"));
				Assert.Equal("Kanade", Sprite(p, info + "SkillImage"));
				Assert.Equal("star_one", Sprite(p, info + "LifeStar/Third"));
				Assert.Equal("star_half", Sprite(p, info + "VolStar/First"));
				Assert.Equal("star_zero", Sprite(p, info + "VolStar/Second"));
				Assert.NotNull(p.Find(Select + "GoStageButton"));

				p.Run("tap CharacterButton", "tap Akame");
				Assert.Equal("Akame", Sprite(p, info + "SelectedCharacterImage"));
				// A locked character replaces Go with the unlock button. Picking a character also
				// closes the list.
				Assert.Null(p.Find(Select + "GoStageButton"));
				Assert.NotNull(p.Find(Select + "UnlockCharacterButton"));
				Assert.Null(p.Find(Select + "CharacterListRoot"));
			}
		}

		[Fact]
		public void CharacterUnlockedForOneStageForGems()
		{
			using (Play p = new Play().AtStageSelect())
			{
				p.Run("tap 1", "wait 1.5", "tap CharacterButton", "tap Kanade", "tap UnlockCharacterButton");
				Assert.Equal("6個", p.Text("Canvas/CharacterUnlockRoot/SingleUnlockText"));

				p.Run("tap SingleUnlockButton", "tap ButtonR", "wait 0.5");
				Assert.Equal("金のつちくれを6個消費してステージ1でかなでを使用出来るようにしました。", p.Popup);
				p.Run("tap ButtonC");
				// The starting 50 gems minus 6 for one stage leaves 44.
				Assert.Equal(44, Play.Read(() => p.User.Gems));
				Assert.True(Play.Read(() => p.User.Stage(1).Chara(2).Unlocked));
				Assert.Equal("44", p.Text("GemCountText"));
				Assert.Null(p.Find("Canvas/CharacterUnlockRoot"));
				Assert.NotNull(p.Find(Select + "GoStageButton"));
			}
		}

		[Fact]
		public void CharacterUnlockedForAllStagesAndTooFewGemsOfferTheGemShop()
		{
			using (Play p = new Play().AtStageSelect(u => u.FreeGems = 450))
			{
				p.Run("tap 1", "wait 1.5", "tap CharacterButton", "tap Kanade", "tap UnlockCharacterButton", "tap FullUnlockButton", "tap ButtonR", "wait 0.5", "tap ButtonC");
				// 450 gems minus the all-stage unlock leaves 50.
				Assert.Equal(50, Play.Read(() => p.User.Gems));
				Assert.Contains(2, Play.Read(() => p.User.UnlockedCharacters.ToList()));
				Assert.NotNull(p.Find(Select + "GoStageButton"));

				p.Run("tap CharacterButton", "tap Akame", "tap UnlockCharacterButton");
				// 600 is more than the 50 gems held, so the single unlock cannot be tapped and the
				// full one offers the shop. Gems stay at 50.
				Assert.Equal("600個", p.Text("Canvas/CharacterUnlockRoot/FullUnlockText"));
				Assert.StartsWith("tap on SingleUnlockButton blocked", p.Run("tap SingleUnlockButton"));
				p.Run("tap FullUnlockButton");
				Assert.Equal("金のつちくれが足りません。 金のつちくれの購入画面を開きますか？", p.Popup);
				p.Run("tap ButtonR");
				Assert.NotNull(p.Find("Canvas/BuyGemListRoot"));
				Assert.Equal(50, Play.Read(() => p.User.Gems));
			}
		}

		[Fact]
		public void WaitingStageUnlockedWithGems()
		{
			using (Play p = new Play().AtStageSelect(u => Play.Server.ReachStage(u, 3)))
			{
				Assert.NotNull(p.Find(List + "3/ValidClick/UnlockImage"));
				p.Run("tap 3");
				// The time left is HH:MM:SS and always under two hours.
				Assert.Matches(@"^0[01]:\d\d:\d\d$", p.Text("Canvas/StageUnlockRoot/Time/Text"));
				Assert.Equal("獲得0/必要6", p.Text("Canvas/StageUnlockRoot/Emblem/Text"));
				Assert.Equal("30", p.Text("Canvas/StageUnlockRoot/Gem/Text"));

				p.Run("tap Canvas/StageUnlockRoot/Gem", "tap ButtonR", "wait 0.5");
				Assert.Equal("ステージの封鎖を解除しました。", p.Popup);
				p.Run("tap ButtonC");
				// Unlocking with gems costs 30: 50 − 30 = 20.
				Assert.Equal(20, Play.Read(() => p.User.Gems));
				Assert.Null(p.Find(List + "3/ValidClick/UnlockImage"));
				p.Run("tap 3", "wait 1.5");
				Assert.Equal("B-3F", p.Text(Select + "StageNumberText"));
			}
		}

		[Fact]
		public void ServerDecidesTimeAndEmblemUnlocks()
		{
			using (Play p = new Play().AtStageSelect(u => Play.Server.ReachStage(u, 3)))
			{
				p.Run("tap 3", "tap Canvas/StageUnlockRoot/Time", "wait 0.5");
				Assert.Equal("封鎖の解除まで時間が残っています。", p.Popup);
				p.Run("tap ButtonC", "tap Canvas/StageUnlockRoot/Emblem", "wait 0.5");
				Assert.Equal("エンブレムが足りません。", p.Popup);

				// Moving the server clock two hours on lets the time unlock pass, and the server
				// records UnlockType 1.
				lock (Play.Server) Play.Server.Clock = () => DateTimeOffset.Now.AddHours(2);
				p.Run("tap ButtonC", "tap Canvas/StageUnlockRoot/Time", "wait 0.5");
				Assert.Equal("ステージの封鎖を解除しました。", p.Popup);
				Assert.Equal(1, Play.Read(() => p.User.Waits[3].UnlockType));
			}
		}

		[Fact]
		public void BoostersShowStockAndSwitchOnOnlyWithStock()
		{
			// Items 1 to 3 are the bullet, skill and trophy boosters. With no stock the count
			// shows "+", and a stock of 120 shows as 99.
			using (Play p = new Play().AtStageSelect(u => { u.Items[1] = 0; u.Items[2] = 2; u.Items[3] = 120; }))
			{
				p.Run("tap 1", "wait 1.5");
				Assert.Equal("+", p.Text(Select + "BulletPlusToggle/RestBg/RestNum"));
				Assert.Equal("2", p.Text(Select + "SkillPlusToggle/RestBg/RestNum"));
				Assert.Equal("99", p.Text(Select + "TrophyPlusToggle/RestBg/RestNum"));

				p.Run("tap SkillPlusToggle", "tap BulletPlusToggle", "wait 0.1");
				Assert.True(On(p, Select + "SkillPlusToggle") && Stride(p).UseSkillPlus);
				// A booster with no stock stays off and opens the item shop instead.
				Assert.False(On(p, Select + "BulletPlusToggle") || Stride(p).UseBulletPlus);
				Assert.NotNull(p.Find("Canvas/BuyItemListRoot"));
			}
		}

		[Fact]
		public void GoStartsTheStageWithCharacterAndBooster()
		{
			using (Play p = new Play().AtStageSelect(u => u.Stage(1).Clear = true))
			{
				p.Run("tap 1", "wait 1.5", "tap CharacterButton", "tap Hinata", "tap BulletPlusToggle", "tap GoStageButton", "wait 1.5");

				Assert.Equal("StageCommon", p.Scene);
				// Starting a stage spends one of the five hearts: 5 − 1 = 4.
				Assert.Equal(4, Play.Read(() => Play.Server.Hearts(p.User)));
				Assert.Equal(2, Play.Read(() => p.User.Items[1]));
				Assert.Equal(1, Play.Read(() => p.User.Stage(1).PlayCount));
				// The saved id reads back as a long, hence the cast.
				Assert.Equal((long)CharacterData.Id.Hinata, SaveData.LoadFileKey(SaveData.Type.Temp, "LastSelectedCharacterId").data["LastSelectedCharacterId"]);
			}
		}

		[Fact]
		public void NoHeartsStartsNothingAndAStoryComesBeforeItsStage()
		{
			// With no hearts, Go starts nothing. Stage 2 is reached but not cleared, so its story
			// plays before it.
			using (Play p = new Play().AtStageSelect(u => { Play.Server.SetHearts(u, 0); u.NextStageIdx = 2; }))
			{
				p.Run("tap 2", "wait 1.5", "tap GoStageButton", "wait 1.5");
				Assert.Equal("ハートが足りません。", p.Popup);
				p.Run("tap ButtonC");
				Assert.Null(p.Find("Canvas/ChangeSceneFilterRoot"));

				p.Run("tap HeartChargeButton", "tap ButtonR", "wait 0.5", "tap ButtonC", "tap GoStageButton", "wait 1.5");
				Assert.Equal("AdvScene", p.Scene);
				Assert.Equal(1, Stride(p).AdvPartId);
				Assert.Equal("StageCommon", Stride(p).NextSceneName);
			}
		}

		[Fact]
		public void MenuBarShowsHeartsCureTimeAndGems()
		{
			using (Play p = new Play().AtStageSelect(u => { Play.Server.SetHearts(u, 3); u.ChargedGems = 12; }))
			{
				Assert.Equal("3", p.Text("HeartCountText"));
				Assert.Matches(@"^\d\d:\d\d$", p.Text("HeartCureRestTimeText"));
				// Free and charged gems are shown together: 50 + 12 = 62.
				Assert.Equal("62", p.Text("GemCountText"));
			}
		}

		[Fact]
		public void MenuPanelsOpenAndCloseAndTitleGoesBack()
		{
			using (Play p = new Play().AtStageSelect())
			{
				p.Run("tap MenuButton", "tap RecordButton");
				Assert.NotNull(p.Find("Canvas/RecordRoot"));
				// Opening another menu panel closes the one already open.
				p.Run("tap Canvas/RecordRoot/CloseButton", "tap OtherButton");
				Assert.Null(p.Find("Canvas/RecordRoot"));
				Assert.NotNull(p.Find("Canvas/OtherRoot"));
				p.Run("tap HomeButton");
				Assert.Null(p.Find("Canvas/MenuRoot"));
				Assert.Null(p.Find("Canvas/OtherRoot"));

				p.Run("tap MenuButton", "tap TitleButton", "wait 1.5");
				Assert.Equal("TitleScene", p.Scene);
			}
		}

		[Fact]
		public void CreditsContactTextsAndTheLink()
		{
			using (Play p = new Play().AtStageSelect())
			{
				p.Run("tap MenuButton", "tap OtherButton", "tap CreditButton");
				Assert.Contains("フォントワークス", p.Popup);
				p.Run("tap ButtonC");
				Settings s = Play.Server.Settings;
				// The three contact texts come from the server's settings, not from the client.
				foreach ((string button, string text) in new[] { ("PrivacyPolicyButton", s.ContactPrivacy), ("UserTermsButton", s.ContactKiyaku), ("TokushoButton", s.ContactTokusho) })
				{
					p.Run("tap " + button, "wait 0.5");
					Assert.Equal(text, p.Popup);
					p.Run("tap ButtonC");
				}

				string opened = null;
				Action<string> open = url => opened = url;
				// The handler is removed in finally so a failed tap cannot leave it attached for
				// other tests.
				Application.UrlOpened += open;
				try { p.Run("tap WebButton"); }
				finally { Application.UrlOpened -= open; }
				Assert.Equal(Host.StageSelectScenes.Url, opened);
			}
		}

		[Fact]
		public void RecordCountsTrophiesAndEmblemsPerCharacter()
		{
			using (Play p = new Play().AtStageSelect(u => { u.Stage(1).Gold = u.Stage(1).Bronze = u.Stage(2).Bronze = true; u.Stage(1).Chara(1).Emblems = 3; u.Stage(2).Chara(1).Emblems = 1; u.Stage(2).Chara(2).Emblems = 2; }))
			{
				p.Run("tap MenuButton", "tap RecordButton");
				const string c = "Canvas/RecordRoot/ScrollView/Content/";
				Assert.Equal("1／210", p.Text(c + "TrophyNode/Gold/Text"));
				Assert.Equal("0／210", p.Text(c + "TrophyNode/Silver/Text"));
				Assert.Equal("2／210", p.Text(c + "TrophyNode/Bronze/Text"));
				// Chara(1) emblems count under Yuri, 3 + 1 = 4, and Chara(2) under Kanade, 2. Each
				// is out of 630 = 3 × 210.
				Assert.Equal("4／630", p.Text(c + "Yuri/Text"));
				Assert.Equal("2／630", p.Text(c + "Kanade/Text"));
				Assert.NotNull(p.Find(c + "Nyuri"));
			}
		}

		[Fact]
		public void CustomBgmReadsAndSavesItsToggles()
		{
			using (Play p = new Play().AtStageSelect())
			{
				Dictionary<string, object> saved = new Dictionary<string, object> { { "CBGM_USE", "1" } };
				// CBGM_0 to CBGM_6 are saved as "0", except CBGM_1.
				for (int i = 0; i < 7; i++) saved["CBGM_" + i] = i == 1 ? "1" : "0";
				SaveData.SaveBasic(saved, SaveData.Type.CustomBGM);
				p.Run("tap MenuButton", "tap CustomBGMButton");
				const string root = "Canvas/CustomBGMRoot/";
				Assert.True(On(p, root + "MainToggle") && On(p, root + "MusicToggleRoot/MusicToggle_1"));
				Assert.False(On(p, root + "MusicToggleRoot/MusicToggle_0"));
				Assert.Equal("Crow Song", p.Text(root + "MusicToggleRoot/MusicToggle_0/Label"));

				p.Run("tap MainToggle", "tap MusicToggle_0", "tap " + root + "CloseButton");
				Dictionary<string, object> now = SaveData.LoadFile(SaveData.Type.CustomBGM).data;
				// Toggling flips CBGM_USE off and CBGM_0 on, and CBGM_1 is kept. The save happens
				// on close.
				Assert.Equal(new object[] { "0", "1", "1" }, new[] { now["CBGM_USE"], now["CBGM_0"], now["CBGM_1"] });
			}
		}

		[Fact]
		public void CustomBgmStaysClosedUntilIwasawaIsFree()
		{
			// Removing Iwasawa from the free characters keeps custom BGM locked.
			using (Play p = new Play().AtStageSelect(u => u.FreeCharacters.Remove((int)CharacterData.Id.Iwasawa)))
			{
				p.Run("tap MenuButton", "tap CustomBGMButton");
				Assert.StartsWith("この機能はまだ解放されていません。", p.Popup);
				Assert.Null(p.Find("Canvas/CustomBGMRoot"));
			}
		}

		[Fact]
		public void TakeoverPasswordIsSetAndThenTakesTheAccountOver()
		{
			using (Play p = new Play().AtStageSelect())
			{
				p.Run("tap MenuButton", "tap TakeoverButton", "wait 0.5");
				Assert.Equal(p.User.UserId, p.Text("Canvas/TakeoverRoot/UserIdText"));
				Assert.Equal("現在引き継ぎパスワードが設定されていません", p.Text("Canvas/TakeoverRoot/LimitText"));

				p.Run("type Canvas/TakeoverRoot/InputField pass1234", "tap PasswordButton", "wait 0.5");
				Assert.Equal("引き継ぎパスワードの設定に成功しました。", p.Popup);
				p.Run("tap ButtonC", "tap TakeoverButton", "wait 0.5");
				Assert.StartsWith("現在設定されているパスワードの有効期限\n", p.Text("Canvas/TakeoverRoot/LimitText"));

				JsonElement takeover = JsonDocument.Parse("{\"user_id\":\"" + p.User.UserId + "\",\"takeover_pass\":\"pass1234\"}").RootElement;
				// The takeover goes through the server API directly and must hand back the same
				// uuid.
				Reply reply = Play.Read(() => Api.Handle(Play.Server, "start/takeover", takeover, null));
				Assert.Equal(p.User.Uuid, reply.Contents["uuid"]);
			}
		}

		[Fact]
		public void HeartsRefilledWithGems()
		{
			using (Play p = new Play().AtStageSelect(u => Play.Server.SetHearts(u, 2)))
			{
				p.Run("tap HeartChargeButton");
				Assert.Equal("金のつちくれを10個消費してハートを全回復しますか？", p.Popup);
				p.Run("tap ButtonR", "wait 0.5");
				Assert.Equal("ハートを回復しました", p.Popup);
				p.Run("tap ButtonC");

				Assert.Equal(5, Play.Read(() => Play.Server.Hearts(p.User)));
				// A full refill costs 10 gems: 50 − 10 = 40, and hearts go back to 5.
				Assert.Equal(40, Play.Read(() => p.User.Gems));
				Assert.Equal("5", p.Text("HeartCountText"));
				Assert.Equal("40", p.Text("GemCountText"));
			}
		}

		[Fact]
		public void HeartAddedByWatchingAnAd()
		{
			using (Play p = new Play().AtStageSelect(u => Play.Server.SetHearts(u, 2)))
			{
				p.Run("tap HeartChargeAdButton", "wait 0.5");
				Assert.Equal("ハートを回復しました", p.Popup);
				p.Run("tap ButtonC");

				// The ad adds one heart, 2 → 3, and its button then goes away.
				Assert.Equal(3, Play.Read(() => Play.Server.Hearts(p.User)));
				Assert.Equal("3", p.Text("HeartCountText"));
				Assert.Null(p.Find("HeartChargeAdButton"));
			}
		}

		[Fact]
		public void StoryListPlaysAChapterAndGoesBack()
		{
			// With NextStageIdx at 4, three chapters are listed.
			using (Play p = new Play().AtStageSelect(u => u.NextStageIdx = 4))
			{
				p.Run("tap MenuButton", "tap AdvSelectButton", "wait 3");
				Assert.Equal("AdvSelectScene", p.Scene);
				Assert.Equal(new[] { "Chapter0", "Chapter1", "Chapter2" }, Regex.Matches(p.Run("show"), @"<(Chapter\d+)>").Select(m => m.Groups[1].Value));
				p.Run("tap BackButton", "wait 5");
				Assert.Equal("StageSelectScene", p.Scene);

				p.Run("tap MenuButton", "tap AdvSelectButton", "wait 3", "tap Button", "wait 1.5");
				Assert.Equal("AdvScene", p.Scene);
				Assert.Equal(0, Stride(p).AdvPartId);
				Assert.Equal("AdvSelectScene", Stride(p).NextSceneName);
				// A chapter played from the list is a recollection and returns to AdvSelectScene.
				Assert.True(Stride(p).IsRecollection);
			}
		}
	}
}
