/*
 * Fades a black panel's alpha with iTween, which calls SetAlpha by name on each update. Enabling
 * fades to opaque, FadeIn fades back to clear, and disabling resets alpha to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeSceneFilterRoot : MonoBehaviour
{
	private Image blackFilter;

	private void Awake()
	{
		this.blackFilter = base.transform.FindChild("BlackFilterPanel").GetComponent<Image>();
	}

	private void OnEnable()
	{
		this.FadeOut(0.35f);
	}

	private void OnDisable()
	{
		this.SetAlpha(0f);
	}

	private void SetAlpha(float value)
	{
		if (this.blackFilter)
		{
			Color color = this.blackFilter.color;
			color.a = value;
			this.blackFilter.color = color;
		}
	}

	private void FadeOut(float time = 0.35f)
	{
		// Stopping any running tween first keeps two fades from driving the alpha at once.
		iTween.Stop(base.gameObject);
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			0f,
			"to",
			1f,
			"time",
			time,
			"onupdate",
			"SetAlpha"
		}));
	}

	public void FadeIn(float time = 0.35f)
	{
		iTween.Stop(base.gameObject);
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			1f,
			"to",
			0f,
			"time",
			time,
			"onupdate",
			"SetAlpha"
		}));
	}
}
