/*
 * Builds a character sprite child for the prison from a prefab and a sprite picked by charaId, the
 * same way as the capsule. It plays a hit sound whenever a bullet collides with it.
 */
using UnityEngine;

/// <summary>
/// プリズン。これにあたったらゲームオーバー。
/// </summary>
public class StageElementAttributePrison : StageElementAttributeAbstract
{
	GameObject		childGameObject;
	public CharacterData.Id charaId = CharacterData.Id.Yuri;

	string prefabAndGameObjectName = "PrisonCharaSpriteObj";

	void Awake()
	{
		childGameObject = (GameObject)Instantiate(
			Resources.Load(ResourcePath.PrefabBlockOthers() + prefabAndGameObjectName));
		// The prefab's own scale is saved before SetParent and assigned again afterward.
		Vector3 scale = childGameObject.transform.localScale;
		childGameObject.name = prefabAndGameObjectName;
		childGameObject.transform.SetParent(this.transform);

		var pos = this.transform.position;
		pos.z -= 1;
		childGameObject.transform.position = pos;
		childGameObject.transform.localScale = scale;
		childGameObject.transform.rotation = this.transform.rotation;

		// The path is the character's file name plus "_base" and is read once here, so changing
		// charaId after Awake has no effect.
		var sprite = Resources.Load<Sprite>(ResourcePath.CharacterAdv512()+ CharacterData.GetFileName(charaId) + "_base");
		childGameObject.GetComponent<SpriteRenderer>().sprite = sprite;
	}


	void OnCollisionEnter2D(Collision2D opponent)
	{
		Bullet bullet = opponent.gameObject.GetComponent<Bullet>();
		if (bullet) {
			GameSound.PlaySE(GameSound.SE.PrisonHit);
		}
	}
}
