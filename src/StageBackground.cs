using UnityEngine;

public class StageBackground : MonoBehaviour
{
    public Sprite highTensionSprite = null;

    private SpriteRenderer spriteRenderer = null;

    // Use this for initialization
    void    Start()
    {
        // The sprite renderer is fetched, but ChangeToHighTensionSprite does not use it or
        // highTensionSprite yet.
        this.spriteRenderer = this.GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void    Update()
    {
    }

    public  void    ChangeToHighTensionSprite()
    {
        //とりあえずテクスチャで差をつける方向は見送る.
    }
}
