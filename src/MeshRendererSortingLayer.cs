/*
 * Applies an inspector-chosen sorting layer name and order to the sibling MeshRenderer, once, in
 * Awake. With ExecuteInEditMode this also happens in the editor, but later inspector edits take
 * effect only when Awake runs again.
 */
using UnityEngine;

/// <summary>
/// UnityのMeshRendererにSortingLayerを設定する.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
public class MeshRendererSortingLayer : MonoBehaviour
{
	[SerializeField, SortingLayerAttribute]
	private string meshRendererSortingLayer = "Default";
	[SerializeField]
	private int meshRendererOrderInLayer = 0;

	private MeshRenderer meshRenderer;

	private void Awake()
	{
		// MeshRendererを取得.
		meshRenderer = this.GetComponent<MeshRenderer>();

		// 指定していない場合は何もしない.
		if( meshRenderer == null )
		{
			return;
		}

		// レイヤー、オーダー情報をMeshRendererに設定.
		meshRenderer.sortingLayerName = meshRendererSortingLayer;
		meshRenderer.sortingOrder = meshRendererOrderInLayer;


	}


}
