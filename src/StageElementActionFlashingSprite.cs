/*
 * Flashes this object's sprite red for one second after Execute, then resets it to white; calling
 * Execute again restarts the timer.
 */
using UnityEngine;
/// <summary>
/// スプライトの点滅
/// </summary>
public class StageElementActionFlashingSprite : StageElementActionAbstract
{
	private SpriteRenderer targetSpriteRenderer = null;
	private float flashingDeltaTime = 0;
	private bool flashing = false;
	private float flashingTimeMax = 1f;
	private float flashingTimes = 5;

	public override void Execute( StageElementActionArgument arg )
	{
		targetSpriteRenderer = GetComponent<SpriteRenderer>();
		Flash();
	}

	private void Flash()
	{
		flashing = true;
		flashingDeltaTime = 0;
	}

	private void Update()
	{
		if (flashing && targetSpriteRenderer)
		{
			flashingDeltaTime += Time.deltaTime;
			if (flashingDeltaTime >= flashingTimeMax)
			{
				flashing = false;
				targetSpriteRenderer.color = Color.white;
			}
			else
			{
				
				// Alpha is a sawtooth repeating flashingTimes times per second: at 0.3 s, 0.3 / 1
				// * 5 = 1.5, and % 1 gives 0.5.
				Color newColor = new Color(1, 0.2f, 0.2f, flashingDeltaTime / flashingTimeMax * flashingTimes % 1);
				targetSpriteRenderer.color = newColor;
			}
		}
	}
}
