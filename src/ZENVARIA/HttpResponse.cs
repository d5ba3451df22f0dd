using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

namespace ZENVARIA
{
	/// <summary>
	/// Wraps a WWW result. Every accessor tolerates a null www and falls back to an empty or zero
	/// value.
	/// </summary>
	public class HttpResponse
	{
		// 外部から指定されたデコード処理
		public ResponeDecode defaultDecodeFunc;
		
		/// <summary>
		/// Www返却値
		/// </summary>
		private WWW www;
		
		/// <summary>
		/// 成功したかどうか
		/// </summary>
		private bool _isSuccess = false;
		
		/// <summary>
		/// タイムアウトしたかどうか
		/// </summary>
		private bool _isTimeOut = false;
		
		/// <summary>
		/// Status
		/// </summary>
		private int _status = 0;
		
		/// <summary>
		/// デコード後のTXT
		/// </summary>
		private string decodedResponseText;
		

		/// <summary>
		/// 初期コンストラクタ ※通信失敗時に一番有効になる
		/// </summary>
		public HttpResponse ()
		{
			// This is the only path that sets isTimeOut. status stays 0, so ResponseData treats
			// the response as a failed HTTP response.
			_isTimeOut = true;
		}
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="www">www</param>
		/// <param name="isSuccess">通信に成功したかどうか</param>
		public HttpResponse (WWW www, bool isSuccess)
		{
			// WWW保存
			this.www = www;
			
			// フラグ入れる
			_isSuccess = isSuccess;

			// ヘッダ取得
			string key = null;

			if (www.responseHeaders.ContainsKey ("NULL")) {
				key = www.responseHeaders ["NULL"];
			}

			// STATUS is read after NULL, so when both headers exist STATUS wins.
			if (www.responseHeaders.ContainsKey ("STATUS")) {
				key = www.responseHeaders ["STATUS"];
			}

			// ステータス取得
			_status = 0;
			
			// ヘッダがNULLでない場合
			if (key != null) {
					
				// ステータス取り出し
				
				// HTTP1.0、HTTP1.1のステータスを解析
				Match matched = new Regex(@"HTTP/1.[0|1|x] (?<status>[0-9]{3})", RegexOptions.IgnoreCase | RegexOptions.Singleline).Match (key);
				
				// Accepts a status line such as "HTTP/1.1 200 OK", which gives 200. With no match,
				// or with neither header present, status stays 0.
				if (matched.Success) {
					// int.Parse cannot throw here because the group holds exactly three digits.
					_status = int.Parse (matched.Groups ["status"].Value);
				}
				
			}
		}
		
		/// <summary>
		/// 通信に成功しているか
		/// </summary>
		/// <value><c>true</c> if is success; otherwise, <c>false</c>.</value>
		public bool isSuccess {
			get {
				return this._isSuccess;
			}
		}
		
		/// <summary>
		/// 通信がタイムアウトしているか
		/// </summary>
		/// <value><c>true</c> if is time out; otherwise, <c>false</c>.</value>
		public bool isTimeOut {
			get {
				return _isTimeOut;
			}
		}
		
		/// <summary>
		/// ステータス
		/// </summary>
		/// <value>The status.</value>
		public int status {
			get {
				return this._status;
			}
		}
		
		/// <summary>
		/// レスポンスヘッダ
		/// </summary>
		/// <value>The response headers.</value>
		public Dictionary<string, string> responseHeaders {
			get {
				return this.www != null ? this.www.responseHeaders : new Dictionary<string, string> ();
			}
		}
		
		/// <summary>
		/// ダウンロードしたバイト数
		/// </summary>
		/// <value>The bytes downloaded.</value>
		public int bytesDownloaded {
			get {
				return this.www != null ? this.www.bytesDownloaded : 0;
			}
		}
		
		/// <summary>
		/// wwwからエラーメッセージを取得
		/// </summary>
		/// <returns>The error.</returns>
		public string getError ()
		{
			return this.www != null ? this.www.error : string.Empty;
		}
		
		/// <summary>
		/// wwwからTexture2Dを取得
		/// </summary>
		/// <returns>The texture.</returns>
		public Texture2D getTexture ()
		{
			return this.www != null ? this.www.texture : null;
		}
		
		/// <summary>
		/// wwwから読み書き不可のTexture2Dを取得
		/// </summary>
		/// <returns>The texture non readable.</returns>
		public Texture2D getTextureNonReadable ()
		{
			return this.www != null ? this.www.textureNonReadable : null;
		}
		
		/// <summary>
		/// wwwからレスポンスを取得
		/// </summary>
		/// <returns>The text.</returns>
		public string getText (Func<string, string> decodeFunc = null)
		{
			if (www != null) {
				string str = www.text;

				// デコードするための処理をかける
				if (decodeFunc != null) {
					// An explicit decodeFunc takes precedence over defaultDecodeFunc. Neither is
					// applied when www is null.
					str = decodeFunc (str);
				} else if (defaultDecodeFunc != null) {
					str = defaultDecodeFunc (str);
				}
				return str;
			} else {
				return string.Empty;
			}
		}
		
		/// <summary>
		/// wwwからjsonを取得
		/// </summary>
		/// <returns>The text.</returns>
		public JsonNode getJson (Func<string, string> decodeFunc = null)
		{
			string str = getText (decodeFunc);
 
			// Empty text, whether from no WWW or a failed decode, returns null rather than
			// parsing. Callers must check for null.
			if (str != string.Empty) {
				return JsonNode.Parse (str);
			}
			
			return null;
		}
		
		/// <summary>
		/// デコードする際に呼び出す関数
		/// </summary>
		public delegate string ResponeDecode(string str);
	}
}
