/*
 * Loads the stageData table from the bundled SQLite file during Awake and hands the rows to
 * InfoManager.SetMasterStageInfo. The load runs when dbForceLoad is true or when InfoManager has
 * not yet marked master data as set. SetMasterStageInfo updates existing stages instead of
 * appending them, so repeated loads keep one StageInfo per stage number.
 */
using UnityEngine;
using System.IO;
using SQLiteUnityKit;

/// <summary>
/// マスタデータ管理クラス
/// </summary>
public class MasterStageInfoAccessor : MonoBehaviourBase
{
	/// <summary>
	/// テーブル名
	/// </summary>
	private const string TN_STAGE_INFO = "stageData";

	// 各列名
	public const string CN_STAGE_NUMBER = "stageNumber";
	/// <summary>
	/// These column names match the keys that InfoManager.SetMasterStageInfo reads from each
	/// DataRow.
	/// </summary>
	public const string CN_STAGE_TYPE = "stageType";
	public const string CN_DEFAULT_CHARA_ID = "defaultCharaId";
	public const string CN_BASE_BULLET_COUNT = "baseBulletCount";
	public const string CN_BRONZE_EMBLEM_SCORE = "bronzeEmblemScore";
	public const string CN_SILVER_EMBLEM_SCORE = "silverEmblemScore";
	public const string CN_GOLD_EMBLEM_SCORE = "goldEmblemScore";
	public const string CN_BEFORE_ADV_ID = "beforeADVId";
	public const string CN_AFTER_ADV_ID = "afterADVId";
	
	private SqliteDatabase db;
	private string dbFileName;

	/// <summary>
	/// Defaults to true, so every Awake reloads the table unless the field is switched off.
	/// </summary>
	public bool dbForceLoad = true;

	/// <summary>
	/// ファイルを読みこみ、テーブルデータをメモリ上へ
	/// </summary>
	void Awake ()
	{
		bool isDbLoad = false;
		isDbLoad |= dbForceLoad;	// Editor上で常に更新
		// With dbForceLoad off, the table loads only until InfoManager's master flag becomes true.
		isDbLoad |= !InfoManager.Instance.IsSetMasterStageInfo;		// 一度しか動作しない	
		if (isDbLoad) {
			LoadDB ();
		}
	}

	private void LoadDB ()
	{
		dbFileName = "MasterStageInfo.db";
		string dataPath = UnityPath.StreamingAssetsPath () + "/" + dbFileName;

		db = new SqliteDatabase (dbFileName);
		Debug.Log ("DB Load Path:" + dataPath);

		string sql = "select * from " + TN_STAGE_INFO;
		// The selected rows go straight to InfoManager, which sets its master flag after merging
		// them.
		DataTable dt = db.ExecuteQuery (sql);

		InfoManager.Instance.SetMasterStageInfo (dt);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}


}
