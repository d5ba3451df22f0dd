/*
 * Spawns a life gauge under the element and, each frame, sets its x scale to the starting scale
 * times current life over the life read at Awake.
 */
using UnityEngine;

/// <summary>
/// ライフゲージを表示する属性
/// </summary>
public class StageElementAttributeDrawLifeGauge : StageElementAttributeAbstract
{
	public Vector3 offsetPos = new Vector3(-0.4f, -1.0f, 0.0f);
	public GameObject lifeGaugePrefab;
	protected GameObject lifeGaugeObject;

	private StageElementBase stageElementBase;
	private int maxLife;

	private float initScale;

	void Awake()
	{
		stageElementBase = GetComponent<StageElementBase>();
		// The maximum is read only once, so any later rise in life makes the ratio exceed 1 and
		// the gauge grows wider.
		maxLife = stageElementBase.life;
		lifeGaugeObject = Instantiate(lifeGaugePrefab) as GameObject;
		initScale = lifeGaugeObject.transform.localScale.x;
		lifeGaugeObject.transform.SetParent(this.transform);
		lifeGaugeObject.transform.position = this.transform.position + offsetPos;
	}


	void Update()
	{
		int currentLife = stageElementBase.life;
		// For example, 250 of 1000 gives 0.25, a quarter-width gauge; life at zero or below is
		// forced to 0.
		float lifeRatio = (float)currentLife / (float)maxLife;
		if (currentLife <= 0) {
			lifeRatio = 0.0f;
		}
		Vector3 localScale = lifeGaugeObject.transform.localScale;
		localScale.x = initScale * lifeRatio;
		lifeGaugeObject.transform.localScale = localScale;
	}
}
