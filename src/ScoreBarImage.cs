/*
 * Animates a result bar's width from zero to the share of the gold score that was reached.
 */
using UnityEngine;

public class ScoreBarImage : MonoBehaviour
{
	private const float WIDTH_MIN = 0.0f;
	private const float WIDTH_MAX = 620.0f;
	private const float HEIGHT = 34.0f;

	private RectTransform rectTransform;
	private int resultScore;
	private float resultWidth;

	// Use this for initialization
	void Start()
	{
		this.rectTransform = this.GetComponent<RectTransform>();
	}
	// Update is called once per frame
	void Update()
	{
	}

	public void SetResultScore( int resultScore, int goldScore, float time )
	{
		this.resultScore = resultScore;
		// Width is scaled so that the gold score fills 620; for example, 8000 of 10000 gives 496.
		this.resultWidth = (float)resultScore / (float)goldScore * WIDTH_MAX;
		// iTween calls UpdateScoreBarDisplay by name with values from 0 to 100 over time seconds,
		// so renaming that method stops the animation.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", 100, "time", time, "easetype", iTween.EaseType.linear, "onUpdate", "UpdateScoreBarDisplay" ) );
	}

	private void UpdateScoreBarDisplay( float percentage )
	{
		float ratio = percentage / 100f;
		float width = ratio * resultWidth;
		// Scores above gold would pass 620 (12000 of 10000 gives 744), so the width is capped.
		if( width > WIDTH_MAX )
		{
			width = WIDTH_MAX;
		}
		rectTransform.sizeDelta = new Vector2( width, HEIGHT );
	}
}
