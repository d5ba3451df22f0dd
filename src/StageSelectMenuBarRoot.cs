/*
 * Shows the player's hearts, heart recovery countdown and gem total in the menu bar, refreshing
 * all three texts every frame from InfoManager's UserInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageSelectMenuBarRoot : MonoBehaviour
{
	private Text heartCountText;
	private Text heartCureRestTimeText;
	private Text gemCountText;

	void Start()
	{
		// Start caches the Text components that Update writes each frame, so the three named
		// children must exist.
		heartCountText = transform.FindChild("HeartCountText").gameObject.GetComponent<Text>();
		heartCureRestTimeText = transform.FindChild("HeartCureRestTimeText").gameObject.GetComponent<Text>();
		gemCountText = transform.FindChild("GemCountText").gameObject.GetComponent<Text>();
	}

	void Update()
	{
		UserInfo userInfo = InfoManager.Instance.UserInfo;

		heartCountText.text = userInfo.GetHeartForDispMenu();
		heartCureRestTimeText.text = userInfo.GetHeartCureRestTimeForDispMenu();
		gemCountText.text = "" + userInfo.GemSum;
	}
}
