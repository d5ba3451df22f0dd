/*
 * Builds a closed EdgeCollider2D outline from two corner points and their mirror images across the
 * y axis, and keeps it in sync in edit mode and play mode. Start gets or adds the collider,
 * assigns a physics material and builds the first shape. Update rebuilds the shape only when a
 * corner or the detail level differs from the values cached after the last build.
 */
using UnityEngine;

/// <summary>
/// 仮ブロックに当たり判定を追加する
/// 3/18
/// </summary>
[ExecuteInEditMode]
public class SetLineColider : MonoBehaviourBase
{
	/// <summary>右上位置. これは中心がゼロならば要素は1つで十分です.</summary>
	public Vector2 rightTopPos;
	/// <summary>右下位置. これは中心がゼロならば要素は1つで十分です.</summary>
	public Vector2 rightBottomPos;
	/// <summary>何分割するか.</summary>
	public int detailLevelEdgeCollider2D = 10;

	/// <summary>変更かなかったか検出する用.</summary>
	int detailLevelEdgeCollider2DLast;
	/// <summary>変更かなかったか検出する用.</summary>
	Vector2 rightTopPosLast;
	/// <summary>変更かなかったか検出する用.</summary>
	Vector2 rightBottomPosLast;
	/// <summary>EdgeCollider2D.</summary>
	EdgeCollider2D edgeCollider;

	/// <summary>EdgeCollider2D.</summary>
	public EdgeCollider2D EdgeCollider { get { return edgeCollider; } }
	
	/// <summary>初期化.</summary>
	void Start()
	{
		this.edgeCollider = UnityUtil.GetSafeComponentCreate<EdgeCollider2D>(this.gameObject);
		this.edgeCollider.sharedMaterial = Resources.Load("materials/B05Material") as PhysicsMaterial2D;
		this.UpdateEdgeCollider2DShape();
	}

	/// <summary>更新処理.</summary>
	void Update()
	{
		// Comparing with the cached values avoids rebuilding the point array every frame.
		if (!rightTopPos.Equals(rightTopPosLast) || !rightBottomPos.Equals(rightBottomPosLast) || !detailLevelEdgeCollider2D.Equals(detailLevelEdgeCollider2DLast))
		{
			this.UpdateEdgeCollider2DShape();
		}
	}

	/// <summary>EdgeCollider2Dの形状を更新する.</summary>
	void UpdateEdgeCollider2DShape()
	{
		var result = new System.Collections.Generic.List<Vector2>();

		var fanShaped = new FanShaped();
		// Corners are passed as right-top, mirrored right-top, mirrored right-bottom,
		// right-bottom, so setting only the right side defines a shape centred on x = 0.
		fanShaped.SetValue(rightTopPos, new Vector2(rightTopPos.x * -1, rightTopPos.y), new Vector2(rightBottomPos.x * -1, rightBottomPos.y), rightBottomPos);

		// The outer edge is sampled forward at t = 0..1 and the inner edge backward, so the points
		// trace one loop; detail level 10 gives 11 + 11 + 1 = 23 points.
		for (int i = 0; i <= detailLevelEdgeCollider2D; i++)
		{
			result.Add(fanShaped.CalcOuterCircumferencePoint(i/(float)detailLevelEdgeCollider2D));
		}

		for (int i = detailLevelEdgeCollider2D; i >= 0; i--)
		{
			result.Add(fanShaped.CalcInternalCircumferencePoint(i/(float)detailLevelEdgeCollider2D));
		}
		// Repeating the first point closes the loop, since an edge collider does not join its ends
		// itself.
		result.Add(rightTopPos);

		this.edgeCollider.points = result.ToArray();

		// Caching after the points are assigned stops Update from rebuilding until a value changes
		// again.
		this.rightTopPosLast = rightTopPos;
		this.rightBottomPosLast = rightBottomPos;
		this.detailLevelEdgeCollider2DLast = this.detailLevelEdgeCollider2D;
	}

	void OnCollisionEnter2D(Collision2D col)
	{
	}

}
