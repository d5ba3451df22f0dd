/*
 * Posts shop purchases. Both methods send the goods id under "shop_idx" to "shop/buy_item/" and
 * hand the response, with the optional finishDelegate, to BasicCallback.
 */
using UnityEngine;
using System.Collections.Generic;
using ZENVARIA;

namespace ABPeggleAPI
{
	public class ABPeggleAPI_Shop : ABPeggleAPIBase
	{
		private const string API_BUY_ITEM 	= "shop/buy_item/";


		public static void BuyItem(MonoBehaviour mb, int goodId, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("shop_idx", goodId);

			http.CommonRequest(mb, API_BUY_ITEM, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		public static void BuyCharacter(MonoBehaviour mb, int goodId, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("shop_idx", goodId);

			// The request is built exactly as in BuyItem, with the same path and key.
			http.CommonRequest(mb, API_BUY_ITEM, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}
	}
}
