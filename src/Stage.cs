/*
 * Tracks the stage's clear target and decides when the stage is cleared. InitStageInfo sets the
 * stage type, the target icon, the pause-menu text and the BGM, then takes the starting counts
 * from StageElementManager. After that, each frame Update checks StageManager's change flag. When
 * the flag is set, it recounts the targets, refreshes the counter text, enables or disables the
 * bullet checker on the last target and starts the bonus game on clear. Only the counter that
 * matches stageType decides clear, the bullet checker and the displayed number.
 */
using UnityEngine;

public class Stage : MonoBehaviourBase {

	// 開始時の目標数
	int allStageElementInitCount;
	/// <summary>
	/// Starting counts are snapshots taken from StageElementManager when InitStageInfo runs; here
	/// they are only logged.
	/// </summary>
	int unlockKeyInitCount;
	int unlockLampInitCount;
	int capsuleInitCount;
	int prisonInitCount;
    int bossInitCount;

	// 現在の目標数
	int allStageElementRestCount;
	/// <summary>
	/// Current counts are refreshed by UpdateRestCount; each reader looks only at the one that
	/// matches stageType.
	/// </summary>
	int unlockKeyRestCount;
	int unlockLampRestCount;
	int capsuleRestCount;
	int prisonRestCount;
    int bossRestCount;

	// ステージタイプ
	StageType stageType = StageType.Key;

	void Awake ()
	{
		Debug.Log ("Stage.Awake()");
	}

	// Use this for initialization
	void Start ()
	{
		Debug.Log ("Stage.Start()");

		// Start initializes only when an object named StageLocalDBDummyData is in the scene.
		// Otherwise stageType stays Key and nothing is set up until InitStageInfo is called.
		GameObject stageLocalDBDummyDataObj = GameObject.Find ("StageLocalDBDummyData");
		if (stageLocalDBDummyDataObj != null) {
			InitStageInfo ();	
		}
	}

	/// <summary>
	/// Normalizes CRLF to LF before splitting, so each element is one line; a trailing newline
	/// gives a final empty element. If the asset is missing, Resources.Load returns null and the
	/// .text access throws.
	/// </summary>
	private string[] LoadStageDataFile (string fileName)
	{
		//stageDataをResources/StageData/*.txtから読み込む
		TextAsset stageDataText = Resources.Load (fileName, typeof(TextAsset)) as TextAsset;            
		string[] stageData = stageDataText.text.Replace ("\r\n", "\n").Split ('\n');
		return stageData;
	}

	public void InitStageInfo ()
	{
		//EmptyオブジェクトのスクリプトからStageの種類を設定する
		GameObject stageLocalDBDummyDataObj = GameObject.Find ("StageLocalDBDummyData");
		if (stageLocalDBDummyDataObj != null) {
			// The StageLocalDBDummyData path takes the type from that component and skips
			// InfoManager. It also skips the pause-menu text and the BGM choice below, so Stage1
			// plays.
			stageType = stageLocalDBDummyDataObj.GetComponent<StageLocalDBDummyData> ().stageType;
			Debug.LogWarning ("ローカルDBデータを使用せずにダミーデータを使用します");
		} else {
			StageInfo stageInfo = null;
			stageInfo = InfoManager.Instance.GetStageInfo (SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.StageNumber);
			// The stage number comes from the scene-wide data, and the stored stageType is cast
			// straight to the enum.
			stageType = (StageType)stageInfo.stageType;
		}

		//設定されているかデバッグ
		Debug.LogWarning ("StageType:" + stageType.ToString ());

		GameObject clearTargetTypeImageObj = GameObject.Find ("Canvas/InfoRoot/ClearTargetTypeImage");
		// The icon's file name uses the enum's numeric value appended to "clear_target_type_". The
		// sprite covers the whole texture with its pivot at the bottom-left corner.
		Texture2D loadClearTargetTypeTexture = (Texture2D)Resources.Load (ResourcePath.ClearTargetType () + "clear_target_type_" + (int)stageType);
		clearTargetTypeImageObj.GetComponent<UnityEngine.UI.Image> ().sprite = Sprite.Create (loadClearTargetTypeTexture, new Rect (0, 0, loadClearTargetTypeTexture.width, loadClearTargetTypeTexture.height), Vector2.zero);

		// BGM用初期化
		string bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.Stage1);
		if (stageLocalDBDummyDataObj == null) {
			StageInfo stageInfo = null;
			stageInfo = InfoManager.Instance.GetStageInfo (SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.StageNumber);

			// ポーズメニューを更新   
			UnityUtil.ChangeUiTextText (GameObject.Find ("Canvas").transform.FindChild ("PauseMenuRoot").FindChild ("StageNumberText").gameObject, "B-" + stageInfo.stageNumber + "F"); 
			UnityUtil.ChangeUiTextText (GameObject.Find ("Canvas").transform.FindChild ("PauseMenuRoot").FindChild ("StageRuleText").gameObject, StageRule.Text (stageInfo.stageType));
			// A bronzeEmblemScore of 0 hides the sub-rule line. Otherwise the line is shown with
			// the score; for example, 5000 gives "+スコア5000以上".
			if (stageInfo.bronzeEmblemScore == 0) {
				GameObject.Find ("Canvas").transform.FindChild ("PauseMenuRoot").FindChild ("StageSubRuleText").gameObject.SetActive (false);
			} else {
				GameObject.Find ("Canvas").transform.FindChild ("PauseMenuRoot").FindChild ("StageSubRuleText").gameObject.SetActive (true);
				UnityUtil.ChangeUiTextText (GameObject.Find ("Canvas").transform.FindChild ("PauseMenuRoot").FindChild ("StageSubRuleText").gameObject, "+スコア" + stageInfo.bronzeEmblemScore + "以上");
			}


			// ステージ名と音の組を指定する
			if (stageInfo.stageNumber % 3 == 0) {
				// Cycles tracks by stage number modulo 3; for example, stage 7 gives remainder 1,
				// so Stage2, and stage 9 gives Stage1.
				bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.Stage1);
			} else if (stageInfo.stageNumber % 3 == 1) {
				bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.Stage2);  
			} else if (stageInfo.stageNumber % 3 == 2) {
				bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.Stage3);  
			}

			// カスタムBGMが有効かどうか
			LoadResult loadUseCustomBGM = SaveData.LoadFileKey (SaveData.Type.CustomBGM, "CBGM_USE");
			// Custom BGM applies only when the save loads and CBGM_USE parses to 1. int.Parse
			// throws on a stored value that is not numeric.
			if (loadUseCustomBGM.type == LoadResult.Type.Succeeded) {
				string isUseCustomBGM = (string)loadUseCustomBGM.data ["CBGM_USE"];
				if (int.Parse (isUseCustomBGM) == 1) {
					// カスタムBGMのうち選択有効済みのリストを作る
					var bgmIndexList = new System.Collections.Generic.List<int> ();
					// Slots 0 to 6 are checked, and each slot whose CBGM_i is 1 becomes a
					// candidate.
					for (int i = 0; i < 7; i++) {
						string isUse = (string)loadUseCustomBGM.data ["CBGM_" + i];
						if (int.Parse (isUse) == 1) {
							bgmIndexList.Add (i);
						}
					}
					if (bgmIndexList.Count > 0) {
						int useIndex = -1;
						if (bgmIndexList.Count == 1) {
							useIndex = bgmIndexList [0];
						} else {
							// Shuffling and taking the first element picks one candidate at
							// random.
							Shuffle (bgmIndexList);
							useIndex = bgmIndexList [0];
						}

						// -1以外はゲーム内BGM指定
						if (useIndex != -1) {
							bgmClipName = GameSound.GetAudioClipName (CustomBGM.GetGameSoundBGMByIndex (useIndex));
						}
					}
				}
			}

			// セーブステージはセーブ用BGM
			if (stageType == StageType.Prison) {
				// These overrides run after the custom pick, and later ones win: Prison, then
				// stage 40, then 191–210. For example, a Prison stage numbered 195 plays
				// StageHard.
				bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.StageSave);
			}

			// 錬成ステージはアルケミー用BGM
			if (stageInfo.stageNumber == 40) {
				bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.Alchemy);
			}

			// ハードステージはハード用BGM

			if (191 <= stageInfo.stageNumber && stageInfo.stageNumber <= 209) {
				bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.StageHard);
			}

			if (stageInfo.stageNumber == 210) {
				bgmClipName = GameSound.GetAudioClipName (GameSound.BGM.StageHard);
			}
		}
		// Runs on both paths; the StageLocalDBDummyData path always plays Stage1.
		SingletonMonoBehaviour<SoundManager>.Instance.PlayBGM (bgmClipName); // ステージに応じたBGMを再生する


		// 初期数を更新
		UpdateInitCount ();

		// 残数を更新
		UpdateRestCount ();

		// 残りゲージ更新
		UpdateRestTargetCountText ();
	}

	/// <summary>
	/// Fisher–Yates shuffle in place. Each position i swaps with a random index from i to the end.
	/// </summary>
	private void Shuffle (System.Collections.Generic.List<int> array)
	{
		// A new Random is made on each call, seeded from the clock.
		System.Random rng = new System.Random ();
		int n = array.Count;
		for (int i = 0; i < n; i++) {
			// NextDouble is below 1, so r stays within i..n-1. For example, with n=4, i=1 and 0.7,
			// r = 1 + (int)2.1 = 3.
			int r = i + (int)(rng.NextDouble () * (n - i));
			int t = array [r];
			array [r] = array [i];
			array [i] = t;
		}
	}

	void Update ()
	{
		// ステージ内の情報に変更があった場合、随時残数を更新する
        if(SingletonMonoBehaviour<StageManager>.Instance.IsChangedStageElement)
        {
            // The recount must come before ControllBulletChecker and CheckIsClear, which read the
            // refreshed counts.
            UpdateStageInfo();
            ControllBulletChecker();

            bool isClear = CheckIsClear();
            // The flag is cleared whether or not the stage is cleared, so each change is handled
            // once; it is cleared before BonusGameStart runs.
            SingletonMonoBehaviour<StageManager>.Instance.IsChangedStageElement = false;
            
            // クリアした時はボーナスゲームを開始する
            if (isClear)
            {
                SingletonMonoBehaviour<SceneGame>.Instance.BonusGameStart();
            }
        }
	}

	/// <summary>
	/// ステージ限定で実行するパラメタ系情報を更新
	/// </summary>	
	void UpdateStageInfo ()
	{
		// 目標を更新
		UpdateRestCount ();

		// 残りゲージ更新
		UpdateRestTargetCountText ();
	}

	// ステージが開始時点で持っている目標量（開始時点の残数を返す）
	void UpdateInitCount ()
	{
		// Takes each category's count at start from StageElementManager; the same six calls are
		// used by UpdateRestCount.
		allStageElementInitCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetEnableCount ();         
		unlockKeyInitCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetNecessaryUnlockKeyEnableCount ();
		unlockLampInitCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetNecessaryUnlockToggleEnableCount ();
		capsuleInitCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetCapsuleEnableCount ();
		prisonInitCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetPrisonEnableCount ();     
        bossInitCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetBossEnableCount();     

		Debug.Log (
            string.Format (
                "初期:全{0}    鍵{1}    灯{2}    落{3}    檻{4}    敵{5}", 
                allStageElementInitCount, 
                unlockKeyInitCount, 
                unlockLampInitCount, 
                capsuleInitCount, 
                prisonInitCount, 
                bossInitCount));   
	}

	// ステージが現時点で持つ目標量（現時点での残数を返す）
	void UpdateRestCount ()
	{
		// Same queries as UpdateInitCount, rerun after each change.
		allStageElementRestCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetEnableCount ();        
		unlockKeyRestCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetNecessaryUnlockKeyEnableCount ();
		unlockLampRestCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetNecessaryUnlockToggleEnableCount ();
		capsuleRestCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetCapsuleEnableCount ();
		prisonRestCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetPrisonEnableCount ();    
        bossRestCount = SingletonMonoBehaviour<StageElementManager>.Instance.GetBossEnableCount();    

		Debug.Log (
            string.Format (
                "残り:全{0}    鍵{1}    灯{2}    落{3}    檻{4}    敵{5}", 
                allStageElementRestCount, 
                unlockKeyRestCount, 
                unlockLampRestCount, 
                capsuleRestCount, 
                prisonRestCount, 
                bossRestCount));   
	}

	//クリア済みか調べる
	bool CheckIsClear ()
	{

		// Cleared when the counter for the stage type reaches 0 or less; for example, a Key stage
		// with unlockKeyRestCount 0 is cleared.
		bool isClear = false; // フラグ

		// クリア
		if (stageType == StageType.Key) {
			if (unlockKeyRestCount <= 0) {
				isClear = true;
			}
		} else if (stageType == StageType.Lamp) {
			if (unlockLampRestCount <= 0) {
				isClear = true;
			}
		} else if (stageType == StageType.Capsule) {
			if (capsuleRestCount <= 0) {
				isClear = true;
			}
		} else if (stageType == StageType.Prison) {
			if (prisonRestCount <= 0) {
				isClear = true;
			}
        } else if (stageType == StageType.Boss)
        {
            if (bossRestCount <= 0)
            {
                isClear = true;
            }
        } else {
			// 何も設定されていないのは想定外
			Debug.LogError ("クリア処理が実装されていません「" + stageType.ToString () + "」");
		}

		return isClear; 
	}

	// ボーナス突入直前かを調べる
	public bool NecessaryStartBeat ()
	{

		// True only when exactly one target is left and it is close to falling. Lamp and Capsule
		// stages always give false.
		bool isStartBeat = false; // フラグ

		// 鍵
		if (stageType == StageType.Key) {
			if (unlockKeyRestCount == 1) {     
				StageElementBase stageElementBase = SingletonMonoBehaviour<StageElementManager>.Instance.GetNecessaryUnlockKeyEnableStageElement ();
				if (stageElementBase != null) {
					// For Key stages, the last key qualifies only if it has no
					// StageElementPartAbstract and is not in the Hide state.
					if (stageElementBase.GetComponent<StageElementPartAbstract>() == null && stageElementBase.CurrentState != StageElementBase.State.Hide) {
						isStartBeat = true;    
					}
				}
			}
		} else if (stageType == StageType.Lamp) {
			//実装ない
		} else if (stageType == StageType.Capsule) {
			//実装ない
		} else if (stageType == StageType.Prison) {
			if (prisonRestCount == 1) {  
				StageElementBase stageElementBase = SingletonMonoBehaviour<StageElementManager>.Instance.GetPrisonEnableStageElement ();
				if (stageElementBase != null) {
					// The threshold is inclusive: life 1000 qualifies, 1001 does not.
					if (stageElementBase.life <= 1000) {
						isStartBeat = true;    
					}
				}
			}
		} else if (stageType == StageType.Boss) {
			if (bossRestCount == 1) {  
				StageElementBase stageElementBase = SingletonMonoBehaviour<StageElementManager>.Instance.GetBossEnableStageElement ();
				if (stageElementBase != null) {
					if (stageElementBase.life <= 1000) {
						isStartBeat = true;    
					}
				}
			}
		} 

		return isStartBeat; 
	}


	// ボーナス移行直前チェッカー制御
	private void ControllBulletChecker ()
	{

		// Runs on every change, so the checker is switched off again as soon as the condition
		// stops holding.
		bool isStartBeat = NecessaryStartBeat ();

		if (isStartBeat) {

			// StageElementを取得する
			StageElementBase stageElement = null;
			if (stageType == StageType.Key) {
				stageElement = SingletonMonoBehaviour<StageElementManager>.Instance.GetNecessaryUnlockKeyEnableStageElement (); 
			} else if (stageType == StageType.Lamp) {
				//実装ない
			} else if (stageType == StageType.Capsule) {
				//実装ない
			} else if (stageType == StageType.Prison) {
				stageElement = SingletonMonoBehaviour<StageElementManager>.Instance.GetPrisonEnableStageElement (); 
			} else if (stageType == StageType.Boss) {
				stageElement = SingletonMonoBehaviour<StageElementManager>.Instance.GetBossEnableStageElement (); 
			}


			// チェック可能だったら対象を有効にする
			// チェック不可能だったら対象を無効にする
			if (stageElement) {
				SingletonMonoBehaviour<SceneGame>.Instance.EnableBulletChecker (stageElement.gameObject);
			} else {
				SingletonMonoBehaviour<SceneGame>.Instance.DisableBulletChecker ();
			}

		} else {
			SingletonMonoBehaviour<SceneGame>.Instance.DisableBulletChecker ();
		}

	}

	public bool IsCapsuleStage ()
	{
		// Returns true only for StageType.Capsule.
		if (stageType == StageType.Capsule) {
			return true;
		}	
		return false;
	}

	// 表示することを担当するTextを更新
	private void UpdateRestTargetCountText ()
	{
		Transform targetCountTextObj = GameObject.Find ("Canvas").transform.FindChild ("InfoRoot").FindChild ("TargetCountText");

		UnityEngine.UI.Text targetCountText = targetCountTextObj.GetComponent<UnityEngine.UI.Text> ();

		if (stageType == StageType.Key) {
			// Concatenating with string.Empty turns the count into its decimal text. A stage type
			// not listed leaves the text unchanged.
			targetCountText.text = string.Empty + unlockKeyRestCount;
		} else if (stageType == StageType.Lamp) {
			targetCountText.text = string.Empty + unlockLampRestCount;
		} else if (stageType == StageType.Capsule) {
			targetCountText.text = string.Empty + capsuleRestCount;
		} else if (stageType == StageType.Prison) {
			targetCountText.text = string.Empty + prisonRestCount;
		} else if (stageType == StageType.Boss) {
			targetCountText.text = string.Empty + bossRestCount;
		}
	}

    // タイムボムの残りターンを指定値追加する
    public void AddTimeBombRemaingTurn(int addTurn)
    {
        // Applies the same turn change to every StageElementAttributeTimeBomb that
        // StageElementManager returns; with an empty list nothing happens.
        var stageElementAttributeTimeBombList = SingletonMonoBehaviour<StageElementManager>.Instance.GetContainedComponentList<StageElementAttributeTimeBomb>();

        foreach(var stageElementAttributeTimeBomb in stageElementAttributeTimeBombList)
        {
            stageElementAttributeTimeBomb.AddRemainingTurn(addTurn);
        }
    }
    
}
