/*
 * Applies an inspector-chosen sorting layer name and order to the sibling TrailRenderer, once, in
 * Awake. With ExecuteInEditMode this also runs in the editor, but later inspector changes apply
 * only when Awake runs again.
 */
using UnityEngine;

/// <summary>
/// UnityのTrailRendererにSortingLayerを設定する.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(TrailRenderer))]
public class TrailRendererSortingLayer : MonoBehaviour
{
	[SerializeField, SortingLayerAttribute]
	private string trailRendererSortingLayer = "Default";
	[SerializeField]
	private int trailRendererOrderInLayer = 0;

	private TrailRenderer trailRenderer;

	private void Awake()
	{
		// TrailRendererを取得.
		trailRenderer = this.GetComponent<TrailRenderer>();

		// 指定していない場合は何もしない.
		if( trailRenderer == null )
		{
			return;
		}

		// レイヤー、オーダー情報をTrailRendererに設定.
		trailRenderer.sortingLayerName = trailRendererSortingLayer;
		trailRenderer.sortingOrder = trailRendererOrderInLayer;


	}


}
