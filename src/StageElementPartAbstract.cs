/*
 * Base class for parts attached to a block, such as slime or ice. Awake finds or creates a child
 * visual, either a sprite object or a mesh object depending on isCreatePartMesh, and gives it the
 * default sprite or a private copy of the block's mesh. Damage lowers life, and at zero or below
 * the part is purged: the visual is hidden and only this component is destroyed. Bullet collisions
 * deal damage only when isUnbreakableBase is set. Derived parts extend Awake, collisions and
 * Purge, calling the base versions.
 */
using UnityEngine;

/// <summary>
/// ブロックに乗るパーツ(スライム・氷など)の基底クラス
/// </summary>
public abstract class StageElementPartAbstract : MonoBehaviourBase
{
	/// <summary>
	/// パーツの種類
	/// </summary>
	public enum Type
	{
		NotSet=-1,
		Slime,
		Ice,
	}

    protected const string prefabNameTypeSprite = "PartSpriteObj";
    protected const string prefabNameTypeMesh = "PartMeshObj";

    protected GameObject partGameObject;
	
	/// <summary>
	/// 子供を強制的に壊せなくする
	/// </summary>
	public bool isUnbreakableBase;

    public Sprite defaultSprite;

    //氷・・・パーツは
    //いくつあるか分からないので
    //ここで設定はできない。
    //ブロックがもう一つスプライトレンダー持っちゃうとかは
    //作りなおし大変なのでメッシュで乗っかるようにした。
    //一枚破片は重たくなりすぎたのでボツ
    public bool isCreatePartMesh;

    public Type partType = Type.NotSet;
    public int priority = 1000;

    protected int life = 1000;


    /// <summary>
    /// Awake
    /// </summary>
    protected virtual void Awake()
    {
        //pngスプライトシートのときと、
        //メッシュのときで
        //見た目の生成を、スイッチするための処理
        string prefabName = isCreatePartMesh ? prefabNameTypeMesh : prefabNameTypeSprite;
        // A child with the expected name is reused, so a visual already placed in the prefab is
        // not created twice.
        Transform partTransform = this.transform.FindChild(prefabName);
        if (partTransform == null)
        {
            //見た目のオブジェクトを生成する
            partGameObject = (GameObject)Instantiate(Resources.Load(ResourcePath.PrefabBlockParts() + prefabName));
            partGameObject.name = prefabName;
            partGameObject.transform.SetParent(this.transform);
            Vector3 pos = this.transform.position;
            // The new visual sits one unit lower on z than the block, at unit local scale and with
            // the block's rotation.
            pos.z -= 1;
            partGameObject.transform.position = pos;
            partGameObject.transform.localScale = Vector3.one;
            partGameObject.transform.rotation = this.transform.rotation;
        }
        else
        {
            //見た目属性持ちのオブジェクトが存在するとき
            partGameObject = partTransform.gameObject;
        }

        //スプライトなら、スプライト切り替える
        //メッシュなら、メッシュ切り替える
        if (isCreatePartMesh == false)
        {
            ChangeSprite(defaultSprite);
        }
        else
        {
            //MeshAwake
            Mesh instanceMesh = (Mesh)Instantiate(GetComponent<MeshFilter>().sharedMesh);
            partGameObject.GetComponent<MeshFilter>().mesh = instanceMesh;
        }

    }

    /// <summary>
    /// ダメージ処理
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="damageType"></param>
    public virtual void OnReceiveDamage(int damage, DamageType damageType)
    {
        // Life is not clamped: 1000 life and 1500 damage gives -500, which still triggers Purge.
        life -= damage;

        //ライフが0になるとき
        if (life <= 0)
        {
            Purge();
        }
    }

	public virtual void Purge()
	{
		partGameObject.SetActive(false);
		// Destroy removes only this component; the block and the hidden visual object stay in the
		// scene.
		Destroy(this);
	}


	protected void ChangeSprite(Sprite newSprite)
	{
		if( partGameObject && newSprite )
		{
			partGameObject.gameObject.GetComponent<SpriteRenderer>().sprite = newSprite;
			// Every sprite change also puts the renderer on the BlockParts sorting layer.
			partGameObject.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "BlockParts";
		}
	}


	protected void ChangeMaterial(Material newMaterial)
	{
		if( partGameObject && newMaterial )
		{
			partGameObject.gameObject.GetComponent<MeshRenderer>().material = newMaterial;
		}
	}

	protected virtual void OnCollisionEnter2D(Collision2D opponent)
	{
		// Bullet hits damage the part only when isUnbreakableBase is set; the amount and the
		// damage type come from the bullet's SendDamage component.
		if( isUnbreakableBase )
		{
			var bullet = opponent.gameObject.GetComponent<Bullet>();
			if( bullet != null )
			{
				var sendDamage = opponent.gameObject.GetComponent<SendDamage>();
				OnReceiveDamage(sendDamage.CalcSendDamageFromAttack(), sendDamage.damageType);
			}
		}
	}
}
