using UnityEngine;

public class BuyGemListNode : MonoBehaviour
{
    private GemShopGood good;
    private BuyGemButton buyGemButton;

    private void Awake()
    {
        // Needs a child named BuyGemButton that has a BuyGemButton component; otherwise this
        // throws.
        buyGemButton = transform.FindChild("BuyGemButton").GetComponent<BuyGemButton>();
    }

    // Use this for initialization
    void Start ()
    {
    }
    
    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Passes the good to the child button, which uses it when a purchase is made.
    /// </summary>
    public void SetGood(GemShopGood good)
    {
        this.good = good;

        // ボタン
        buyGemButton.SetGood(this.good);
    }
}
