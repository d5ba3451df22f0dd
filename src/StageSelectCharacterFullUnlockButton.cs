/*
 * Buys, with gems, the right to use the chosen character on every stage. A click compares the gem
 * total with the character's price and either offers the gem shop or asks for confirmation.
 * MyDebug.IsMock() chooses between a local popup with a simulated result and the shared popup
 * manager with a real server purchase. The character and stage come from SceneStrideData, fetched
 * in Awake.
 */
using UnityEngine;
using System.Collections;

public class StageSelectCharacterFullUnlockButton : ButtonBase
{
	public GameObject sceneStrideDataGameObject;
	private SceneStrideData sceneStrideData;

	protected override void Awake()
	{
		base.Awake();
		// sceneStrideDataGameObject must carry a SceneStrideData component, because every click
		// path reads the character from it.
		sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();
	}

	public override void OnPointerClick()
	{
		base.OnPointerClick();
		OnClick();
	}

	public void OnClick()
	{
		StageInfo stageInfo = InfoManager.Instance.GetStageInfo(sceneStrideData.StageNumber);

		// The mock path drives the GenericPopupWindowRoot under Canvas directly and never calls
		// the server; Yes runs Test.
		if (MyDebug.IsMock()) {
			if (IsEnoughGem()) {
				GenericPopupWindowRoot popup = GameObject.Find("Canvas").transform.FindChild("GenericPopupWindowRoot").GetComponent<GenericPopupWindowRoot>();
				popup.gameObject.SetActive(true);
				popup.SetTitleTextString("最終確認");
				popup.SetMainTextString("金のつちくれを" + GetUnlockGemPrice()
				                        + "個消費して「全てのステージ」での「"
				                        + sceneStrideData.CharaData.name + "」を使用権を解放しますか？"
				                        + " 金のつちくれ所持数:" + InfoManager.Instance.UserInfo.gem);
				popup.SetType(GenericPopupWindowRoot.Type.YesNo);
				popup.AddYesButtonMethodList(delegate {
					Test();
				});
				popup.AddNoButtonMethodList(delegate {
				});
			}
			else {
				GenericPopupWindowRoot popup = GameObject.Find("Canvas").transform.FindChild("GenericPopupWindowRoot").GetComponent<GenericPopupWindowRoot>();
				popup.gameObject.SetActive(true);
				popup.SetTitleTextString("確認");
				popup.SetMainTextString("土くれが足りません。土くれ購入画面を開きますか？");
				popup.SetType(GenericPopupWindowRoot.Type.YesNo);
				popup.AddYesButtonMethodList(delegate {
					GameObject.Find("Canvas").transform.FindChild("BuyGemListRoot").gameObject.SetActive(true);
				});
				popup.AddNoButtonMethodList(delegate {
				});
			}
		}
		else {
			// If gems are short, OK opens the gem purchase list; otherwise, OK on the confirmation
			// sends the purchase.
			if (!IsEnoughGem()) {
				SingletonMonoBehaviour<PopupWindowManager>.Instance.Show("金のつちくれが足りません。 金のつちくれの購入画面を開きますか？",
					PopupWindowRoot.Type.OkCancel, PopupWindowRoot.ATTR_BIT_DEFAULT,
					new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate {
						GameObject.Find("Canvas").transform.FindChild("BuyGemListRoot").gameObject.SetActive(true);
					}));
			}
			else {
				string pmessage = ("金のつちくれを" + GetUnlockGemPrice() + "個消費して全てのステージで");
				pmessage += sceneStrideData.CharaData.name;
				pmessage += "を使用出来るようにしますか？";
				
				SingletonMonoBehaviour<PopupWindowManager>.Instance.ShowOkCancelOnCancelCloseTouchGuardPanel(pmessage,
					new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate {
						BuyCharacter();
					}));
			}
		}
	}

	/// <summary>
	/// On success, the reply refreshes the user base data and the unlocked character list. OK then
	/// refreshes the character select list and closes the unlock panel. On failure, BuyCharacter
	/// itself is handed to the failure popup helper.
	/// </summary>
	private void BuyCharacter()
	{
		StageInfo stageInfo = InfoManager.Instance.GetStageInfo(sceneStrideData.StageNumber);

		ABPeggleAPI.ABPeggleAPI_Shop.BuyCharacter(this, ConvertCharaIdToShopIdx(sceneStrideData.CharaData.CharaId),
			delegate(ZENVARIA.ResponseData rd) {
			if(rd.IsSuccess()) {
				InfoManager.Instance.SetUserBase(rd.Contents);
				InfoManager.Instance.SetUnlockedCharacters(rd.Contents);

				string	pmessage = ("金のつちくれを" + GetUnlockGemPrice() + "個消費して全てのステージで");
				pmessage += sceneStrideData.CharaData.name;
				pmessage += "を使用出来るようにしました。";

				SingletonMonoBehaviour<PopupWindowManager>.Instance.Show(pmessage, PopupWindowRoot.Type.Ok, PopupWindowRoot.ATTR_BIT_DEFAULT,
					new PopupWindowRoot.ButtonDelegateObject(PopupWindowRoot.ButtonType.Ok, delegate {
						GameObject.Find("Canvas").transform.FindChild("CharacterSelectRoot").GetComponent<StageSelectCharacterSelectRoot>().OnUnlockedCharacter();
						GameObject.Find("Canvas").transform.FindChild("CharacterUnlockRoot").gameObject.SetActive(false);
					}));
			}
			else {
				rd.OnFailedBasicPopup(BuyCharacter);
			}
		});
	}

	/// <summary>
	/// The shop index is the character enum value plus 30, so an Id whose value is 2 becomes 32.
	/// </summary>
	private int ConvertCharaIdToShopIdx(CharacterData.Id id) {
		int	idx = 30 + (int)id;
		return idx;
	}

	/// <summary>
	/// Uses the shared full-stage price, except for Akame, whose price is held separately in
	/// InfoManager.
	/// </summary>
	private int GetUnlockGemPrice()
	{
		int	unlockGemPrice = InfoManager.Instance.CharacterUnlockGemPriceFullStage;
		if (sceneStrideData.CharaData.CharaId == CharacterData.Id.Akame) {
			unlockGemPrice = InfoManager.Instance.CharacterUnlockGemPriceFullStageAkame;
		}

		return unlockGemPrice;
	}

	/// <summary>
	/// A total equal to the price counts as enough: GemSum 50 against price 50 returns true, and 49
	/// returns false.
	/// </summary>
	private bool IsEnoughGem()
	{
		bool	enough = true;

		if (InfoManager.Instance.UserInfo.GemSum < GetUnlockGemPrice()) {
			enough = false;
		}

		return enough;
	}

	private void Test()
	{
		StartCoroutine(TestCoroutine());
	}

	/// <summary>
	/// Shows the loading filter for half a second, then a fixed result popup. It then closes the
	/// unlock panel and refreshes the character list, as the real success path does.
	/// </summary>
	private IEnumerator TestCoroutine()
	{
		EnableLoadingFilterRoot();

		yield return new WaitForSeconds(0.5f);

		DisableLoadingFilterRoot();

		GenericPopupWindowRoot popup = GameObject.Find("Canvas").transform.FindChild("GenericPopupWindowRoot").GetComponent<GenericPopupWindowRoot>();
		popup.gameObject.SetActive(true);
		popup.SetTitleTextString("結果");
		popup.SetMainTextString("使用権の解放に成功／失敗しました");
		popup.SetType(GenericPopupWindowRoot.Type.Ok);

		GameObject.Find("Canvas/CharacterUnlockRoot").gameObject.SetActive(false);
		GameObject.Find("Canvas/CharacterSelectRoot").GetComponent<StageSelectCharacterSelectRoot>().OnUnlockedCharacter();
	}

	private void EnableLoadingFilterRoot()
	{
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
	}

	private void DisableLoadingFilterRoot()
	{
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
	}
}
