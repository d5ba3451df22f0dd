/*
 * Counts a UI Text up from 0 to a result score, starting slowly and speeding up along iTween's
 * easeInCubic curve.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreResultText : MonoBehaviour {

	private Text uiText;
	private int resultScore;
	private int currentDisplayScore;

	// Use this for initialization
	void Start () {
		if( this.uiText == null ) {
			this.uiText = this.GetComponent<Text>();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetResultScore( int score, float time ) {
		this.resultScore = score;
		// UpdateScoreDisplay is called by name on each tween step, and each value it gets is
		// truncated to an int.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", resultScore, "time", time, "easetype", iTween.EaseType.easeInCubic, "onUpdate", "UpdateScoreDisplay" ) );
	}

	private void UpdateScoreDisplay( float newScore ) {
		this.currentDisplayScore = (int)newScore;
		this.uiText.text = this.currentDisplayScore.ToString();
	}

}
