// Part of the stand-in for the game's HTTP API server: the APIs, routed on data.api.
using System.Text.Json;

namespace GameServer;

/// <summary>A refusal answered with an HTTP 8xx status and error.message.</summary>
public sealed class Refusal (int status, string message) : Exception(message)
{
	public int Status { get; } = status;
}

public sealed record Reply (int Status, string Message, Dictionary<string, object> Contents, string Session);

public static class Api
{
	const string GemsShort = "金のつちくれが足りません。";
	const int CharacterCount = 21;

	/// <summary>Runs one call; the caller holds the store's lock.</summary>
	public static Reply Handle (UserStore store, string api, JsonElement p, string cookieSession)
	{
		var c = new Call { Store = store, S = store.Settings, P = p };
		c.User = store.BySession(cookieSession);
		c.Session = c.User != null ? cookieSession : "";
		try {
			if (store.Settings.Maintenance)
				throw new Refusal(880, store.Settings.MaintenanceMessage);
			var contents = Run(c, api.Trim('/'));
			return new Reply(200, null, contents, c.Session);
		} catch (Refusal r) {
			return new Reply(r.Status, r.Message, new(), c.Session);
		}
	}

	sealed class Call
	{
		public UserStore Store;
		public Settings S;
		public JsonElement P;
		public User User;
		public string Session;
		public long Now => Store.Now;

		public long Int (string name)
		{
			if (P.ValueKind != JsonValueKind.Object || !P.TryGetProperty(name, out var v))
				return 0;
			return v.ValueKind switch {
				JsonValueKind.Number => v.TryGetInt64(out long l) ? l : (long)v.GetDouble(),
				JsonValueKind.String => long.TryParse(v.GetString(), out long l) ? l : 0,
				JsonValueKind.True => 1,
				_ => 0,
			};
		}

		public string Str (string name)
		{
			if (P.ValueKind != JsonValueKind.Object || !P.TryGetProperty(name, out var v))
				return "";
			return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetRawText() : "";
		}

		public User NeedUser () => User ?? throw new Refusal(899, "セッションが切れました。タイトルに戻ります。");

		public void Spend (long price)
		{
			if (!User.Spend(price))
				throw new Refusal(800, GemsShort);
		}

		/// <summary>A stage the user has reached.</summary>
		public int Stage ()
		{
			int stage = (int)Int("stage_idx");
			if (stage < 1 || stage > S.StageCount || stage > User.NextStageIdx)
				throw new Refusal(800, "このステージはまだ遊べません。");
			return stage;
		}

		public int Chara ()
		{
			int chara = (int)Int("character_idx");
			if (chara < 1 || chara > CharacterCount)
				throw new Refusal(800, "キャラクターが正しくありません。");
			return chara;
		}
	}

	static Dictionary<string, object> Run (Call c, string api)
	{
		switch (api) {
		case "check_maintenance":
			return new();
		case "start/new_user":
			return NewUser(c);
		case "start/login":
			return Login(c);
		case "start/takeover":
			return Takeover(c);
		case "contact/privacy":
			return new() { ["text"] = c.S.ContactPrivacy };
		case "contact/kiyaku":
			return new() { ["text"] = c.S.ContactKiyaku };
		case "contact/tokusho":
			return new() { ["text"] = c.S.ContactTokusho };
		}
		var u = c.NeedUser();
		switch (api) {
		case "user/get_takeover_info":
			return new() { ["takeover_time_limit"] = u.TakeoverLimit };
		case "user/set_takeover_pass":
			return SetTakeoverPass(c);
		case "game/initialize":
			return new() { ["user_base"] = UserBase(c), ["shops"] = Shops(c), ["information"] = c.S.Information.Select(News).ToList() };
		case "game/get_stage_list":
			if (u.LoginDate != c.Store.Today)
				return new() { ["is_change_day"] = 1 };
			return new() { ["is_change_day"] = 0, ["user_base"] = UserBase(c), ["user_stages"] = UserStages(c),
				["unlocked_characters"] = u.UnlockedCharacters.ToList(), ["free_characters"] = u.FreeCharacters.ToList() };
		case "game/start":
			return StartGame(c);
		case "game/finish":
			return Finish(c);
		case "game/use_item":
			return UseItem(c);
		case "game/continue":
			c.Spend(c.S.ContinuePrice);
			return WithBase(c);
		case "game/ad_finish":
			if (!u.AdTokens.Remove(c.Str("ad_token")))
				throw new Refusal(800, "広告の報酬は受け取り済みです。");
			u.FreeGems += c.S.AdGems;
			return WithBase(c);
		case "game/ad_finish_heart":
			c.Store.AddHearts(u, 1);
			return WithBase(c);
		case "game/buy_character":
			return BuyCharacter(c);
		case "game/unlock_stage":
			return UnlockStage(c);
		case "shop/buy_item":
			return BuyItem(c);
		case "purchase/android/buy_stone":
			return BuyStone(c);
		}
		throw new Refusal(889, "不明なリクエストです。");
	}

	static Dictionary<string, object> NewUser (Call c)
	{
		var u = c.Store.NewUser();
		c.Store.Login(u);
		c.User = u;
		c.Session = u.Session;
		return new() { ["uuid"] = u.Uuid, ["user_id"] = u.UserId, ["is_create_user"] = 1 };
	}

	static Dictionary<string, object> Login (Call c)
	{
		var u = c.Store.ByUuid(c.Str("uuid")) ?? throw new Refusal(899, "ユーザー情報が見つかりません。");
		c.Store.Login(u);
		c.User = u;
		c.Session = u.Session;
		return new() { ["uuid"] = u.Uuid, ["user_id"] = u.UserId };
	}

	static Dictionary<string, object> Takeover (Call c)
	{
		var u = c.Store.ByUserId(c.Str("user_id").Trim());
		string pass = c.Str("takeover_pass");
		if (u == null || u.TakeoverPass == "" || u.TakeoverPass != pass)
			throw new Refusal(800, "ユーザIDまたは引き継ぎパスワードが違います。");
		if (u.TakeoverLimit <= c.Now)
			throw new Refusal(800, "引き継ぎパスワードの有効期限が切れています。");
		// the password is good for one takeover
		u.TakeoverPass = "";
		u.TakeoverLimit = 0;
		return new() { ["uuid"] = u.Uuid, ["user_id"] = u.UserId };
	}

	static Dictionary<string, object> SetTakeoverPass (Call c)
	{
		string pass = c.Str("takeover_pass");
		if (string.IsNullOrWhiteSpace(pass))
			throw new Refusal(800, "引き継ぎパスワードが入力されていません。");
		c.User.TakeoverPass = pass;
		c.User.TakeoverLimit = c.Now + c.S.TakeoverDays * 86400L;
		return new() { ["takeover_time_limit"] = c.User.TakeoverLimit };
	}

	static Dictionary<string, object> StartGame (Call c)
	{
		var u = c.User;
		int stage = c.Stage();
		int chara = c.Chara();
		if (u.Waits.TryGetValue(stage, out var wait) && !wait.Unlocked)
			throw new Refusal(800, "このステージは封鎖中です。");
		var record = u.Stage(stage);
		bool stageUnlocked = record.Characters.TryGetValue(chara, out var cr) && cr.Unlocked;
		if (c.S.LockedCharacters.Contains(chara) && !u.FreeCharacters.Contains(chara) && !u.UnlockedCharacters.Contains(chara) && !stageUnlocked)
			throw new Refusal(800, "このキャラクターはまだ使用出来ません。");
		if (c.Store.Hearts(u) < 1)
			throw new Refusal(800, "ハートが足りません。");
		string[] flags = { "use_item_bullet", "use_item_skill", "use_item_trophy" };
		for (int i = 0; i < 3; i++)
			if (c.Int(flags[i]) != 0 && u.Items[i + 1] < 1)
				throw new Refusal(800, "アイテムが足りません。");
		c.Store.AddHearts(u, -1);
		for (int i = 0; i < 3; i++)
			if (c.Int(flags[i]) != 0)
				u.Items[i + 1]--;
		record.PlayCount++;
		return WithBase(c);
	}

	static Dictionary<string, object> Finish (Call c)
	{
		var u = c.User;
		int stage = c.Stage();
		int chara = c.Chara();
		long score = Math.Max(0, c.Int("score"));
		long emblems = Math.Clamp(c.Int("star_num"), 0, 3);
		var r = u.Stage(stage);
		r.Clear = true;
		if (score > r.HighScore || r.HighScoreChara == 0) {
			r.HighScore = Math.Max(score, r.HighScore);
			r.HighScoreChara = chara;
		}
		r.MaxEmblems = Math.Max(r.MaxEmblems, emblems);
		r.Bronze |= c.Int("get_bronze") != 0;
		r.Silver |= c.Int("get_silver") != 0;
		r.Gold |= c.Int("get_gold") != 0;
		var cr = r.Chara(chara);
		cr.HighScore = Math.Max(cr.HighScore, score);
		cr.Emblems = Math.Max(cr.Emblems, emblems);
		cr.Clear = true;
		cr.Unlocked = true;
		TakeItem(u, 4, c.Int("use_item_fire_num"));
		TakeItem(u, 5, c.Int("use_item_bomb_num"));
		if (stage == u.NextStageIdx && stage < c.S.StageCount)
			c.Store.ReachStage(u, stage + 1);
		var contents = WithBase(c);
		contents["is_ad"] = c.S.FinishOffersAd ? 1 : 0;
		contents["ad_token"] = "";
		if (c.S.FinishOffersAd) {
			string token = Guid.NewGuid().ToString("N");
			u.AdTokens.Add(token);
			contents["ad_token"] = token;
		}
		return contents;
	}

	static void TakeItem (User u, int item, long count)
	{
		u.Items[item] -= Math.Clamp(count, 0, u.Items[item]);
	}

	static Dictionary<string, object> UseItem (Call c)
	{
		int item = (int)c.Int("item_idx");
		if (item != 4 && item != 5)
			throw new Refusal(800, "アイテムが正しくありません。");
		TakeItem(c.User, item, c.Int("use_num"));
		return WithBase(c);
	}

	static Dictionary<string, object> BuyCharacter (Call c)
	{
		var u = c.User;
		int stage = (int)c.Int("stage_idx");
		if (stage < 1 || stage > c.S.StageCount)
			throw new Refusal(800, "ステージが正しくありません。");
		int chara = c.Chara();
		var cr = u.Stage(stage).Chara(chara);
		if (cr.Unlocked || u.UnlockedCharacters.Contains(chara))
			throw new Refusal(800, "このキャラクターは使用出来ます。");
		c.Spend(c.S.CharacterStagePrice);
		cr.Unlocked = true;
		var contents = WithBase(c);
		contents["user_stages"] = UserStages(c);
		return contents;
	}

	static Dictionary<string, object> UnlockStage (Call c)
	{
		var u = c.User;
		int stage = (int)c.Int("stage_idx");
		if (!u.Waits.TryGetValue(stage, out var wait))
			throw new Refusal(800, "このステージは封鎖されていません。");
		int type = (int)c.Int("unlock_type");
		if (!wait.Unlocked) {
			if (type == 1 && wait.RestTime(c.Now) > 0)
				throw new Refusal(800, "封鎖の解除まで時間が残っています。");
			if (type == 2)
				c.Spend(wait.OpenPrice);
			if (type == 3 && u.TotalEmblems < wait.OpenEmblem)
				throw new Refusal(800, "エンブレムが足りません。");
			if (type < 1 || type > 3)
				throw new Refusal(800, "解除方法が正しくありません。");
			wait.Unlocked = true;
			wait.UnlockType = type;
		}
		var contents = WithBase(c);
		contents["user_stages"] = UserStages(c);
		return contents;
	}

	static Dictionary<string, object> BuyItem (Call c)
	{
		var u = c.User;
		int idx = (int)c.Int("shop_idx");
		int chara = idx - c.S.CharacterShopBase;
		var contents = new Dictionary<string, object>();
		if (idx == c.S.HeartShopIdx) {
			if (c.Store.Hearts(u) >= User.MaxHearts)
				throw new Refusal(800, "ハートは満タンです。");
			c.Spend(c.S.HeartPrice);
			c.Store.SetHearts(u, User.MaxHearts);
		} else if (c.S.Shops.FirstOrDefault(g => g.Idx == idx && g.Item >= 1 && g.Item <= 5) is ShopGood good) {
			if (good.MaxBuyCount > 0 && c.Store.DayBuys(u, idx) >= good.MaxBuyCount)
				throw new Refusal(800, "本日の交換上限に達しています。");
			c.Spend(good.Price);
			u.Items[good.Item]++;
			u.DayBuys[idx] = c.Store.DayBuys(u, idx) + 1;
			u.TotalBuys[idx] = u.TotalBuys.GetValueOrDefault(idx) + 1;
		} else if (chara >= 1 && chara <= CharacterCount) {
			if (u.UnlockedCharacters.Contains(chara))
				throw new Refusal(800, "このキャラクターは解放済みです。");
			c.Spend(c.S.CharacterPriceOf(chara));
			u.UnlockedCharacters.Add(chara);
			contents["unlocked_characters"] = u.UnlockedCharacters.ToList();
		} else {
			throw new Refusal(800, "この商品は交換出来ません。");
		}
		contents["user_base"] = UserBase(c);
		contents["shops"] = Shops(c);
		return contents;
	}

	static Dictionary<string, object> BuyStone (Call c)
	{
		var u = c.User;
		string signature = c.Str("signature"), data = c.Str("purchase_data");
		string product, order, token;
		long state;
		try {
			using var doc = JsonDocument.Parse(data);
			var root = doc.RootElement;
			string Get (string name) => root.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
			product = Get("productId");
			order = Get("orderId");
			token = Get("purchaseToken");
			state = root.TryGetProperty("purchaseState", out var s) && s.ValueKind == JsonValueKind.Number ? s.GetInt64() : 0;
		} catch (Exception) {
			throw new Refusal(800, "購入情報が正しくありません。");
		}
		if (signature == "" || (token == "" && order == "") || state != 0)
			throw new Refusal(800, "購入情報が正しくありません。");
		if (!c.S.Products.TryGetValue(product, out int gems))
			throw new Refusal(800, "不明な商品です。");
		bool Granted (string key) => key != "" && c.Store.Users.Values.Any(x => x.GrantedPurchases.Contains(key));
		if (Granted(token) || Granted(order))
			throw new Refusal(800, "この購入は付与済みです。");
		u.ChargedGems += gems;
		foreach (var key in new[] { token, order })
			if (key != "")
				u.GrantedPurchases.Add(key);
		var contents = WithBase(c);
		contents["signature"] = signature;
		contents["purchase_data"] = data;
		return contents;
	}

	static Dictionary<string, object> WithBase (Call c) => new() { ["user_base"] = UserBase(c) };

	static Dictionary<string, object> UserBase (Call c)
	{
		var u = c.User;
		long now = c.Now;
		var userBase = new Dictionary<string, object> {
			["user_id"] = u.UserId,
			["user_name"] = u.UserName,
			["next_stage_idx"] = u.NextStageIdx,
			["free_stone_num"] = u.FreeGems,
			["charge_stone_num"] = u.ChargedGems,
			["life_num"] = c.Store.Hearts(u),
			["life_change_time"] = u.LifeChangeTime,
			["life_cure_end_time"] = Math.Max(u.LifeCureEnd, now),
			["life_cure_time"] = c.S.HeartCureSeconds,
			["item1_num"] = u.Items[1],
			["item2_num"] = u.Items[2],
			["item3_num"] = u.Items[3],
			["item4_num"] = u.Items[4],
			["item5_num"] = u.Items[5],
		};
		// the client reads current_time only while hearts are curing; full hearts send none
		if (c.Store.Hearts(u) < User.MaxHearts)
			userBase["current_time"] = now;
		return userBase;
	}

	static List<object> Shops (Call c)
	{
		var u = c.User;
		return c.S.Shops.Select(g => (object)new Dictionary<string, object> {
			["idx"] = g.Idx,
			["shop_type"] = 1,
			["shop_name"] = g.Name,
			["price"] = g.Price,
			["display"] = g.Display,
			["rest_num_item_idx"] = g.Item,
			["max_buy_count"] = g.MaxBuyCount,
			["day_buy_count"] = c.Store.DayBuys(u, g.Idx),
			["total_buy_count"] = u.TotalBuys.GetValueOrDefault(g.Idx),
			["can_buy"] = g.MaxBuyCount == 0 || c.Store.DayBuys(u, g.Idx) < g.MaxBuyCount ? 1 : 0,
		}).ToList();
	}

	static object News (NewsItem n) => new Dictionary<string, object> {
		["idx"] = n.Idx, ["title"] = n.Title, ["infomation_type"] = n.InfomationType, ["image_url"] = n.ImageUrl,
	};

	static List<object> UserStages (Call c)
	{
		var u = c.User;
		var list = new List<object>();
		for (int i = 1; i <= c.S.StageCount; i++) {
			var r = u.Stages.GetValueOrDefault(i) ?? new StageRecord();
			var stage = new Dictionary<string, object> {
				["stage_idx"] = i,
				["characters"] = r.Characters.Select(kv => new[] { kv.Key, kv.Value.HighScore, kv.Value.Emblems, B(kv.Value.Clear), B(kv.Value.Unlocked) }).ToList(),
				["stage_data"] = new[] { r.PlayCount, r.MaxEmblems, r.HighScore, r.HighScoreChara, B(r.Clear) },
				["trophy"] = new[] { B(r.Bronze), B(r.Silver), B(r.Gold) },
				["is_wait"] = 0,
			};
			if (u.Waits.TryGetValue(i, out var w)) {
				stage["is_wait"] = 1;
				stage["wait_data"] = new Dictionary<string, object> {
					["wait_time"] = w.WaitTime, ["open_price"] = w.OpenPrice, ["open_emblem"] = w.OpenEmblem, ["rest_time"] = w.RestTime(c.Now),
					["wait_start_time"] = w.StartTime, ["is_unlock"] = B(w.Unlocked), ["unlock_type"] = w.UnlockType,
				};
			}
			list.Add(stage);
		}
		return list;
	}

	static long B (bool value) => value ? 1 : 0;
}
