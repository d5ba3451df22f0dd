/*
 * Reports in-app stone purchases to the server and holds two test variants. AndroidBuyStone posts
 * the signature and original purchase JSON, and IOSBuyStone posts the receipt, each to its own
 * "purchase/..." path with BasicCallback handling the response. IABTest and TEMP__IABTest post the
 * same Android fields but read the response themselves: they log status and contents, pass the
 * response JSON to UpdateSessionId, then invoke the caller's delegate. In both, an exception
 * inside the callback is caught and logged, and any later steps, including the delegate call, are
 * skipped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZENVARIA;

namespace ABPeggleAPI
{
	/// <summary>
	/// APIのpurchase部分
	/// </summary>
	public class ABPeggleAPI_Purchase : ABPeggleAPIBase
	{
		/// <summary>
		/// アンドロイドお買い物完了報告API
		/// </summary>
		private const string API_ANDROID_BUY_STONE = "purchase/android/buy_stone/";

		/// <summary>
		/// iOSお買い物完了報告API
		/// </summary>
		private const string API_IOS_BUY_STONE = "purchase/ios/buy_stone/";


		/// <summary>
		/// ジェムの購入 Android
		/// </summary>
		/// <param name="mb">Mb.</param>
		/// <param name="signature">Signature.</param>
		/// <param name="originalJson">Original json.</param>
		/// <param name="finishDelegate">Finish delegate.</param>
		public static void AndroidBuyStone(MonoBehaviour mb, string signature, string originalJson, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			// Both strings are sent unchanged under "signature" and "purchase_data", and nothing
			// here checks them for null or empty.
			parameter.Add ("signature", signature);
			parameter.Add ("purchase_data", originalJson);

			http.CommonRequest(mb, API_ANDROID_BUY_STONE, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		/// <summary>
		/// ジェムの購入 iOS
		/// </summary>
		/// <param name="mb">すべての呼び出しに必要.</param>
		/// <param name="receiptData">レシート.</param>
		/// <param name="finishDelegate">終わったらコール.</param>
		public static void IOSBuyStone(MonoBehaviour mb, string receiptData, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			// The iOS request carries only the receipt, with no separate signature field.
			parameter.Add ("receipt_data", receiptData);

			http.CommonRequest(mb, API_IOS_BUY_STONE, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}


		/// <summary>
		/// 購入テスト
		/// </summary>
		/// <param name="mb">MonoBehaviour</param>
		/// <param name="signature">Signature.</param>
		/// <param name="originalJson">Original json.</param>
		/// <param name="succeededDelegate">Succeeded delegate.</param>
		public static void IABTest(MonoBehaviour mb, string signature, string originalJson, APIFinishedDelegete succeededDelegate = null)
		{
			// いつものパラメーター
			var parameter = new Dictionary<string, object>();
			// The path and keys match AndroidBuyStone's. Only the response handling differs, since
			// this callback parses the result itself instead of calling BasicCallback.
			parameter.Add ("signature", signature);
			parameter.Add ("purchase_data", originalJson);
			
			// 正常な接続の場合のみここが呼ばれる
			http.CommonRequest(mb, API_ANDROID_BUY_STONE, parameter, response =>
			{
				// The try spans wrapping, logging, UpdateSessionId and the delegate call. An
				// exception at any step, including one thrown by the delegate, is logged and ends
				// the callback.
				try {
					// 汎用性をもたせるため、これの呼出し元で使えるのは HTTPResponse のみ
					// 例 : response.status や response.statusCode は使えるが、json はつかえない
					// だから取得してきた情報判定用に、ResponseData に 変換しているだけ
					ResponseData responseData = new ResponseData(response);

					// ステータス
					Debug.Log("status_code:" + responseData.statusCode + " status:" + responseData.status);

					// okの場合は認証がとれた
					if(responseData.status == "ok"){
						// 認証結果
						Debug.Log("signature:" + responseData.json["contents"]["signature"].Get<string>());
						// The contents fields are read only when the status is "ok".
						Debug.Log("purchase_data:" + responseData.json["contents"]["purchase_data"].Get<string>());
					}
					// ng かつ エラコが 800？
					else if(responseData.status == "ng" && responseData.statusCode == 800){
						// 共通エラーコールバックで処理は終わっている
					}

					// 継続データ取得
					UpdateSessionId(responseData.json);

					// 購入完了通知
					if(succeededDelegate != null){
						// No branch returns early, so the delegate receives the ResponseData for
						// "ok", "ng" and any other status alike.
						succeededDelegate.Invoke(responseData);
					}
				} catch (Exception e) {
					// 例外
					Debug.LogException(e);
				}
			});
		}


		/// <summary>
		/// 購入テスト(まだ部分的にのこってる)
		/// </summary>
		/// <param name="mb">MonoBehaviour</param>
		/// <param name="signature">Signature.</param>
		/// <param name="originalJson">Original json.</param>
		/// <param name="succeededDelegate">Succeeded delegate.</param>
		public static void TEMP__IABTest(MonoBehaviour mb, string signature, string originalJson, HTTPRequest.CompleteDelegete succeededDelegate = null)
		{
			// いつものパラメーター
			var parameter = new Dictionary<string, object>();
			// This request posts to "purchase/android/buy_item/", given literally rather than
			// through a constant, with the same two keys.
			parameter.Add ("signature", signature);
			parameter.Add ("purchase_data", originalJson);
			
			// httpRequest
			http.CommonRequest(mb, "purchase/android/buy_item/", parameter, response =>
			  {
				try {
					ResponseData responseData = new ResponseData(response);

									
					// The JSON is read straight from the HTTPResponse. status is the response's
					// own status, while wwwStatus is the "status" string inside the JSON and is
					// what the branches test.
					var json		= response.getJson();
					var status		= response.status;
					var wwwStatus 	= json["status"].Get<string>();


					// ステータス
					Debug.Log("status_code:" + status + " status:" + wwwStatus);

					// okの場合は認証がとれた
					if(wwwStatus == "ok"){
						// 継続データ
						Debug.Log("session_id:" + json["session_id"].Get<string>());
						Debug.Log("time:" + json["time"].Get<long>());
						Debug.Log("microtime:" + json["microtime"].Get<long>());
						Debug.Log("digest:" + json["microtime"].Get<long>());

						// 認証結果
						Debug.Log("signature:" + json["contents"]["signature"].Get<string>());
						Debug.Log("purchase_data:" + json["contents"]["purchase_data"].Get<string>());
					} 
					// ng の場合
					else if(wwwStatus == "ng"){
						// エラー内容
						Debug.Log("errorLevel:" + json["error"]["level"].Get<string>());
						// Error level, code and message are read as strings only in the "ng"
						// branch.
						Debug.Log("errorCode:" + json["error"]["code"].Get<string>());
						Debug.Log("errorMessage:" + json["error"]["message"].Get<string>());
						Debug.Log("time:" + json["time"].Get<long>());
						Debug.Log("digest:" + json["microtime"].Get<long>());
					}

					// 継続データ取得
					UpdateSessionId(json);

					// 完了通知
					if(succeededDelegate != null){
						// The raw HTTPResponse is passed on, matching this delegate's
						// HTTPRequest.CompleteDelegete type.
						succeededDelegate.Invoke(response);
					}
				} catch (Exception e) {
					// Only the message is logged here, without the stack trace that
					// Debug.LogException gives in IABTest.
					Debug.Log("エラー:" + e.Message);
				}
			});
		}
	}
}
