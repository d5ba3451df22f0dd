using UnityEngine;

/// <summary>
/// ランプマークのスプライトを切り替える
/// </summary>
public class StageElementMarkLamp : MonoBehaviourBase
{

	public Sprite LampOnSprite;
	public Sprite LampOffSprite;

    private SpriteRenderer mySpriteRenderer;
    

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
    	// Starts off even before any controller calls in.
    	ChangeSprite(false);//初期はオフ
    }

    /// <summary>
    /// ランプのスプライト変更
    /// </summary>
    /// <param name="isOn">点灯するならtrue</param>
    public void ChangeSprite(bool isOn)
    {
		mySpriteRenderer.sprite = (isOn) ? LampOnSprite : LampOffSprite;
    }
}
