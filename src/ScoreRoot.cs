/*
 * Drives the in-stage score display: a gauge that fills toward the gold emblem score, bronze,
 * silver and gold markers placed along it, and the score text. Start reads the three emblem
 * thresholds for the current stage and positions the markers. Each UpdateScoreText call then
 * refreshes the text, gauge width and emblem colors from ScoreManager's current score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreRoot : MonoBehaviour
{
	private const float WIDTH_MIN = 35.0f;
	private const float WIDTH_MAX = 335.0f;
	private const float HEIGHT = 40.0f;

	private GameObject scoreBarGaugeImageObj;
	private GameObject scoreTextObj;
	private Text scoreText;

	/// <summary>
	/// Placeholders until Start replaces them with stage data or dummy data.
	/// </summary>
	private int broScore = 1;
	private int silScore = 5;
	private int golScore = 10;

	void	Awake()
	{
		scoreBarGaugeImageObj = transform.FindChild( "ScoreBarGaugeImage" ).gameObject;
		scoreTextObj = transform.FindChild( "ScoreText" ).gameObject;
	}

	// Use this for initialization
	void	Start()
	{
		int stageNumber = SingletonMonoBehaviour<SceneStrideDataManager>.Instance.Data.StageNumber;
		StageInfo stageInfo = InfoManager.Instance.GetStageInfo(stageNumber);

		if (stageInfo != null)
		{
			broScore = stageInfo.bronzeEmblemScore;
			silScore = stageInfo.silverEmblemScore;
			golScore = stageInfo.goldEmblemScore;
		}
		else
		{
			// Used when no StageInfo exists for the stage number, and requires an object named
			// StageLocalDBDummyData in the scene.
			StageLocalDBDummyData dummyData =
			    GameObject.Find( "StageLocalDBDummyData" ).GetComponent<StageLocalDBDummyData>();
			broScore = dummyData.broEmblemScore;
			silScore = dummyData.silEmblemScore;
			golScore = dummyData.golEmblemScore;
		}

		float baseGoldPosX = 82.0f;
		float baseEmblemPosX = 380.0f;
		// Markers spread over 298 units starting at x 82. Bronze 1000 with gold 10000 lands at 0.1
		// * 298 + 82 = 111.8, and gold always lands at 380.
		float emblemPosXRange = baseEmblemPosX - baseGoldPosX;
		float posX = 0.0f;

	    GameObject emblemWorkObj = null;

		// bro
		posX = (float)broScore / (float)golScore * emblemPosXRange + baseGoldPosX;
		emblemWorkObj = transform.FindChild( "EmblemBronzeSmallImage" ).gameObject;
	    UnityUtil.ChangeRectTransformLocalPosition( emblemWorkObj, new Vector2(posX, -530) );
		emblemWorkObj = transform.FindChild( "EmblemBronzeLineImage" ).gameObject;
	    UnityUtil.ChangeRectTransformLocalPosition( emblemWorkObj, new Vector2(posX, -550) );

		// sil
		posX = (float)silScore / (float)golScore * emblemPosXRange + baseGoldPosX;
		emblemWorkObj = transform.FindChild( "EmblemSilverSmallImage" ).gameObject;
	    UnityUtil.ChangeRectTransformLocalPosition( emblemWorkObj, new Vector2(posX, -530) );
		emblemWorkObj = transform.FindChild( "EmblemSilverLineImage" ).gameObject;
	    UnityUtil.ChangeRectTransformLocalPosition( emblemWorkObj, new Vector2(posX, -550) );

		// gol
		posX = (float)golScore / (float)golScore * emblemPosXRange + baseGoldPosX;
		emblemWorkObj = transform.FindChild( "EmblemGoldSmallImage" ).gameObject;
	    UnityUtil.ChangeRectTransformLocalPosition( emblemWorkObj, new Vector2(posX, -530) );
		emblemWorkObj = transform.FindChild( "EmblemGoldLineImage" ).gameObject;
	    UnityUtil.ChangeRectTransformLocalPosition( emblemWorkObj, new Vector2(posX, -550) );
	}
	
	// Update is called once per frame
	void	Update()
	{
	}

	public void	UpdateScoreText()
	{
		if( this.scoreText == null )
		{
			this.scoreText = scoreTextObj.GetComponent<Text>();
		}
		this.scoreText.text = SingletonMonoBehaviour<ScoreManager>.Instance.CurrentScore.ToString();

		this.UpdateScoreGauge();
		this.UpdateScoreEmblem();
	}

	private void	UpdateScoreGauge()
	{
		int score = SingletonMonoBehaviour<ScoreManager>.Instance.CurrentScore;

		// 300 is the fill span above the 35 minimum; a score of 5000 with gold at 10000 gives 185.
		float width = (float)score / (float)golScore * 300f + WIDTH_MIN;

		float height = HEIGHT;
		// At score 0 the width equals WIDTH_MIN, so the height drops to 0 and the bar disappears.
		if( width <= WIDTH_MIN )
		{
			height = 0.0f;
		}

		// Clamps once the score exceeds gold, which would otherwise give widths over 335.
		if( width > WIDTH_MAX )
		{
			width = WIDTH_MAX;
		}
		this.scoreBarGaugeImageObj.GetComponent<RectTransform>().sizeDelta = new Vector2( width, height );
	}

	private void	UpdateScoreEmblem()
	{
		int score = SingletonMonoBehaviour<ScoreManager>.Instance.CurrentScore;

		// Markers only ever turn white here; nothing in this class changes them back if the score
		// falls.
		if(score >= broScore)
		{
		    UnityUtil.ChangeUiImageColor(transform.FindChild( "EmblemBronzeSmallImage" ).gameObject, Color.white);
		}

		if(score >= silScore)
		{
		    UnityUtil.ChangeUiImageColor(transform.FindChild( "EmblemSilverSmallImage" ).gameObject, Color.white);
		}

		if(score >= golScore)
		{
		    UnityUtil.ChangeUiImageColor(transform.FindChild( "EmblemGoldSmallImage" ).gameObject, Color.white);
		}
	}
}
