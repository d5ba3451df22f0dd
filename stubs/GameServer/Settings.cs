// Part of the stand-in for the game's HTTP API server: the settings, read from settings.json at start.
using System.Text.Json;

namespace GameServer;

/// <summary>A good of the item shop (shops[]): gives one of item 1-5 for its price in gems.</summary>
public sealed class ShopGood
{
	public int Idx { get; set; }
	public string Name { get; set; } = "";
	public int Item { get; set; }
	public int Price { get; set; }
	public int Display { get; set; }
	/// <summary>Purchases a day, 0 = no limit.</summary>
	public int MaxBuyCount { get; set; }
}

/// <summary>A stage that waits (is blocked) once it becomes the next stage.</summary>
public sealed class StageWaitSetting
{
	public int Stage { get; set; }
	public int WaitTime { get; set; }
	public int OpenPrice { get; set; }
	public int OpenEmblem { get; set; }
}

/// <summary>A news item (information[]).</summary>
public sealed class NewsItem
{
	public int Idx { get; set; }
	public string Title { get; set; } = "";
	public int InfomationType { get; set; }
	public string ImageUrl { get; set; } = "";
}

public sealed class Settings
{
	public bool Maintenance { get; set; }
	public string MaintenanceMessage { get; set; } = "メンテナンス中です。";
	public int StageCount { get; set; } = 8;
	public string NewUserName { get; set; } = "";
	public int NewUserFreeGems { get; set; }
	public int NewUserChargedGems { get; set; }
	public int NewUserHearts { get; set; } = 5;
	/// <summary>Items 1-5 of a new user: bullet+1, skill+1, trophy+1, flame bullet, dynamite.</summary>
	public int[] NewUserItems { get; set; } = new int[5];
	public List<int> FreeCharacters { get; set; } = new();
	/// <summary>Characters that must be unlocked (for all stages or for the stage) before game/start takes them; the rest are taken as playable.</summary>
	public List<int> LockedCharacters { get; set; } = new();
	public int HeartCureSeconds { get; set; } = 1200;
	public List<StageWaitSetting> StageWaits { get; set; } = new();
	public int HeartShopIdx { get; set; } = 1;
	public int HeartPrice { get; set; } = 10;
	public List<ShopGood> Shops { get; set; } = new();
	/// <summary>shop_idx = CharacterShopBase + character id unlocks that character on all stages.</summary>
	public int CharacterShopBase { get; set; } = 30;
	public int CharacterPrice { get; set; } = 400;
	/// <summary>All-stage prices that differ from CharacterPrice, by character id.</summary>
	public Dictionary<int, int> CharacterPrices { get; set; } = new();
	public int CharacterStagePrice { get; set; } = 6;
	public int ContinuePrice { get; set; } = 9;
	public int AdGems { get; set; } = 1;
	public bool FinishOffersAd { get; set; } = true;
	public int TakeoverDays { get; set; } = 7;
	public List<NewsItem> Information { get; set; } = new();
	public string ContactPrivacy { get; set; } = "";
	public string ContactKiyaku { get; set; } = "";
	public string ContactTokusho { get; set; } = "";
	/// <summary>Charged gems credited by purchase/android/buy_stone, by product id.</summary>
	public Dictionary<string, int> Products { get; set; } = new();

	static readonly JsonSerializerOptions options = new() {
		PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower,
		ReadCommentHandling = JsonCommentHandling.Skip,
		AllowTrailingCommas = true,
	};

	public static string DefaultPath => Path.Combine(AppContext.BaseDirectory, "settings.json");

	public static Settings Load (string path = null)
	{
		return JsonSerializer.Deserialize<Settings>(File.ReadAllText(path ?? DefaultPath), options);
	}

	public int CharacterPriceOf (int charaId)
	{
		return CharacterPrices.TryGetValue(charaId, out int price) ? price : CharacterPrice;
	}
}
