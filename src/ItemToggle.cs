/*
 * Binds a UI Toggle to the consumable item chosen by itemType. Each frame Update reads the owned
 * count from InfoManager's UserInfo, shows it, unticks the toggle when none remain, and copies the
 * toggle state into SceneStrideData for select-screen items or into SceneGame for the flame
 * bullet. OnValueChanged keeps game items off outside play, and otherwise enters dynamite mode or
 * opens the buy list. Start must run first, since it caches the Toggle, Text and SceneStrideData.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemToggle : MonoBehaviour {
	private Toggle uiToggle;
	public ItemType itemType;
	public GameObject buyItemListRootGameObject;
	private Text restNumText;
	public GameObject sceneStrideDataGameObject;
	private SceneStrideData sceneStrideData;
	public GameObject dynamiteIgnitionRoot;

	// 初期化
	void Start(){
		uiToggle = GetComponent<Toggle>();
		// The child path RestBg/RestNum must exist with a Text component, or Start throws.
		restNumText = transform.FindChild("RestBg").FindChild("RestNum").GetComponent<Text>();
		
		if(IsSelectSceneItem()){
			// For game items sceneStrideData stays null, and Update writes to it only for the
			// three select-screen types.
			sceneStrideData = sceneStrideDataGameObject.GetComponent<SceneStrideData>();
		}
	}

	// 更新
	void Update(){
		// 残り個数を更新
		int restCount = CheckItemRestCount(itemType);
			
		// For example, a count of 0 or less shows "+", 150 shows "99" and 42 shows "42".
		if(restCount <= 0){
			// アイテム0の場合
			restNumText.text = "+";
		}else if(restCount > 99){
			// アイテム99超えてたら「99」表示
			restNumText.text = "99";
		}else{
			// その他は普通
			restNumText.text = restCount.ToString();
		}
		
		// アイテム残数がなければトグル切る
		if( restCount <= 0 ){
			uiToggle.isOn = false;
		}
		
		// 選択画面アイテムの場合はseneStrideDataに設定を渡す
		if( itemType == ItemType.MaxBullet){
			sceneStrideData.UseBulletPlus = uiToggle.isOn;
		}else if( itemType == ItemType.SkillPlus){
			sceneStrideData.UseSkillPlus = uiToggle.isOn;
		}else if( itemType == ItemType.TrophyPlus){
			sceneStrideData.UseTrophyPlus = uiToggle.isOn;
		}
		
		// ゲーム中アイテムの場合はSceneGameに設定を渡す
		else if( itemType== ItemType.FlameBullet){
			SceneGame.Instance.UseFlameBullet = uiToggle.isOn;
		}else if( itemType == ItemType.Dynamite ){
			// 起爆モードでなく操作待ちの場合は強制オフ
			if(SceneGame.Instance.SceneState == SceneGame.STATE.PLAY_OPERATE
					 && !SceneGame.Instance.CheckIsShooting()){
				// Once OnValueChanged has set the DYNAMITE state this condition no longer holds,
				// so the toggle stays on during ignition mode.
				uiToggle.isOn = false;
			}
		}
	}

	// ユーザーによる値の変更時にコールされます
	public void OnValueChanged() {
		if( IsGameSceneItem() ){	// ゲーム画面アイテムの場合
			// ゲーム中でない場合は強制オフ
			if(SceneGame.Instance.SceneState != SceneGame.STATE.PLAY_OPERATE
					 || SceneGame.Instance.CheckIsShooting()){
				// Game items can be switched on only in PLAY_OPERATE while CheckIsShooting is
				// false. A forced off then takes the else branch below, so clicking during
				// DYNAMITE leaves that mode.
				uiToggle.isOn = false;
			}
		}
		
		if(uiToggle.isOn){
			int restCount = CheckItemRestCount(itemType);
			
			// アイテムが１以上の場合
			if(restCount > 0){
				// ダイナマイトの場合は起爆モードへ
				if(itemType == ItemType.Dynamite){
					SceneGame.Instance.SceneState = SceneGame.STATE.DYNAMITE;
					dynamiteIgnitionRoot.SetActive(true);
				}
			}else{
				// 購入画面を表示
				uiToggle.isOn = false;
				buyItemListRootGameObject.SetActive(true);
			}
		}else{
			// ダイナマイト起爆モードから抜けた場合は、起爆モード解除
			if(itemType == ItemType.Dynamite && SceneGame.Instance.SceneState == SceneGame.STATE.DYNAMITE){
				// SceneState changes only when it is currently DYNAMITE, so unticking dynamite in
				// other states leaves it alone.
				SceneGame.Instance.SceneState = SceneGame.STATE.PLAY_OPERATE;
				dynamiteIgnitionRoot.SetActive(false);
			}
		}
	}

	// StartScene側のアイテムか判別
	bool IsSelectSceneItem(){
		if (itemType == ItemType.MaxBullet || itemType == ItemType.SkillPlus || itemType == ItemType.TrophyPlus) {
			return true;
		}
		return false;
	}

	// GameScen側のアイテムか判別
	bool IsGameSceneItem(){
		if (itemType == ItemType.FlameBullet || itemType == ItemType.Dynamite) {
			return true;
		}
		return false;
	}

	// アイテムの残りを返す
	int CheckItemRestCount(ItemType itemType){ 
		int itemRestCount = 0;
		// アイテム個数判定
		if (itemType == ItemType.MaxBullet) {
			itemRestCount = InfoManager.Instance.UserInfo.itemBulletPlusCount;
		} else if (itemType == ItemType.SkillPlus) {
			itemRestCount = InfoManager.Instance.UserInfo.itemSkillPlusCount;
		} else if (itemType == ItemType.TrophyPlus) {
			itemRestCount = InfoManager.Instance.UserInfo.itemTrophyPlusCount;
		} else if (itemType == ItemType.FlameBullet) {
			itemRestCount = InfoManager.Instance.UserInfo.itemFlameBulletCount;
		} else if (itemType == ItemType.Dynamite) {
			itemRestCount = InfoManager.Instance.UserInfo.itemDynamiteCount;
		} else {
			// An unset type logs an error and returns 0, which Update shows as "+" with the toggle
			// off.
			Debug.LogError("itemTypeが設定されていません:" + itemType);
		}
		return itemRestCount;
	}
}
