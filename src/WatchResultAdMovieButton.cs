/*
 * Result-screen button that plays a Unity Ads video and, once it is watched to the end, reports
 * the ad token to the server for a reward. Unlike the in-game version, ads are initialized in
 * Init, which also stores the token. Init should therefore run before a click, because the token
 * sent on completion comes only from there. After a finished video, AdFinish shows a loading
 * filter and calls the ad-finish API. On success it updates the cached user base and shows a popup
 * whose Ok hides the filter and this button. On failure the standard popup retries AdFinish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using ZENVARIA;
using UnityEngine.Advertisements;
using System;
using System.Collections;
using ABPeggleAPI;

public class WatchResultAdMovieButton : ButtonSceneGameBase
{
    private const bool isUnityAdsTestMode = false;
    private string unityAdsGameIdAndroid = "YOUR_UNITY_ADS_GAME_ID";
    /// <summary>
    /// Empty until Init is called; it is passed unchanged to the ad-finish API.
    /// </summary>
    private string adToken = string.Empty;

    protected override void Awake()
    {
        base.Awake();
    }

    public void Init(string adToken)
    {
        this.adToken = adToken;

        // UnityAds初期化
        if (Advertisement.isSupported) {
            var gameId = string.Empty;
            gameId = unityAdsGameIdAndroid;

            // Runs on every Init call, not in Awake.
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
            // Only a Finished result reports completion. Skipped and Failed results are just
            // logged, with no reward.
            if (result == ShowResult.Finished) {
        		// 広告終了
                AdFinish();
            }
        };
        // A null placement id shows the default placement.
        Advertisement.Show(null, options);
    }

    // 広告終了
    private void AdFinish()
    {
        // The filter stays active through failures and retries; only the success popup's Ok hides
        // it.
        GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
        SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
        ABPeggleAPI_Game.AdFinish(this, adToken,
            new ABPeggleAPIBase.APIFinishedDelegete((ResponseData rd) => {
                if (rd.IsSuccess()) {
                    InfoManager.Instance.SetUserBase(rd.Contents);

                    // 完了したらポップアップを出す
                    SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("金のつちくれを1個獲得しました。",
                        PopupWindowRoot.Type.Ok,
                        PopupWindowRoot.ATTR_BIT_DEFAULT,
                        new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, () => {
                            GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
                            // Deactivates this button after the reward, so it cannot be pressed
                            // again here unless something reactivates it.
                            gameObject.SetActive(false);
                    }));
                } else {
                    // The retry passes AdFinish itself, so the same token is reported again
                    // without replaying the video.
                    rd.OnFailedBasicPopup(new PopupWindowRoot.ButtonDelegateObject.Delegate(AdFinish));
                }
                // Runs after either branch, so each attempt pairs one StartLoad with one EndLoad.
                SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
            }));
    }
}
