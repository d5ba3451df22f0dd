/*
 * Sends the start-up requests (new user, login, logout, takeover and maintenance check) to the
 * server through the request helper inherited from ABPeggleAPIBase. Each current method builds a
 * post dictionary and passes an endpoint path constant to CommonRequest. It then hands the
 * response to BasicCallback, which wraps it, stores the session id on a normal response and then
 * calls the caller's delegate. The three methods ending in _Old parse the JSON themselves and
 * mostly just log it. NewUser_Old saves the returned uuid locally and Login_Old reads it back
 * under the same key, so the login post carries a uuid only after NewUser_Old has succeeded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZENVARIA;
using ABPeggleAPI;

namespace ABPeggleAPI
{
	/// <summary>
	/// ABPeggleタイトル系に関するAPI.
	/// </summary>
	public class ABPeggleAPI_Start : ABPeggleAPIBase
	{
		/// <summary>
		/// Endpoint paths passed to CommonRequest as its path argument; each public method uses
		/// exactly one of them.
		/// </summary>
		private const string API_NEW_USER = "start/new_user/";
		private const string API_LOGIN = "start/login/";
		private const string API_LOGOUT = "start/logout/";
		private const string API_TAKEOVER = "start/takeover/";

		//2017/07/13 メンテナンス状態を確認する(フォアグラウンドに戻ってきた時にからもする).
		private const string API_CHECK_MAINTENANCE = "check_maintenance/";

		/// <summary>
		/// スタート_ニューユーザー(初めて起動した時など).
		/// </summary>
		public static void NewUser( MonoBehaviour mb, ABPeggleAPIBase.APIFinishedDelegete finishDelegate = null )
		{
			// The post is sent empty, so nothing in this request body comes from the caller.
			Dictionary<string, object> post = new Dictionary<string, object>();

			http.CommonRequest( mb, API_NEW_USER, post, (HttpResponse httpResponse) =>
			{
				BasicCallback( httpResponse, finishDelegate );
			} );
		}


		/// <summary>
		/// スタート_ログイン(通常ログイン).
		/// </summary>
		public static void Login( MonoBehaviour mb, string uuid,  ABPeggleAPIBase.APIFinishedDelegete finishDelegate = null )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();
			// Added without a check, so a null uuid is posted as a null value, since Dictionary
			// accepts null values.
			post.Add("uuid", uuid);

			http.CommonRequest( mb, API_LOGIN, post, (HttpResponse httpResponse) =>
			{
				BasicCallback( httpResponse, finishDelegate );
			} );
		}



		/// <summary>
		/// スタート_ログアウト.
		/// </summary>
		public static void Logout( MonoBehaviour mb, ABPeggleAPIBase.APIFinishedDelegete finishDelegate = null )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();


			http.CommonRequest( mb, API_LOGOUT, post, (HttpResponse httpResponse) =>
			{
				BasicCallback( httpResponse, finishDelegate );
			} );
		}


		/// <summary>
		/// スタート_引き継ぎ.
		/// </summary>
		public static void Takeover( MonoBehaviour mb, string userId, string password,  ABPeggleAPIBase.APIFinishedDelegete finishDelegate = null )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();
			// The password goes under the same takeover_pass key that
			// ABPeggleAPI_User.SetTakeoverPass posts, paired here with the user id it belongs to.
			post.Add( "user_id", userId );
			post.Add( "takeover_pass", password );
			
			http.CommonRequest( mb, API_TAKEOVER, post, (HttpResponse httpResponse) =>
			{
				BasicCallback( httpResponse, finishDelegate );
			} );
		}

		/// <summary>
		/// 【重要(単体でメンテナンス状態を確認する)】メンテナンス中かどうか.
		/// (フォアグラウンドに戻ってきた時にからやる).
		/// </summary>
		public static void CheckMaintenance( MonoBehaviour mb, ABPeggleAPIBase.APIFinishedDelegete finishDelegate = null )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();


			// The result reaches finishDelegate only through BasicCallback, so the caller learns
			// the maintenance state from the ResponseData it receives.
			http.CommonRequest( mb, API_CHECK_MAINTENANCE, post, (HttpResponse httpResponse) =>
			{
				BasicCallback( httpResponse, finishDelegate );
			} );
		}




		/// <summary>
		/// スタート_ニューユーザー(初めて起動した時など).
		/// </summary>
		public static void NewUser_Old( MonoBehaviour mb )
		{
			// Besides fixed literal fields, this post nests a second dictionary under hogehgoe3.
			Dictionary<string, object> post = new Dictionary<string, object>();
			post.Add( "hogehgoe", 123 );
			post.Add( "hogehgoe2", "文字列" );
			Dictionary<string, object> d2 = new Dictionary<string, object>();
			d2.Add( "hoge", "hoge1" );
			d2.Add( "hoge2", "hoge2" );
			post.Add( "hogehgoe3", d2 );


			http.CommonRequest( mb, API_NEW_USER, post, (HttpResponse response) =>
			{
				//Responseが返されるとこの中が実行される

				try
				{
					// Any missing key or failed conversion in the chain below throws and jumps to
					// the catch, so the later logs, the uuid save and the session update are
					// skipped for that response.
					JsonNode jnode = response.getJson();
					string status = jnode["status"].Get<string>();
					Debug.Log( "status:" + jnode["status"].Get<string>() );
					// Only the exact string "ok" takes the success branch; any other status is
					// handled as an error response and its error block is logged.
					if( status == "ok" )
					{
						Debug.Log( "session_id:" + jnode["session_id"].Get<string>() );
						Debug.Log( "time:" + jnode["time"].Get<long>() );
						Debug.Log( "microtime:" + jnode["microtime"].Get<long>() );
						Debug.Log( "digest:" + jnode["microtime"].Get<long>() );
						Debug.Log( "uuid:" + jnode["contents"]["uuid"].Get<string>() );

						//ユーザUUID保存
						Dictionary<string, object> userData = new Dictionary<string, object>();
						// Saves only the uuid, as a one-entry dictionary, under the same key that
						// Login_Old loads from.
						userData.Add( "uuid", jnode["contents"]["uuid"].Get<string>() );
						ZENVARIA.JsonSerializer.Save( userData, "hoge" );

					}
					else
					{
						Debug.Log( "errorLevel:" + jnode["error"]["level"].Get<string>() );
						Debug.Log( "errorCode:" + jnode["error"]["code"].Get<string>() );
						Debug.Log( "errorMessage:" + jnode["error"]["message"].Get<string>() );
						Debug.Log( "time:" + jnode["time"].Get<long>() );
						Debug.Log( "digest:" + jnode["microtime"].Get<long>() );
					}
					// Runs for both ok and error responses, unlike BasicCallback, which updates
					// the session only on a normal response.
					UpdateSessionId( jnode );

				} catch( Exception e )
				{
					Debug.Log( "エラー:" + e.Message );
				}

				// Logged after the try, so completion is reported even when parsing failed.
				Debug.Log( "Start_NewUser 完了" );
			} );

		}

		/// <summary>
		/// スタート_ログイン(通常ログイン).
		/// </summary>
		public static void Login_Old( MonoBehaviour mb )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();
			post.Add( "hogehgoe", 123 );
			post.Add( "hogehgoe2", "文字列" );

			//ログイン必須
			Dictionary<string, object> userData = JsonSerializer.Load( "hoge" );
			// When nothing has been saved yet, for example before any successful NewUser_Old, the
			// login is still sent, just without a uuid.
			if( userData != null && userData.ContainsKey( "uuid" ) )
			{
				post.Add( "uuid", userData["uuid"] );
			}

			Dictionary<string, object> d2 = new Dictionary<string, object>();
			d2.Add( "hoge", "hoge1" );
			d2.Add( "hoge2", "hoge2" );
			post.Add( "hogehgoe3", d2 );


			http.CommonRequest( mb, API_LOGIN, post, (HttpResponse response) =>
			{
				try
				{
					JsonNode jnode = response.getJson();
					string status = jnode["status"].Get<string>();
					Debug.Log( "status:" + jnode["status"].Get<string>() );
					if( status == "ok" )
					{
						Debug.Log( "session_id:" + jnode["session_id"].Get<string>() );
						Debug.Log( "time:" + jnode["time"].Get<long>() );
						Debug.Log( "microtime:" + jnode["microtime"].Get<long>() );
						Debug.Log( "digest:" + jnode["microtime"].Get<long>() );
						Debug.Log( "uuid:" + jnode["contents"]["uuid"].Get<string>() );

					}
					else
					{
						Debug.Log( "errorLevel:" + jnode["error"]["level"].Get<string>() );
						Debug.Log( "errorCode:" + jnode["error"]["code"].Get<string>() );
						Debug.Log( "errorMessage:" + jnode["error"]["message"].Get<string>() );
						Debug.Log( "time:" + jnode["time"].Get<long>() );
						Debug.Log( "digest:" + jnode["microtime"].Get<long>() );
					}
					// As in NewUser_Old, the session id is updated whatever the status is,
					// provided the logging above did not throw.
					UpdateSessionId( jnode );
				} catch( Exception e )
				{
					Debug.Log( "エラー:" + e.Message );
				}

				Debug.Log( "Start_Login 完了" );

			} );
		}


		public static void GetUUID_Old( MonoBehaviour mb )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();
			post.Add( "hogehgoe", 123 );
			post.Add( "hogehgoe2", "文字列" );
			Dictionary<string, object> d2 = new Dictionary<string, object>();
			d2.Add( "hoge", "hoge1" );
			d2.Add( "hoge2", "hoge2" );
			post.Add( "hogehgoe3", d2 );


			// Posts to a path written inline rather than a constant, and on success also reads
			// contents.count as a long.
			http.CommonRequest( mb, "login/get_uuid/", post, (HttpResponse response) =>
			{
				//Responseが返されるとこの中が実行される

				try
				{
					JsonNode jnode = response.getJson();
					string status = jnode["status"].Get<string>();
					Debug.Log( "status:" + jnode["status"].Get<string>() );
					if( status == "ok" )
					{
						Debug.Log( "session_id:" + jnode["session_id"].Get<string>() );
						Debug.Log( "time:" + jnode["time"].Get<long>() );
						Debug.Log( "microtime:" + jnode["microtime"].Get<long>() );
						Debug.Log( "digest:" + jnode["microtime"].Get<long>() );
						Debug.Log( "uuid:" + jnode["contents"]["uuid"].Get<string>() );
						Debug.Log( "count:" + jnode["contents"]["count"].Get<long>() );

					}
					else
					{
						Debug.Log( "errorLevel:" + jnode["error"]["level"].Get<string>() );
						Debug.Log( "errorCode:" + jnode["error"]["code"].Get<string>() );
						Debug.Log( "errorMessage:" + jnode["error"]["message"].Get<string>() );
						Debug.Log( "time:" + jnode["time"].Get<long>() );
						Debug.Log( "digest:" + jnode["microtime"].Get<long>() );
					}
					UpdateSessionId( jnode );
				} catch( Exception e )
				{
					Debug.Log( "エラー:" + e.Message );
				}

				Debug.Log( "UUID 完了" );
			} );
		}


	}
}
