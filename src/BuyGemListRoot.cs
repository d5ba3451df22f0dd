/*
 * Runs the Google Play gem purchase screen. On enable it asks a consent question whose answer is
 * kept in a save file, then starts billing, queries the gem products and fills the price buttons.
 * A tap starts a purchase. The billing events then carry it through a saved record (purchase data,
 * signature, product id, consume and grant flags), then consumption, then a server grant call.
 * Each step reloads that record from disk, and a purchase the store still reports as owned at the
 * next query goes to a recovery scene instead of the price list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;

public class BuyGemListRoot : MonoBehaviourBase
{
	/// <summary>
	/// Consent record loaded in OnEnable. The popup callbacks later write "1" into this same
	/// object's data and save it.
	/// </summary>
	private LoadResult agreeLoadResult;



	/// <summary>
	/// Maps product id to a whole-unit price. It is refilled by each successful inventory query and
	/// read by purchaseSucceededEvent for the payment report.
	/// </summary>
	private Dictionary<string, int> productInfoDic = new Dictionary<string, int>();



	/// <summary>
	/// Maps the gem count on the tapped button to a store product id; for example, 65 selects the
	/// gem65 id. The outcome arrives later through the purchase events subscribed in OnEnableMain.
	/// </summary>
	public void OnClick(int buyNum)
	{
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(GameSound.GetAudioClipName(GameSound.SE.Tap), -1);
		string productId = string.Empty;
		if (buyNum == 12)
		{
			productId = "jp.co.product.casual.abdd.gem12";
		}
		if (buyNum == 65)
		{
			productId = "jp.co.product.casual.abdd.gem65";
		}
		if (buyNum == 300)
		{
			productId = "jp.co.product.casual.abdd.gem300";
		}
		if (buyNum == 460)
		{
			productId = "jp.co.product.casual.abdd.gem460";
		}
		if (buyNum == 860)
		{
			productId = "jp.co.product.casual.abdd.gem860";
		}
		// Any count other than 12, 65, 300, 460 or 860 leaves the id empty and only shows a
		// not-found popup.
		if (string.IsNullOrEmpty(productId))
		{
			SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("購入するアイテムが見つかりません。", PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
		}
		else
		{
			GoogleIAB.purchaseProduct(productId, "yurippepayload");
			// The loading filter stays up until purchaseFailedEvent or the success or 800 branch
			// of Grant hides it.
			GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Only a stored flag of 1 skips the consent popups and goes straight to OnEnableMain.
	/// </summary>
	private void OnEnable()
	{
		agreeLoadResult = SaveData.LoadFileKey(SaveData.Type.PurchaseAgree, "PA_AGREE");
		// A missing file is created with the flag at 0 and read back, so the popups below have a
		// loaded record to write into.
		if (agreeLoadResult.type == LoadResult.Type.NotFoundFile)
		{
			Dictionary<string, object> data = new Dictionary<string, object>
			{
				{
					"PA_AGREE",
					"0"
				}
			};
			SaveData.SaveBasic(data, SaveData.Type.PurchaseAgree);
			agreeLoadResult = SaveData.LoadFileKey(SaveData.Type.PurchaseAgree, "PA_AGREE");
		}
		// Any load result other than Succeeded keeps the prompt on. int.Parse throws if the stored
		// value is not numeric.
		bool needsAgreement = true;
		if (agreeLoadResult.type == LoadResult.Type.Succeeded)
		{
			string value = (string)agreeLoadResult.data["PA_AGREE"];
			needsAgreement = ((int.Parse(value) != 1));
		}
		// The first popup asks whether the user is a minor or under guardianship. No records
		// agreement and proceeds. Yes opens a second popup about a legal representative's consent,
		// where Yes records agreement and proceeds and No closes the screen.
		if (needsAgreement)
		{
			string text = "あなたは、未成年者や成年被後見人ですか？";
			string text2 = "あなたは、法定代理人（親権者または成年後見人等）に同意を得ていますか？";
			SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(text, PopupWindowRoot.Type.YesNo, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[]
			{
				new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Yes, delegate
				{
					SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(text2, PopupWindowRoot.Type.YesNo, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[]
					{
						new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Yes, delegate
						{
							agreeLoadResult.data["PA_AGREE"] = "1";
							SaveData.Save(agreeLoadResult);
							OnEnableMain();
						}),
						new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.No, delegate
						{
							ShowNotAllowed();
						})
					});
				}),
				new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.No, delegate
				{
					agreeLoadResult.data["PA_AGREE"] = "1";
					SaveData.Save(agreeLoadResult);
					OnEnableMain();
				})
			});
		}
		else
		{
			OnEnableMain();
		}
	}

	/// <summary>
	/// Deactivating the object runs OnDisable. Removing handlers that were never added leaves the
	/// events unchanged.
	/// </summary>
	private void ShowNotAllowed()
	{
		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("こちらのサービスはご利用できません。", PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Hides the price buttons until the inventory query fills them and starts the loading filter
	/// and indicator. It then starts billing and subscribes, and the billing-supported or
	/// not-supported event continues the flow.
	/// </summary>
	private void OnEnableMain()
	{
		Debug.Log("[UNITY_ANDROID]BuyGemListRoot.OnEnable()");
		base.transform.FindChild("BuyGemPriceButtonRoot").gameObject.SetActive(false);
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();
		if (MyDebug.IsDebug())
		{
			GoogleIAB.enableLogging(true);
		}
		GoogleIAB.init("YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY");
		RegistEventToGoogleIABManager();
	}

	private void OnDisable()
	{
		Debug.Log("[UNITY_ANDROID]BuyGemListRoot.OnDisable()");
		RemoveEventToGoogleIABManager();
	}

	private void RegistEventToGoogleIABManager()
	{
		GoogleIABManager.billingSupportedEvent += new Action(billingSupportedEvent);
		GoogleIABManager.billingNotSupportedEvent += new Action<string>(billingNotSupportedEvent);
		GoogleIABManager.queryInventorySucceededEvent += new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(queryInventorySucceededEvent);
		GoogleIABManager.queryInventoryFailedEvent += new Action<string>(queryInventoryFailedEvent);
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new Action<string, string>(purchaseCompleteAwaitingVerificationEvent);
		GoogleIABManager.purchaseSucceededEvent += new Action<GooglePurchase>(purchaseSucceededEvent);
		GoogleIABManager.purchaseFailedEvent += new Action<string, int>(purchaseFailedEvent);
		GoogleIABManager.consumePurchaseSucceededEvent += new Action<GooglePurchase>(consumePurchaseSucceededEvent);
		GoogleIABManager.consumePurchaseFailedEvent += new Action<string>(consumePurchaseFailedEvent);
	}

	/// <summary>
	/// Each removal builds a new delegate, which still matches the added one because delegate
	/// equality compares target and method.
	/// </summary>
	private void RemoveEventToGoogleIABManager()
	{
		GoogleIABManager.billingSupportedEvent -= new Action(billingSupportedEvent);
		GoogleIABManager.billingNotSupportedEvent -= new Action<string>(billingNotSupportedEvent);
		GoogleIABManager.queryInventorySucceededEvent -= new Action<List<GooglePurchase>, List<GoogleSkuInfo>>(queryInventorySucceededEvent);
		GoogleIABManager.queryInventoryFailedEvent -= new Action<string>(queryInventoryFailedEvent);
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= new Action<string, string>(purchaseCompleteAwaitingVerificationEvent);
		GoogleIABManager.purchaseSucceededEvent -= new Action<GooglePurchase>(purchaseSucceededEvent);
		GoogleIABManager.purchaseFailedEvent -= new Action<string, int>(purchaseFailedEvent);
		GoogleIABManager.consumePurchaseSucceededEvent -= new Action<GooglePurchase>(consumePurchaseSucceededEvent);
		GoogleIABManager.consumePurchaseFailedEvent -= new Action<string>(consumePurchaseFailedEvent);
	}

	private void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");
		GoogleIABQueryInventory();
	}

	/// <summary>
	/// Debug builds append the raw error to the message. The filter and indicator started in
	/// OnEnableMain are both cleared here.
	/// </summary>
	private void billingNotSupportedEvent(string error)
	{
		string text = "現在アプリ内購入は出来ません。 時間を空けてリトライして下さい。 ペアレンタルコントロール等によりアプリ内購入が許可されていない端末の場合は購入出来ません。";
		if (MyDebug.IsDebug())
		{
			string baseText = text;
			text = baseText + " " + error;
		}
		Debug.Log("billingNotSupportedEvent: " + error);
		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(text, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
	}

	/// <summary>
	/// Requests owned purchases and details for these products. The first id has no price button
	/// below, but a price entry for it is still added to productInfoDic if the store returns it.
	/// </summary>
	private void GoogleIABQueryInventory()
	{
		string[] skus = new string[]
		{
			"jp.co.product.abddtest.managed01",
			"jp.co.product.casual.abdd.gem12",
			"jp.co.product.casual.abdd.gem65",
			"jp.co.product.casual.abdd.gem300",
			"jp.co.product.casual.abdd.gem460",
			"jp.co.product.casual.abdd.gem860"
		};
		GoogleIAB.queryInventory(skus);
	}

	/// <summary>
	/// A non-empty purchases list means an earlier purchase was never consumed and sends the user
	/// to recovery. An empty list lets the prices be shown.
	/// </summary>
	private void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
	{
		Debug.Log(string.Format("queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count));
		if (MyDebug.IsDebug())
		{
			Prime31.Utils.logObject(purchases);
			Prime31.Utils.logObject(skus);
		}
		using (List<GooglePurchase>.Enumerator enumerator = purchases.GetEnumerator())
		{
			// Only the first owned purchase is read. It is saved with both flags at 0 plus its
			// product id, and the OK button loads the recovery scene.
			if (enumerator.MoveNext())
			{
				GooglePurchase purchase = enumerator.Current;
				Debug.Log("sig:" + purchase.signature);
				Debug.Log("jso:" + purchase.originalJson);
				Dictionary<string, object> data = new Dictionary<string, object>
				{
					{
						"PGP_Consume",
						"0"
					},
					{
						"PGP_Grant",
						"0"
					},
					{
						"PGP_PurchaseData",
						purchase.originalJson
					},
					{
						"PGP_Signature",
						purchase.signature
					},
					{
						"PGP_ProductId",
						purchase.productId
					}
				};
				SaveData.SaveBasic(data, SaveData.Type.PurchaseGooglePlay);
				string text = "金のつちくれ購入処理の途中で中断したデータが見つかった為、処理を再開します。";
				SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(text, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[]
				{
					new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate
					{
						Application.LoadLevel("RecoverPurchaseScene");
					})
				});
			}
			else
			{
				// Cleared first so a repeated query does not call Add on an existing key.
				productInfoDic.Clear();
				using (List<GoogleSkuInfo>.Enumerator skuEnumerator = skus.GetEnumerator())
				{
					while (skuEnumerator.MoveNext())
					{
						GoogleSkuInfo info = skuEnumerator.Current;
						Debug.Log("productId:" + info.productId + "    " + info.priceAmountMicros / 1000000L);
						// Micros are divided by 1000000 and truncated to int; for example,
						// 120000000 micros gives 120 and 990000 micros gives 0.
						productInfoDic.Add(info.productId, (int)(info.priceAmountMicros / 1000000L));
					}
				}
				// Button labels use the store's formatted price string, not the truncated number.
				// Ids with no button are ignored.
				foreach (GoogleSkuInfo item in skus)
				{
					if (item.productId == "jp.co.product.casual.abdd.gem12")
					{
						UnityUtil.ChangeUiTextText(base.transform.FindChild("BuyGemPriceButtonRoot").FindChild("Buy12Button").FindChild("Text").gameObject, item.price);
					}
					if (item.productId == "jp.co.product.casual.abdd.gem65")
					{
						UnityUtil.ChangeUiTextText(base.transform.FindChild("BuyGemPriceButtonRoot").FindChild("Buy65Button").FindChild("Text").gameObject, item.price);
					}
					if (item.productId == "jp.co.product.casual.abdd.gem300")
					{
						UnityUtil.ChangeUiTextText(base.transform.FindChild("BuyGemPriceButtonRoot").FindChild("Buy300Button").FindChild("Text").gameObject, item.price);
					}
					if (item.productId == "jp.co.product.casual.abdd.gem460")
					{
						UnityUtil.ChangeUiTextText(base.transform.FindChild("BuyGemPriceButtonRoot").FindChild("Buy460Button").FindChild("Text").gameObject, item.price);
					}
					if (item.productId == "jp.co.product.casual.abdd.gem860")
					{
						UnityUtil.ChangeUiTextText(base.transform.FindChild("BuyGemPriceButtonRoot").FindChild("Buy860Button").FindChild("Text").gameObject, item.price);
					}
				}
				// Only this path shows the buttons and ends the loading state from OnEnableMain;
				// the recovery path leaves it for the scene change.
				base.transform.FindChild("BuyGemPriceButtonRoot").gameObject.SetActive(true);
				GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
				SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
			}
		}
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("金のつちくれ購入リスト取得に失敗しました。", PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();
	}

	/// <summary>
	/// Fires before purchaseSucceededEvent and writes the record that later steps reload, with both
	/// flags at 0 and no product id yet.
	/// </summary>
	private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{
		Debug.Log("purchaseCompleteAwaitingVerificationEvent. purchaseData: " + purchaseData + ", signature: " + signature);
		Dictionary<string, object> data = new Dictionary<string, object>
		{
			{
				"PGP_Consume",
				"0"
			},
			{
				"PGP_Grant",
				"0"
			},
			{
				"PGP_PurchaseData",
				purchaseData
			},
			{
				"PGP_Signature",
				signature
			}
		};
		SaveData.SaveBasic(data, SaveData.Type.PurchaseGooglePlay);
	}

	/// <summary>
	/// Adds the product id to the record written on verification, reports the payment with the
	/// price from productInfoDic, saves, then starts consumption.
	/// </summary>
	private void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("purchaseSucceededEvent: " + purchase);
		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded)
		{
			loadResult.data.Add("PGP_ProductId", purchase.productId);
			int price = 1;
			this.productInfoDic.TryGetValue(purchase.productId, out price);
			Partytrack.sendPayment(purchase.productId, 1, "JPY", price);
			SaveData.Save(loadResult);
		}
		// Runs even when the record failed to load, in which case GoogleIABConsumeProduct does
		// nothing.
		GoogleIABConsumeProduct();
	}

	/// <summary>
	/// Only the filter is hidden, because OnClick never started the indicator.
	/// </summary>
	private void purchaseFailedEvent(string error, int response)
	{
		Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
		string text = "アプリ内購入に失敗しました。";
		if (MyDebug.IsDebug())
		{
			string baseText = text;
			text = baseText + "\r\n" + error + "\r\nresponse:" + response;
		}
		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(text, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
	}

	/// <summary>
	/// Takes the product id from disk rather than from an event argument, so the consume-failure
	/// Retry can call it without parameters.
	/// </summary>
	private void GoogleIABConsumeProduct()
	{
		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded)
		{
			string productId = (string)loadResult.data["PGP_ProductId"];
			GoogleIAB.consumeProduct(productId);
		}
	}

	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);
		ConsumeAndGrant();
	}

	/// <summary>
	/// Consumption is marked on disk before the grant, so an interrupted grant leaves a consumed
	/// but ungranted record.
	/// </summary>
	private void ConsumeAndGrant()
	{
		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded)
		{
			loadResult.data["PGP_Consume"] = "1";
			SaveData.Save(loadResult);
			Grant();
		}
	}

	/// <summary>
	/// Sends the saved signature and receipt to the server. Success stores Grant 1 and refreshes
	/// user data, and status 800 also stores Grant 1 but shows the server message. Any other
	/// failure offers Retry, which reruns Grant from a new load.
	/// </summary>
	private void Grant()
	{
		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded)
		{
			string sig = (string)loadResult.data["PGP_Signature"];
			string receipt = (string)loadResult.data["PGP_PurchaseData"];
			ABPeggleAPI.ABPeggleAPI_Purchase.AndroidBuyStone(this, sig, receipt, delegate(ZENVARIA.ResponseData rd)
			{
				if (rd.IsSuccess())
				{
					loadResult.data["PGP_Grant"] = "1";
					SaveData.Save(loadResult);
					InfoManager.Instance.SetUserBase(rd.Contents);
					SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("購入に成功しました。", PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
					GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
				}
				else if (rd.statusCode == 800)
				{
					loadResult.data["PGP_Grant"] = "1";
					SaveData.Save(loadResult);
					SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(rd.ErrorMessage, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT, new PopupWindowRoot.ButtonDelegateObject[0]);
					GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
				}
				else
				{
					SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle(rd.ErrorMessage, new PopupWindowRoot.ButtonDelegateObject[]
					{
						new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, new PopupWindowRoot.ButtonDelegateObject.Delegate(Grant))
					});
				}
			});
		}
	}

	/// <summary>
	/// Retry repeats only the consume call; the saved record is unchanged.
	/// </summary>
	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);
		SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle("購入後の処理に失敗しました。", new PopupWindowRoot.ButtonDelegateObject[]
		{
			new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, new PopupWindowRoot.ButtonDelegateObject.Delegate(GoogleIABConsumeProduct))
		});
	}
}
