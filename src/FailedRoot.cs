/*
 * Plays the failure-screen sequence each time the object is enabled. The coroutine first hides six
 * buttons and icons and resets their scale. It then drops ResultImage from y 700 to y 300 with a
 * bouncing tween driven through UpdateHandler. After one second with the loading indicator, it
 * reveals the continue button and icon, growing vertically. It also reveals the ad button and
 * icon, but only if an ad movie is playable. One second later it plays the death sound and reveals
 * GiveUpButton and OneMoreSameStageButton, growing horizontally.
 */
using UnityEngine;
using System.Collections;

public class FailedRoot : MonoBehaviour {
    private RectTransform resultImageRectTransform = null;

    /// <summary>
    /// Start and end heights for the drop. The x of the end position is also used as the fixed x in
    /// UpdateHandler.
    /// </summary>
    private Vector2 resultImageInitPos = new Vector2(0f, 700f);
    private Vector2 resultImageLastPos = new Vector2(0f, 300f);

    private void OnEnable() {
        StartCoroutine(FailedEffectCoroutine());
    }

    /// <summary>
    /// Unity stops coroutines when the GameObject is deactivated. This call also stops the iTweens
    /// running on this object.
    /// </summary>
    private void OnDisable() {
        iTween.Stop(this.gameObject);
    }

    private IEnumerator FailedEffectCoroutine() {
        //コンティニューボタン
        transform.FindChild("ContinueButton").gameObject.SetActive(false);
        // Resetting the scale undoes any leftover scale from a ScaleFrom that an earlier disable
        // cut short, so each run starts from full size.
        transform.FindChild("ContinueButton").transform.localScale = Vector2.one;

        //コンティニューボタンアイコン
        transform.FindChild("ContinueButtonIconImage").gameObject.SetActive(false);
        transform.FindChild("ContinueButtonIconImage").transform.localScale = Vector2.one;

        //広告視聴ボタン
        transform.FindChild("WatchAdMovieButton").gameObject.SetActive(false);
        transform.FindChild("WatchAdMovieButton").transform.localScale = Vector2.one;

        //広告視聴ボタンアイコン
        transform.FindChild("WatchAdMovieButtonIconImage").gameObject.SetActive(false);
        transform.FindChild("WatchAdMovieButtonIconImage").transform.localScale = Vector2.one;

        //ギブアップボタン
        transform.FindChild("GiveUpButton").gameObject.SetActive(false);
        transform.FindChild("GiveUpButton").transform.localScale = Vector2.one;

        //同じステージに挑戦ボタン
        transform.FindChild("OneMoreSameStageButton").gameObject.SetActive(false);
        transform.FindChild("OneMoreSameStageButton").transform.localScale = Vector2.one;



        resultImageRectTransform = transform.FindChild("ResultImage").GetComponent<RectTransform>();

        Hashtable hash = new Hashtable();

        hash.Add("from", resultImageInitPos.y);
        hash.Add("to", resultImageLastPos.y);
        hash.Add("time", 2f);
        hash.Add("easetype", iTween.EaseType.easeOutBounce);
        hash.Add("onupdate", "UpdateHandler");

        iTween.ValueTo(this.gameObject, hash);

        // Ad availability is read once, before the wait, so whether the ad button appears is fixed
        // for this run.
        WatchAdMovieButton watchAddMoiveButton = transform.FindChild("WatchAdMovieButton").GetComponent<WatchAdMovieButton>();
        //UnityAdsボタンの表示用フラグ
        bool showUnityAdsButton = watchAddMoiveButton.IsPlayableUnityAdsMovie();

        // ここからぎゅ~ん
        SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
        yield return new WaitForSeconds(1f);
        SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

        //コンティニューボタン
        transform.FindChild("ContinueButton").gameObject.SetActive(true);
        // ScaleFrom sets the y scale to 0 and grows it back to the scale set earlier over 2
        // seconds.
        iTween.ScaleFrom(transform.FindChild("ContinueButton").gameObject, new Vector2(1f, 0f), 2f);

        transform.FindChild("ContinueButtonIconImage").gameObject.SetActive(true);
        iTween.ScaleFrom(transform.FindChild("ContinueButtonIconImage").gameObject, new Vector2(1f, 0), 2f);

        //広告視聴ボタン
        if( showUnityAdsButton ) {
            transform.FindChild("WatchAdMovieButton").gameObject.SetActive(true);
            iTween.ScaleFrom(transform.FindChild("WatchAdMovieButton").gameObject, new Vector2(1f, 0f), 2f);

            transform.FindChild("WatchAdMovieButtonIconImage").gameObject.SetActive(true);
            iTween.ScaleFrom(transform.FindChild("WatchAdMovieButtonIconImage").gameObject, new Vector2(1f, 0), 2f);
        }

        // The 0.95 and 0.05 second waits place the sound just before the last two buttons appear,
        // one second after the first group.
        yield return new WaitForSeconds(0.95f);

        GameSound.PlaySE(GameSound.SE.Death, -1);
        yield return new WaitForSeconds(0.05f);

        transform.FindChild("GiveUpButton").gameObject.SetActive(true);
        // These two buttons grow from an x scale of 0 over 1 second.
        iTween.ScaleFrom(transform.FindChild("GiveUpButton").gameObject, new Vector2(0f, 1f), 1f);

        transform.FindChild("OneMoreSameStageButton").gameObject.SetActive(true);
        iTween.ScaleFrom(transform.FindChild("OneMoreSameStageButton").gameObject, new Vector2(0f, 1f), 1f);
        
        yield return null;
    }

    /// <summary>
    /// Only y changes, and the tween value becomes anchoredPosition.y directly. For example, a
    /// value of 500 puts the image halfway between start and end.
    /// </summary>
    private void UpdateHandler(float value) {
        resultImageRectTransform.anchoredPosition = new Vector2(resultImageLastPos.x, value);
    }
}
