/*
 * Displays one shop item row and exchanges gems for it. SetGood fills the image, owned count,
 * price and sold-out state. The exchange button either confirms and calls the server, or, when
 * gems are short, offers the gem purchase screen. Rows destroy themselves on disable.
 */
using System;
using UnityEngine;

public class BuyItemListNode : MonoBehaviour
{
	/// <summary>
	/// Set by SetGood and read by the click handlers for id, price and name, so SetGood must run
	/// first.
	/// </summary>
	private ItemShopGood good;



	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Disabling the list also disables its active rows, so old rows are gone before the list's
	/// OnEnable builds new ones.
	/// </summary>
	private void OnDisable()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void SetGood(ItemShopGood itemShopGood)
	{
		this.good = itemShopGood;
		// The sprite path is the shop-goods folder plus "shop_good" and the id; for example, id 3
		// gives "shop_good3".
		UnityUtil.ChangeUiImageSourceImage(base.transform.FindChild("ItemImage").gameObject, ResourcePath.ShopGoods() + "shop_good" + this.good.id);
		int ownCount = this.good.GetOwnCount();
		// A count of -1 or lower hides the owned frame; 0 and up is shown.
		if (ownCount <= -1)
		{
			base.transform.FindChild("OwnFrameImage").gameObject.SetActive(false);
		}
		else
		{
			base.transform.FindChild("OwnFrameImage").gameObject.SetActive(true);
			UnityUtil.ChangeUiTextText(base.transform.FindChild("OwnFrameImage").FindChild("Text").gameObject, string.Empty + ownCount);
		}
		base.transform.FindChild("GemFrameImage").gameObject.SetActive(true);
		UnityUtil.ChangeUiTextText(base.transform.FindChild("GemFrameImage").FindChild("Text").gameObject, string.Empty + this.good.price);
		// Only canBuy 1 hides the sold-out filter.
		if (this.good.canBuy == 1)
		{
			base.transform.FindChild("SoldOutFilterImage").gameObject.SetActive(false);
		}
		else
		{
			base.transform.FindChild("SoldOutFilterImage").gameObject.SetActive(true);
		}
	}

	public void OnClickExchangeButton()
	{
		Debug.Log("OnClickExchangeButton:" + this.good.id);
		PopupWindowRoot.ButtonDelegateObject[] buttons = new PopupWindowRoot.ButtonDelegateObject[]
		{
			new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, new PopupWindowRoot.ButtonDelegateObject.Delegate(this.Exchange))
		};
		// With enough gems, OK runs Exchange. Otherwise OK activates the gem purchase list, whose
		// OnEnable starts its consent and billing flow.
		if (this.IsEnoughGem())
		{
			string contents = string.Concat(new object[]
			{
				"金のつちくれ",
				this.good.price,
				"個を消費して「",
				this.good.name,
				"」と交換しますか？ 金のつちくれ所持数:",
				InfoManager.Instance.UserInfo.GemSum
			});
			SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowOkCancelOnCancelCloseTouchGuardPanel(contents, buttons);
		}
		else
		{
			string text = "金のつちくれが足りません。 金のつちくれ購入画面を開きますか？ 金のつちくれ所持数:" + InfoManager.Instance.UserInfo.GemSum;
			SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(text, PopupWindowRoot.Type.OkCancel, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[]
			{
				new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate
				{
					GameObject.Find("Canvas").transform.FindChild("BuyGemListRoot").gameObject.SetActive(true);
				})
			});
		}
	}

	private void Exchange()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Tap), -1);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
		ABPeggleAPI.ABPeggleAPI_Shop.BuyItem(this, this.good.id, delegate(ZENVARIA.ResponseData rd)
		{
			if (rd.IsSuccess())
			{
				string message = string.Concat(new object[]
				{
					"金のつちくれ",
					this.good.price,
					"個を消費して「",
					this.good.name,
					"」と交換しました"
				});
				SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(message, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
				InfoManager.Instance.SetUserBase(rd.Contents);
				InfoManager.Instance.SetShops(rd.Contents);
				if (GameObject.Find("SceneGame"))
				{
					// While a game scene exists, items it used are deducted from the totals just
					// refreshed from the server.
					InfoManager.Instance.UserInfo.itemDynamiteCount -= SingletonMonoBehaviour<SceneGame>.Instance.UseDynamiteCount;
					InfoManager.Instance.UserInfo.itemFlameBulletCount -= SingletonMonoBehaviour<SceneGame>.Instance.UseFlameBulletCount;
				}
				// Hiding the list destroys this row, but the callback still runs on and ends the
				// indicator below.
				GameObject.Find("Canvas").transform.FindChild("BuyItemListRoot").gameObject.SetActive(false);
			}
			else
			{
				rd.OnFailedBasicPopup(new PopupWindowRoot.ButtonDelegateObject.Delegate(this.Exchange));
			}
			SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
		});
	}

	/// <summary>
	/// A balance equal to the price is enough; for example, 50 gems buys a 50-gem item.
	/// </summary>
	private bool IsEnoughGem()
	{
		bool result = true;
		if (InfoManager.Instance.UserInfo.GemSum < this.good.price)
		{
			result = false;
		}
		return result;
	}
}
