// Part of the stand-in for the game's HTTP API server: the users' state, kept in memory while it runs
// and, when a file is named, in that file across runs.
using System.Security.Cryptography;
using System.Text.Json;

namespace GameServer;

public sealed class CharaRecord
{
	public long HighScore;
	public long Emblems;
	public bool Clear;
	/// <summary>Unlocked for this stage (game/buy_character, or cleared it).</summary>
	public bool Unlocked;
}

public sealed class StageRecord
{
	public long PlayCount;
	public long MaxEmblems;
	public long HighScore;
	public long HighScoreChara;
	public bool Clear;
	public bool Bronze, Silver, Gold;
	public SortedDictionary<int, CharaRecord> Characters = new();

	public CharaRecord Chara (int charaId)
	{
		if (!Characters.TryGetValue(charaId, out var record))
			Characters[charaId] = record = new CharaRecord();
		return record;
	}
}

/// <summary>The wait of a stage: started when the stage became the next one.</summary>
public sealed class StageWait
{
	public long WaitTime, OpenPrice, OpenEmblem;
	public long StartTime;
	public bool Unlocked;
	public int UnlockType;

	public long RestTime (long now) => Math.Max(0, StartTime + WaitTime - now);
}

public sealed class User
{
	public const int MaxHearts = 5;

	public string Uuid;
	public string UserId;
	public string UserName = "";
	public string Session = "";
	/// <summary>Server local date of the last start/login (or new_user); get_stage_list answers is_change_day 1 when today differs.</summary>
	public DateTime LoginDate;
	public long FreeGems, ChargedGems;
	/// <summary>Unix seconds when the hearts are full again (at or before now: full).</summary>
	public long LifeCureEnd;
	/// <summary>Unix seconds of the last change of the hearts.</summary>
	public long LifeChangeTime;
	/// <summary>Items 1-5 at their index (0 unused).</summary>
	public long[] Items = new long[6];
	public int NextStageIdx = 1;
	public Dictionary<int, StageRecord> Stages = new();
	public Dictionary<int, StageWait> Waits = new();
	/// <summary>Characters unlocked on all stages (shop 30+id).</summary>
	public SortedSet<int> UnlockedCharacters = new();
	public SortedSet<int> FreeCharacters = new();
	public string TakeoverPass = "";
	public long TakeoverLimit;
	/// <summary>purchaseToken and orderId values already credited.</summary>
	public HashSet<string> GrantedPurchases = new();
	public HashSet<string> AdTokens = new();
	public Dictionary<int, int> TotalBuys = new();
	public Dictionary<int, int> DayBuys = new();
	public DateTime DayBuysDate;

	public long Gems => FreeGems + ChargedGems;

	/// <summary>Takes the price, free gems first; false (and nothing taken) when short.</summary>
	public bool Spend (long price)
	{
		if (Gems < price)
			return false;
		long free = Math.Min(FreeGems, price);
		FreeGems -= free;
		ChargedGems -= price - free;
		return true;
	}

	/// <summary>Hearts now: one heart cures per cureSeconds until LifeCureEnd.</summary>
	public int Hearts (long now, long cureSeconds)
	{
		if (LifeCureEnd <= now)
			return MaxHearts;
		long missing = (LifeCureEnd - now + cureSeconds - 1) / cureSeconds;
		return (int)Math.Max(0, MaxHearts - missing);
	}

	public void SetHearts (int hearts, long now, long cureSeconds)
	{
		hearts = Math.Clamp(hearts, 0, MaxHearts);
		LifeCureEnd = now + (MaxHearts - hearts) * cureSeconds;
		LifeChangeTime = now;
	}

	/// <summary>Adds (or with a negative count takes) hearts, keeping the cure already under way.</summary>
	public void AddHearts (int count, long now, long cureSeconds)
	{
		LifeCureEnd = Math.Max(LifeCureEnd, now) - count * cureSeconds;
		if (LifeCureEnd < now)
			LifeCureEnd = now;
		LifeChangeTime = now;
	}

	public StageRecord Stage (int stageIdx)
	{
		if (!Stages.TryGetValue(stageIdx, out var record))
			Stages[stageIdx] = record = new StageRecord();
		return record;
	}

	public long TotalEmblems => Stages.Values.Sum(s => s.MaxEmblems);
}

/// <summary>Every user, and the settings and clock they are served with. Lock it while changing it from outside.</summary>
public sealed class UserStore
{
	public Settings Settings;
	/// <summary>The server's clock; a test may replace it.</summary>
	public Func<DateTimeOffset> Clock = () => DateTimeOffset.Now;
	public readonly Dictionary<string, User> Users = new();
	public long NextUserId = 100001;

	/// <summary>The file the users are kept in (GAME_SERVER_STORE), or null to keep them in memory only.</summary>
	public string FilePath;
	string written;

	sealed class Saved
	{
		public long NextUserId;
		public Dictionary<string, User> Users;
	}

	static readonly JsonSerializerOptions fileOptions = new() { IncludeFields = true };

	public UserStore (Settings settings)
	{
		Settings = settings;
	}

	/// <summary>Reads the users and the next user id from the file, when there is one.</summary>
	public void Load ()
	{
		if (FilePath == null || !File.Exists(FilePath))
			return;
		var saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(FilePath), fileOptions);
		foreach (var pair in saved.Users)
			Users[pair.Key] = pair.Value;
		NextUserId = saved.NextUserId;
	}

	/// <summary>Writes the users and the next user id to the file, when they changed since the last write.</summary>
	public void Save ()
	{
		if (FilePath == null)
			return;
		string text = JsonSerializer.Serialize(new Saved { NextUserId = NextUserId, Users = Users }, fileOptions);
		if (text != written)
			File.WriteAllText(FilePath, written = text);
	}

	public long Now => Clock().ToUnixTimeSeconds();
	public DateTime Today => Clock().ToLocalTime().Date;

	public User ByUuid (string uuid) => uuid != null && Users.TryGetValue(uuid, out var user) ? user : null;
	public User ByUserId (string userId) => Users.Values.FirstOrDefault(u => u.UserId == userId);
	public User BySession (string session) => string.IsNullOrEmpty(session) ? null : Users.Values.FirstOrDefault(u => u.Session == session);

	public int Hearts (User user) => user.Hearts(Now, Settings.HeartCureSeconds);
	public void SetHearts (User user, int hearts) => user.SetHearts(hearts, Now, Settings.HeartCureSeconds);
	public void AddHearts (User user, int count) => user.AddHearts(count, Now, Settings.HeartCureSeconds);

	public User NewUser ()
	{
		var s = Settings;
		var user = new User {
			Uuid = Guid.NewGuid().ToString(),
			UserId = (NextUserId++).ToString(),
			UserName = s.NewUserName,
			FreeGems = s.NewUserFreeGems,
			ChargedGems = s.NewUserChargedGems,
			FreeCharacters = new SortedSet<int>(s.FreeCharacters),
		};
		for (int i = 1; i <= 5 && i <= s.NewUserItems.Length; i++)
			user.Items[i] = s.NewUserItems[i - 1];
		SetHearts(user, s.NewUserHearts);
		ReachStage(user, 1);
		Users[user.Uuid] = user;
		return user;
	}

	/// <summary>A new session for the user (the old one ends), and the login date for is_change_day.</summary>
	public void Login (User user)
	{
		user.Session = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
		user.LoginDate = Today;
	}

	/// <summary>The stage became the next one: a waiting stage starts its wait.</summary>
	public void ReachStage (User user, int stageIdx)
	{
		user.NextStageIdx = stageIdx;
		var wait = Settings.StageWaits.FirstOrDefault(w => w.Stage == stageIdx);
		if (wait != null && !user.Waits.ContainsKey(stageIdx))
			PutInWait(user, stageIdx, wait.WaitTime, wait.OpenPrice, wait.OpenEmblem);
	}

	/// <summary>Puts a stage into waiting from now (also for tests).</summary>
	public StageWait PutInWait (User user, int stageIdx, long waitTime, long openPrice, long openEmblem)
	{
		return user.Waits[stageIdx] = new StageWait { WaitTime = waitTime, OpenPrice = openPrice, OpenEmblem = openEmblem, StartTime = Now };
	}

	/// <summary>Purchases of a shop good today.</summary>
	public int DayBuys (User user, int idx)
	{
		if (user.DayBuysDate != Today) {
			user.DayBuys.Clear();
			user.DayBuysDate = Today;
		}
		return user.DayBuys.GetValueOrDefault(idx);
	}
}
