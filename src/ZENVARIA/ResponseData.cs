/*
 * Turns an HttpResponse into parsed fields and decides what the player sees on failure. The
 * constructor decodes the body to JSON and takes the HTTP status. When a status was parsed, it
 * reads the common fields, then the success fields or the error fields. Each exception along the
 * way is logged and kept in exceptionList instead of escaping. Callers then test the result with
 * IsSuccess, IsNormal and the status checks, or call OnFailedBasicPopup, which picks a popup and a
 * follow-up action from statusCode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;

namespace ZENVARIA{
	/// <summary>
	/// Response data.
	/// </summary>
	public class ResponseData
	{
		// ステータスコードの定義
		public const string STATUS_OK="ok";
		public const string STATUS_NG="ng";

		// レスポンスデータ(HttpResponseクラス)
		public HttpResponse response;

		// レスポンスJSON
		public JsonNode json;

		// ステータスコード
		public int statusCode;

		/// <summary>
		/// session_id and microtime are filled only when status is "ok".
		/// </summary>
		public string session_id;
		public long microtime;

		/// <summary>
		/// The three error fields are filled only when status is "ng".
		/// </summary>
		public string errorLevel;
		public string errorCode;
		public string errorMessage;

		public string status;
		public long time;
		public long digest;

		/// <summary>
		/// Collects the exceptions from JSON decoding and field initialization; a non-empty list
		/// makes IsSuccess false even with status 200.
		/// </summary>
		public List<System.Exception> exceptionList = new List<System.Exception>();

		/// <summary>
		/// Initializes a new instance of the <see cref="ZENVARIA.ResponseData"/> class.
		/// </summary>
		/// <param name="response">Response.</param>
		public ResponseData (HttpResponse response)
		{
			this.response = response;

			try{
				// getJson applies the defaultDecodeFunc that ABPeggleAPIRequest set. An empty
				// decoded body gives null json, which later makes Initialize throw when it runs.
				json = this.response.getJson ();
			}catch(Exception e){
				Debug.LogException(e);
				exceptionList.Add(e);
			}

			statusCode = this.response.status;

			// A disposed request carries status 0, so it skips Initialize and is marked with -1
			// for OnFailedBasicPopup.
			if (IsFailedHttpResponse == false) {

				try{
					// 取得したjsonから各値を初期化する
					Initialize();
				}catch(Exception e){
					Debug.LogException(e);
					exceptionList.Add(e);
				}

			}else{
				// 通信に失敗している
				statusCode = -1;
			}

			Debug.Log ("status_code:"+statusCode+"    status:"+status);
		}

		#region プロパティ

		/// <summary>
		/// Gets the contents.
		/// </summary>
		/// <value>The contents.</value>
		public JsonNode Contents{
			// Contents, Time and Error throw NullReferenceException when json is null, and the
			// JsonNode indexer throws when json is not an object.
			get { return json["contents"]; }
		}

		/// <summary>
		/// Gets the time.
		/// </summary>
		/// <value>The time.</value>
		public long Time{
			get { return json ["time"].Get<long> (); }
		}

		/// <summary>
		/// Gets the error.
		/// </summary>
		/// <value>The error.</value>
		public JsonNode Error{
			get { return json ["error"]; }
		}

		/// <summary>
		/// Gets the error message.
		/// </summary>
		/// <value>The error message.</value>
		public string ErrorMessage{
			// The default text, with its debug marker in debug builds, is returned only if reading
			// error.message throws; a readable message replaces it entirely, marker included.
			get { 
				string errorMessage = "通信エラーが発生しました。";

				if (MyDebug.IsDebug ()) {
					errorMessage += "（HttpResponseの取得に失敗）";
				}

				try{
					errorMessage = json ["error"]["message"].Get<string> ();
				}catch(System.Exception){
				}

				return errorMessage;
			}
		}

		public string Message{
			get{ 
				string message = string.Empty;

				if (MyDebug.IsDebug ()) {
					message += "（Message）";
				}

				// As in ErrorMessage, the debug marker survives only when contents.message cannot
				// be read.
				try{
					message = json["contents"] ["message"].Get<string> ();
				}catch(System.Exception){
				}

				return message;
			}

		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="ZENVARIA.ResponseData"/> is failed http response.
		/// </summary>
		/// <value><c>true</c> if is failed http response; otherwise, <c>false</c>.</value>
		public bool IsFailedHttpResponse{
			get { 
				// Status 0 means no status line was parsed. This happens with the no-argument
				// HttpResponse built on disposal, or when the STATUS and NULL headers are both
				// missing or do not match HTTP/1.x.
				if(response == null || response.status == 0){
					return true;
				}

				return false;
			}
		}
		#endregion


		#region メソッド

		/// <summary>
		/// Raises the failed basic popup event.
		/// </summary>
		public void OnFailedBasicPopup(PopupWindowRoot.ButtonDelegateObject.Delegate retryMethod=null){
			// 通常エラーの場合
			Debug.LogWarning("OnFailedBasicPopup:"+statusCode);

			// The branches are tested in order, so -1 and the listed server codes take precedence
			// over recorded exceptions. For example, status 200 with a JSON parse failure reaches
			// the exception branch, while status 500 with no exceptions falls through to the final
			// generic popup.
			if(statusCode == 898){
				// リトライ
				PopupWindowRoot.ButtonDelegateObject retryBtn = retryMethod == null?
					null:
						new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, retryMethod);
				// Code 898 offers Retry only when retryMethod is given; otherwise the OK button
				// returns to StartScene.
				if (retryBtn != null) {
					PopupWindowManager.Instance.ShowRetryTitle (ErrorMessage, retryBtn);
				} else {

					PopupWindowManager.Instance.Show (
						ErrorMessage, // ここは表示するだけ
						PopupWindowRoot.Type.Ok,
						PopupWindowRoot.ATTR_BIT_DEFAULT,
						// はいボタン
						new PopupWindowRoot.ButtonDelegateObject(
							PopupWindowRoot.ButtonType.Ok, 
							delegate() {
								Application.LoadLevel("StartScene");
							})
						);
				}

			}else if (statusCode == 899) {
				// 再起動
				PopupWindowManager.Instance.Show (
					ErrorMessage, // ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							Application.LoadLevel("StartScene");
						})
					);
			}else if (statusCode == 800) {
				// Code 800 is the only listed code whose popup has no button delegate, so no scene
				// change is attached to it.
				PopupWindowManager.Instance.Show (
					ErrorMessage, // ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT
					);
				
			}else if (statusCode == 880) {
				// メンテナンス
				PopupWindowManager.Instance.Show (
					ErrorMessage, // ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							Application.LoadLevel("StartScene");
						})
					);
				
			}else if (statusCode == 881){
				// アップデートが必要です

				PopupWindowManager.Instance.Show (
					ErrorMessage,	// ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							// The button builds an Android ACTION_VIEW intent for a fixed URI,
							// starts it from Unity's current activity, and then loads StartScene.
							AndroidJavaClass cls_Uri = new AndroidJavaClass("android.net.Uri");
							AndroidJavaObject objUri = cls_Uri.CallStatic<AndroidJavaObject>("parse","market://details?id=com.example.casualgame");
							AndroidJavaClass cls_Intent = new AndroidJavaClass("android.content.Intent");
							AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent",cls_Intent.GetStatic<string>("ACTION_VIEW"), objUri);
							AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
							AndroidJavaObject objActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
							objActivity.Call("startActivity",intent);
							Application.LoadLevel("StartScene");
						})
					);
				
			}else if (statusCode == 882) {
				PopupWindowManager.Instance.Show (
					ErrorMessage, // ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							Application.LoadLevel("StartScene");
						})
					);
				
			}else if (statusCode == 885) {
				PopupWindowManager.Instance.Show (
					ErrorMessage, // ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							Application.LoadLevel("StartScene");
						})
					);

			}else if (statusCode == 888) {
				PopupWindowManager.Instance.Show (
					ErrorMessage, // ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							Application.LoadLevel("StartScene");
						})
					);
				
			}else if (statusCode == 889) {
				PopupWindowManager.Instance.Show (
					ErrorMessage, // ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							Application.LoadLevel("StartScene");
						})
					);
				
			}else if(statusCode == -1){
				// 通信失敗
				string errorMessage = ErrorMessage;

				// タイムアウト
				if(response.isTimeOut){
					// The no-argument HttpResponse built on disposal sets isTimeOut, so that path
					// shows the timeout text instead of ErrorMessage.
					errorMessage = "通信がタイムアウトしました。";
				}

				// こちらは再接続処理有り
				PopupWindowRoot.ButtonDelegateObject retryBtn = retryMethod == null?
					null:
						new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, retryMethod);
				if (retryBtn != null) {
					PopupWindowManager.Instance.ShowRetryTitle (errorMessage, retryBtn);
				} else {

					PopupWindowManager.Instance.Show (
						errorMessage, // ここは表示するだけ
						PopupWindowRoot.Type.Ok,
						PopupWindowRoot.ATTR_BIT_DEFAULT,
						// はいボタン
						new PopupWindowRoot.ButtonDelegateObject(
							PopupWindowRoot.ButtonType.Ok, 
							delegate() {
							Application.LoadLevel("StartScene");
							})
						);
				}

			}else if (exceptionList.Count >= 1) {
				// 例外がある
				string errorMessage = "予期せぬ例外が発生しました。";

				// Exception details are added only in debug builds; players see just the generic
				// sentence.
				if (MyDebug.IsDebug ()) {
					foreach (System.Exception exception in exceptionList) {
						errorMessage += "  " + exception.ToString();
					}
				}

				// 再接続処理を入れるかどうか
				PopupWindowRoot.ButtonDelegateObject retryBtn = retryMethod == null?
					null:
						new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, retryMethod);
				if (retryBtn != null) {
					PopupWindowManager.Instance.ShowRetryTitle (errorMessage, retryBtn);
				} else {

					PopupWindowManager.Instance.Show (
						errorMessage, // ここは表示するだけ
						PopupWindowRoot.Type.Ok,
						PopupWindowRoot.ATTR_BIT_DEFAULT,
						// はいボタン
						new PopupWindowRoot.ButtonDelegateObject(
							PopupWindowRoot.ButtonType.Ok, 
							delegate() {
							Application.LoadLevel("StartScene");
							})
						);
				}

			}else{
				// よくわからないエラー

				PopupWindowManager.Instance.Show (
					ErrorMessage,	// ここは表示するだけ
					PopupWindowRoot.Type.Ok,
					PopupWindowRoot.ATTR_BIT_DEFAULT,
					// はいボタン
					new PopupWindowRoot.ButtonDelegateObject(
						PopupWindowRoot.ButtonType.Ok, 
						delegate() {
							Application.LoadLevel("StartScene");
						})
					);
			}
		}
		/// <summary>
		/// HTTPRequestのjsonが解釈できて尚且つエラーがないか判定する
		/// </summary>
		public bool IsNormal(){
			// True when the server answered in its own protocol, meaning 200 or an error code from
			// 800 through 899. For example, 880 gives true, while 500 or the -1 failure marker
			// give false.
			bool isNormal = false;

			// レスポンスが200 もしくはエラーの場合
			if( statusCode == 200 ||								// Http通信ができたか？
			    (statusCode >= 800 &&	// エラーコード
			 	statusCode <= 899)
			    ){
				isNormal = true;
			}
			
			return isNormal;
		}

		/// <summary>
		/// ジェイソン取得も含めて完全に初期化できたかどうかチェックする
		/// </summary>
		/// <returns><c>true</c>, if success was ised, <c>false</c> otherwise.</returns>
		public bool IsSuccess(){
			bool isSuccess = false;
			
			// Unlike IsNormal, this also requires that parsing threw nothing.
			if(statusCode == 200 && exceptionList.Count == 0){
				isSuccess = true;
			}
			
			return isSuccess;
		}

		/// <summary>
		/// メンテナンス中かどうか
		/// </summary>
		/// <returns><c>true</c> if this instance is maintenance; otherwise, <c>false</c>.</returns>
		public bool IsMaintenance(){
			bool isMaintenance = false;

			if(statusCode == 880){
				isMaintenance = true;
			}
			
			return isMaintenance;
		}

		/// <summary>
		/// IsRetry
		/// </summary>
		public bool IsRetry(){
			bool isRetry = false;
			
			if(statusCode == 898){
				isRetry = true;
			}
			
			return isRetry;
		}

		/// <summary>
		/// Determines whether this instance is reboot data responseData.
		/// </summary>
		/// <returns><c>true</c> if this instance is reboot data responseData; otherwise, <c>false</c>.</returns>
		public bool IsReboot()
		{
			bool isReboot = false;
			
			if(statusCode == 899){
				isReboot = true;
			}
			
			return isReboot;
		}
		

		
		#endregion // メソッド

		#region 内部メソッド

		/// <summary>
		/// Initialize
		/// </summary>
		void Initialize ()
		{
			InitializeCommon ();
			
			// status comes from InitializeCommon. If it is null, Equals throws
			// NullReferenceException, which the constructor records. Any value other than ok or ng
			// sets only the common fields.
			if (status.Equals (STATUS_OK)) {
				InitializeOk ();
			}else if (status.Equals (STATUS_NG)) {
				InitializeNg ();
			}
		}
		
		/// <summary>
		/// Initialize OK
		/// </summary>
		void InitializeOk ()
		{
			session_id = json["session_id"].Get<string>();
			microtime = json["microtime"].Get<long>();
		}
		
		/// <summary>
		/// Initialize NG
		/// </summary>
		void InitializeNg ()
		{
			// Each line reads a nested key; a read that throws stops the method and leaves the
			// remaining error fields null.
			errorLevel = json ["error"] ["level"].Get<string>();
			errorCode = json ["error"] ["code"].Get<string>();
			errorMessage = json ["error"] ["message"].Get<string>();
		}
		
		/// <summary>
		/// Initialize Common Contents
		/// </summary>
		void InitializeCommon ()
		{
			status = json ["status"].Get<string>();
			time = json ["time"].Get<long>();
			// digest is read from the microtime key, the same key that InitializeOk stores into
			// microtime.
			digest = json ["microtime"].Get<long>();
		}

		#endregion // 内部メソッド
	}
}
