/*
 * Plays the laser hit sound when any object carrying a Bullet enters this trigger.
 */
using UnityEngine;

public class DestroyLineLaser : MonoBehaviour 
{
    private void OnTriggerEnter2D(Collider2D other) 
	{
		if(other.GetComponent<Bullet>() != null)
		{
			GameSound.PlaySE( GameSound.SE.DestoryLineHitBullet );// レーザーヒット音
		}
    }
}
