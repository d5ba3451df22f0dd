/*
 * Sends gameplay events to the server under "game/..." paths: initialization, stage list, stage
 * start and finish, item use, continue, ad completion, character purchase and stage unlock. Each
 * static method builds a fresh dictionary keyed by the server's field names, posts it with
 * http.CommonRequest, and lets BasicCallback handle the response with the optional finishDelegate.
 * Booleans are sent as 1 or 0 and CharacterData.Id values are cast to int, so the server sees
 * plain integers. The class holds no state besides its path constants.
 */
using UnityEngine;
using System.Collections.Generic;
using ZENVARIA;


namespace ABPeggleAPI
{
	public class ABPeggleAPI_Game : ABPeggleAPIBase
	{
		private const string API_INITIALIZE 		= "game/initialize/";
		private const string API_GET_STAGE_LIST 	= "game/get_stage_list/";
		private const string API_START 				= "game/start/";
		private const string API_USE_ITEM 			= "game/use_item/";
		private const string API_CONTINUE 			= "game/continue/";
		private const string API_FINISH 			= "game/finish/";
		private const string API_AD_FINISH 			= "game/ad_finish/";
		private const string API_AD_FINISH_HEART 	= "game/ad_finish_heart/";
		private const string API_BUY_CHARACTER 		= "game/buy_character/";
		private const string API_UNLOCK_STAGE 		= "game/unlock_stage/";


		public static void Initialize(MonoBehaviour mb, APIFinishedDelegete finishDelegate = null)
		{
			// Initialize and GetStageList send no fields, so whatever they return comes only
			// through the response handed to BasicCallback.
			var parameter = new Dictionary<string, object>();
			http.CommonRequest(mb, API_INITIALIZE, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		public static void GetStageList(MonoBehaviour mb, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			http.CommonRequest(mb, API_GET_STAGE_LIST, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		/// <summary>
		/// Each use flag becomes 0 or 1. For example, bulletPlus true with skillPlus and trophyPlus
		/// false sends use_item_bullet=1, use_item_skill=0 and use_item_trophy=0.
		/// </summary>
		public static void Start(MonoBehaviour mb, int stageNumber, CharacterData.Id charaId, bool bulletPlus, bool skillPlus, bool trophyPlus, 
					APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("stage_idx", stageNumber);
			// The cast sends the enum's underlying integer rather than its name.
			parameter.Add("character_idx", (int)charaId);
			parameter.Add("use_item_bullet", bulletPlus ? 1 : 0);
			parameter.Add("use_item_skill",skillPlus ? 1 : 0);
			parameter.Add("use_item_trophy", trophyPlus ? 1 : 0);

			http.CommonRequest(mb, API_START, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		public static void UseItem(MonoBehaviour mb, int stageNumber, int itemId, int useNum, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("stage_idx", stageNumber);
			// itemId and useNum go out unchanged, and no range or sign check is made here.
			parameter.Add("item_idx", itemId);
			parameter.Add("use_num", useNum);

			http.CommonRequest(mb, API_USE_ITEM, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		public static void Continue(MonoBehaviour mb, int stageNumber, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("stage_idx", stageNumber);

			http.CommonRequest(mb, API_CONTINUE, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		/// <summary>
		/// Parameter order and key order differ here. emblemNum is sent as "star_num",
		/// useDynamiteNum as "use_item_bomb_num" and useFlameBulletNum as "use_item_fire_num", so
		/// callers must pass the flame bullet count before the dynamite count.
		/// </summary>
		public static void Finish(MonoBehaviour mb, int stageNumber, CharacterData.Id charaId, int score, int emblemNum, bool getBronze, bool getSilver, bool getGold, int useFlameBulletNum, int useDynamiteNum, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("stage_idx", stageNumber);
			parameter.Add("character_idx", (int)charaId);
			parameter.Add("score", score);
			parameter.Add("star_num", emblemNum);
			parameter.Add("get_bronze", getBronze ? 1 : 0);
			parameter.Add("get_silver", getSilver ? 1 : 0);
			parameter.Add("get_gold", getGold ? 1 : 0);
			parameter.Add("use_item_bomb_num", useDynamiteNum);
			parameter.Add("use_item_fire_num", useFlameBulletNum);

			http.CommonRequest(mb, API_FINISH, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}

		public static void AdFinish(MonoBehaviour mb, string adToken, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			// The ad token is the only field and is sent unchanged.
			parameter.Add("ad_token", adToken);

			http.CommonRequest(mb, API_AD_FINISH, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}
		
		// 広告視聴完了通信
		public static void AdFinishHeart(MonoBehaviour mb, APIFinishedDelegete finishDelegate = null)
		{
			// Unlike AdFinish, no token is sent, so the request carries an empty dictionary.
			var parameter = new Dictionary<string, object>();

			http.CommonRequest(mb, API_AD_FINISH_HEART, parameter, httpResponse =>
			{
				BasicCallback(httpResponse, finishDelegate);
			});
		}


		// キャラクター開放
		public static void BuyCharacter(MonoBehaviour mb, int stageNumber, CharacterData.Id charaId, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("stage_idx", stageNumber);
			parameter.Add("character_idx", (int)charaId);

			// This request goes to "game/buy_character/" with stage and character indexes, and is
			// separate from the shop class's purchase request.
			http.CommonRequest(mb, API_BUY_CHARACTER, parameter, httpResponse =>{
				BasicCallback(httpResponse, finishDelegate);
			});
		}


		public static void UnlockStage(MonoBehaviour mb, int stageNumber, int unlockType, APIFinishedDelegete finishDelegate = null)
		{
			var parameter = new Dictionary<string, object>();
			parameter.Add("stage_idx", stageNumber);
			// unlockType is an int whose values are not defined in this class, and it is passed
			// through unchanged.
			parameter.Add("unlock_type", unlockType);

			http.CommonRequest(mb, API_UNLOCK_STAGE, parameter, httpResponse => {
				BasicCallback(httpResponse, finishDelegate);
			});
		}
	}
}
