/*
 * Requests three contact pages from the server. Each static method sends an empty parameter
 * dictionary to its own "contact/..." path through http.CommonRequest, and the response callback
 * hands the result, with the caller's optional finishDelegate, to BasicCallback.
 */
using UnityEngine;
using System.Collections.Generic;
using ZENVARIA;


namespace ABPeggleAPI
{
	public class ABPeggleAPI_Contact : ABPeggleAPIBase
	{
		private const string API_PRIVACY 	= "contact/privacy/";
		private const string API_KIYAKU 	= "contact/kiyaku/";
		private const string API_TOKUSHO 	= "contact/tokusho/";

		public static void Privacy(MonoBehaviour mb, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			// The MonoBehaviour is only forwarded to CommonRequest, and a null finishDelegate is
			// passed on to BasicCallback as it is.
			http.CommonRequest(mb, API_PRIVACY, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}
	
		public static void Kiyaku(MonoBehaviour mb, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			http.CommonRequest(mb, API_KIYAKU, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		public static void Tokusyo(MonoBehaviour mb, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			http.CommonRequest(mb, API_TOKUSHO, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}
	}
}
