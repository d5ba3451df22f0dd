/*
 * Static hit tests overloaded for GameObject and 2D collider pairs; as written, every overload
 * returns true without reading its arguments and leaves the ref distance unchanged.
 */
using UnityEngine;

public static class DetectCollision2D 
{

	public static bool CheckHit( GameObject lhs, GameObject rhs )
	{
		return true;
	}
	
	
	public static bool CheckHit( CircleCollider2D circleC2D, GameObject rhs , ref float distance)
	{

		
		return true;
	}
	
	
	public static bool CheckHit( CircleCollider2D circleCollider2D, BoxCollider2D boxCollider2D , ref float distance)
	{

		return true;
	}
	
	
	public static bool CheckHit( CircleCollider2D lhsCollider, CircleCollider2D rhsCollider , ref float distance)
	{
		return true;
	}
	
	
	public static bool CheckHit( CircleCollider2D lhsCollider, EdgeCollider2D rhsCollider, ref float distance)
	{
		return true;
	}
	
}
