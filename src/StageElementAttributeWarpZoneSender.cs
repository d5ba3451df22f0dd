/*
 * Moves a bullet object to the destination's position with its trail switched off. It then asks
 * the bullet to switch the trail back on after a 0.5 delay, so no trail line is drawn across the
 * jump.
 */
using UnityEngine;

/// <summary>
/// ワープゾーンの入口。Destinationで指定された出口に発射された時点でワープする。
/// </summary>
public class StageElementAttributeWarpZoneSender : StageElementAttributeAbstract
{
	public GameObject destinationObject;

	public void Send(GameObject sendObject)
	{
		if( destinationObject ){
			var bullet = sendObject.GetComponent<Bullet>();
			//移動時には軌跡を引かないようにしてワープさせる
			bullet.SetTrailRendererDisable();
			sendObject.transform.position = destinationObject.transform.position;
			bullet.SetTrailRendererEnableDelay(0.5f);

            GameSound.PlaySE(GameSound.SE.Warp);
		}
	}
}
