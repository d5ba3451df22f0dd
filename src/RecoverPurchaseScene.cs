/*
 * Resumes a Google Play purchase left unfinished, driven by a purchase record in local save data.
 * OnEnable starts billing and subscribes the handlers; Unity runs it before Start, so the
 * inventory result cannot be missed while Start waits. A successful inventory query releases
 * Start, which offers a retry. The retry reads the record's grant and consume flags, finishes the
 * store consume if still open, saves that step, then sends the saved signature and purchase data
 * to the server to grant the item.
 */
using UnityEngine;
using System.Collections;
using ZENVARIA;
using ABPeggleAPI;

public class RecoverPurchaseScene : MonoBehaviour
{
	/// <summary>
	/// Set only by the inventory success handler. Start polls it every frame, so until a query
	/// succeeds the loading indicator stays up and no retry popup appears.
	/// </summary>
	private bool	isSuccededQueryInventory;

	public RecoverPurchaseScene()
	{
	}

	private void RecoverPurchase()
	{
		StartCoroutine(RecoverPurchaseAndroidCoroutine());
	}

	/// <summary>
	/// Coroutine: shows the loading indicator, yields each frame until the inventory query
	/// succeeds, then hides it and shows the retry popup whose OK button calls RecoverPurchase.
	/// </summary>
	private IEnumerator Start()
	{
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

		while (!isSuccededQueryInventory) {
			yield return null;
		}

		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("課金処理中にゲームを終了した、もしくはサーバエラー等で正常に処理が完了しなかった為、再試行を行います。",
			PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT,
			new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, RecoverPurchase));
	}

	private void OnEnable()
	{
		// <param name="base64EncodedPublicKey"> PlayコンソールのアプリごとのライセンスキーのBASE64文字列 </param>
		GoogleIAB.enableLogging(true);
		GoogleIAB.init("YOUR_BASE64_ENCODED_PUBLIC_KEY");

		// Each handler added here is removed in OnDisable, so the static plugin events stop
		// calling into this object once it is disabled.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	private void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	private void billingSupportedEvent()
	{
		Debug.Log("billingSupportedEvent");

		GoogleIABQueryInventory();
	}

	private void billingNotSupportedEvent(string error)
	{
		string	message = "現在アプリ内購入は出来ません。 時間を空けてリトライして下さい。 ペアレンタルコントロール等によりアプリ内購入が許可されていない端末の場合は購入出来ません。";

		// The plugin's error text is added only when MyDebug.IsDebug() is true; otherwise players
		// see the fixed message alone.
		if (MyDebug.IsDebug()) {
			message += " " + error;
		}

		Debug.Log("billingNotSupportedEvent: " + error);

		SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(message, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT);
	}

	private void GoogleIABQueryInventory()
	{
		// The success handler ignores the returned purchases and SKU details and only sets the
		// flag.
		string[] skus = {
			"jp.co.product.abddtest.managed01", "jp.co.product.casual.abdd.gem12", "jp.co.product.casual.abdd.gem65", "jp.co.product.casual.abdd.gem300", "jp.co.product.casual.abdd.gem460", "jp.co.product.casual.abdd.gem860"
		};

		GoogleIAB.queryInventory(skus);
	}

	private void queryInventorySucceededEvent(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> skus)
	{
		isSuccededQueryInventory = true;
	}

	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);

		// Retry reruns the same query, so a later success still releases Start.
		SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle("購入情報の取得に失敗しました。",
			new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, GoogleIABQueryInventory));
	}

	/// <summary>
	/// PGP_Grant must be "0" and PGP_ProductId must exist. Then PGP_Consume "0" resumes at the
	/// store consume and "1" resumes at the server grant. For example, Grant "0" with Consume "1"
	/// calls Grant directly. A failed load, a missing product id or any other flag value ends the
	/// coroutine with no action.
	/// </summary>
	private IEnumerator RecoverPurchaseAndroidCoroutine()
	{
		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded) {
			string	grant = (string)loadResult.data["PGP_Grant"];
			string	consume = (string)loadResult.data["PGP_Consume"];
			if (grant.Equals("0")) {
				bool	enableProductId = loadResult.data.ContainsKey("PGP_ProductId");
				if (enableProductId) {
					if (consume.Equals("0")) {
						GoogleIABConsumeProduct();
					}
					else if (consume.Equals("1")) {
						Grant();
					}
				}
			}
		}

		yield return null;
	}

	/// <summary>
	/// Shows the loading indicator, which one of the consume handlers hides. The product id is
	/// reread from the save file, so a retry consumes the same product.
	/// </summary>
	private void GoogleIABConsumeProduct()
	{
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded) {
			string	productId = (string)loadResult.data["PGP_ProductId"];

			GoogleIAB.consumeProduct(productId);
		}
	}

	private void consumePurchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("consumePurchaseSucceededEvent: " + purchase);

		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

		ConsumeAndGrant();
	}

	/// <summary>
	/// PGP_Consume is saved as "1" before the grant request. If the app stops before the server
	/// answers, the next recovery goes straight to Grant instead of consuming again.
	/// </summary>
	private void ConsumeAndGrant()
	{
		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded) {
			loadResult.data["PGP_Consume"] = "1";
			SaveData.Save(loadResult);

			Grant();
		}
	}

	/// <summary>
	/// On server success, or on status code 800, PGP_Grant is saved as "1" so the record is not
	/// recovered again, and OK returns to StartScene. Any other failure offers a retry that reruns
	/// Grant with a freshly loaded record. The callback writes through the loadResult captured
	/// here.
	/// </summary>
	private void Grant()
	{
		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.StartLoad();

		LoadResult loadResult = SaveData.LoadFile(SaveData.Type.PurchaseGooglePlay);
		if (loadResult.type == LoadResult.Type.Succeeded) {
			string	signature = (string)loadResult.data["PGP_Signature"];
			string	purchaseData = (string)loadResult.data["PGP_PurchaseData"];

			ABPeggleAPI_Purchase.AndroidBuyStone(this, signature, purchaseData, delegate(ResponseData rd) {
				if (rd.IsSuccess()) {
					SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

					loadResult.data["PGP_Grant"] = "1";
					SaveData.Save(loadResult);

					InfoManager.Instance.SetUserBase(rd.Contents);

					SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("購入に成功しました。タイトルに戻ります。",
						PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT,
						new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate() {
							Application.LoadLevel("StartScene");
						}));
				}
				else {
					SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

					if (rd.statusCode == 800) {
						loadResult.data["PGP_Grant"] = "1";
						SaveData.Save(loadResult);

						SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(rd.ErrorMessage + "タイトルに戻ります。",
							PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT,
							new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate() {
								Application.LoadLevel("StartScene");
							}));
					} else {
						SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle(rd.ErrorMessage,
							new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, Grant));
					}
				}
			});
		}
	}

	/// <summary>
	/// Hides the indicator started in GoogleIABConsumeProduct. Retry reruns only the consume step,
	/// because PGP_Consume is still "0".
	/// </summary>
	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("consumePurchaseFailedEvent: " + error);

		SingletonMonoBehaviour<LoadingIndicatorManager>.Instance.EndLoad();

		SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowRetryTitle("購入後の処理に失敗しました。",
			new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Retry, GoogleIABConsumeProduct));
	}
}
