/*
 * In Start, launches one iTween move or rotation toward end, using the configured time, loop and
 * ease types, in local or world space. With the default pingPong loop, the object keeps swinging
 * between its start pose and end.
 */
using UnityEngine;
using System;

/// <summary>
/// 渡された値に、指定秒数で、指定モードにて遷移する
/// </summary>
public class iTweenTo : MonoBehaviour
{
	public enum Type
	{
		Position = 1,
		Rotation = 2
	}

	public bool isLocal;
	public Type type = Type.Position;
	public Vector3 end = Vector3.zero;
	public float time = 5.0f;
	public iTween.LoopType loopType = iTween.LoopType.pingPong;
	public iTween.EaseType easeType = iTween.EaseType.easeInOutQuad;

	void Start()
	{
		if( type == Type.Position ){
			iTween.MoveTo(this.gameObject, iTween.Hash("x",end.x,"y",end.y,"z",end.z,"time",time,"looptype",loopType,"easetype",easeType,"islocal",isLocal));
		} else if( type == Type.Rotation ){
			iTween.RotateTo(this.gameObject, iTween.Hash("x",end.x,"y",end.y,"z",end.z,"time",time,"looptype",loopType,"easetype",easeType,"islocal",isLocal));
		}
	}
}
