/*
 * A shop entry button that shows a title and stores a good. In mock mode a click adds 10000 gems
 * locally and shows the result in the generic popup; outside mock mode a click does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

using ABPeggleAPI;
using ZENVARIA;

public class BuyGemButton : MonoBehaviourBase
{
  
  private GemShopGood good;
  
  public void OnClick()
  {
    if(MyDebug.IsMock())
    {
      Debug.LogError("土くれのボタン購入処理未実装");
      InfoManager.Instance.UserInfo.gem = InfoManager.Instance.UserInfo.gem + 10000;
      // The popup is found by name under the object called "Canvas" and must exist there.
      GenericPopupWindowRoot genericWindow = GameObject.Find("Canvas").transform.FindChild("GenericPopupWindowRoot").GetComponent<GenericPopupWindowRoot>();      
      genericWindow.gameObject.SetActive(true);
      genericWindow.SetTitleTextString("購入結果");
      genericWindow.SetMainTextString("とりあえずGem10k増やしました");
      genericWindow.SetType(GenericPopupWindowRoot.Type.Ok);
    }
  }
  
  public void SetGood(GemShopGood good)
  {
    this.good = good;
  }
  
  public void SetTitleText(string title)
  {
    Text titleText = transform.FindChild("Text").GetComponent<Text>();
    titleText.text = title;
    
  }
}
