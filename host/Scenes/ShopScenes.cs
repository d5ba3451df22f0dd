using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>The shop panels (BuyGemListRoot, BuyItemListRoot), which StageSelectScene and StageCommon hold, and RecoverPurchaseScene.</summary>
	public static class ShopScenes
	{
		public static void Register()
		{
		}

		/// <summary>Canvas/BuyGemListRoot: the gem shop panel (inactive until a button opens it).</summary>
		public static GameObject BuyGemListRoot(GameObject canvas)
		{
			return canvas.Panel("BuyGemListRoot", false);
		}

		/// <summary>Canvas/BuyItemListRoot: the item exchange panel (inactive until a button opens it).</summary>
		public static GameObject BuyItemListRoot(GameObject canvas)
		{
			return canvas.Panel("BuyItemListRoot", false);
		}
	}
}
