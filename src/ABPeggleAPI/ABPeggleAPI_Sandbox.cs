/*
 * Asks the server's "sandbox/..." paths to add free or charged stones or to open every stage. Each
 * method posts its fields through http.CommonRequest and passes the response and optional
 * finishDelegate to BasicCallback.
 */
using UnityEngine;
using System.Collections.Generic;
using ZENVARIA;

namespace ABPeggleAPI
{
    public class ABPeggleAPI_Sandbox : ABPeggleAPIBase
    {
        private const string API_ADD_FREE_STONE     = "sandbox/add_free_stone/";
        private const string API_ADD_CHARGE_STONE   = "sandbox/add_charge_stone/";
        private const string API_OPEN_ALL_STAGE		= "sandbox/open_all_stage/";


        public static void AddFreeStone(MonoBehaviour mb, int addGem, APIFinishedDelegete finishDelegate = null)
        {
            var parameter = new Dictionary<string, object>();
            // addGem goes out unchanged as "add_num" with no sign or range check. AddChargeStone
            // uses the same key, so only the path tells the two apart.
            parameter.Add("add_num", addGem);

            http.CommonRequest(mb, API_ADD_FREE_STONE, parameter, httpResponse =>
            {
                BasicCallback(httpResponse, finishDelegate);
            });
        }
        
        public static void AddChargeStone(MonoBehaviour mb, int addGem, APIFinishedDelegete finishDelegate = null)
        {
            var parameter = new Dictionary<string, object>();
            parameter.Add("add_num", addGem);

            http.CommonRequest(mb, API_ADD_CHARGE_STONE, parameter, httpResponse =>
            {
                BasicCallback(httpResponse, finishDelegate);
            });
        }

        public static void OpenAllStage(MonoBehaviour mb, APIFinishedDelegete finishDelegate = null)
        {
            // No fields are sent, and the path alone selects the action.
            var parameter = new Dictionary<string, object>();

            http.CommonRequest(mb, API_OPEN_ALL_STAGE, parameter, httpResponse =>
            {
                BasicCallback(httpResponse, finishDelegate);
            });
        }
    }
}
