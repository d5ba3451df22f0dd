using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class ShopTests
	{
		const string Sku = "jp.co.product.casual.abdd.gem";
		const string Goods = "Canvas/BuyItemListRoot/BuyItemListScrollView/Content";
		const string Node = Goods + "/BuyItemListNodeSource(Clone)/";

		/// <summary>
		/// User fields are read under the server's lock, as its request threads change them.
		/// </summary>
		static long Gems(Play p) { lock (Play.Server) return p.User.Gems; }
		static long Item5(Play p) { lock (Play.Server) return p.User.Items[5]; }
		static Dictionary<string, object> Record() { return SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay).data; }

		/// <summary>Runs the player's commands with the store taking payment.</summary>
		static void Paying(Action run)
		{
			// Reset in finally, since this static setting would otherwise carry over to the next
			// test.
			GoogleIAB.SetPaidForTest(true);
			try { run(); } finally { GoogleIAB.SetPaidForTest(false); }
		}

		[Fact]
		public void GemsComeOnlyFromAPaidPurchaseAfterConsentGivenOnce()
		{
			using (Play p = new Play().AtStageSelect())
			{
				p.Run("tap GemShopButton", "tap ButtonR");
				Assert.Equal("あなたは、法定代理人（親権者または成年後見人等）に同意を得ていますか？", p.Popup);
				p.Run("tap ButtonL");
				// Refusing here opens no gem list.
				Assert.Equal("こちらのサービスはご利用できません。", p.Popup);
				Assert.Null(p.Find("Canvas/BuyGemListRoot"));

				// The question comes again: a refusal is not remembered.
				p.Run("tap ButtonC", "tap GemShopButton");
				Assert.Equal("あなたは、未成年者や成年被後見人ですか？", p.Popup);
				p.Run("tap ButtonL", "wait 0.5");
				Assert.Equal("¥650", p.Text("Canvas/BuyGemListRoot/BuyGemPriceButtonRoot/Buy65Button/Text"));
				p.Run("tap Buy65Button", "wait 0.5");
				Assert.Equal("アプリ内購入に失敗しました。", p.Popup);
				// The store did not take payment, so the starting 50 gems stay.
				Assert.Equal(50, Gems(p));

				p.Run("tap ButtonC", "tap Canvas/BuyGemListRoot/CloseButton", "tap GemShopButton", "wait 0.5");
				// No question this time: the consent given once is remembered.
				Assert.Null(p.Find("PopupWindow"));
				Paying(() => p.Run("tap Buy65Button", "wait 0.5"));
				Assert.Equal("購入に成功しました。", p.Popup);
				// 50 + 65 = 115.
				Assert.Equal("115", p.Text("Canvas/MenuBarRoot/GemCountText"));
				Assert.Equal(115, Gems(p));
				Dictionary<string, object> record = Record();
				Assert.Equal(new object[] { "1", "1", Sku + "65" }, new[] { record["PGP_Consume"], record["PGP_Grant"], record["PGP_ProductId"] });
			}
		}

		[Fact]
		public void PaidPurchaseLeftUnconsumedIsConsumedAndGrantedAtTheNextLogin()
		{
			using (Play p = new Play().AtStageSelect())
			{
				// paid in the store, and the game stopped before anything was saved or consumed
				Paying(() => GoogleIAB.purchaseProduct(Sku + "300", "yurippepayload"));
				p.Run("wait 0.1", "tap GemShopButton", "tap ButtonL", "wait 0.5");
				Assert.Equal("金のつちくれ購入処理の途中で中断したデータが見つかった為、処理を再開します。", p.Popup);
				// Found on opening the shop but not consumed yet, so PGP_Consume stays "0".
				Assert.Equal("0", Record()["PGP_Consume"]);

				p.Boot().Run("wait 2", "tap StartButton");
				Assert.True(p.Until(() => p.Scene == "RecoverPurchaseScene", 10));
				p.Run("wait 0.5", "tap ButtonC", "wait 0.5");
				Assert.Equal("購入に成功しました。タイトルに戻ります。", p.Popup);
				// 50 + 300 = 350, granted at the next login.
				Assert.Equal(350, Gems(p));
				Assert.Equal("1", Record()["PGP_Grant"]);
				p.Run("tap ButtonC", "wait 3");
				Assert.Equal("TitleScene", p.Scene);
			}
		}

		[Fact]
		public void FailedGrantIsRetriedAndAReceiptAlreadyGrantedIsFinal()
		{
			using (Play p = new Play().AtStageSelect())
			{
				p.Run("tap GemShopButton", "tap ButtonL", "wait 0.5");
				// Maintenance makes the grant fail after payment, leaving PGP_Grant "0".
				lock (Play.Server) Play.Server.Settings.Maintenance = true;
				Paying(() => p.Run("tap Buy12Button", "wait 0.5"));
				Assert.Equal("ただいまメンテナンス中です。しばらくお待ちください。", p.Popup);
				Assert.Equal("0", Record()["PGP_Grant"]);
				lock (Play.Server) Play.Server.Settings.Maintenance = false;
				p.Run("tap ButtonR", "wait 0.5");
				Assert.Equal("購入に成功しました。", p.Popup);
				// The retry grants it: 50 + 12 = 62.
				Assert.Equal(62, Gems(p));

				// the game stopped before it saved the grant: the next login sends the receipt again
				LoadResult record = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
				// Setting PGP_Grant back to "0" stands for a stop before the grant was saved.
				record.data["PGP_Grant"] = "0";
				SaveData.Save(record);
				p.Boot().Run("wait 2", "tap StartButton");
				Assert.True(p.Until(() => p.Scene == "RecoverPurchaseScene", 10));
				p.Run("wait 0.5", "tap ButtonC", "wait 0.5");
				Assert.Equal("この購入は付与済みです。タイトルに戻ります。", p.Popup);
				// The server refuses a second grant of this receipt, so the gems stay 62 and the
				// flag is set.
				Assert.Equal(62, Gems(p));
				Assert.Equal("1", Record()["PGP_Grant"]);
			}
		}

		[Fact]
		public void GoodsListedByDisplayAreExchangedForGemsOrOfferTheGemShop()
		{
			// FreeGems 7 makes the gem count 7; Display 99 puts good 6 first.
			using (Play p = new Play().AtStageSelect(u => { u.FreeGems = 7; Play.Server.Settings.Shops.Find(g => g.Idx == 6).Display = 99; }))
			{
				p.Run("tap MenuButton", "tap ItemShopButton");
				Transform content = p.Find(Goods).transform;
				Assert.Equal(new[] { "shop_good6", "shop_good2", "shop_good3", "shop_good4", "shop_good5" }, Enumerable.Range(1, 5).Select(i => content.GetChild(i).Find("ItemImage").GetComponent<Image>().sprite.name));
				// Three owned, at 5 gems each.
				Assert.Equal(new[] { "3", "5" }, new[] { p.Text(Node + "OwnFrameImage/Text"), p.Text(Node + "GemFrameImage/Text") });

				p.Run("tap ExchangeButton", "tap ButtonR", "wait 0.5");
				Assert.Equal("金のつちくれ5個を消費して「ダイナマイト」と交換しました", p.Popup);
				// 7 - 5 = 2 gems, and 3 + 1 = 4 dynamite.
				Assert.Equal(new long[] { 2, 4 }, new[] { Gems(p), Item5(p) });
				p.Run("tap ButtonC", "tap ItemShopButton");
				Assert.Equal("4", p.Text(Node + "OwnFrameImage/Text"));
				Assert.Equal("2", p.Text("Canvas/MenuBarRoot/GemCountText"));

				p.Run("tap ExchangeButton");
				// 2 gems are fewer than the price of 5, so the gem shop is offered instead.
				Assert.Equal("金のつちくれが足りません。 金のつちくれ購入画面を開きますか？ 金のつちくれ所持数:2", p.Popup);
				p.Run("tap ButtonR");
				Assert.NotNull(p.Find("Canvas/BuyGemListRoot"));
				Assert.Equal(4, Item5(p));
			}
		}
	}
}
