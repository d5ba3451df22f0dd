using System;

public static class UnixTime
{
	/// <summary>
	/// Unix time の定義の 1970/1/1.
	/// </summary>
	private static readonly DateTime UNIX_EPOCH = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	
	/// <summary>
	/// 現在のunixタイムを取得
	/// </summary>
	/// <returns>The now.</returns>
	public static long Now()
	{
		return FromDateTime (DateTime.UtcNow);
	}
	
	/// <summary>
	/// unixtimeをDate型に変換
	/// </summary>
	/// <returns>The unix time.</returns>
	/// <param name="unixTime">Unix time.</param>
	public static DateTime FromUnixTime (long unixTime)
	{
		// The result is converted to local time. FromDateTime converts back with ToUniversalTime,
		// so the round trip gives the same seconds.
		return UNIX_EPOCH.AddSeconds (unixTime).ToLocalTime ();
	}

	/// <summary>
	/// Date型をunixタイムに変換します
	/// </summary>
	/// <returns>The unix time.</returns>
	/// <param name="dateTime">UTC DateTime.</param>
	public static long FromDateTime (DateTime dateTime)
	{
		TimeSpan span = dateTime.ToUniversalTime () - UNIX_EPOCH;

		// The cast truncates toward zero and drops fractional seconds, so 1.9 s after the epoch
		// gives 1.
		return (long)span.TotalSeconds;
	}
}
