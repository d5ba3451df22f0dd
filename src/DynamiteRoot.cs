using UnityEngine;
/// <summary>
/// ダイナマイトのルート用クラス
/// </summary>
public class DynamiteRoot : MonoBehaviourBase {
	//クラス初期化時の座標
    public Vector3 initPos = Vector3.zero;

    /// <summary>
    /// Each activation returns the object to initPos, which is a world position.
    /// </summary>
    private void OnEnable() {
        InitializeWithChildren();
    }

// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void InitializeWithChildren() {
        transform.position = initPos;
    }

    /// <summary>
    /// Both methods require a direct child named DynamiteBomb that has a CircleCollider2D.
    /// </summary>
    public void EnableCircleCollider2D() {
        transform.FindChild("DynamiteBomb").GetComponent<CircleCollider2D>().enabled = true;
    }

    public void DisableCircleCollider2D() {
        transform.FindChild("DynamiteBomb").GetComponent<CircleCollider2D>().enabled = false;
    }
}
