/*
 * Shared base for the API classes. It provides a static accessor to the request helper and a
 * session-id update that logs errors instead of rethrowing them. It also provides BasicCallback,
 * which wraps each HTTP response in a ResponseData, stores the session id only when the response
 * is normal, and then calls the caller's delegate.
 */
using System;
using UnityEngine;
using ZENVARIA;

namespace ZENVARIA
{
	public class ABPeggleAPIBase
	{
		// API返却後の処理をするデリゲート
		public delegate void APIFinishedDelegete( ResponseData rd );

		// HTTP通信Util
		protected static ABPeggleAPIRequest http {
			get { return ABPeggleAPIRequest.getInstance(); }
		}

		/// <summary>
		/// セッションIDを更新する.
		/// </summary>
		protected static void UpdateSessionId( JsonNode json )
		{
			try
			{
				string session_id = json["session_id"].Get<string>();
				// Failures here, such as a missing session_id key, are logged and swallowed, so
				// the calling handler carries on.
				SessionManager.Instance.SessionId = session_id;
				Debug.Log( "UpdateSessionId:" + json["session_id"].Get<string>() );
			} catch( Exception e )
			{
				Debug.LogException( e );
			}
		}

		/// <summary>
		/// 共通的なコールバック処理(通信の失敗とか検査して共通レスポンスデータとして返してくれるよ)
		///	・status,error,exception,コールバック.
		/// </summary>
		protected static void BasicCallback( HttpResponse httpResponse, ABPeggleAPIBase.APIFinishedDelegete finishDelegate )
		{
			ResponseData rd = null;
			try
			{
				rd = new ResponseData( httpResponse );
				if( rd.IsNormal() )
				{
					//正常系はセッション更新！
					ABPeggleAPIBase.UpdateSessionId( rd.json );
				}
			}
			catch( Exception e )
			{
				Debug.LogException( e );
				rd.exceptionList.Add( e );
			}
			// With a null delegate the session is still updated, but nothing receives the
			// ResponseData.
			if( finishDelegate != null )
			{
				finishDelegate( rd );
			}
		}
	}
}
