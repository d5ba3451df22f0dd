/*
 * Holds the client's game state in one lazily created instance. That state covers stage master
 * rows from a SQLite table, per-user progress parsed from server JSON, shop goods, news and fixed
 * gem prices. Master rows must be merged in through SetMasterStageInfo before SetUserStages runs,
 * because user stage JSON only updates StageInfo objects already in the list. The two
 * SetJsonDataBy entry points pass one response's "contents" node to the section setters. Each
 * setter catches its own exceptions and hands them to OnException, whose OK popup reloads
 * StartScene. StageInfo, UserInfo and ItemShopGood read back through Instance for unlock lists and
 * item counts.
 */
using UnityEngine;
using System.Collections.Generic;
using ZENVARIA;
using SQLiteUnityKit;

/// <summary>
/// 攻略/キャラクター/マスタ情報を保持するシングルトンクラス<br />
/// 各種情報の取得、情報の更新処理もここで行う
/// </summary>
public class InfoManager
{

	public const string GOOGLE_PLAY_API_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
	public const string GOOGLE_PLAY_PAYLOAD = "YOUR_PURCHASE_PAYLOAD";
	/// <summary>
	/// The test SKU has no App Store counterpart, while the five gem identifiers below are the same
	/// strings on both stores.
	/// </summary>
	public const string GOOGLE_PLAY_SKU_GEM_TEST = "jp.co.product.abddtest.managed01";
	public const string GOOGLE_PLAY_SKU_GEM_12 = "jp.co.product.casual.abdd.gem12";
	public const string GOOGLE_PLAY_SKU_GEM_65 = "jp.co.product.casual.abdd.gem65";
	public const string GOOGLE_PLAY_SKU_GEM_300 = "jp.co.product.casual.abdd.gem300";
	public const string GOOGLE_PLAY_SKU_GEM_460 = "jp.co.product.casual.abdd.gem460";
	public const string GOOGLE_PLAY_SKU_GEM_860 = "jp.co.product.casual.abdd.gem860";

	public const string APP_STORE_PAYLOAD = "YOUR_PURCHASE_PAYLOAD";
	public const string APP_STORE_PRODUCT_GEM_12 = "jp.co.product.casual.abdd.gem12";
	public const string APP_STORE_PRODUCT_GEM_65 = "jp.co.product.casual.abdd.gem65";
	public const string APP_STORE_PRODUCT_GEM_300 = "jp.co.product.casual.abdd.gem300";
	public const string APP_STORE_PRODUCT_GEM_460 = "jp.co.product.casual.abdd.gem460";
	public const string APP_STORE_PRODUCT_GEM_860 = "jp.co.product.casual.abdd.gem860";

	/// <summary>
	/// Created on the first Instance read and then reused. The constructor is private, so Instance
	/// is the only way to obtain the object.
	/// </summary>
	private static InfoManager instance;

	private InfoManager ()
	{
	}

	public static InfoManager Instance
	{
		get {
			if (instance == null) {
				instance = new InfoManager ();
			}
			return instance;
		}
	}

	/// <summary>
	/// ステージ情報一覧
	/// </summary>
	private List<StageInfo> stageInfoList = new List<StageInfo> ();

	/// <summary>
	/// ステージ情報一覧の取得
	/// </summary>
	public List<StageInfo> StageInfoList
	{
		get {
			// Returns the live list rather than a copy, so anything a caller adds or removes
			// changes the shared state directly.
			return stageInfoList;
		}
	}

	/// <summary>
	/// ユーザー情報
	/// </summary>
	private UserInfo userInfo = new UserInfo ();

	/// <summary>
	/// ユーザーの取得
	/// </summary>
	public UserInfo UserInfo
	{
		get {
			return userInfo;
		}
	}

	/// <summary>
	/// 解除済みキャラクター一覧 (インターネットあり)
	/// </summary>
	private List<CharacterData.Id> unlockCharacters = new List<CharacterData.Id> ();

	/// <summary>
	/// 解除済みキャラクター一覧 (インターネットあり)
	/// </summary>
	public List<CharacterData.Id> UnlockCharacters
	{
		get {
			return unlockCharacters;
		}
	}

	/// <summary>
	/// 解除済みキャラクター一覧 (インターネットなし)
	/// </summary>
	private List<CharacterData.Id> freeCharacters = new List<CharacterData.Id> ();

	/// <summary>
	/// 解除済みキャラクター一覧 (インターネットなし)
	/// </summary>
	public List<CharacterData.Id> FreeCharacters
	{
		get {
			return freeCharacters;
		}
	}

	/// <summary>
	/// 部屋進行スケジュールの更新を行うか決定する値
	/// </summary>
	private bool isChangeDay;

	/// <summary>
	/// 部屋進行スケジュールの更新を行うか決定する値の取得
	/// </summary>
	public bool IsChangeDay
	{
		get {
			return isChangeDay;
		}
	}

	/// <summary>
	/// ショップ情報
	/// </summary>
	private ItemShopInfo itemShopInfo = new ItemShopInfo ();

	/// <summary>
	/// ショップ情報
	/// </summary>
	public ItemShopInfo ItemShopInfo
	{
		get {
			return itemShopInfo;
		}
	}

	/// <summary>
	/// お知らせ情報
	/// </summary>
	private NewsLineupInfo newsLineupInfo = new NewsLineupInfo ();

	/// <summary>
	/// お知らせ情報
	/// </summary>
	public NewsLineupInfo NewsLineupInfo
	{
		get {
			return newsLineupInfo;
		}
	}

	/// <summary>
	/// 特定のステージ1回動作分のキャラ解除に必要なGem値
	/// </summary>
	/// <value>The character unlock gem price single stage.</value>
	public int CharacterUnlockGemPriceSingleStage
	{
		get {
			// These gem prices and the heart index are fixed in code and are not read from the
			// server or the master database.
			return 6;
		}
	}

	/// <summary>
	/// 完全解除に必要なGem値
	/// </summary>
	/// <value>The character unlock gem price full stage.</value>
	public int CharacterUnlockGemPriceFullStage
	{
		get {
			return 400;
		}
	}

	/// <summary>
	/// 赤髪完全解除に必要なGem値
	/// </summary>
	/// <value>The character unlock gem price full stage.</value>
	public int CharacterUnlockGemPriceFullStageAkame
	{
		get {
			return 600;
		}
	}

	/// <summary>
	/// ハート天使のインデックス値
	/// </summary>
	/// <value>The heart shop index.</value>
	public int HeartShopIndex
	{
		get {
			return 1;
		}
	}

	/// <summary>
	/// ハートを１つ回復するのに必要なGem値
	/// </summary>
	public int HeartChargeGemPrice
	{
		get {
			return 10;
		}
	}

	/// <summary>
	/// ゲームオーバー時にContinueを選択して再度攻略するために必要なGem
	/// </summary>
	public int ContinueGemPrice
	{
		get {
			return 9;
		}
	}

	/// <summary>
	/// サーバタイム（Client）
	/// </summary>
	private int time = 0;

	/// <summary>
	/// サーバタイム（Client）
	/// </summary>
	public int Time
	{
		get {
			return time;
		}
		// Each assignment moves the old value into lastAccessTime first. For example, setting 100
		// and then 160 leaves Time at 160 and LastAccessTime at 100. The very first set leaves
		// LastAccessTime at 0.
		set {
			lastAccessTime = time;
			time = value;
		}
	}

	private int lastAccessTime = 0;

	/// <summary>
	/// 前回アクセス時のサーバタイム（Client）
	/// </summary>
	public int LastAccessTime
	{
		get {
			return lastAccessTime;
		}
	}

	/// <summary>
	/// SetMasterStageInfo sets this to true, and MasterStageInfoAccessor reads it to skip reloading
	/// the database unless a reload is forced.
	/// </summary>
	private bool isSetMasterStageInfo = false;

	/// <summary>
	/// マスタのステージ情報がセット済みか
	/// </summary>
	public bool IsSetMasterStageInfo
	{
		get {
			return isSetMasterStageInfo;
		}
		set {
			isSetMasterStageInfo = value;
		}
	}

	/// <summary>
	/// 指定したステージ情報を返す
	/// </summary>
	/// <returns>The stage info.</returns>
	/// <param name="stageNumber">Stage number.</param>
	public StageInfo GetStageInfo (int stageNumber)
	{
		// Linear scan that returns the first stage with a matching number. It returns null when
		// none matches, and SetMasterStageInfo relies on that null to decide when to append.
		foreach (StageInfo info in stageInfoList) {
			if (stageNumber == info.stageNumber) {
				return info;
			}
		}
		return null;
	}

	/// <summary>
	/// Upserts each row keyed by stageNumber. An existing StageInfo is overwritten in place and
	/// keeps its user progress and charaInfoList. Only new numbers are appended, so loading the
	/// same table twice never duplicates stages.
	/// </summary>
	public void SetMasterStageInfo (DataTable dataTable)
	{
		foreach (DataRow row in dataTable.Rows) {
			// Each cast unboxes an int, so a column holding any other type throws
			// InvalidCastException out of this method; nothing here catches it.
			int stageNumber = (int)row ["stageNumber"];

			// 指定したステージ情報を返す
			StageInfo info = GetStageInfo (stageNumber);

			bool isAdd = false;
			if (info == null) {
				isAdd = true;
				info = new StageInfo ();
			}
			info.stageNumber = stageNumber;
			info.stageType = (int)row ["stageType"];
			info.defaultCharaId = (CharacterData.Id)((int)row ["defaultCharaId"]);
			info.baseBulletCount = (int)row ["baseBulletCount"];
			info.bronzeEmblemScore = (int)row ["bronzeEmblemScore"];
			info.silverEmblemScore = (int)row ["silverEmblemScore"];
			info.goldEmblemScore = (int)row ["goldEmblemScore"];
			info.beforeADVId = (int)row ["beforeADVId"];
			info.afterADVId = (int)row ["afterADVId"];

			if (isAdd) {
				// ステージ情報一覧に追加
				stageInfoList.Add (info);
			}
		}

		// Set only after every row is merged. A throw partway through leaves the flag false, so
		// the next accessor Awake loads again.
		isSetMasterStageInfo = true;
	}

	/// <summary>
	/// Initializeアクセスから、各種情報をJsonNodeからセットする
	/// </summary>
	/// <param name="jsonNode">Json node.</param>
	public void SetJsonDataByInitializeAPI (JsonNode jsonNode)
	{
		// Sections run in the order user_base, shops, information. Because each setter catches its
		// own errors, a failure in shops still lets news load, though every failure raises its own
		// popup.
		try {
			JsonNode jn_contents = jsonNode ["contents"];

			// User Baseのセット
			SetUserBase (jn_contents);
			// ショップ情報 (残弾、スキル、トロフィーの攻略支援)
			SetShops (jn_contents);
			// 新着お知らせ情報
			SetNewsLineup (jn_contents);
		} catch (System.Exception ex) {
			OnException (ex);
		}
	}

	/// <summary>
	/// GetStageListアクセスから、各種情報をJsonNodeからセットする
	/// </summary>
	public void SetJsonDataByGetStageListAPI (JsonNode jsonNode)
	{
		try {
			// User stages are merged into the master stage list, so the master data must already
			// be loaded. The unlock lists set here are later read by
			// StageInfo.IsUnlockedCharacter.
			JsonNode jn_contents = jsonNode ["contents"];

			// User Baseのセット
			SetUserBase (jn_contents);

			// User Stageのセット
			SetUserStages (jn_contents);

			// 解除済みキャラクター一覧のセット (インターネットあり)
			SetUnlockedCharacters (jn_contents);

			// 解除済みキャラクター一覧のセット (インターネットなし)
			SetFreeCharacters (jn_contents);

			// 部屋進行スケジュールの可能性
			isChangeDay = (int)jsonNode ["contents"] ["is_change_day"].Get<long> () == 1 ? true : false;

		} catch (System.Exception ex) {
			OnException (ex);
		}
	}
	
	/// <summary>
	/// ユーザーの基礎情報を取得し、セット
	/// </summary>
	public void SetUserBase (JsonNode contents)
	{
		try {
			// Delegates to UserInfo.SetUserBase. If a key fails partway, the fields assigned
			// before it keep their new values and the rest keep their old ones.
			JsonNode jn_user_base = contents ["user_base"];

			// ユーザー基礎情報のセット
			userInfo.SetUserBase (jn_user_base);

		} catch (System.Exception ex) {
			OnException (ex);
		}
	}

	/// <summary>
	/// ユーザーステージ情報をセット
	/// </summary>
	public void SetUserStages (JsonNode contents)
	{
		try {
			// スマホのみステージ情報（仮）

			// ユーザーステージ情報
			foreach (JsonNode jn_user_stage in contents ["user_stages"]) {

				// Finds the StageInfo whose number equals stage_idx. A user stage entry whose
				// number has no master StageInfo is skipped without any error.
				foreach (StageInfo stageInfo in stageInfoList) {

					if (stageInfo.stageNumber == (int)jn_user_stage ["stage_idx"].Get<long> ()) {

						// break stops at the first matching stage, so only that StageInfo is
						// updated.
						stageInfo.SetUserStage (jn_user_stage);

						break;
					}
				}
			}
		} catch (System.Exception ex) {
			OnException (ex);
		}
	}

	/// <summary>
	/// ショップ情報のセット
	/// </summary>
	public void SetShops (JsonNode contents)
	{
		try {
			JsonNode jn_shops = contents ["shops"];

			// ItemShopInfo.SetShops clears its goods first, so this call replaces the shop list
			// instead of merging into it.
			itemShopInfo.SetShops (jn_shops);

		} catch (System.Exception ex) {
			OnException (ex);
		}
	}

	/// <summary>
	/// お知らせ情報のセット
	/// </summary>
	public void SetNewsLineup (JsonNode contents)
	{
		try {
			// News comes from the "information" key. NewsLineupInfo resets isDisplayed to false on
			// every refresh.
			JsonNode jn_newsLineup = contents ["information"];
			newsLineupInfo.SetNewsLineup (jn_newsLineup);

		} catch (System.Exception ex) {
			OnException (ex);
		}
	}

	/// <summary>
	/// 解除済みキャラクター情報をセット
	/// </summary>
	/// <param name="contents">Contents.</param>
	public void SetUnlockedCharacters (JsonNode contents)
	{
		try {
			// 解除済みキャラクター一覧
			JsonNode jn_unlocked_characters = contents ["unlocked_characters"];
			// Each id is added once, and ids already present are kept. Ids missing from a later
			// response are never removed, so the list only grows during the instance's life.
			foreach (JsonNode jn_unlocked_character in jn_unlocked_characters) {
				long charaIdx = jn_unlocked_character.Get<long> ();
				// The long is narrowed to int before the enum cast, and the same cast is used for
				// both the lookup and the add.
				if (!UnlockCharacters.Contains ((CharacterData.Id)((int)charaIdx))) {
					UnlockCharacters.Add ((CharacterData.Id)((int)charaIdx));
				}
			}
		} catch (System.Exception ex) {
			OnException (ex);
		}
	}

	/// <summary>
	/// 解除済みキャラクター情報をセット
	/// </summary>
	/// <param name="contents">Contents.</param>
	public void SetFreeCharacters (JsonNode contents)
	{
		try {
			// 解除済みキャラクター一覧
			JsonNode jn_free_characters = contents ["free_characters"];
			// Same add-once rule as the online unlock list, applied to free_characters.
			foreach (JsonNode jn_free_character in jn_free_characters) {
				long charaIdx = jn_free_character.Get<long> ();
				if (!FreeCharacters.Contains ((CharacterData.Id)((int)charaIdx))) {
					FreeCharacters.Add ((CharacterData.Id)((int)charaIdx));
				}
			}
		} catch (System.Exception ex) {
			OnException (ex);
		}
	}

	/// <summary>
	/// トータルでゲットしたエンブレム枚数の取得
	/// </summary>
	public int GetTotalEmblemCount ()
	{
		// Sums maxEmblemNum over every stage. For example, stages with 2, 0 and 3 give 5, and an
		// empty list gives 0.
		int totalEmblemCount = 0;
		foreach (StageInfo stageInfo in stageInfoList) {
			totalEmblemCount += stageInfo.maxEmblemNum;
		}
		return totalEmblemCount;
	}

	/// <summary>
	/// 指定したキャラクターのエンブレム枚数の取得
	/// </summary>
	public int GetEmblemCount (CharacterData.Id charaId)
	{
		// Adds emblemNum from every CharaInfo with this id in every stage. For example, 2 in one
		// stage and 1 in another give 3.
		int emblemCount = 0;
		foreach (StageInfo stageInfo in stageInfoList) {
			foreach (StageInfo.CharaInfo charaInfo in stageInfo.charaInfoList) {
				if (charaInfo.charaId == charaId) {
					emblemCount += charaInfo.emblemNum;
				}
			}
		}
		return emblemCount;
	}

	/// <summary>
	/// 指定したトロフィー種類の獲得数を取得
	/// </summary>
	public int GetTrophyCount (int trophyType)
	{
		int trophyCount = 0;
		foreach (StageInfo stageInfo in stageInfoList) {
			bool hasTrophy = false;
			// The parameter uses 0 for gold, 1 for silver and 2 for bronze, which is the reverse
			// of the JSON trophy array order. Any other value counts nothing, so the method
			// returns 0.
			if (trophyType == 0) {
				// 金
				hasTrophy = stageInfo.trophyGold;
			} else if (trophyType == 1) {
				// 銀
				hasTrophy = stageInfo.trophySilver;
			} else if (trophyType == 2) {
				// 銅
				hasTrophy = stageInfo.trophyBronze;
			}
			trophyCount += hasTrophy ? 1 : 0;
		}
		return trophyCount;
	}

	/// <summary>
	/// 例外発生時の処理
	/// </summary>
	private void OnException (System.Exception exception)
	{
		// The exception text is appended only when MyDebug.IsDebug is true. The OK button's
		// delegate is what loads StartScene, and the exception is logged right after the popup is
		// requested.
		string msg = "予期せぬ例外が発生しました。 タイトルに戻ります。";
		if (MyDebug.IsDebug ()) {
			msg += "  " + exception.ToString ();
		}
		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show (
				msg,
				PopupWindowRoot.Type.Ok,
				PopupWindowRoot.ATTR_BIT_DEFAULT,
				new PopupWindowRoot.ButtonDelegateObject[] {
					new PopupWindowRoot.ButtonDelegateObject (
						PopupWindowRoot.ButtonType.Ok,
						() => {
							Application.LoadLevel ("StartScene");
						}
					)
				}
		);
		Debug.LogException (exception);
	}
}

/// <summary>
/// Per-stage record that combines master columns from InfoManager.SetMasterStageInfo with user
/// progress applied by SetUserStage.
/// </summary>
public class StageInfo
{
	/// <summary>   
	/// ステージ番号
	/// </summary>   
	public int stageNumber;

	/// <summary>   
	/// ステージごとのゲーム内容の違い
	/// </summary>   
	public int stageType;

	/// <summary>   
	/// 最初に活動できるキャラ
	/// </summary>   
	public CharacterData.Id defaultCharaId;

	/// <summary>   
	/// デフォルトの弾数
	/// </summary>   
	public int baseBulletCount;

	/// <summary>
	/// ブロンズ判定を行うエンブレム枚数
	/// </summary>
	public int bronzeEmblemScore;

	/// <summary>
	/// シルバー判定を行うエンブレム枚数
	/// </summary>
	public int silverEmblemScore;

	/// <summary>
	/// ゴールド判定を行うエンブレム枚数
	/// </summary>
	public int goldEmblemScore;

	/// <summary>   
	/// 対象キャラクター動作終了済みか
	/// </summary>   
	public bool isClear;

	/// <summary>   
	/// 攻略回数
	/// </summary>   
	public int playCount;

	/// <summary>   
	/// 最大回収エンブレム枚数
	/// </summary>   
	public int maxEmblemNum;

	/// <summary>   
	/// 最高スコア
	/// </summary>   
	public int maxHighScore;

	/// <summary>   
	/// 最高スコアを出したキャラ
	/// </summary>   
	public CharacterData.Id maxHighScoreCharaId;

	/// <summary>   
	/// ブロンズゲット済みか
	/// </summary>   
	public bool trophyBronze;

	/// <summary>   
	/// シルバーゲット済みか
	/// </summary>   
	public bool trophySilver;

	/// <summary>   
	/// ゴールドゲット済みか
	/// </summary>   
	public bool trophyGold;

	/// <summary>   
	/// クールタイム中か
	/// </summary>   
	public bool isWait;

	/// <summary>   
	/// 解除までの時間(秒)
	/// </summary>   
	public int lockedWaitTime;

	/// <summary>   
	/// Gem値での解除可能金額(Free有償もすべて含む)   
	/// </summary>   
	public int unLockGemPrice;

	/// <summary>   
	/// エンブレム枚数での解除可能枚数
	/// </summary>   
	public int unLockEmblemCount;

	/// <summary>   
	/// 解除までの残り時間
	/// </summary>   
	public int lockedRestTime;

	/// <summary>
	/// ロック開始時のサーバ時間
	/// </summary>
	public int lockedWaitStartTime;

	/// <summary>
	/// ロック判定
	/// </summary>
	public bool isUnlock;

	/// <summary>
	/// ロック対象種類
	/// </summary>
	public int unlockType;

	/// <summary>
	/// ローカル時間でロック完了時刻も保持する
	/// </summary>
	private int unlockedTimeLocal;
	
	/// <summary>
	/// These stay -1 until the master data supplies beforeADVId and afterADVId.
	/// </summary>
	public int beforeADVId = -1;
	public int afterADVId = -1;

	public List<CharaInfo> charaInfoList = new List<CharaInfo>(); 	

	public StageInfo ()
	{
		// Only mock mode prefills sample progress; otherwise every field starts at its default.
		if (MyDebug.IsMock ()) {
			isClear = true;

			maxHighScore = 123454321;
			maxHighScoreCharaId = CharacterData.Id.Otonashi;

			maxEmblemNum = 2;

			trophyBronze = true;
			trophySilver = false;
			trophyGold = true;

			CharaInfo charaInfo1 = new CharaInfo ();
			charaInfo1.charaId = CharacterData.Id.Hinata;
			charaInfo1.isUnlocked = true;
			charaInfo1.isClear = true;
			charaInfo1.highScore = 54321;
			charaInfo1.emblemNum = 2;
			charaInfoList.Add (charaInfo1);
		}
	}

	/// <summary>
	/// ユーザーステージ情報をセットする
	/// </summary>
	public void SetUserStage (JsonNode user_stage)
	{
		// キャラ情報一覧のセット
		foreach (JsonNode jn_characters in user_stage["characters"]) {

			// キャラ情報
			long charaId = jn_characters [0].Get<long> ();
			// Each characters entry is an array read by position: [0] chara id, [1] score, [2]
			// emblem count, [3] clear flag and [4] unlock flag. A flag counts as true only when it
			// equals 1.
			long score = jn_characters [1].Get<long> ();
			long emblemNum = jn_characters [2].Get<long> ();
			long isClear = jn_characters [3].Get<long> ();
			long isUnlocked = jn_characters [4].Get<long> ();

			// A CharaInfo with the same id is updated in place. A new one is appended only when
			// nothing matched, so repeated calls keep one entry per id.
			bool isAdded = true;
			foreach (CharaInfo charaInfo in charaInfoList) {
				if ((int)charaInfo.charaId == charaId) {
					charaInfo.charaId = (CharacterData.Id)((int)charaId);
					charaInfo.isUnlocked = isUnlocked == 1 ? true : false;
					charaInfo.isClear = isClear == 1 ? true : false;
					charaInfo.highScore = (int)score;
					charaInfo.emblemNum = (int)emblemNum;

					isAdded = false;
				}
			}

			// 追加に切り替え
			if (isAdded) {
				CharaInfo charaInfo = new CharaInfo ();
				charaInfo.charaId = (CharacterData.Id)((int)charaId);
				charaInfo.isUnlocked = isUnlocked == 1 ? true : false;
				charaInfo.isClear = isClear == 1 ? true : false;
				charaInfo.highScore = (int)score;
				charaInfo.emblemNum = (int)emblemNum;

				charaInfoList.Add (charaInfo);
			}
		}

		// stage_data is read by position: [0] play count, [1] max emblems, [2] high score, [3]
		// high-score chara id and [4] clear flag.
		isClear = user_stage["stage_data"][4].Get<long> () == 1 ? true : false;
		playCount = (int)user_stage["stage_data"][0].Get<long> ();
		maxEmblemNum = (int)user_stage["stage_data"][1].Get<long> ();
		maxHighScore = (int)user_stage["stage_data"][2].Get<long> ();
		int highScoreCharaId = (int)user_stage["stage_data"][3].Get<long> ();
		// A chara id of 0 is replaced with 1 before the enum cast.
		highScoreCharaId = highScoreCharaId == 0 ? 1 : highScoreCharaId;
		maxHighScoreCharaId = (CharacterData.Id)highScoreCharaId;

		// The trophy array is read as [0] bronze, [1] silver, [2] gold.
		trophyBronze = user_stage["trophy"][0].Get<long> () == 1 ? true : false;
		trophySilver = user_stage["trophy"][1].Get<long> () == 1 ? true : false;
		trophyGold = user_stage["trophy"][2].Get<long> () == 1 ? true : false;

		isWait = user_stage["is_wait"].Get<long> () == 1 ? true : false;
		// wait_data is read only when is_wait is 1; otherwise the lock fields keep whatever values
		// they had before.
		if (isWait) {
			lockedWaitTime = (int)user_stage ["wait_data"] ["wait_time"].Get<long> ();
			unLockGemPrice = (int)user_stage ["wait_data"] ["open_price"].Get<long> ();
			unLockEmblemCount = (int)user_stage ["wait_data"] ["open_emblem"].Get<long> ();
			lockedRestTime = (int)user_stage ["wait_data"] ["rest_time"].Get<long> ();
			lockedWaitStartTime = (int)user_stage ["wait_data"] ["wait_start_time"].Get<long> ();
			isUnlock = (int)user_stage ["wait_data"] ["is_unlock"].Get<long> () == 1 ? true : false;
			unlockType = (int)user_stage ["wait_data"] ["unlock_type"].Get<long> ();

			// Turns the server's remaining seconds into a local deadline. For example, rest_time
			// 3600 at local time 1000 gives 4600, which GetUnlockRestTimeForDisp then counts down
			// against the local clock.
			unlockedTimeLocal = (int)UnixTime.Now () + lockedRestTime;
		}
	}

	/// <summary>
	/// 指定したキャラがこのステージで解放済みかどうかを判定する
	/// </summary>
	public bool IsUnlockedCharacter (CharacterData.Id charaId)
	{
		// The result is an OR of four sources: the stage's default chara, InfoManager's unlock
		// list, this stage's CharaInfo.isUnlocked, and the free list, which counts only once the
		// stage is cleared.
		bool isUnlocked = false;

		// 初期キャラ
		isUnlocked |= (charaId == defaultCharaId);
		// 解放済みキャラ（キャラ購入とサーバセーブ済み情報）
		isUnlocked |= InfoManager.Instance.UnlockCharacters.Contains (charaId);
		// ユーザーのステージ進行状況
		foreach (CharaInfo charaInfo in charaInfoList) {
			// An entry for a different chara contributes false, so only entries for the asked-for
			// id can set the result.
			isUnlocked |= charaId == charaInfo.charaId ? charaInfo.isUnlocked : false;
		}
		// クリア済みだったら
		if (isClear) {
			isUnlocked |= InfoManager.Instance.FreeCharacters.Contains (charaId);
		}

		return isUnlocked;
	}

	/// <summary>
	/// 指定したキャラの進行状況を取得
	/// </summary>
	public CharaInfo GetCharacterInfo (CharacterData.Id charaId)
	{
		// Returns null when the id has no entry, so callers must handle null.
		CharaInfo info = null;

		if (charaInfoList != null) {
			foreach (CharaInfo charaInfo in charaInfoList) {
				if (charaInfo.charaId == charaId) {
					return charaInfo;
				}
			}
		}

		return info;
	}

	/// <summary>
	/// 解除までの残り時間文字列の取得
	/// </summary>
	public string GetUnlockRestTimeForDisp ()
	{
		// Seconds left until the local deadline. For example, 3725 gives "01:02:05", and hours are
		// not wrapped at 24, so 90000 gives "25:00:00".
		long sec = unlockedTimeLocal - UnixTime.Now ();
		if (sec <= 0) {
			// A deadline of 0, or any deadline at or before now, yields this fixed text.
			return "00:00:00 解除可能";
		}

		// HH:mm:ss
		return string.Format (
				"{0:00}:{1:00}:{2:00}", 
				(sec / 60 / 60),
				(sec / 60 % 60),
				(sec % 60));
	}
    
    /// <summary>
    /// ステージ内の各キャラの進行状況を保持するクラス
    /// </summary>
	public class CharaInfo
	{
		/// <summary>   
		/// キャラID
		/// </summary>   
		public CharacterData.Id charaId;

		/// <summary>   
		/// 対象ステージでロックが解除されたかどうか
		/// </summary>   
		public bool isUnlocked;

		/// <summary>   
		/// 対象キャラクターで動作終了済みかどうか
		/// </summary>   
		public bool isClear;

		/// <summary>   
		/// 対象キャラクターでの最高得点
		/// </summary>   
		public int highScore;

		/// <summary>   
		/// 対象キャラクターが回収した最大エンブレム枚数
		/// </summary>   
		public int emblemNum;
	}
}

/// <summary>
/// Player base state parsed from user_base. The total gem count comes from GemSum, while the gem
/// field is assigned only by the mock constructor.
/// </summary>
public class UserInfo
{

	/// <summary>
	/// ユーザーID
	/// </summary>
	public string userId;

	/// <summary>
	/// ユーザー名
	/// </summary>
	public string userName;

	/// <summary>
	/// 次に遊ぶステージ番号
	/// </summary>
	public int nextStageNumber;

	/// <summary>
	/// Gem値合計
	/// </summary>
	public int gem;

	/// <summary>
	/// 無料のGem値
	/// </summary>
	public int gemFree;

	/// <summary>
	/// 課金のGem値
	/// </summary>
	public int gemCharge;

	/// <summary>
	/// ハート
	/// </summary>
	public int heart;

	/// <summary>
	/// 最終回復値
	/// </summary>
	public int heartChangeTime;

	/// <summary>
	/// ハート満タン時刻
	/// </summary>
	public int heartCureEndTime;

	/// <summary>
	/// ハート回復時間(秒)
	/// </summary>
	public int heartCureTime;
    
    /// <summary>
    /// Server time from the last user_base, kept only when current_time was present.
    /// </summary>
    public int currentTime;

    /// <summary>
    /// The server's full-heart time shifted onto the local clock. The heart display methods compare
    /// against this field.
    /// </summary>
    public int heartCureEndTimeLocal;

	/// <summary>
	/// Copies heart at each SetUserBase call.
	/// </summary>
	public int heartCountOnLastAccess = 0;
    
    /// <summary>
    /// バレット+1アイテム数
    /// </summary>
	public int itemBulletPlusCount;

    /// <summary>
    /// スキル+1アイテム数
    /// </summary>
	public int itemSkillPlusCount;
    
    /// <summary>
    /// トロフィー+1アイテム数
    /// </summary>
	public int itemTrophyPlusCount;
    
    /// <summary>
    /// 炎バレットアイテム数
    /// </summary>
	public int itemFlameBulletCount;
    
    /// <summary>
    /// ダイナマイトアイテム数
    /// </summary>
	public int itemDynamiteCount;
    
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public UserInfo ()
	{
		// Only mock mode fills in sample values; otherwise every field starts at 0 or null.
		if (MyDebug.IsMock ()) {
			gem = 10000;
			gemFree = 5000;
			gemCharge = 100;
			heart = 5;
			heartChangeTime = (int)UnixTime.Now ();
			heartCureEndTime = (int)UnixTime.Now ();
			heartCureTime = 1200;//						（20分＝1200秒）
			itemBulletPlusCount = 1;
			itemSkillPlusCount = 2;
			itemTrophyPlusCount = 0;
			itemFlameBulletCount = 3;
			itemDynamiteCount = 5;
		}
	}

	/// <summary>
	/// Gem値合計
	/// </summary>
	public int GemSum {
		get {
			// Recomputed on every read from the two parts. For example, 5000 free plus 100 charged
			// gives 5100.
			return gemFree + gemCharge;
		}
	}

	/// <summary>
	/// ユーザー基礎情報をセットする
	/// </summary>
	public void SetUserBase (JsonNode user_base)
	{
		// These keys are read outside the try, so a failure here stops the method before
		// current_time and the item counts are read.
		userId = user_base ["user_id"].Get<string> ();
		userName = user_base ["user_name"].Get<string> ();
		nextStageNumber = (int)user_base ["next_stage_idx"].Get<long> ();
		gemFree = (int)user_base ["free_stone_num"].Get<long> ();
		gemCharge = (int)user_base ["charge_stone_num"].Get<long> ();
		heart = (int)user_base ["life_num"].Get<long> ();
		heartChangeTime = (int)user_base ["life_change_time"].Get<long> ();
		heartCureEndTime = (int)user_base ["life_cure_end_time"].Get<long> ();
		heartCureTime = (int)user_base ["life_cure_time"].Get<long> ();

        try
        {
        // current_time only arrives when hearts are not full; when it is missing, the hearts are
        // full as of now.
        currentTime = (int)user_base["current_time"].Get<long>();
        // The offset is local time minus server time. For example, local 1010 and server 1000 give
        // 10, which turns a server cure end of 2000 into a local 2010.
        int diff = (int)UnixTime.Now () - currentTime;
        Debug.Log("[UTIME]Diff:" + diff + "  Local:" + UnixTime.Now() + "  Server:" + currentTime);
        heartCureEndTimeLocal = heartCureEndTime + diff;
        heartCountOnLastAccess = heart;
        }catch (System.Exception){ // ハートが回復し満タンの場合、current_timeは届かない
        // With no server time, the local deadline becomes now, so both display methods treat the
        // hearts as full straight away.
        heartCureEndTimeLocal = (int)UnixTime.Now ();
        heartCountOnLastAccess = heart;
        }

		// The five item counts map to item1_num through item5_num in that order. GetOwnCount later
		// reads them back by the matching indices 1 to 5.
		itemBulletPlusCount = (int)user_base ["item1_num"].Get<long> ();
		itemSkillPlusCount = (int)user_base ["item2_num"].Get<long> ();
		itemTrophyPlusCount = (int)user_base ["item3_num"].Get<long> ();
		itemFlameBulletCount = (int)user_base ["item4_num"].Get<long> ();
		itemDynamiteCount = (int)user_base ["item5_num"].Get<long> ();
	}

	/// <summary>
	/// MENUのハート数表記を取得
	/// </summary>
	public string GetHeartForDispMenu ()
	{
        if (heartChangeTime == 0) // クライアントで初期値の場合、経緯があるように計算してしまうのを防ぐ
        {
            return string.Empty + heart;
        }

        int curTime = (int)UnixTime.Now ();
        // Once the local deadline has passed, the display shows the fixed maximum of 5.
        long sec = heartCureEndTimeLocal - curTime;
        if (sec <= 0)
        {
			return "5";
		}

		// 回復値計算
        int cureCount = 0;
        // Finds the largest count whose recovery moment has passed. For example, with 1200 s per
        // heart, a deadline of 10000 and now 8000, i=2 is the first to match, because 8000 is at
        // least 7600, giving 3. If now is before deadline minus 4800, no i matches and the count
        // stays 0.
        for (int i = 0; i < 5; ++i) {
            if (curTime >= heartCureEndTimeLocal - (heartCureTime * i)) {
                cureCount = 5 - i;
                break;
            }
        } 
		// Clamps the result to the range 0 to 5.
		if (cureCount > 5) {
            cureCount = 5;
        }

		if (cureCount < 0) {
			cureCount = 0;
		}

		return string.Empty + cureCount;
	}

	/// <summary>
	/// MENUのハート数の次の回復値
	/// </summary>
	public string GetHeartCureRestTimeForDispMenu ()
	{
        // sec % heartCureTime is the time until the next single heart. For example, 2000 s left at
        // 1200 per heart gives 800, shown as "13:20". A heartCureTime of 0 makes this long modulo
        // throw DivideByZeroException.
        long sec = heartCureEndTimeLocal - UnixTime.Now();
		if (sec <= 0)
        {
            return "FULL";
        }

		// MM:ss
		long curRestSecc = sec % heartCureTime;
		return string.Format (
				"{0:00}:{1:00}", 
				(curRestSecc / 60 % 60),
				(curRestSecc % 60));
	}
}

/// <summary>
/// Holds the item shop's goods. Mock mode seeds sample goods, and SetShops replaces the whole list
/// with the server's shops array.
/// </summary>
public class ItemShopInfo
{

	public List<ItemShopGood> goods;

	public ItemShopInfo ()
	{
		goods = new List<ItemShopGood> ();

		if (MyDebug.IsMock ()) {
			ItemShopGood good1 = new ItemShopGood (1, "残弾", 1, 1, 0, 0, 0, 0);
			goods.Add (good1);
			ItemShopGood good2 = new ItemShopGood (9, "スキル", 1, 0, 1, 0, 0, 0);
			goods.Add (good2);
			ItemShopGood good3 = new ItemShopGood (2, "トロフィー", 1, 0, 0, 1, 0, 0);
			goods.Add (good3);
			ItemShopGood good4 = new ItemShopGood (3, "炎バレット", 1, 0, 0, 0, 1, 0);
			goods.Add (good4);
			ItemShopGood good5 = new ItemShopGood (4, "ダイナマイト", 1, 0, 0, 0, 0, 1);
			goods.Add (good5);
            
			ItemShopGood good6 = new ItemShopGood (5, "残弾5", 5, 5, 0, 0, 0, 0);
			goods.Add (good6);
			ItemShopGood good7 = new ItemShopGood (6, "残弾1トロ1", 1, 1, 0, 1, 0, 0);
			goods.Add (good7);
			ItemShopGood good8 = new ItemShopGood (7, "炎1ダイナマ1", 1, 0, 0, 0, 1, 1);
			goods.Add (good8);
			ItemShopGood good9 = new ItemShopGood (8, "Gem10k消費", 10000, 1, 0, 1, 0, 0);
			goods.Add (good9);
		}
	}

	public void SetShops (JsonNode shops)
	{
		// Clearing first drops goods that are absent from the new response.
		goods.Clear ();
		foreach (JsonNode jn_shop in shops) {
			ItemShopGood good = new ItemShopGood ();
			good.SetShop (jn_shop);
			goods.Add (good);
		}
	}
}

/// <summary>
/// One shop entry. SetShop fills the server fields but leaves the five item counts untouched; only
/// the positional constructor sets those counts.
/// </summary>
public class ItemShopGood
{
	/// <summary>
	/// 商品ID
	/// </summary>
	public int id;

	/// <summary>
	/// 商品タイプ種類
	/// </summary>
	public int type;

	/// <summary>
	/// 商品名
	/// </summary>
	public string name;

	/// <summary>
	/// 商品値段
	/// </summary>
	public int price;

	/// <summary>
	/// 消費対象アイテム
	/// </summary>
	public int restNumItemIdx;
    
	/// <summary>
	/// 購入限度数(0は無限)
	/// </summary>
	public int maxBuyCount;
    
	/// <summary>
	/// 当日購入済み数
	/// </summary>
	public int dayBuyCount;
    
	/// <summary>
	/// 累計購入済み数
	/// </summary>
	public int totalBuyCount;

	/// <summary>
	/// 購入可能判定
	/// </summary>
	public int canBuy;

	/// <summary>
	/// 表示判定
	/// </summary>
	public int display;

	/// <summary>
	/// バレット+1アイテム数
	/// </summary>
	public int itemBulletPlusCount;

	/// <summary>
	/// スキル+1アイテム数
	/// </summary>
	public int itemSkillPlusCount;
    
	/// <summary>
	/// トロフィー+1アイテム数
	/// </summary>
	public int itemTrophyPlusCount;
    
	/// <summary>
	/// 炎バレットアイテム数
	/// </summary>
	public int itemFlameBulletCount;
    
	/// <summary>
	/// ダイナマイトアイテム数
	/// </summary>
	public int itemDynamiteCount;

	// ---------------------------------
	public ItemShopGood ()
	{
	}

	/// <summary>
	/// The five counts after price are assigned in order to the bullet, skill, trophy, flame-bullet
	/// and dynamite counts. type and the buy-limit fields stay 0.
	/// </summary>
	public ItemShopGood (int id, string name, int price, int bpc, int spc, int tpc, int fbc, int dyc)
	{
		this.id = id;
		this.name = name;
		this.price = price;
		this.itemBulletPlusCount = bpc;
		this.itemSkillPlusCount = spc;
		this.itemTrophyPlusCount = tpc;
		this.itemFlameBulletCount = fbc;
		this.itemDynamiteCount = dyc;
	}

	public void SetShop (JsonNode shop)
	{
		id = (int)shop ["idx"].Get<long> ();
		type = (int)shop ["shop_type"].Get<long> ();
		name = shop ["shop_name"].Get<string> ();
		price = (int)shop ["price"].Get<long> ();

		display = (int)shop ["display"].Get<long> ();

		restNumItemIdx = (int)shop ["rest_num_item_idx"].Get<long> ();
		maxBuyCount = (int)shop ["max_buy_count"].Get<long> ();
		dayBuyCount = (int)shop ["day_buy_count"].Get<long> ();
		totalBuyCount = (int)shop ["total_buy_count"].Get<long> ();
		canBuy = (int)shop ["can_buy"].Get<long> ();
	}
    
	/// <summary>
	/// 商品毎の消費対象アイテムと、個数を取得
	/// </summary>
	public int GetOwnCount ()
	{
		// restNumItemIdx values 1 to 5 select the matching UserInfo item count from the shared
		// instance; any other value returns -1.
		if (restNumItemIdx == 1) {
			return InfoManager.Instance.UserInfo.itemBulletPlusCount;
		} else if (restNumItemIdx == 2) {
			return InfoManager.Instance.UserInfo.itemSkillPlusCount;
		} else if (restNumItemIdx == 3) {
			return InfoManager.Instance.UserInfo.itemTrophyPlusCount;
		} else if (restNumItemIdx == 4) {
			return InfoManager.Instance.UserInfo.itemFlameBulletCount;
		} else if (restNumItemIdx == 5) {
			return InfoManager.Instance.UserInfo.itemDynamiteCount;
		}
		return -1;
	}

}

public class GemShopInfo
{

	public List<GemShopGood> goods;

	public GemShopInfo ()
	{
		goods = new List<GemShopGood> ();

		// In mock mode the list holds one good with default fields; otherwise it stays empty.
		if (MyDebug.IsMock ()) {
			GemShopGood good1 = new GemShopGood ();
			goods.Add (good1);
		}
	}
}

public class GemShopGood
{
	/// <summary>
	/// 課金プロダクトID
	/// iOS: 
	///  - jp.co.product.casual.abdd.gem12;
	///  - jp.co.product.casual.abdd.gem65;
	///  - jp.co.product.casual.abdd.gem300;
	///  - jp.co.product.casual.abdd.gem460;
	///  - jp.co.product.casual.abdd.gem860;
	/// Android:
	///  - jp.co.product.casual.abdd.gem12;
	///  - jp.co.product.casual.abdd.gem65;
	///  - jp.co.product.casual.abdd.gem300;
	///  - jp.co.product.casual.abdd.gem460;
	///  - jp.co.product.casual.abdd.gem860;
	/// </summary>
	public string iapId;

	/// <summary>
	/// 値段
	/// </summary>
	public int price;

	/// <summary>
	/// Gemの個数
	/// </summary>
	public int gemCount;

	// ---------------------------------
	public GemShopGood ()
	{
	}
}

public class NewsLineupInfo
{
	public List<NewsInfo> newsList;
	public bool isDisplayed; 

	public NewsLineupInfo ()
	{
		newsList = new List<NewsInfo> ();
	}

	/// <summary>
	/// Replaces the list with the given news array and marks the lineup as not yet displayed.
	/// </summary>
	public void SetNewsLineup (JsonNode newsLineup)
	{
		newsList.Clear ();
		foreach (JsonNode jn_news in newsLineup) {
			NewsInfo news = new NewsInfo ();
			news.SetNews (jn_news);
			newsList.Add (news);
		}
		isDisplayed = false;
	}
}

public class NewsInfo
{
	public int id;
	public string title;
	public int type;
	public string imageURL;

	public NewsInfo ()
	{
	}

	public void SetNews (JsonNode news)
	{
		id = (int)news ["idx"].Get<long> ();
		title = news ["title"].Get<string> ();
		// The type is read from the "infomation_type" key exactly as spelled there.
		type = (int)news ["infomation_type"].Get<long> ();
		imageURL = news ["image_url"].Get<string> ();
	}
}
