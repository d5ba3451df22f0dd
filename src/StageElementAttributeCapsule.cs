/*
 * Builds a character sprite child for the capsule from a prefab and a sprite picked by charaId.
 * Each frame it then switches the capsule's Rigidbody2D between kinematic and dynamic. The body is
 * dynamic only while bullets are being shot or the scene is in PRE_FAILED, so physics moves it
 * only then.
 */
using UnityEngine;

public class StageElementAttributeCapsule : StageElementAttributeAbstract
{
	Rigidbody2D		myRigidbody2D;
	GameObject		childGameObject;
	public CharacterData.Id charaId = CharacterData.Id.Yuri;

	string prefabAndGameObjectName = "CapsuleCharaSpriteObj";

	void Awake()
	{
		childGameObject = (GameObject)Instantiate(
			Resources.Load(ResourcePath.PrefabBlockOthers() + prefabAndGameObjectName));
		// The prefab's own scale is saved before SetParent and assigned again afterward.
		Vector3 scale = childGameObject.transform.localScale;
		childGameObject.name = prefabAndGameObjectName;
		childGameObject.transform.SetParent(this.transform);

		var pos = this.transform.position;
		// The child sits one unit lower on z than the capsule.
		pos.z -= 1;
		childGameObject.transform.position = pos;
		childGameObject.transform.localScale = scale;
		childGameObject.transform.rotation = this.transform.rotation;

		var sprite = Resources.Load<Sprite>( ResourcePath.CharacterAdv512() + CharacterData.GetFileName(charaId) + "_base" );
		childGameObject.GetComponent<SpriteRenderer>().sprite = sprite;
	}


	void Start()
	{
		myRigidbody2D = GetComponent<Rigidbody2D>();
	}


	void Update()
	{
		// The Rigidbody2D is fetched in Start; when there is none, the frame does nothing.
		if (myRigidbody2D != null) {
			if (SingletonMonoBehaviour<BulletManager>.Instance.IsShooting() || SingletonMonoBehaviour<SceneGame>.Instance.SceneState == SceneGame.STATE.PRE_FAILED) {
				myRigidbody2D.isKinematic = false;
			} else {
				myRigidbody2D.isKinematic = true;
			}
		}
	}
}
