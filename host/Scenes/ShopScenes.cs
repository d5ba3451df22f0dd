using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>The shop panels (BuyGemListRoot, BuyItemListRoot), which StageSelectScene and StageCommon hold, and RecoverPurchaseScene.</summary>
	public static class ShopScenes
	{
		public static void Register()
		{
			Engine.RegisterScene("RecoverPurchaseScene", Recover);
		}

		/// <summary>RecoverPurchaseScene: its script alone; the popups and the loading indicator are the managers StartScene made.</summary>
		static void Recover()
		{
			Ui.Camera();
			Ui.Go("RecoverPurchaseScene").AddComponent<RecoverPurchaseScene>();
		}

		/// <summary>
		/// Canvas/BuyGemListRoot: the gem shop panel (inactive until a button opens it): the price
		/// buttons (hidden until the store's prices come, each showing its price), the legal notice and
		/// the close button.
		/// </summary>
		public static GameObject BuyGemListRoot(GameObject canvas)
		{
			GameObject panel = canvas.Panel("BuyGemListRoot", false);
			global::BuyGemListRoot root = panel.With<global::BuyGemListRoot>();
			GameObject prices = panel.Rect("BuyGemPriceButtonRoot", false);
			foreach (int gems in new[] { 12, 65, 300, 460, 860 }) prices.Button("Buy" + gems + "Button", root, "OnClick", gems);
			panel.Button<BuyGemListTokusyouButton>("TokushoButton");
			panel.Button<GenericCloseButton>("CloseButton", set: b => b.closeTarget = panel);
			return panel;
		}

		/// <summary>
		/// Canvas/BuyItemListRoot: the item exchange panel (inactive until a button opens it): a node per
		/// good, cloned from the inactive BuyItemListNodeSource (the good's picture, the count owned, the
		/// price, the exchange button, the sold-out filter), and the close button.
		/// </summary>
		public static GameObject BuyItemListRoot(GameObject canvas)
		{
			GameObject panel = canvas.Panel("BuyItemListRoot", false);
			panel.AddComponent<global::BuyItemListRoot>();
			GameObject view = panel.Rect("BuyItemListScrollView");
			view.AddComponent<ScrollRect>();
			GameObject node = view.Rect("Content").Rect("BuyItemListNodeSource", false);
			BuyItemListNode good = node.With<BuyItemListNode>();
			node.Image("ItemImage");
			node.Image("OwnFrameImage").gameObject.Text("Text");
			node.Image("GemFrameImage").gameObject.Text("Text");
			node.Button("ExchangeButton", good, "OnClickExchangeButton", label: "交換");
			node.Image("SoldOutFilterImage");
			panel.Button<GenericCloseButton>("CloseButton", set: b => b.closeTarget = panel);
			return panel;
		}
	}
}
