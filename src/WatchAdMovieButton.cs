/*
 * Button that plays a Unity Ads video and calls Continue(true) on the scene's game controller when
 * the video is watched to the end. On supported platforms, Awake initializes ads with the Android
 * game id. A click starts a coroutine that shows the device activity indicator, polls readiness
 * each frame and then shows the ad. IsPlayableUnityAdsMovie reports whether ads are supported,
 * initialized and ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZENVARIA;
using UnityEngine.Advertisements;
using System.Collections;

public class WatchAdMovieButton : ButtonSceneGameBase
{
    private const bool isUnityAdsTestMode = false;
    private string unityAdsGameIdAndroid = "YOUR_UNITY_ADS_GAME_ID";

    protected override void Awake()
    {
        base.Awake();

        // UnityAds初期化
        if (Advertisement.isSupported) {
            var gameId = string.Empty;
            gameId = unityAdsGameIdAndroid;

            // Initialized in Awake of each instance, so ads are set up as soon as the button
            // exists.
            Advertisement.Initialize(gameId, isUnityAdsTestMode);

            // 準備確認
            UnityAdsReady();
        } else {
            Debug.Log("UnityAds:Platform is not supported");
        }
    }

	public override void OnPointerClick()
	{
		base.OnPointerClick();
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Decide));
    
        ShowUnityAds();
	}

    private bool UnityAdsReady()
    {
        return Advertisement.IsReady();
    }

    public bool IsPlayableUnityAdsMovie()
    {
        return Advertisement.isSupported && Advertisement.isInitialized && UnityAdsReady();
    }

    private bool IsWatchedAdMovie()
    {
        return false;
    }

    private void ShowUnityAds()
    {
        if (Advertisement.isSupported) {
            StartCoroutine(ShowUnityAdsCoroutine());
        } else {
            Debug.Log("UnityAds:Platform is not supported");
        }
    }

    private IEnumerator ShowUnityAdsCoroutine()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedSmall);
        Handheld.StartActivityIndicator();
        
        // UnityAds準備中
        Debug.Log("UnityAds:Ready");
        // Polls every frame with no time limit, so the indicator stays up until an ad is ready.
        while (!UnityAdsReady()) {
            Debug.Log("UnityAds:IsReady");
            yield return null;
        }
        Debug.Log("UnityAds:ReadyComplete");
        Handheld.StopActivityIndicator();

        // UnityAds動画再生
        ShowOptions options = new ShowOptions();
        options.resultCallback = result => {
            Debug.Log(result.ToString());
            // Only Finished continues the game. Skipped and Failed results are just logged.
            if (result == ShowResult.Finished) {
        		// コンティニュー画面だった場合リトライする
                sceneGame.Continue(true);
            }
        };
        // A null placement id shows the default placement.
        Advertisement.Show(null, options);
    }
}
