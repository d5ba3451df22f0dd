/*
 * Wraps the AdColony plugin as a lazily created singleton that tracks whether two rewarded-video
 * zones are ready and plays ads from them. Init must run first. It registers the three plugin
 * callbacks and then calls Configure with both zone IDs. Availability callbacks set isReadyGem or
 * isReadyLife by comparing the reported zone ID with each stored one. Reward results are logged
 * and then passed on to the public onV4VCResult delegate. The play methods all route to one
 * overload, which checks availability and then either offers the ad with a popup first or shows it
 * directly.
 */
using UnityEngine;

public class AdColonyManager {
    /// <summary>
    /// Created on the first read of Instance. The null check there takes no lock.
    /// </summary>
    private static AdColonyManager instance;

    // AdColonyの設定値
    private string appVer = "version:1.0,store:google";

    private string appId = "YOUR_ADCOLONY_APP_ID";			//App ID (app......)
    private string gemZoneId = "YOUR_ADCOLONY_GEM_ZONE_ID";			//Video Ad Zone ID (vz......)
    private string lifeZoneId = "YOUR_ADCOLONY_LIFE_ZONE_ID";			//Video Ad Zone ID (vz......)

    /// <summary>
    /// Both flags stay false until the plugin reports availability for the matching zone through
    /// AdAvailabilityChangeDelegate.
    /// </summary>
    private bool isReadyGem = false;
    private bool isReadyLife = false;

    // コールバック用デリゲート
    public delegate void OnV4VCResultDelegate(bool success, string name, int amount);
    // コールバック用デリゲートオブジェクト
    public OnV4VCResultDelegate onV4VCResult = null;

    /// <summary>
    /// Private, so Instance is the only way to obtain an object.
    /// </summary>
    private AdColonyManager() {

    }

    public static AdColonyManager Instance {
        get {
            if (instance == null) {
                instance = new AdColonyManager();
            }

            return instance;
        }
    }

    public bool IsReadyGem {
        get {
            return isReadyGem;
        }
    }

    public bool IsReadyLife {
        get {
            return isReadyLife;
        }
    }

    /// <summary>
    /// The handlers are assigned before Configure, so they are already in place when the plugin
    /// starts reporting.
    /// </summary>
    public void Init() {
        AdColony.OnVideoFinished = OnVideoFinished;
        AdColony.OnV4VCResult = OnV4VCResult;
        AdColony.OnAdAvailabilityChange = AdAvailabilityChangeDelegate;
        
        // The zone array lists gem first and life second. These same fields are compared in
        // AdAvailabilityChangeDelegate.
        AdColony.Configure(appVer, appId,
                                  new string[] { gemZoneId, lifeZoneId }
                             );
    }

    private void OnVideoFinished(bool ad_was_shown) {
        Debug.Log("On Video Finished");
    }

    private void OnV4VCResult(bool success, string name, int amount) {
        if (success) {
            Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
        } else {
            Debug.LogWarning("V4VC FAILED!");
        }

        // コールバック
        if( onV4VCResult != null ) {
            onV4VCResult( success, name, amount);
        }

    }

    private void AdAvailabilityChangeDelegate( bool available, string zoneId ) {
        Debug.Log("AdAvailabilityChangeDelegate:" + available + ":" + zoneId);
        // A zone ID that matches neither stored ID is logged and otherwise ignored.
        if( zoneId.Equals(gemZoneId) ) {
            isReadyGem = available;
        } else if( zoneId.Equals(lifeZoneId) ) {
            isReadyLife = available;
        }
    }
    
    public void PlayGemV4VCAd() {
        PlayV4VCAd( gemZoneId );
    }

    public void PlayLifeV4VCAd() {
        PlayV4VCAd( lifeZoneId );
    }

    /// <summary>
    /// Defaults to no popups, so this goes straight to ShowV4VC without a confirmation.
    /// </summary>
    public void PlayV4VCAd( string zoneID ) {
        PlayV4VCAd ( zoneID, false, false );
    }

    /// <summary>
    /// prePopup chooses OfferV4VC over ShowV4VC, and postPopup is passed through to whichever is
    /// called. If the zone is unavailable, nothing plays and the zone's status string is logged
    /// instead.
    /// </summary>
    public void PlayV4VCAd( string zoneID, bool prePopup, bool postPopup ) {
        if (AdColony.IsV4VCAvailable(zoneID)) {
            Debug.Log("Play AdColony V4VC Ad");
            if( prePopup ) {
                AdColony.OfferV4VC(postPopup, zoneID);
            } else {
                AdColony.ShowV4VC(postPopup, zoneID);
            }
        } else {
            Debug.Log("V4VC Ad Not Available : " + AdColony.StatusForZone(zoneID));
        }
    }

    /// <summary>
    /// Returns AdColony.StatusForZone's string for the life zone unchanged.
    /// </summary>
    public string GetStatusForLife() {
        return AdColony.StatusForZone( lifeZoneId );
    }

    public string GetStatusForGem() {
        return AdColony.StatusForZone( gemZoneId );
    }
}
