/*
 * Sends the user-level takeover requests: one fetches the current takeover information and one
 * sets the takeover password. Both go through the inherited request helper and BasicCallback, so
 * the caller's delegate receives a ResponseData and the session id is refreshed on a normal
 * response. The password posted here under takeover_pass is the key that
 * ABPeggleAPI_Start.Takeover sends together with a user id.
 */
using System.Collections.Generic;
using UnityEngine;
using ZENVARIA;
using ABPeggleAPI;

namespace ABPeggleAPI
{
	/// <summary>
	/// ユーザー系に関するAPI.
	/// </summary>
	public class ABPeggleAPI_User : ABPeggleAPIBase
	{
		//↓以下API

		/// <summary>
		/// ○No.10 ユーザー_引き継ぎ確認(User).
		/// </summary>
		private const string API_GET_TAKEOVER_INFO = "user/get_takeover_info/";
		
		/// <summary>
		/// ○No.11 ユーザー_引き継ぎ設定(User).
		/// </summary>
		private const string API_SET_TAKEOVER_PASS = "user/set_takeover_pass/";


		/// <summary>
		/// ユーザー_引き継ぎ確認(User).
		/// </summary>
		public static void GetTakeoverInfo( MonoBehaviour mb,  ABPeggleAPIBase.APIFinishedDelegete finishDelegate = null )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();

			http.CommonRequest( mb, API_GET_TAKEOVER_INFO, post, (HttpResponse httpResponse) =>
			{
				BasicCallback( httpResponse, finishDelegate );
			} );
		}




		public static void SetTakeoverPass( MonoBehaviour mb, string takeover_pass, ABPeggleAPIBase.APIFinishedDelegete finishDelegate = null )
		{
			Dictionary<string, object> post = new Dictionary<string, object>();
			// Added without a check, so a null password is posted as a null value.
			post.Add( "takeover_pass", takeover_pass );

			http.CommonRequest( mb, API_SET_TAKEOVER_PASS, post, (HttpResponse httpResponse) =>
			{
				BasicCallback( httpResponse, finishDelegate );
			} );
		}

	}
}
