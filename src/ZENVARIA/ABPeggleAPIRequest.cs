/*
 * Sends game API calls to one server address through a single shared instance. CommonRequest wraps
 * the caller's parameters with the API name, app version, data version and current Unix time, and
 * signs that JSON with HMAC-SHA256. It posts data and digest as one form field that is compressed,
 * XORed and Base64-encoded. Before the caller's callback runs, the response gets DecodeResponse as
 * its default decoder, so getText and getJson undo the server's Base64, XOR and zlib layers.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using MiniJSON;
using UnityEngine;

namespace ZENVARIA
{
	public class ABPeggleAPIRequest
	{
		private const string API_URL = "http://api.casualgame.example/";

		private const string SESSION_COOKIE_NAME = "AB_CASUAL_SESSID";

		private const string REQUEST_DIGEST_KEY = "REQUEST_DIGEST_KEY_PLACEHOLDER";

		private const string REQUEST_ENCRYPT_KEY = "REQUEST_ENCRYPT_KEY_PLACEHOLDER";

		private const string RESPONSE_ENCRYPT_KEY = "RESPONSE_ENCRYPT_KEY_PLACEHOLDER";

		private static ABPeggleAPIRequest api;

		private HTTPRequest client;

		private ABPeggleAPIRequest ()
		{
			client = new HTTPRequest ();
		}

		/// <summary>
		/// Creates the instance on first use; after that every caller shares it and its one
		/// HTTPRequest, which has the 30-second default timeout.
		/// </summary>
		public static ABPeggleAPIRequest getInstance ()
		{
			if (api == null) {
				api = new ABPeggleAPIRequest ();
			}

			return api;
		}

		/// <summary>
		/// サーバとの共通通信機能
		/// </summary>
		/// <param name="mb">MonoBehaviourを指定</param>
		/// <param name="api">コールするAPIの名前</param>
		/// <param name="callback">通信完了後のコールバック処理</param>
		public void CommonRequest(MonoBehaviour mb, string api, HTTPRequest.CompleteDelegete callback){
			CommonRequest(mb, api, null, new Dictionary<string, object>(), callback);
		}

		/// <summary>
		/// サーバとの共通通信機能
		/// </summary>
		/// <param name="mb">MonoBehaviourを指定</param>
		/// <param name="api">コールするAPIの名前</param>
		/// <param name="paramList">パラメータのリスト</param>
		/// <param name="callback">通信完了後のコールバック処理</param>
		public void CommonRequest(MonoBehaviour mb, string api, Dictionary<string, object> paramList, HTTPRequest.CompleteDelegete callback){
			CommonRequest(mb, api, null, paramList, callback);
		}

		/// <summary>
		/// サーバとの共通通信機能
		/// </summary>
		/// <param name="mb">MonoBehaviourを指定</param>
		/// <param name="api">コールするAPIの名前</param>
		/// <param name="addHeaders">追加するヘッダ</param>
		/// <param name="paramList">パラメータのリスト</param>
		/// <param name="callback">通信完了後のコールバック処理</param>
		public void CommonRequest(MonoBehaviour mb, string api, Dictionary<string, string> addHeaders, Dictionary<string, object> paramList, HTTPRequest.CompleteDelegete callback){

			// 送信先URL
			string url = API_URL;
			
			// 送信ヘッダ作成
			Dictionary<string, string> headers = new Dictionary<string, string>();
			// セッションIDの有無を確認
			if (!string.IsNullOrEmpty(SessionManager.Instance.SessionId))
			{
				headers.Add("Cookie", SESSION_COOKIE_NAME + "=" + SessionManager.Instance.SessionId);
			}
			
			// ヘッダの追加がある場合
			if(addHeaders != null){
				// 追加分を追加する
				foreach(KeyValuePair<string, string> param in addHeaders){
					// Dictionary.Add throws ArgumentException on a duplicate key, so an extra
					// header named Cookie fails whenever a session cookie was already added above.
					headers.Add(param.Key, param.Value);
				}
			}
			

			// データ作成
			
			// データのList
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("api", api);
			
			data.Add("app_ver", Version.app);
			data.Add("data_ver", 1);
			
			// 現在時刻を入れる
			data.Add("time", UnixTime.Now());
			// paramを入れる
			data.Add("params", paramList);
			
			// Json文字列に変換
			string dataStr = Json.Serialize(data);
			string digestStr = string.Empty;
			
			// The digest covers only the JSON text of data; for example, the 32-byte hash becomes
			// 64 lowercase hex characters once BitConverter's dashes are removed.
			using (HMACSHA256 sha = new HMACSHA256(Encoding.ASCII.GetBytes(REQUEST_DIGEST_KEY))){
				
				// ここで直接ダイジェストを作る
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(dataStr));
				
				// Digest作成
				digestStr = BitConverter.ToString(hash).ToLower().Replace("-", string.Empty);
			}
			
			// 送信データのList
			Dictionary<string, object> sendDataList = new Dictionary<string, object>();
			// The outer object carries data as a nested object again, not as the dataStr text,
			// next to its digest.
			sendDataList.Add("data", data);
			sendDataList.Add("digest", digestStr);
			
			// Jsonに変換
			string sendData = Json.Serialize(sendDataList);		
			
			// 最後にKnParamにデータを入れていく
			Dictionary<string, string> postData = new Dictionary<string, string>();
			
			// 送信データを暗号化
			postData.Add("knparam", EncodeRequest(sendData));

			if(MyDebug.IsDebug()){
				// データがデバッグ用の場合はキーを追加する
				postData.Add("mobage_id", "100");
				
				postData.Add("debug", string.Empty);
			}

			// With DecodeResponse installed here, callers get decoded text from getText without
			// passing a decoder. HTTPRequest.Post calls this wrapper on success, failure and
			// disposal, and each time it invokes callback directly.
			HTTPRequest.CompleteDelegete com = response => {
				response.defaultDecodeFunc = DecodeResponse;
				callback.Invoke(response);
			};

			// リクエストを送信する
			client.Post (mb,url, headers, postData, 
			                 com);
		}
		
		/// <summary>
		/// サーバへのリクエスト時に送るGzipデータを暗号化する
		/// </summary>
		/// <returns>The request.</returns>
		/// <param name="requestStr">Request string.</param>
		public string EncodeRequest (string requestStr)
		{
			// The order is compress, then XOR, then Base64, and DecodeResponse undoes the same
			// layers in reverse. If compression throws, Gzip returns an empty array, which gives
			// an empty Base64 string.
			byte[] data = EncDecUtil.Gzip (requestStr);
			data = EncDecUtil.XOR (data, REQUEST_ENCRYPT_KEY);

			// Base64にして返す
			requestStr = Convert.ToBase64String (data);
			
			return requestStr;
		}
		
		/// <summary>
		/// サーバから受け取ったデータをもとに戻す
		/// </summary>
		/// <returns>The response.</returns>
		/// <param name="responseStr">Response string.</param>
		public string DecodeResponse (string responseStr)
		{
			// Base64から戻す
			byte [] data = Convert.FromBase64String (responseStr);
			// Convert.FromBase64String throws FormatException on malformed text. If inflating
			// fails, UnGzip returns an empty string, which makes getJson return null.
			data = EncDecUtil.XOR (data, RESPONSE_ENCRYPT_KEY);
			responseStr = EncDecUtil.UnGzip (data);
			
			return responseStr;
		}
	}
}
