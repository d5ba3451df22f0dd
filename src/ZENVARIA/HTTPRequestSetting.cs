namespace ZENVARIA
{
	/// <summary>
	/// HTTP通信の設定
	/// </summary>
	public class HTTPRequestSetting
	{
		/// <summary>
		/// タイムアウト(秒)
		/// </summary>
		public float defaultTimeout;
	}
}
