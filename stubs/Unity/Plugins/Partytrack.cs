// Stand-in for the Partytrack install-tracking plug-in: it takes its calls and logs them.
using UnityEngine;

public static class Partytrack
{
	public static void start(int appId, string appKey) { Debug.Log("Partytrack.start " + appId); }
	public static void sendPayment(string itemName, int itemNum, string currency, int price)
	{
		Debug.Log("Partytrack.sendPayment " + itemName + " x" + itemNum + " " + price + " " + currency);
	}
}
