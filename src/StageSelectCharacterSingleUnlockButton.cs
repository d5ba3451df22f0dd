/*
 * Buys, for the single-stage gem price, the right to use the chosen character on the current stage
 * only. MyDebug.IsMock() chooses between a local popup with a simulated result and the popup
 * manager with a real server purchase. The gem total decides whether the shop or a confirmation is
 * offered.
 */
using UnityEngine;
using System.Collections;
using ZENVARIA;

public class StageSelectCharacterSingleUnlockButton : ButtonBase
{
	public GameObject sceneStrideDataGameObject;
	private SceneStrideData sceneStrideData;

	protected override void Awake()
	{
		base.Awake();
		// sceneStrideDataGameObject must carry a SceneStrideData component, because the stage
		// number and character come from it.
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

		// The mock path uses the GenericPopupWindowRoot under Canvas and makes no server call; Yes
		// runs Test.
		if (MyDebug.IsMock()) {
			if (IsEnoughGem()) {
				GenericPopupWindowRoot popup = GameObject.Find("Canvas").transform.FindChild("GenericPopupWindowRoot").GetComponent<GenericPopupWindowRoot>();
				popup.gameObject.SetActive(true);
				popup.SetTitleTextString("最終確認");
				popup.SetMainTextString("金のつちくれを" + InfoManager.Instance.CharacterUnlockGemPriceSingleStage
				                        + "個消費して「ステージ" + sceneStrideData.StageNumber + "」での「"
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
				string pmessage = ("金のつちくれを" + InfoManager.Instance.CharacterUnlockGemPriceSingleStage + "個消費してステージ");
				pmessage += stageInfo.stageNumber;
				pmessage += "で";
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
	/// The request carries the stage number and character id. Success refreshes the user base data
	/// and the user stage data, and OK then refreshes the character list and closes the unlock
	/// panel. On failure, BuyCharacter itself is handed to the failure popup helper.
	/// </summary>
	private void BuyCharacter()
	{
		// Captured here so the success message can name the stage.
		StageInfo stageInfo = InfoManager.Instance.GetStageInfo(sceneStrideData.StageNumber);

		ABPeggleAPI.ABPeggleAPI_Game.BuyCharacter(this, sceneStrideData.StageNumber, sceneStrideData.CharaData.CharaId,
			delegate(ZENVARIA.ResponseData rd) {
			if(rd.IsSuccess()) {
				InfoManager.Instance.SetUserBase(rd.Contents);
				InfoManager.Instance.SetUserStages(rd.Contents);

				string pmessage = ("金のつちくれを" + InfoManager.Instance.CharacterUnlockGemPriceSingleStage + "個消費してステージ");
				pmessage += stageInfo.stageNumber;
				pmessage += "で";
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
	/// A total equal to the price counts as enough: GemSum 30 against price 30 passes.
	/// </summary>
	private bool IsEnoughGem()
	{
		bool	enough = true;

		if (InfoManager.Instance.UserInfo.GemSum < InfoManager.Instance.CharacterUnlockGemPriceSingleStage) {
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
	/// unlock panel and refreshes the character list, like the real success path.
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

	/// <summary>
	/// The filter is looked up by name under Canvas on every call.
	/// </summary>
	private void EnableLoadingFilterRoot()
	{
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(true);
	}

	private void DisableLoadingFilterRoot()
	{
		GameObject.Find("Canvas").transform.FindChild("LoadingFilterRoot").gameObject.SetActive(false);
	}
}
