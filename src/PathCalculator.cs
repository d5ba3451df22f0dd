/*
 * Predicts where a launched body will be t seconds later. It uses constant gravity with no drag,
 * and takes its parameters either from stored properties or from explicit arguments. The
 * parameterless-state overload simply forwards the stored values to the same private formula.
 */
using UnityEngine;

/// <summary>
/// PathCalculatorはt秒後にPathが作ろうとしていた座標を返します
/// </summary>
public class PathCalculator : MonoBehaviourBase {
	private Vector2 startPos;//最初の位置
	private Vector2 addForceVector;//加算される力
	private float gravityScale = 1;//重力の変化量

	public float GravityScale{
		get{ return gravityScale;}
		set{ gravityScale = value;}
	}
	public Vector2 StartPos{
		get{ return startPos;}
		set{ startPos = value;}
	}
	public Vector2 AddForceVector{
		get{ return addForceVector;}
		set{ addForceVector = value;}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// PathCalculatorに設定された情報によってt秒後に進むはずの位置を返します
	/// </summary>
	/// <param name="t">秒数</param>
	public Vector2 CalculatePosition(float t){
		return CalculatePosition(t,gravityScale,startPos,addForceVector);
	}
	/// <summary>
	/// 引数に設定された情報によってt秒後に進むはずの位置を返します
	/// </summary>
	/// <param name="t">秒数</param>
	/// <param name="gravityScale">重力影響値</param>
	/// <param name="startPos">開始時の座標</param>
	/// <param name="addForceVector">加算する力</param>
	public Vector2 CalculatePosition(float t,float gravityScale,Vector2 startPos,Vector2 addForceVector){
		
		return CalcPos(t , gravityScale , startPos.x , startPos.y , addForceVector.x , addForceVector.y);
		
	}
	private Vector2 CalcPos(float t , float gravityScale , float startPosX , float startPosY , float addForceVectorX , float addForceVectorY){
		// Uses 9.806 as the base gravity, multiplied by the scale; a scale of 0 gives a straight
		// line.
		float gravityValue = 9.806f * gravityScale;
		
		// The force is multiplied by Time.fixedDeltaTime to get the per-second velocity used
		// below. Changing the fixed timestep therefore changes every prediction.
		float addPosXValue = addForceVectorX * Time.fixedDeltaTime;
		float addPosYValue = addForceVectorY * Time.fixedDeltaTime;
		
		float resultPosX = addPosXValue * t + startPosX;
		// Worked example: scale 1, force y = 500, fixedDeltaTime = 0.02 gives vy = 10. At t = 1, y
		// = startY − 4.903 + 10 = startY + 5.097. The x position grows linearly with t.
		float resultPosY = -0.5f * gravityValue * Mathf.Pow(t,2) + addPosYValue * t + startPosY;
		
		
		return new Vector2(resultPosX,resultPosY);
		
	}
}
