/*
 * Builds a ring-sector EdgeCollider2D centred on the vertical axis, plus a matching mesh when a
 * MeshFilter is present. Start builds it once. Update rebuilds it whenever detail level, block
 * height, radius or division count differ from the values saved at the end of the last build. It
 * also runs in edit mode, so inspector changes reshape it at once.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FanColliderCreater : MonoBehaviour 
{
	// EdgeColliderを作るときに使うマテリアル（バウンドさせたい場合など）
	public PhysicsMaterial2D physicsMaterial2D = null;

	// いじると処理が重くなる
	public int detailLevelEdgeCollider2D = 10;

	// ブロックの高さ
	public float blockHeight = 0.22f;

	// ブロックの横幅
	public float blockWidth = 0.45f;

	// 半径
	public float radius = 1f;

	//分割数
	public float divisionNum = 6f;

	// EdgeCollider2D作成用
	private EdgeCollider2D edgeCollider = null;
	
	// 前回の最後に設定した値
	private int detailLevelEdgeCollider2DLast = 0;

	// 前回の最後に設定した値
	private float blockHeightLast = 0;

	// 前回の最後に設定した値
	private float radiusLast = 0;
	
	// 前回の最後に設定した値
	private float divisionNumLast = 0;

	// Use this for initialization
	void Start () 
	{
		UpdateEdgeCollider2DShape();
	}
	
	// Update is called once per frame
	public void Update () 
	{

		// 前回の値と違うものがあれば
		if((!detailLevelEdgeCollider2D .Equals( detailLevelEdgeCollider2DLast))||
		   (!blockHeight           .Equals( blockHeightLast))             ||
		   (!radius                .Equals( radiusLast))                  ||
		   (!divisionNum           .Equals( divisionNumLast)))
		{
			// 更新処理
			UpdateEdgeCollider2DShape();
		}

	}


	/// <summary>
	/// EdgeCollider2Dの表示形状更新
	/// </summary>
	private void UpdateEdgeCollider2DShape()
	{
		if(edgeCollider == null)
		{
			edgeCollider = UnityUtil.GetSafeComponentCreate<EdgeCollider2D>(gameObject);
			// The physics material is applied only when the collider is first obtained; changing
			// it later does not reach this collider.
			edgeCollider.sharedMaterial = physicsMaterial2D;
		}
		
		if(detailLevelEdgeCollider2D <= 0 )
		{
			// Written back to the field, so 0 becomes 1 and the divisions by the detail level
			// below never divide by zero.
			detailLevelEdgeCollider2D = 1;
		}

		{
			// The corner angle is π(0.5 − 1/divisionNum), so the sector spans 2π/divisionNum; with
			// 6 divisions, radius 1 and height 0.22 the outer corner is (0.555, 0.961), mirrored
			// to (−0.555, 0.961).
			Vector2 outerCentralUpperPoint = new Vector2((radius + blockHeight/2) * Mathf.Cos(Mathf.PI * (0.5f - 1f / divisionNum))
			                                             , (radius + blockHeight/2) * Mathf.Sin(Mathf.PI * (0.5f - 1f / divisionNum)));
			
			Vector2 innerCentralUpperPoint = new Vector2((radius - blockHeight/2) * Mathf.Cos(Mathf.PI * (0.5f - 1f / divisionNum))
			                                             , (radius - blockHeight/2) * Mathf.Sin(Mathf.PI * (0.5f - 1f / divisionNum)));


			List<Vector2> edgeColliderPointList = new List<Vector2>();
			FanShaped fanShaped = new FanShaped();
			fanShaped.SetValue(outerCentralUpperPoint, new Vector2(outerCentralUpperPoint.x * -1, outerCentralUpperPoint.y), new Vector2(innerCentralUpperPoint.x * -1, innerCentralUpperPoint.y), innerCentralUpperPoint);


			// 外周の処理
			for (int i = 0; i <= detailLevelEdgeCollider2D; ++i)
			{
				// Samples run at i/detail from 0 to 1 along the outer arc, then back from 1 to 0
				// along the inner arc. The first outer corner is repeated to close the loop, so
				// detail 10 gives 23 points.
				edgeColliderPointList.Add(fanShaped.CalcOuterCircumferencePoint((float)i / (float)detailLevelEdgeCollider2D));
			}

			// 内周の処理
			for (int i = detailLevelEdgeCollider2D; i >= 0; --i)
			{
				edgeColliderPointList.Add( fanShaped.CalcInternalCircumferencePoint((float)i / (float)detailLevelEdgeCollider2D));
			}
			
			// （一番上）
			edgeColliderPointList.Add (outerCentralUpperPoint);


			//エッジコライダーに設定
			edgeCollider.points = edgeColliderPointList.ToArray();
			
			// コライダーを中心座標をずらして座標を合わせる
			edgeCollider.offset = new Vector2(0 , (radius * -1f));


			// 表示
			if(GetComponent<MeshFilter>() != null)
			{

				MeshFilter meshFilter = GetComponent<MeshFilter>();
				Mesh mesh = new Mesh();

				int tVertexIndex = detailLevelEdgeCollider2D;		// 断面線の数

				List<Vector3> vartexList = new List<Vector3>();		// 頂点
				List<Vector2> uvList = new List<Vector2>();			// uv


				// The closing point is skipped, giving 2·detail+2 vertices: outer samples at
				// 0..detail and inner samples reversed at detail+1..2·detail+1, each moved down by
				// radius to match the collider offset.
				for(int i = 0; i < edgeColliderPointList.Count -1 ; ++i)
				{
					Vector2 sectionPoint = edgeColliderPointList[i];		// 断面線配置座標を取得
					Vector2 lpointVector2 = new Vector2(sectionPoint.x, sectionPoint.y - radius);		// 点の座標算出（座標値を調整）

					// Outer vertex i gets uv (i/detail, 0); inner vertex i gets u = 1 −
					// (i−detail−1)/detail with v 1, the same parameter as its sample, so with
					// detail 10 vertex 11 maps to u 1.
					vartexList.Add( (Vector3) lpointVector2);		// 断面の点頂点座標[0]

					// uvはとりあえず軸自体を基準に計算
					if( tVertexIndex < i )
					{
						// 前半分
						uvList.Add( new Vector2( 1 - (1.0f/tVertexIndex) * (i - tVertexIndex - 1), 1));		// とりあえず
					}
					else
					{
						uvList.Add( new Vector2( (1.0f/tVertexIndex)*i, 0));
					}
				}



				mesh.vertices = vartexList.ToArray();
				mesh.name = "testMesh";
				mesh.uv = uvList.ToArray();

				List<int> trianglesList = new List<int>();		// 面順序座標配列

				for(int i = 0 ; i < tVertexIndex; ++i)	// 1周回る必要がある（断面頂点数）
				{
					// The inner sample at parameter i sits at index 2·detail+1−i. Each step
					// therefore makes a quad of two triangles between outer i, i+1 and their inner
					// pair; detail 10 gives 20 triangles.
					trianglesList.Add( i );

					trianglesList.Add( 2*tVertexIndex - i + 1);
					trianglesList.Add( i + 1 );
 
					trianglesList.Add( 2*tVertexIndex - i + 1);
					trianglesList.Add( 2*tVertexIndex - i );
					trianglesList.Add( i + 1);
				}

				mesh.triangles = trianglesList.ToArray();

				// 色は白に上書き
				var tColors = Color.white;
				var colors = mesh.colors;
				for (int i = 0; i < mesh.colors.Length; i++)
					colors[i] = tColors;
				mesh.colors = colors;

				mesh.RecalculateNormals();
				mesh.RecalculateBounds();

				meshFilter.sharedMesh = mesh;
			}
		}
		
		blockHeightLast = blockHeight;
		radiusLast = radius;
		divisionNumLast = divisionNum;
		detailLevelEdgeCollider2DLast = detailLevelEdgeCollider2D;
	}



	void OnDestroy()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		if (meshFilter != null && meshFilter.sharedMesh != null)
		{
			// DestroyImmediate is used because Destroy is not allowed in edit mode, where this
			// component also runs.
			DestroyImmediate(meshFilter.sharedMesh);
			meshFilter.sharedMesh = null;
		}
	}
}
