/*
 * Plays the result screen as one coroutine started from Start. It reads the stage's emblem
 * thresholds (from stage info, otherwise a dummy-data scene object), places threshold markers, and
 * derives clear state and emblem count from the score. It then reports to the server: Finish when
 * cleared, otherwise UseItem per item used, each awaited by polling a flag its callback clears.
 * Any failure shows a retry/title popup and ends the coroutine, and Retry restarts it from the
 * top. Only then does the timed sequence of scaling, score bar, emblems, result image, face,
 * trophies and buttons run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ResultRoot : MonoBehaviour
{
	// リザルトスコアバーイメージサイズ調整用
	public GameObject scoreResultTextObj;
	private ScoreResultText scoreResultText;
	public GameObject scoreBarImageObj;
	private ScoreBarImage scoreBarImage;

	public Sprite resultImageClear;
	public Sprite resultImageFailed;

	public Vector3 startScale = Vector3.zero;
	public Vector3 endScale = Vector3.one;

	/// <summary>
	/// These are fallback thresholds, overwritten in the coroutine from stage info or dummy data.
	/// golScore also sets the full width for the score bar and the markers.
	/// </summary>
	private int broScore = 1;
	private int silScore = 5;
	private int golScore = 10;

	void Start()
	{
		ResultEffect();
	}

	void Update()
	{
		
	}

	private void ResultEffect()
	{
		// Also used as the Retry callback for failed server calls, so each retry starts a fresh
		// coroutine: the scale is reset, thresholds are reread and the server call is repeated.
		StartCoroutine(ResultEffectCoroutine());
	}

	private IEnumerator ResultEffectCoroutine()
	{
		// The panel stays at startScale (zero by default) during the server work and only grows
		// with the ScaleTo that follows it.
		this.GetComponent<RectTransform>().localScale = startScale;

		// DBから取得できているか
		CharacterData charaData = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.CharaData;
		int stageNumber = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.StageNumber;
		{
			StageInfo stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);
			// Stage info takes priority. When it is absent, a scene object named
			// StageLocalDBDummyData must exist, or Find returns null and the next call throws.
			if (stageInfo != null)
			{
				this.broScore = stageInfo.bronzeEmblemScore;
				this.silScore = stageInfo.silverEmblemScore;
				this.golScore = stageInfo.goldEmblemScore;
			}
			else {
				StageLocalDBDummyData dummyData = GameObject.Find ("StageLocalDBDummyData").GetComponent<StageLocalDBDummyData>();
				this.broScore = dummyData.broEmblemScore;
				this.silScore = dummyData.silEmblemScore;
				this.golScore = dummyData.golEmblemScore;
			}

			// For example, stage 3 shows "B-3F".
			UnityUtil.ChangeUiTextText(GameObject.Find("Canvas/ResultRoot/StageNumberText"), "B-" + stageNumber + "F");
		}

		// エンブレムが来るまでの目印の位置
		{
			float smallImageMinPosX = -300;
			float smallImageMaxPosX = 294;
			// Markers span x from -300 to 294, a width of 594, and each sits at its threshold
			// divided by golScore across that width. With thresholds 1/5/10, bronze sits at
			// 0.1*594-300 = -240.6 and silver at -3, and gold always sits at 294.
			float smallImageDist = smallImageMaxPosX - smallImageMinPosX;
			UnityUtil.ChangeRectTransformLocalPosition(GameObject.Find("Canvas/ResultRoot/EmblemBronzeLineImage"), new Vector2((float)broScore / golScore * smallImageDist + smallImageMinPosX, -153));
			UnityUtil.ChangeRectTransformLocalPosition(GameObject.Find("Canvas/ResultRoot/EmblemSilverLineImage"), new Vector2((float)silScore / golScore * smallImageDist + smallImageMinPosX, -153));
			UnityUtil.ChangeRectTransformLocalPosition(GameObject.Find("Canvas/ResultRoot/EmblemGoldLineImage"), new Vector2((float)golScore / golScore* smallImageDist + smallImageMinPosX, -153));
		}

		// リザルトデータを取得
		int resultScore = SingletonMonoBehaviour<ScoreManager>.Instance.CurrentScore;
		// A clear means the score reached at least the bronze threshold.
		bool isClear = (resultScore >= this.broScore) ? true : false;

		// 取得したエンブレムの数を出しておく
		int emblemNum = 0;
		// Each later test overwrites the earlier one, so the result is the highest threshold
		// reached. With 1/5/10, a score of 7 gives 2 and a score of 0 gives 0.
		if(resultScore >= this.broScore) emblemNum = 1;
		if(resultScore >= this.silScore) emblemNum = 2;
		if(resultScore >= this.golScore) emblemNum = 3;

		// キャラクター演出
		UnityUtil.ChangeUiImageSourceImage(GameObject.Find("Canvas/ResultRoot/CharacterImage"), ResourcePath.CharacterResult() + charaData.GetFileName() + "_default");

		// APIのセットアップ
		// リザルト広告の表示フラグ
		bool isShowResultAd = false;
		// These stay false and empty unless a successful Finish response sets them, so the mock
		// branch and the not-cleared branch never show the ad button.
		string resultAdToken = string.Empty;
		{
			// モック通信使うなら使用
			if(MyDebug.IsMock())
			{
				// モック通信
			}
			// 実際に通信するとき使用
			else
			{
				// Both counts are read before branching. Finish sends both in one call, while the
				// not-cleared path sends each nonzero count in its own call.
				int useFlameBulletNum	= SingletonMonoBehaviour<SceneGame>.Instance.UseFlameBulletCount;
				int useDynamiteNum		= SingletonMonoBehaviour<SceneGame>.Instance.UseDynamiteCount;

				// 結果保持用変数
				if(isClear) {
					// The callback captures these locals. The coroutine polls the first one each
					// frame until the callback sets it false, then reads the second.
					bool isDuringFinishProcess = true;
					bool isFinishResult = false;
					// The loading indicator covers the request, and EndLoad is reached on both
					// success and failure before the early exit.
					SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
					ABPeggleAPI.ABPeggleAPI_Game.Finish(
							this,
							stageNumber,
							charaData.CharaId,
							resultScore,
							emblemNum,
							SingletonMonoBehaviour<SceneGame>.Instance.IsGetBroTrophy,
							SingletonMonoBehaviour<SceneGame>.Instance.IsGetSilTrophy,
							SingletonMonoBehaviour<SceneGame>.Instance.IsGetGolTrophy,
							useFlameBulletNum,
							useDynamiteNum,
							(ZENVARIA.ResponseData rd) =>
							{
								if(rd.IsSuccess()) {
									isFinishResult = true;

									// Finish carried the item counts: reset them as the use_item calls below do.
									SingletonMonoBehaviour<SceneGame>.Instance.UseFlameBulletCount = 0;
									SingletonMonoBehaviour<SceneGame>.Instance.UseDynamiteCount = 0;
									LoadResult lr = SaveData.LoadFileKey(SaveData.Type.User, "UserUseItemCountFlameBullet");
									if(lr.type == LoadResult.Type.Succeeded) {
										lr.data["UserUseItemCountFlameBullet"] = 0;
										lr.data["UserUseItemCountDynamite"] = 0;
										SaveData.Save(lr);
									}

									try {
										// is_ad counts as set only when it equals 1. A missing or
										// mistyped field throws into the catch, which only logs,
										// so the response still counts as success.
										isShowResultAd	= ((int)rd.Contents["is_ad"].Get<long>() == 1) ? true: false;
										resultAdToken	= rd.Contents["ad_token"].Get<string>();

										if(isShowResultAd) {
											// The token is passed to the button here; the button
											// becomes visible only at the end, and only if the ad
											// is playable.
											this.transform.FindChild("WatchResultAdMovieButton").gameObject.GetComponent<WatchResultAdMovieButton>().Init(resultAdToken);
										}
									}
									catch(System.Exception e) {
										Debug.LogException(e);
									}
								}
								else {
									// The popup's Retry button calls ResultEffect to start a new
									// run, and its Title button loads the start scene.
									isFinishResult = false;

									// 通信にしくじったことを通知
									SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle(rd.ErrorMessage,
										new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, ResultEffect)
									);
								}
								isDuringFinishProcess = false;
							});

					while(isDuringFinishProcess) {
						yield return null;
					}

					// ローディング終了
					SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

					// On failure the coroutine ends with the panel still at startScale, and only
					// the popup buttons lead anywhere.
					if(isFinishResult == false) {
						Debug.Log(""+"StartGameCoroutine()を終了しました");
						yield break;
					}
				}
				else {
					// 火の玉
					if(useFlameBulletNum > 0) {
						// Items are reported one type at a time, flame bullets first, each with
						// its own wait and early exit, so a failure here skips the dynamite
						// report.
						bool isDuringUseItemProcess = true;
						bool isUseItemResult = false;
						SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
						ABPeggleAPI.ABPeggleAPI_Game.UseItem(this, stageNumber,
						4,
						useFlameBulletNum,
						(ZENVARIA.ResponseData rd) =>
						{
							if(rd.IsSuccess()) {
								// The count is zeroed only on success, so a Retry after a later
								// dynamite failure reads 0 and does not send the flame bullets
								// again.
								SingletonMonoBehaviour<SceneGame>.Instance.UseFlameBulletCount = 0;

								// 使用したアイテムの数を記録
								LoadResult lr = SaveData.LoadFileKey(SaveData.Type.User, "UserUseItemCountFlameBullet");
								if(lr.type == LoadResult.Type.Succeeded) {
									lr.data["UserUseItemCountFlameBullet"] = 0;
									SaveData.Save(lr);
								}

								isUseItemResult = true;
							}
							else {
								isUseItemResult = false;

								// 通信にしくじったことを通知
								SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle(rd.ErrorMessage,
									new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, ResultEffect)
								);
							}
							isDuringUseItemProcess = false;
						});

						while(isDuringUseItemProcess) {
							yield return null;
						}
						// ローディング終了
						SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

						if(isUseItemResult == false) {
							Debug.Log(""+"StartGameCoroutine()を終了しました");
							yield break;
						}
					}

					// ダイナマイト
					if(useDynamiteNum > 0) {
						bool isDuringUseItemProcess = true;
						bool isUseItemResult = false;
						SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
						ABPeggleAPI.ABPeggleAPI_Game.UseItem(this, stageNumber,
						5,
						useDynamiteNum,
						(ZENVARIA.ResponseData rd) =>
						{
							if(rd.IsSuccess()) {
								SingletonMonoBehaviour<SceneGame>.Instance.UseDynamiteCount = 0;

								// 使用したアイテムの数を記録
								LoadResult lr = SaveData.LoadFileKey(SaveData.Type.User, "UserUseItemCountDynamite");
								if(lr.type == LoadResult.Type.Succeeded) {
									lr.data["UserUseItemCountDynamite"] = 0;
									SaveData.Save(lr);
								}

								isUseItemResult = true;
							}
							else {
								isUseItemResult = false;

								// 通信にしくじったことを通知
								SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle(rd.ErrorMessage,
									new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, ResultEffect)
								);
							}
							isDuringUseItemProcess = false;
						});

						while(isDuringUseItemProcess) {
							yield return null;
						}
						// ローディング終了
						SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

						if(isUseItemResult == false) {
							Debug.Log(""+"StartGameCoroutine()を終了しました");
							yield break;
						}
					}
				}	// if isClear else
			}	// if Debug else
		}	// scope

		yield return null;

		// ScaleTo animates over 0.5 s, and the equal wait lets it finish before the roll sound.
		iTween.ScaleTo(gameObject, endScale, 0.5f);
		yield return new WaitForSeconds(0.5f);

		GameSound.PlaySE(GameSound.SE.ResultRoll);

		yield return new WaitForSeconds(0.25f);

		// リザルトスコア遷移
		// スコアバーも遷移
		if (this.scoreResultText == null)
			this.scoreResultText = this.scoreResultTextObj.GetComponent<ScoreResultText>();
		// The text and the bar both animate over 2.55 s, and the 3.0 s and 0.4 s waits that follow
		// give them time to finish before the emblems.
		this.scoreResultText.SetResultScore(resultScore, 2.55f);
		if (this.scoreBarImage == null)
			this.scoreBarImage = this.scoreBarImageObj.GetComponent<ScoreBarImage>();
		this.scoreBarImage.SetResultScore(resultScore, this.golScore, 2.55f);

		yield return new WaitForSeconds(3.0f);

		yield return new WaitForSeconds(0.4f);

		// エンブレム演出
		if (resultScore >= this.broScore) {
			// Each emblem whose threshold was reached is set to white with a cymbal, 0.1 s apart,
			// in order from bronze to gold.
			UnityUtil.ChangeUiImageColor(GameObject.Find("Canvas/ResultRoot/EmblemBronzeImage"), Color.white);
			GameSound.PlaySE(GameSound.SE.ResultCymbal);
		}
		yield return new WaitForSeconds(0.1f);

		if (resultScore >= this.silScore) {
			UnityUtil.ChangeUiImageColor(GameObject.Find("Canvas/ResultRoot/EmblemSilverImage"), Color.white);
			GameSound.PlaySE(GameSound.SE.ResultCymbal);
		}
		yield return new WaitForSeconds(0.1f);

		if (resultScore >= this.golScore) {
			UnityUtil.ChangeUiImageColor(GameObject.Find("Canvas/ResultRoot/EmblemGoldImage"), Color.white);
			GameSound.PlaySE(GameSound.SE.ResultCymbal);
		}

		yield return new WaitForSeconds(1.0f);

		// クリア演出
		// 画像変更
		UnityUtil.ChangeUiImageSourceImage(transform.FindChild("ResultImage").gameObject, isClear ? this.resultImageClear : this.resultImageFailed);
		// 画像表示
		transform.FindChild("ResultImage").gameObject.SetActive(true);

		// クリアアニメーション
		iTween.ScaleFrom(transform.FindChild("ResultImage").gameObject, Vector3.one * 10, 1.0f);
		// ScaleFrom starts the result image at ten times its scale and shrinks it back over 1 s
		// while the success or failure sound plays.
		GameSound.PlaySE(isClear? GameSound.SE.ResultSuccess: GameSound.SE.ResultFailed);

		yield return new WaitForSeconds(1.0f);

		// キャラ顔差分
		string faceStr = isClear ? "_clear" : "_failed";
		// The face sprite path is the character's file name plus _clear or _failed, which replaces
		// the _default face set earlier.
		UnityUtil.ChangeUiImageSourceImage(GameObject.Find("Canvas/ResultRoot/CharacterImage"), ResourcePath.CharacterResult() + charaData.GetFileName() + faceStr);

		yield return new WaitForSeconds(0.5f);

		// トロフィー演出
		if(isClear) {
			// Trophies appear only on a clear, one per flag, and a single sound plays if any is
			// shown.
			if(SingletonMonoBehaviour<SceneGame>.Instance.IsGetGolTrophy) {
				transform.FindChild("TrophyGoldImage").gameObject.SetActive(true);
			}
			if(SingletonMonoBehaviour<SceneGame>.Instance.IsGetSilTrophy) {
				transform.FindChild("TrophySilverImage").gameObject.SetActive(true);
			}
			if(SingletonMonoBehaviour<SceneGame>.Instance.IsGetBroTrophy) {
				transform.FindChild("TrophyBronzeImage").gameObject.SetActive(true);
			}

			if(	SingletonMonoBehaviour<SceneGame>.Instance.IsGetGolTrophy ||
				SingletonMonoBehaviour<SceneGame>.Instance.IsGetSilTrophy ||
				SingletonMonoBehaviour<SceneGame>.Instance.IsGetBroTrophy) {
				GameSound.PlaySE(GameSound.SE.TrophyGet);
			}

			yield return new WaitForSeconds(0.25f);
		}

		// The replay and stage-select buttons appear once the sequence ends, whether or not the
		// stage was cleared.
		transform.FindChild("OneMoreSameStageButton").gameObject.SetActive(true);
		transform.FindChild("GoStageSelectButton").gameObject.SetActive(true);

		// リザルト広告の設定
		if(isShowResultAd) {
			// ムービーが再生可能か
			bool isPlayResultAdMovie = false;
			// An exception from the playability check is only logged, and the button then stays
			// hidden.
			try {
				isPlayResultAdMovie = this.transform.FindChild("WatchResultAdMovieButton").GetComponent<WatchResultAdMovieButton>().IsPlayableUnityAdsMovie();
			}
			catch(System.Exception e) {
				Debug.LogException(e);
			}

			if(isPlayResultAdMovie) {
				this.transform.FindChild("WatchResultAdMovieButton").gameObject.SetActive(true);
			}
		}
	}
}
