using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace ZENVARIA
{
	/// <summary>
	/// HTTPリクエストクラス
	/// </summary>
	public class HTTPRequest
	{
		/// <summary>
		/// Applied only by the parameterless constructor.
		/// </summary>
		private const float DEFAULT_TIMEOUT = 30f;
		
		/// <summary>
		/// 通信完了時の処理（デリゲート）
		/// </summary>
		public delegate void CompleteDelegete(HttpResponse response);
		
		/// <summary>
		/// タイムアウトになった時の処理（デリゲート）
		/// </summary>
		public delegate void TimeOutDelegete();
		
		/// <summary>
		/// HTTP通信の設定
		/// </summary>
		private HTTPRequestSetting setting;
		
		#region 【委任】 初期化
		/// <summary>
		/// 【委任】 デフォルトコンストラクタ
		/// </summary>
		#region 【修正理由】 Timeout対応のため
		public HTTPRequest()
		{
			// This is the only constructor that sets a timeout. The other keeps whatever the given
			// setting holds.
			setting = new HTTPRequestSetting();
			setting.defaultTimeout = DEFAULT_TIMEOUT;
		}
		#endregion
		
		/// <summary>
		/// 【委任】 コンストラクタ
		/// </summary>
		/// <param name='setting'>HTTP通信の設定</param>
		public HTTPRequest(HTTPRequestSetting setting)
		{
			this.setting = setting;
		}
		#endregion
		
		/// <summary>
		/// URIを作成する
		/// </summary>
		/// <returns>
		/// URI
		/// </returns>
		/// <param name='url'>対象URL</param>
		private string CreateURI(string url)
		{
			// The URL is passed through unchanged because POST data goes in the body, not the
			// query.
			return url;
		}
		
		/// <summary>
		/// URIを作成する
		/// </summary>
		/// <returns>
		/// URI
		/// </returns>
		/// <param name='url'>対象URL</param>
		/// <param name='queryString'>URIのクエリストリング</param>
		private string CreateURI(string url, string queryString)
		{
			return url + queryString;
		}
		
		/// <summary>
		/// クエリストリングを作成する
		/// </summary>
		/// <returns>クエリストリング</returns>
		/// <param name='data'>JSONデータ</param>
		private string CreateQueryString(Dictionary<string, string> data)
		{
			// 空の場合は空文字を返す
			if (data.Count == 0)
				return string.Empty;
			
			string[] list = new string[data.Count];
			int i = 0;
			foreach (var pair in data){
				// Pairs follow the dictionary's enumeration order. For example, {"a":"1","b":"x
				// y"} gives "?a=1&b=x%20y".
				list[i] = string.Format("{0}={1}", Uri.EscapeUriString(pair.Key), Uri.EscapeUriString(pair.Value));
				i++;
			}
			
			return "?" + string.Join("&", list);
		}
		
		#region 【修正福理由】
		/// <summary>
		/// GETメソッドで通信を行います
		/// </summary>
		/// <returns>
		/// The get.
		/// </returns>
		/// <param name='monoBehaviour'>
		/// Mono behaviour.
		/// </param>
		/// <param name='api'>
		/// URL
		/// </param>
		/// <param name='data'>
		/// Data.
		/// </param>
		/// <param name='OnDone'>
		/// On done.
		/// </param>
		public void Get(MonoBehaviour monoBehaviour, string api, Dictionary<string, string> data,
		                WWWClient.FinishedDelegate OnDone = null,
		                WWWClient.FinishedDelegate OnFail = null,
		                WWWClient.DisposedDelegate OnDisposed = null)
		{
			// A null headers argument means no extra headers.
			Get(monoBehaviour, api, null, data, OnDone, OnFail, OnDisposed);
		}
		
		/// <summary>
		/// GETメソッドで通信を行います
		/// </summary>
		/// <returns>
		/// The get.
		/// </returns>
		/// <param name='monoBehaviour'>
		/// Mono behaviour.
		/// </param>
		/// <param name='url'>
		/// URL
		/// </param>
		/// <param name='headers'>
		/// Headers.
		/// </param>
		/// <param name='data'>
		/// Data.
		/// </param>
		/// <param name='OnDone'>
		/// On done.
		/// </param>
		/// <param name='OnFail'>
		/// On fail.
		/// </param>
		/// <param name='OnDisposed'>
		/// On Disposed.
		/// </param>
		public void Get(MonoBehaviour monoBehaviour,
		                string url, Dictionary<string, string> headers, Dictionary<string, string> data,
		                WWWClient.FinishedDelegate OnDone = null,
		                WWWClient.FinishedDelegate OnFail = null,
		                WWWClient.DisposedDelegate OnDisposed = null)
		{
			// クエリストリング作成
			string queryString = CreateQueryString(data);
			
			// WWW作成
			WWWClient client = new WWWClient(monoBehaviour, CreateURI(url, queryString));
			
			// Header handling is identical to Post.
			if(headers != null){
				
				foreach(KeyValuePair<string, string> param in headers){
					client.AddHeader(param.Key, param.Value);
				}
				
			}
			
			// Callbacks are assigned as given, and null is allowed for each.
			client.OnDone = OnDone;
			client.OnFail = OnFail;
			client.OnDisposed = OnDisposed;

			// タイムアウトをセット
			client.Timeout = this.setting.defaultTimeout;
			
			// リクエストを発行
			client.Request();
		}
		#endregion
		
		#region 【修正福理由】
		/// <summary>
		/// POSTメソッドで通信を行います
		/// </summary>
		/// <param name='monoBehaviour'>
		/// 呼び出し元のMonoBehviorオブジェクト
		/// </param>
		/// <param name='url'>
		/// URL
		/// </param>
		/// <param name='data'>
		/// 送信するデータ
		/// </param>
		/// <param name='callback'>
		/// 通信完了時の処理
		/// </param>
		public void Post(MonoBehaviour monoBehaviour,
		                 string url, Dictionary<string, string> data, 
		                 CompleteDelegete callback = null) {
			Post(monoBehaviour,url, null, data, callback);
		}

		/// <summary>
		/// POSTメソッドで通信を行います
		/// </summary>
		/// <param name='monoBehaviour'>
		/// 呼び出し元のMonoBehviorオブジェクト
		/// </param>
		/// <param name='url'>
		/// URL
		/// </param>
		/// <param name='headers'>
		/// Headers. 
		/// </param>
		/// <param name='data'>
		/// 送信するデータ
		/// </param>
		/// <param name='callback'>
		/// 通信完了時の処理
		/// </param>
		public void Post(MonoBehaviour monoBehaviour,
						string url, Dictionary<string, string> headers, Dictionary<string, string> data,
		                 CompleteDelegete callback = null) {

			// WWW作成
			WWWClient client = new WWWClient(monoBehaviour, CreateURI(url));
			
			// A null headers argument is skipped, while data below is enumerated without a null
			// check, so callers must pass at least an empty dictionary.
			if(headers != null){
				
				foreach(KeyValuePair<string, string> param in headers){
					client.AddHeader(param.Key, param.Value);
				}
				
			}
		
			// データ追加
			foreach(KeyValuePair<string, string> param in data){
				client.AddData(param.Key, param.Value);
			}
	
			client.OnDone = www =>  {
				// 通信成功時
				HttpResponse response = new HttpResponse (www, true);
				callback?.Invoke (response);
			};

			client.OnFail = www =>  {
				// 通信失敗時
				HttpResponse response = new HttpResponse (www, false);				
				callback?.Invoke (response);
			};
			
			// Disposal yields a response without a WWW, which HttpResponse marks as timed out with
			// status 0.
			client.OnDisposed = () =>  {
				// メモリをdisposed(メモリアロケーション時)
				HttpResponse response = new HttpResponse ();				
				callback?.Invoke (response);
			};

			// タイムアウトをセット
			client.Timeout = this.setting.defaultTimeout;
			
			// リクエストを発行         
			client.Request();        
		}
		#endregion

		
	}
}
