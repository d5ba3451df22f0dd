using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Action = StageElementActionType;

namespace Host
{
	/// <summary>
	/// The cut-in's animation clip, which is art: played on enable in unscaled time, it fires the
	/// clip's events, OnStartAnimation on its first frame and OnEndAnimation at its end.
	/// </summary>
	public class CutInClip : MonoBehaviour
	{
		/// <summary>
		/// -1 means not yet started. OnEnable resets it, so each showing plays from the start.
		/// </summary>
		float played = -1;
		void OnEnable() { played = -1; }
		void Update()
		{
			// Unscaled time keeps the clip running while time scale is 0. From 1 second on,
			// OnEndAnimation is sent every frame until the object is disabled.
			if (played < 0) { played = 0; SendMessage("OnStartAnimation"); }
			else if ((played += Time.unscaledDeltaTime) >= 1) SendMessage("OnEndAnimation");
		}
	}

	/// <summary>StageCommon (stage play), the additive stage scenes Stage0001... and the prefabs stage play loads.</summary>
	public static class StageScenes
	{
		static readonly string[] effects = {
			"EffectOneShotFlame", "EffectOneShotHitSkill", "EffectOneShotBumper", "EffectOneShotSaveBullet", "EffectOneShotKiraKiraGreen",
			"EffectOneShotSmallThunder", "EffectOneShotSkull", "EffectOneShotBreakIce", "EffectOneShotPurgeIce", "EffectOneShotPurgeSlime",
			"EffectOneShotEnableToHide", "EffectOneShotHideToEnable", "EffectOneShotLargeExplosion", "EffectOneShotRecoverBullet",
			"EffectOneShotChar0", "EffectOneShotChar1", "EffectUIBulletPlus", "EffectUISkillPlus", "EffectGetSkillPlus",
			"EffectGetTrophyBronze", "EffectGetTrophySilver", "EffectGetTrophyGold" };

		static readonly string[] emblems = { "Bronze", "Silver", "Gold" };
		/// <summary>
		/// Emblems start dimmed to 30% grey.
		/// </summary>
		static readonly Color Dim = new Color(0.3f, 0.3f, 0.3f);

		public static void Register()
		{
			Engine.RegisterScene("StageCommon", StageCommon);
			// The stages of MasterStageInfo.db.
			for (int i = 1; i <= 8; i++)
			{
				// A copy per pass, so each lambda keeps its own stage. Capturing i itself would
				// give every scene 9, the value the loop ends with.
				int stage = i;
				Engine.RegisterScene(SceneName.Stage(stage), () => StageElements.Layout(stage));
			}
			StageElements.Register();
			Engine.RegisterPrefab("Prefabs/SceneStrideData", () => Ui.Go("SceneStrideData").With<SceneStrideData>().gameObject);
			Engine.RegisterPrefab("Prefabs/HighTensionEffect", () => Effect("HighTensionEffect").With<HighTensionEffect>().gameObject);
			// Each lambda captures its own foreach variable, so each prefab gets its own name.
			foreach (string name in effects) Engine.RegisterPrefab("Prefabs/Effects/" + name, () => Effect(name));
			// The ball's materials by speed: fast balls bounce little, slow ones more.
			string[] materials = { "Bullet", "BulletMiddle", "BulletMiddleLow", "BulletLow" };
			// Bounciness steps by 0.1 from 0.4 (Bullet) to 0.7 (BulletLow), with friction 0 for
			// all.
			for (int i = 0; i < materials.Length; i++)
				Engine.RegisterAsset("Physics2DMaterials/" + materials[i] + "P2DM", new PhysicsMaterial2D { name = materials[i] + "P2DM", bounciness = 0.4f + 0.1f * i, friction = 0 });

			// Prefabs the StageCommon scene refers to (not loaded by path).
			Engine.RegisterPrefab("StageCommon/Bullet", Bullet);
			// The flame: a wider trigger on the ball, whose damage (an attack: a part takes it first) burns what it reaches.
			Engine.RegisterPrefab("StageCommon/BulletFlame", () => Ui.Go("BulletFlame").With<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 1; }).gameObject.With<BulletFlame>().gameObject.With<SendDamage>(d => d.damageType = DamageType.Attack).gameObject);
			Engine.RegisterPrefab("StageCommon/BulletFlameEffect", () => Ui.Go("BulletFlameEffect").With<TracePositionInGlobal>().gameObject);
			Engine.RegisterPrefab("StageCommon/GhostBullet", () => Scaled(Ui.Go("GhostBullet").With<GhostBullet>().gameObject, 0.5f).With<SpriteRenderer>().gameObject);
			Engine.RegisterPrefab("StageCommon/ScoreEffectText", () => Effect("ScoreEffectText").With<TextMesh>().gameObject.With<ScoreEffectText>().gameObject);
			// The skills' effects: the four with a script of their own, the others a blast around the ball.
			Type[] scripted = { typeof(SkillHinata), typeof(SkillKanade), typeof(SkillMatsushita), typeof(SkillTakamatsu) };
			// This covers every character id plus Dummy. The script is found by type name, so a
			// renamed Skill class falls back to the blast.
			foreach (string chara in Enum.GetNames(typeof(CharacterData.Id)).Append("Dummy"))
			{
				Type script = scripted.FirstOrDefault(t => t.Name == "Skill" + chara);
				Engine.RegisterPrefab("Prefabs/SkillEffects/SkillEffect" + chara, () => SkillEffect(chara, script));
			}
			Engine.RegisterPrefab("StageCommon/BonusBlank", () => BonusSlot("BonusBlank").Actions<StageElementActionContainerOnTriggerBullet>(Action.KillBullet));
			Engine.RegisterPrefab("StageCommon/BonusGold", () => BonusTrophy("BonusGold", StageElementAttributeBonusTrophy.Type.Gold, Score.Type.TrophyGold));
			Engine.RegisterPrefab("StageCommon/BonusSilver", () => BonusTrophy("BonusSilver", StageElementAttributeBonusTrophy.Type.Silver, Score.Type.TrophySilver));
			Engine.RegisterPrefab("StageCommon/BonusBronze", () => BonusTrophy("BonusBronze", StageElementAttributeBonusTrophy.Type.Bronze, Score.Type.TrophyBronze));
		}

		/// <summary>
		/// Loads the prefabs registered under StageCommon/ above.
		/// </summary>
		static GameObject Prefab(string name) { return Engine.LoadPrefab("StageCommon/" + name); }

		/// <summary>A blank effect that goes after its time.</summary>
		static GameObject Effect(string name) { return Ui.Go(name).With<EffectBase>().gameObject; }

		static GameObject Scaled(GameObject go, float scale)
		{
			go.transform.localScale = new Vector3(scale, scale, 1);
			return go;
		}

		/// <summary>The ball: its body, collider, trail and the damage it deals.</summary>
		static GameObject Bullet()
		{
			GameObject go = Scaled(Ui.Go("Bullet"), 0.5f);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<TrailRenderer>();
			go.AddComponent<Rigidbody2D>();
			// Uses the material registered above, whose bounciness is 0.5.
			go.With<CircleCollider2D>(c => c.sharedMaterial = (PhysicsMaterial2D)Resources.Load("Physics2DMaterials/BulletMiddleP2DM"));
			go.With<SendDamage>(d => d.damageType = DamageType.Attack);
			go.AddComponent<Bullet>();
			return go;
		}

		static GameObject SkillEffect(string chara, Type script)
		{
			GameObject go = Ui.Go("SkillEffect" + chara);
			go.AddComponent<SkillBase>();
			// Every skill effect gets SkillBase. One without a script gets a radius-2 Bomb blast.
			if (script != null) go.AddComponent(script);
			else Blast(go, 2, DamageType.Bomb);
			return go;
		}

		/// <summary>A blast: a trigger that takes the life of the elements it reaches (OnTriggerBomb).</summary>
		static void Blast(GameObject go, float radius, DamageType damage, bool on = true)
		{
			go.AddComponent<Bomb>();
			// on = false leaves the collider disabled. The dynamite's blast starts that way.
			go.With<CircleCollider2D>(c => { c.isTrigger = true; c.radius = radius; c.enabled = on; });
			// The kinematic body lets trigger contacts register against elements that have no body
			// of their own.
			go.With<Rigidbody2D>(r => r.isKinematic = true);
			go.With<SendDamage>(d => d.damageType = damage);
		}

		/// <summary>A slot of the bonus game: a ball falling in goes.</summary>
		static GameObject BonusSlot(string name)
		{
			// A 2.4 by 0.5 trigger at the origin. Whoever places it moves it.
			return StageElements.Zone(name, Vector2.zero, new Vector2(2.4f, 0.5f));
		}

		/// <summary>A slot with a trophy: the ball gets the trophy and its score.</summary>
		static GameObject BonusTrophy(string name, StageElementAttributeBonusTrophy.Type trophy, Score.Type score)
		{
			GameObject go = BonusSlot(name);
			go.With<StageElementAttributeBonusTrophy>(t => t.trophyType = trophy);
			// Order: the trophy, then its score, then the ball goes.
			return go.Bonus(score).Actions<StageElementActionContainerOnTriggerBullet>(Action.GetBonusTrophy, Action.AddBonusScore, Action.KillBullet);
		}

		/// <summary>A button of the stage's UI whose script reaches SceneGame through its object.</summary>
		static T GameButton<T>(this GameObject parent, string name, GameObject game, bool active = true) where T : ButtonSceneGameBase
		{
			return parent.Button<T>(name, active, b => b.sceneGameGameObject = game);
		}

		static void StageCommon()
		{
			// PrecedingSceneGame wakes first, as the project's script execution order has it: it hands the
			// stride data to SceneStrideDataManager, which the others read in their Awake.
			PrecedingSceneGame preceding = Ui.Go("PrecedingSceneGame").With<PrecedingSceneGame>();
			// A half-height of 8.32 shows y from -8.32 to 8.32, which takes in the wall top at 7.5
			// and the bottom zone at -8.2.
			Ui.Camera().GetComponent<Camera>().orthographicSize = 8.32f;
			Ui.Go("StageDataSceneLoader").AddComponent<StageDataSceneLoader>();
			// The object is made now so the buttons can point at it. Its SceneGame component is
			// added further down, once the prefabs and the checker exist.
			GameObject game = Ui.Go("SceneGame");

			GameObject canvas = Ui.Canvas();
			// This is the canvas's first panel, so panels added later lie above it and take the
			// touch first.
			GameObject controllerButton = canvas.Panel("GameControllerButton");
			controllerButton.AddComponent<Button>();
			controllerButton.AddComponent<GameControllerButton>();
			GameObject info = canvas.Rect("InfoRoot");
			preceding.operateCharacterImage = info.Image("OperateCharacterImage").gameObject;
			info.Text("BulletRestCountText");
			info.Text("SkillRestCountText");
			info.Text("TargetCountText");
			info.Image("ClearTargetTypeImage");
			GameObject score = info.Rect("ScoreRoot");
			score.AddComponent<ScoreRoot>();
			score.Image("ScoreBarGaugeImage");
			score.Text("ScoreText");
			foreach (string e in emblems)
			{
				score.Image("Emblem" + e + "SmallImage").color = Dim;
				score.Image("Emblem" + e + "LineImage");
			}
			info.GameButton<PauseButton>("PauseButton", game);
			// Built before the toggles, which refer to it.
			GameObject buyItems = ShopScenes.BuyItemListRoot(canvas);
			GameObject ignition = info.Rect("DynamiteIgnitionRoot", false);
			// Created with no parent and inactive, so it stays outside the canvas.
			GameObject dynamite = Ui.Go("DynamiteRoot", null, false);
			dynamite.AddComponent<SpriteRenderer>();
			dynamite.AddComponent<DynamiteRoot>();
			// A radius-1.5 Dynamite blast whose collider stays off until it is turned on.
			Blast(dynamite.Child("DynamiteBomb"), 1.5f, DamageType.Dynamite, false);
			ignition.GameButton<DynamiteIgnitionButton>("DynamiteIgnitionButton", game).dynamiteRootGameObject = dynamite;
			foreach (ItemType item in new[] { ItemType.FlameBullet, ItemType.Dynamite })
			{
				// The toggles are named FlameBulletToggle and DynamiteToggle.
				Toggle toggle = info.Toggle(item + "Toggle");
				ItemToggle itemToggle = toggle.gameObject.With<ItemToggle>(t => { t.itemType = item; t.buyItemListRootGameObject = buyItems; t.dynamiteIgnitionRoot = ignition; });
				toggle.onValueChanged.AddPersistentListener(itemToggle, "OnValueChanged");
				toggle.gameObject.Rect("RestBg").Text("RestNum");
			}

			GameObject pause = canvas.Panel("PauseMenuRoot", false);
			pause.Text("StageNumberText");
			pause.Text("StageRuleText");
			pause.Text("StageSubRuleText");
			pause.GameButton<ResumeButton>("ResumeButton", game);
			pause.GameButton<GiveUpButton>("GiveUpButton", game);

			GameObject failed = canvas.Panel("FailedRoot", false);
			failed.AddComponent<FailedRoot>();
			failed.Image("ResultImage");
			failed.GameButton<ContinueButton>("ContinueButton", game);
			failed.Image("ContinueButtonIconImage");
			failed.GameButton<WatchAdMovieButton>("WatchAdMovieButton", game);
			failed.Image("WatchAdMovieButtonIconImage");
			failed.GameButton<GiveUpButton>("GiveUpButton", game);
			failed.GameButton<OneMoreSameStageButton>("OneMoreSameStageButton", game);

			GameObject result = canvas.Panel("ResultRoot", false);
			ResultRoot resultRoot = result.With<ResultRoot>(r => { r.resultImageClear = StageElements.Art("ResultClear"); r.resultImageFailed = StageElements.Art("ResultFailed"); });
			result.Text("StageNumberText");
			resultRoot.scoreResultTextObj = result.Text("ScoreResultText").gameObject.With<ScoreResultText>().gameObject;
			resultRoot.scoreBarImageObj = result.Image("ScoreBarImage").gameObject.With<ScoreBarImage>().gameObject;
			foreach (string e in emblems)
			{
				result.Image("Emblem" + e + "LineImage");
				result.Image("Emblem" + e + "Image").color = Dim;
			}
			result.Image("CharacterImage");
			result.Image("ResultImage", false);
			foreach (string e in emblems) result.Image("Trophy" + e + "Image", false);
			result.GameButton<OneMoreSameStageButton>("OneMoreSameStageButton", game, false);
			result.GameButton<GoStageSelectButton>("GoStageSelectButton", game, false);
			result.GameButton<WatchResultAdMovieButton>("WatchResultAdMovieButton", game, false);

			GameObject cutIn = canvas.Rect("CutInRoot", false);
			cutIn.AddComponent<CutInAnimInfo>();
			cutIn.AddComponent<CutInClip>();
			preceding.cutInCharacterImage = cutIn.Image("CutInCharacterImage").gameObject;
			// The gem shop is added late, so it lies above the panels before it.
			ShopScenes.BuyGemListRoot(canvas);
			canvas.Panel("LoadingFilterRoot", false);
			canvas.Filter<ChangeSceneFilterRoot>("ChangeSceneFilterRoot", false);
			canvas.Filter<StartSceneFilterRoot>("StartSceneFilterRoot", false);

			GameObject managers = Ui.Go("GameManagers");
			managers.AddComponent<SceneStrideDataManager>();
			managers.AddComponent<StageElementManager>();
			managers.AddComponent<StageManager>();
			managers.AddComponent<ButtonManager>();
			managers.AddComponent<SkillManager>();
			managers.With<BulletManager>(m => { m.bulletPrefab = Prefab("Bullet"); m.bulletFlamePrefab = Prefab("BulletFlame"); m.bulletFlameEffectPrefab = Prefab("BulletFlameEffect"); m.bulletParentGameObject = Ui.Go("BulletParent"); });
			// One prefab serves both score text fields.
			managers.With<ScoreManager>(m => { m.scoreEffectTextPrefab = m.uiScoreEffectTextPrefab = Prefab("ScoreEffectText"); m.scoreRootObj = score; });
			Ui.Go("PathCalculator").AddComponent<PathCalculator>();
			Ui.Go("GhostBulletCoordinator").With<GhostBulletCoordinator>(g => { g.ghostBulletPrefab = Prefab("GhostBullet"); g.ghostBulletParentGameObject = Ui.Go("GhostBulletParent"); });

			// The checker starts inactive and is a 1.5-radius trigger that SceneGame is given.
			GameObject checker = Ui.Go("BulletChecker", null, false);
			checker.AddComponent<BulletChecker>();
			checker.With<CircleCollider2D>(c => { c.isTrigger = true; c.radius = 1.5f; });
			game.With<SceneGame>(g => { g.bonusBlankPrefab = Prefab("BonusBlank"); g.bonusGoldPrefab = Prefab("BonusGold"); g.bonusSilverPrefab = Prefab("BonusSilver"); g.bonusBronzePrefab = Prefab("BonusBronze"); g.bulletCheckerGameObject = checker; });

			GameObject shooterRoot = Ui.Go("BulletShooterRoot");
			// The shooter sits at y 6.2 with its turret 0.6 lower, at 5.6.
			shooterRoot.transform.position = new Vector3(0, 6.2f);
			shooterRoot.AddComponent<SpriteRenderer>();
			shooterRoot.Child("BulletShooterGauge").AddComponent<SpriteRenderer>();
			shooterRoot.Child("BulletShooterGaugeMask");
			shooterRoot.Child("BulletShooterTurret").transform.localPosition = new Vector3(0, -0.6f);
			GameObject shooter = Ui.Go("BulletShooterController");
			shooter.With<BulletShooterController>(s => s.bulletShooterRootGameObject = shooterRoot);
			Ui.Go("SceneGameController").With<SceneGameController>(c => { c.gameControllerButtonGameObject = controllerButton; c.sceneGameGameObject = game; c.bulletShooterControllerGameObject = shooter; c.dynamiteRoot = dynamite; });

			Ui.Go("Stage").AddComponent<Stage>();
			GameObject frame = Ui.Go("StageFrame");
			frame.Child("StageFrameBeat").AddComponent<SpriteRenderer>();
			frame.AddComponent<StageFrame>();
			Ui.Go("StageBackground").With<SpriteRenderer>().gameObject.AddComponent<StageBackground>();
			// The destroy line: a capsule that crosses it is rescued; a ball only sounds it.
			GameObject line = Ui.Go("DestroyLineLaser");
			// At y -5.6 the line lies above the bullet saver at -6.6 and the bottom zone at -8.2.
			// Its 9.4 width just exceeds the 9.36 between the walls.
			line.transform.position = new Vector3(0, -5.6f);
			line.With<BoxCollider2D>(b => { b.isTrigger = true; b.size = new Vector2(9.4f, 0.1f); });
			line.AddComponent<DestroyLineLaser>();
			// The infinite attack takes a capsule's whole life in one contact.
			line.With<SendDamage>(d => { d.attack = SendDamage.AttackInfinity; d.damageType = DamageType.Attack; });
			// The bullet saver: a bar moving along the bottom that gives a ball falling into it back.
			StageElements.Zone("BulletSaver", new Vector2(0, -6.6f), new Vector2(1.2f, 0.3f))
				.Actions<StageElementActionContainerOnTriggerBullet>(Action.KillBullet, Action.AddBulletRestCount, Action.SaveBulletOPE, Action.BulletPlusUIE)
				.AddComponent<BulletSaverMove>();
		}
	}
}
