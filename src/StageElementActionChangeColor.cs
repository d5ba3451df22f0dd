/*
 * Recolors this element to newColor, preferring a SpriteRenderer and falling back to the
 * MeshRenderer material; does nothing if neither exists.
 */
using UnityEngine;
/// <summary>
/// エレメントカラー変更
/// </summary>
public class StageElementActionChangeColor : StageElementActionAbstract
{
	/// <summary>
	/// Each component is divided by 255 to give the 0 to 1 range Color expects.
	/// </summary>
	public Color newColor = new Color(218f/255f, 115f/255f, 115f/255f, 160f/255f);
	public override void Execute( StageElementActionArgument arg )
	{
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		if (spriteRenderer)
		{
			spriteRenderer.color = newColor;
		}
		else
		{
			MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
			if (meshRenderer)
			{
				meshRenderer.material.color = newColor;;
			}
		}
	}
}
