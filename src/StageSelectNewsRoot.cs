/*
 * Each time this object is enabled it starts NewsCoroutine. The close button plays the cancel
 * sound and clears the current news entry, and Exit deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class StageSelectNewsRoot : MonoBehaviour
{
	private NewsInfo currentNewsInfo;
	private LoadResult newsLoadResult;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
		News();
	}

	void OnDisable()
	{
	}

	public void OnClickCloseButton()
	{
		GameSound.PlaySE(GameSound.SE.Cancel, -1);
		currentNewsInfo = null;
	}

	private void News()
	{
		StartCoroutine(NewsCoroutine());
	}

	private bool CheckOpenTargetNews(NewsInfo newsInfo)
	{
		// Every entry passes this check.
		return true;
	}

	private void Exit()
	{
		this.gameObject.SetActive(false);
	}

}
