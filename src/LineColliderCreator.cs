/*
 * Builds a closed EdgeCollider2D outline from a FanShaped shape that is mirrored across the local
 * y axis. The outline is traced along the outer curve and back along the inner one. Because the
 * class runs in edit mode too, the collider follows Inspector edits. Update rebuilds it only when
 * the corner positions or the detail level differ from the last build.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class LineColliderCreator : MonoBehaviourBase {
	public int detailLevelEdgeCollider2D = 10;
	
	public PhysicsMaterial2D physicsMaterial2D;
	public Vector2 rightTopPos;
	public Vector2 rightBottomPos;
	
	//更新用変数群
	private int detailLevelEdgeCollider2DLast;
	private Vector2 rightTopPosLast;
	private Vector2 rightBottomPosLast;
	
	private EdgeCollider2D edgeCollider;
	// Use this for initialization
	void Start () {
		edgeCollider = UnityUtil.GetSafeComponentCreate<EdgeCollider2D>(gameObject);
		edgeCollider.sharedMaterial = physicsMaterial2D;
		UpdateEdgeCollider2DShape();
	}
	
	// Update is called once per frame
	void Update () {
		// Compares against the values stored at the end of the last rebuild, so an unchanged frame
		// costs no allocation.
		if(!rightTopPos.Equals(rightTopPosLast) || !rightBottomPos.Equals(rightBottomPosLast) || !detailLevelEdgeCollider2D.Equals(detailLevelEdgeCollider2DLast)){
			UpdateEdgeCollider2DShape();
		}
	}
	void UpdateEdgeCollider2DShape(){
		List<Vector2> pointList = new List<Vector2>();

		FanShaped fanShaped = new FanShaped();
		// The four corners are rightTop, rightTop with x negated, rightBottom with x negated, and
		// rightBottom. Only the right-side positions are configurable, and the shape is always
		// symmetric about x = 0.
		fanShaped.SetValue(rightTopPos,new Vector2(rightTopPos.x * -1,rightTopPos.y), new Vector2(rightBottomPos.x * -1,rightBottomPos.y),rightBottomPos);
		// A detail level of 10 gives 11 outer points (t = 0 to 1), then 11 inner points in
		// reverse, then one final point: 23 points in all.
		for(int i = 0;i <= detailLevelEdgeCollider2D;i++){
			pointList.Add(fanShaped.CalcOuterCircumferencePoint((float)i/detailLevelEdgeCollider2D));
		}
		for(int i = detailLevelEdgeCollider2D;i >= 0;i--){
			pointList.Add(fanShaped.CalcInternalCircumferencePoint((float)i/detailLevelEdgeCollider2D));
		}
		// The list always ends at rightTopPos after the inner curve.
		pointList.Add(rightTopPos);
		edgeCollider.points = pointList.ToArray();

		// These stored copies are what Update compares against, so they must be written after each
		// rebuild.
		rightTopPosLast = rightTopPos;
		rightBottomPosLast = rightBottomPos;
		detailLevelEdgeCollider2DLast = detailLevelEdgeCollider2D;
	}
}
