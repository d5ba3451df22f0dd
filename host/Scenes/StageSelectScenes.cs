using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>StageSelectScene and AdvSelectScene.</summary>
	public static class StageSelectScenes
	{
		/// <summary>The page the menu's link opens.</summary>
		public const string Url = "https://www.casualgame.example/";

		public static void Register()
		{
			// Both builders are private, so registering them here is the only way the engine
			// reaches them.
			Engine.RegisterScene("StageSelectScene", StageSelectScene);
			Engine.RegisterScene("AdvSelectScene", AdvSelectScene);
		}

		/// <summary>
		/// The hub, drawn in this order (a later panel lies over the earlier ones): the stage list, the
		/// character select panel, the menu and the menu bar, the menu's panels, the unlock panels, the
		/// shop panels, the news and the filters. The scene's own SceneStrideData is the one every
		/// panel is wired to; its Awake destroys the copy carried from an earlier scene, so that
		/// GameObject.Find("SceneStrideData") finds this one too.
		/// </summary>
		static void StageSelectScene()
		{
			Ui.Camera();
			// Created first, because every panel below that takes sceneStrideDataGameObject is
			// handed this object.
			GameObject data = Ui.Go("SceneStrideData");
			data.AddComponent<SceneStrideData>();
			Ui.Go("StageSelectScene").AddComponent<StageSelectScene>();
			GameObject canvas = Ui.Canvas();

			// node 0 holds stages 1-10, cloned from StageButtonSource when the stage list arrives
			GameObject view = canvas.Rect("StageListRoot").Rect("StageListScrollView");
			// ScrollSnapSelector finds its nodes with GetComponentsInChildren, so every stage node
			// must sit under this view, and its order there sets its node index.
			view.AddComponent<ScrollSnapSelector>();
			GameObject node = view.Rect("Node0");
			node.AddComponent<StageSelectStageSelectNode>();
			GameObject dynamicRoot = node.Rect("DynamicRoot");
			dynamicRoot.AddComponent<StageSelectDynamicRoot>();
			// Inactive, so this template itself is never shown or tapped.
			GameObject source = dynamicRoot.Rect("StageButtonSource", false);
			source.AddComponent<Image>();
			// A persistent listener on a script of the same object, so an Instantiate copy keeps
			// the wiring, pointed at its own script.
			source.AddComponent<Button>().onClick.AddPersistentListener(source.AddComponent<StageSelectStageButtonSource>(), "OnClickButton");
			GameObject valid = source.Rect("ValidClick");
			valid.Text("Text");
			Add<Image>(valid, "NewImage", "ClearImage");
			Add<Image>(valid.Image("EmblemRootImage").gameObject, "BEImage", "SEImage", "GEImage");
			valid.Image("UnlockImage");
			source.Image("InvalidClick");

			// Starts hidden. As a Panel it blocks taps to the stage list drawn before it.
			GameObject select = canvas.Panel("CharacterSelectRoot", false);
			select.With<StageSelectCharacterSelectRoot>(r => r.sceneStrideDataGameObject = data);
			Add<Text>(select, "StageNumberText", "StageRuleText", "StageSubRuleText", "HighScoreText");
			Add<Image>(select, "HighScoreCharaImage", "TrophyGoldImage", "TrophySilverImage", "TrophyBronzeImage", "EmblemGoldImage", "EmblemSilverImage", "EmblemBronzeImage");
			GameObject info = select.Rect("SelectedCharacterInfo");
			Add<Image>(info, "SelectedCharacterImage", "SkillImage", "EmblemGoldImage", "EmblemSilverImage", "EmblemBronzeImage");
			info.Text("HighScoreText");
			// Three stars for each stat, First to Third: nine images in all.
			foreach (string stars in new[] { "LifeStar", "VolStar", "TecStar" }) Add<Image>(info.Rect(stars), "First", "Second", "Third");
			List<ItemToggle> items = new List<ItemToggle>();
			// Each toggle gets one ItemType. The list is kept because the item shop panel it needs
			// is built further down.
			foreach ((string name, ItemType type) in new[] { ("BulletPlusToggle", ItemType.MaxBullet), ("SkillPlusToggle", ItemType.SkillPlus), ("TrophyPlusToggle", ItemType.TrophyPlus) })
			{
				Toggle toggle = select.Toggle(name);
				ItemToggle item = toggle.gameObject.With<ItemToggle>(i => { i.itemType = type; i.sceneStrideDataGameObject = data; });
				toggle.onValueChanged.AddPersistentListener(item, "OnValueChanged");
				toggle.gameObject.Rect("RestBg").Text("RestNum");
				items.Add(item);
			}
			select.Button<StageSelectGoStageButton>("GoStageButton", set: b => b.sceneStrideDataGameObject = data);
			GenericOpenButton unlockCharacter = select.Button<GenericOpenButton>("UnlockCharacterButton");
			select.Button<GenericCloseButton>("CloseButton", set: b => b.closeTarget = select);
			GenericOpenButton character = select.Button<GenericOpenButton>("CharacterButton");
			GameObject list = select.Panel("CharacterListRoot", false);
			// Set here, because the button is made before the list panel it opens.
			character.openTarget = list;
			// One slot per CharacterData.Id member, named after it. A new member also gets a node
			// in the record panel below.
			foreach (CharacterData.Id id in Enum.GetValues(typeof(CharacterData.Id)))
			{
				GameObject slot = Wired<StageSelectCharacterSelectButton>(list, id.ToString(), "OnClick", b => { b.closeTarget = list; b.sceneStrideDataGameObject = data; b.charaId = id; }).gameObject;
				Add<Image>(slot, "Image", "FrameImage", "LockImage");
				slot.Rect("CharaMask").Image("CharaImage");
				Add<Image>(slot.Rect("EmblemRoot"), "BEImage", "SEImage", "GEImage");
			}
			list.Button<GenericCloseButton>("CloseButton", set: b => b.closeTarget = list);

			GameObject menu = canvas.Panel("MenuRoot", false);
			GameObject other = canvas.Panel("OtherRoot", false);
			// Made after MenuRoot and OtherRoot, so the bar lies over those panels and stays
			// tappable while they are open.
			GameObject bar = canvas.Rect("MenuBarRoot");
			bar.AddComponent<StageSelectMenuBarRoot>();
			Add<Text>(bar, "HeartCountText", "HeartCureRestTimeText", "GemCountText");
			GenericOpenButton gemShop = bar.Button<GenericOpenButton>("GemShopButton");
			bar.Button<StageSelectHeartChargeButton>("HeartChargeButton");
			bar.Button<StageSelectHeartChargeAdButton>("HeartChargeAdButton");
			bar.Button<StageSelectMenuButton>("MenuButton", set: b => b.targetGameObject = menu);
			// Home needs both panels, so menu and other must already exist here.
			bar.Button<StageSelectMenuGoStageSelectButton>("HomeButton", set: b => { b.targetGameObject1 = menu; b.targetGameObject2 = other; });

			// Modals come after the bar, so an open one covers the bar and blocks it.
			GameObject record = Modal(canvas, "RecordRoot");
			record.AddComponent<StageSelectRecordRoot>();
			GameObject content = record.Rect("ScrollView").Rect("Content");
			GameObject trophies = content.Rect("TrophyNode");
			foreach (string trophy in new[] { "Gold", "Silver", "Bronze" }) trophies.Rect(trophy).Text("Text");
			foreach (CharacterData.Id id in Enum.GetValues(typeof(CharacterData.Id)))
				content.Rect(id.ToString()).With<StageSelectRecordEmblemCharaNode>(n => n.charaId = id).gameObject.Text("Text");

			GameObject bgm = Modal(canvas, "CustomBGMRoot");
			bgm.AddComponent<StageSelectCustomBGMRoot>();
			bgm.Toggle("MainToggle");
			// Inactive, so this toggle itself is never shown.
			bgm.Rect("MusicToggleRoot").Toggle("MusicToggleSource").gameObject.SetActive(false);

			GameObject takeover = Modal(canvas, "TakeoverRoot");
			// With returns the script, so it can be the target of the button's listener below.
			StageSelectTakeoverRoot takeoverRoot = takeover.With<StageSelectTakeoverRoot>();
			Add<Text>(takeover, "UserIdText", "LimitText");
			takeover.InputField("InputField");
			takeover.Button("PasswordButton", takeoverRoot, "OnClickPasswordButton");

			menu.Button<GenericOpenButton>("RecordButton", set: b => b.openTarget = record);
			menu.Button<StageSelectCustomBGMButton>("CustomBGMButton", set: b => b.targetGameObject = bgm);
			menu.Button<GenericOpenButton>("TakeoverButton", set: b => b.openTarget = takeover);
			menu.Button<GoAdvSelectButton>("AdvSelectButton");
			GenericOpenButton itemShop = menu.Button<GenericOpenButton>("ItemShopButton");
			// Wired adds the onClick listener here. Button<T> leaves that to the script it
			// carries.
			Wired<OnClickOpenTarget>(menu, "OtherButton", "OnClick", b => b.target = other);
			menu.Button<StageSelectTitleButton>("TitleButton");
			menu.Button<GenericCloseButton>("CloseButton", set: b => b.closeTarget = menu);
			other.Button<StageSelectCreditButton>("CreditButton");
			other.Button<StageSelectPrivacyPolicyButton>("PrivacyPolicyButton");
			other.Button<StageSelectUserTermsButton>("UserTermsButton");
			other.Button<BuyGemListTokusyouButton>("TokushoButton");
			// Url goes in as the fixed argument of the persistent call to OpenArgumentURL.
			Wired<OpenURL>(other, "WebButton", "OpenArgumentURL", argument: Url);
			Wired<OnClickCloseTarget>(other, "CloseButton", "OnClick", b => b.target = other);

			GameObject stageUnlock = Modal(canvas, "StageUnlockRoot");
			StageSelectStageUnlockRoot stageUnlockRoot = stageUnlock.With<StageSelectStageUnlockRoot>(r => r.sceneStrideDataGameObject = data);
			// Each name also builds the method name, e.g. Time calls OnClickTimeButton. A new way
			// needs a matching method on StageSelectStageUnlockRoot.
			foreach (string way in new[] { "Time", "Emblem", "Gem" }) stageUnlock.Button(way, stageUnlockRoot, "OnClick" + way + "Button");

			GameObject characterUnlock = canvas.Panel("CharacterUnlockRoot", false);
			characterUnlock.With<StageSelectCharacterUnlockRoot>(r => r.sceneStrideDataGameObject = data);
			characterUnlock.Image("UnlockCharacterImage");
			Add<Text>(characterUnlock, "SingleUnlockText", "FullUnlockText");
			characterUnlock.Button<StageSelectCharacterSingleUnlockButton>("SingleUnlockButton", set: b => b.sceneStrideDataGameObject = data);
			characterUnlock.Panel("SingleUnlockTouchGuardPanel");
			characterUnlock.Button<StageSelectCharacterFullUnlockButton>("FullUnlockButton", set: b => b.sceneStrideDataGameObject = data);
			characterUnlock.Button<GenericCloseButton>("CloseButton", set: b => b.closeTarget = characterUnlock);
			// Set late, because the button was made before this panel.
			unlockCharacter.openTarget = characterUnlock;

			// The shop panels come after the unlock panels, so they lie over them.
			GameObject buyItemList = ShopScenes.BuyItemListRoot(canvas);
			gemShop.openTarget = ShopScenes.BuyGemListRoot(canvas);
			itemShop.openTarget = buyItemList;
			// The toggles get the item list panel only now that it exists.
			foreach (ItemToggle item in items) item.buyItemListRootGameObject = buyItemList;

			GameObject news = canvas.Panel("NewsRoot", false);
			StageSelectNewsRoot newsRoot = news.With<StageSelectNewsRoot>();
			news.Text("TitleText");
			news.Button("CloseButton", newsRoot, "OnClickCloseButton");

			// The filters come last, so an active one lies over every panel and blocks all taps.
			canvas.Panel("LoadingFilterRoot", false);
			canvas.Filter<ChangeSceneFilterRoot>("ChangeSceneFilterRoot", false);
			canvas.Filter<StartSceneFilterRoot>("StartSceneFilterRoot", false);
		}

		/// <summary>The story list: a node per chapter reached, cloned from AdvListNodeSource.</summary>
		static void AdvSelectScene()
		{
			Ui.Camera();
			Ui.Go("AdvSelectScene").AddComponent<AdvSelectScene>();
			GameObject canvas = Ui.Canvas();
			GameObject root = canvas.Rect("AdvSelectRoot");
			root.AddComponent<AdvSelectAdvSelectRoot>();
			GameObject view = root.Rect("AdvListScrollView");
			view.AddComponent<ScrollRect>();
			// Inactive, so this template node itself never shows.
			GameObject node = view.Rect("Content").Rect("AdvListNodeSource", false);
			// A null label gives the button no Text child.
			node.Button("Button", node.AddComponent<AdvListNode>(), "OnClickPlayButton", label: null);
			canvas.Button<AdvSelectGoStageSelectButton>("BackButton");
			canvas.Filter<ChangeSceneFilterRoot>("ChangeSceneFilterRoot", false);
			canvas.Filter<StartSceneFilterRoot>("StartSceneFilterRoot", false);
		}

		/// <summary>A panel (inactive) over what lies before it, with a button that closes it.</summary>
		static GameObject Modal(GameObject canvas, string name)
		{
			GameObject panel = canvas.Panel(name, false);
			panel.Button<GenericCloseButton>("CloseButton", set: b => b.closeTarget = panel);
			return panel;
		}

		/// <summary>A button whose onClick calls a method of the script it carries.</summary>
		static T Wired<T>(GameObject parent, string name, string method, Action<T> set = null, object argument = null) where T : Component
		{
			T script = parent.Button<T>(name, true, set);
			Button.ButtonClickedEvent click = script.GetComponent<Button>().onClick;
			// With no argument, the listener calls the method with no parameter.
			if (argument == null) click.AddPersistentListener(script, method);
			else click.AddPersistentListener(script, method, argument);
			return script;
		}

		static void Add<T>(GameObject parent, params string[] names) where T : Component
		{
			foreach (string name in names) parent.Rect(name).AddComponent<T>();
		}
	}
}
