using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Action = StageElementActionType;

namespace Host
{
	/// <summary>
	/// The stage scenes' layouts and the elements they are made of, built from the game's own
	/// components as a stage scene file holds them: a collider, StageElementCollidable, an
	/// attribute, action containers with their action lists and a score sender.
	/// </summary>
	public static class StageElements
	{
		public static void Register()
		{
			Engine.RegisterPrefab("Prefabs/Blocks/Marks/MarkLamp", () => Ui.Go("MarkLamp").With<StageElementMarkLamp>(m => { m.LampOnSprite = Art("LampOn"); m.LampOffSprite = Art("LampOff"); m.gameObject.AddComponent<SpriteRenderer>(); }).gameObject);
			foreach (string name in new[] { "Others/CapsuleCharaSpriteObj", "Others/PrisonCharaSpriteObj", "Parts/PartSpriteObj" })
				Engine.RegisterPrefab("Prefabs/Blocks/" + name, () => Ui.Go(name.Split('/')[1]).With<SpriteRenderer>().gameObject);
			Engine.RegisterPrefab("Prefabs/UITexts/RemainingTurnEffectText", () => Ui.Go("RemainingTurnEffectText").With<TextMesh>().gameObject.With<RemainingTurnEffectText>().gameObject);
			Engine.RegisterPrefab("Stage/LifeGauge", () => Ui.Go("LifeGauge").With<SpriteRenderer>().gameObject);
		}

		/// <summary>A blank sprite named by what it shows.</summary>
		public static Sprite Art(string name) { return Sprite.Create(new Texture2D { name = name }, new Rect(0, 0, 64, 64), Vector2.zero); }

		/// <summary>
		/// A stage scene: the walls, the bottom zone that kills a bullet, the targets of the stage type,
		/// and the stage's other elements, set on the lanes of shots aimed straight down and 30 or 45
		/// degrees aside (x 0, ±2.04 and ±3.16 at y 1).
		/// </summary>
		public static void Layout(int stage)
		{
			Ui.Go("Walls").With<EdgeCollider2D>(e => e.points = new[] { new Vector2(-4.68f, -9), new Vector2(-4.68f, 7.5f), new Vector2(4.68f, 7.5f), new Vector2(4.68f, -9) });
			Zone("BottomZone", new Vector2(0, -8.2f), new Vector2(12, 1)).Actions<StageElementActionContainerOnTriggerBullet>(Action.KillBullet);
			switch (stage)
			{
				case 1:
					Key(new Vector2(0, 2.5f));
					Key(new Vector2(0, 0.5f));
					Key(new Vector2(3.2f, -1.8f));
					break;
				case 2:
					foreach (float x in new[] { -2.3f, 0.3f, 2.3f }) Lamp(new Vector2(x, 0));
					break;
				case 3:
					Block(new Vector2(0.5f, -3.2f), new Vector2(2.4f, 0.3f));
					Capsule(new Vector2(0.9f, -2.6f));
					break;
				case 4:
					Prison(new Vector2(0, 0.5f)).LifeGauge();
					Zone("AccelPanel", new Vector2(2.04f, 1), new Vector2(0.8f, 0.8f), -150).AddComponent<StageElementAttributeAccelPanel>();
					Zone("ChangeDirPanel", new Vector2(-2.04f, 1), new Vector2(0.8f, 0.8f), -90).AddComponent<StageElementAttributeChangeDirPanel>();
					break;
				case 5:
					Boss(new Vector2(0, 0.5f)).LifeGauge();
					Zone("BonusZone", new Vector2(0, 3), new Vector2(1, 0.4f)).Bonus(Score.Type.Score).Actions<StageElementActionContainerOnTriggerBullet>(Action.AddBonusScore);
					Pickup("BulletPlus", new Vector2(2.04f, 1), Action.AddBulletRestCount, Action.BulletPlusUIE);
					Pickup("SkillPlus", new Vector2(-2.04f, 1), Action.AddSkillRestCount, Action.SkillPlusMPE, Action.SkillPlusUIE);
					break;
				case 6:
					Bumper(new Vector2(-0.3f, 1));
					Slime(new Vector2(2.04f, 0.9f), new Vector2(1, 0.3f));
					Warp(new Vector2(-2.04f, 1), new Vector2(3.2f, -1));
					foreach (float x in new[] { -3.2f, 0, 3.2f }) Key(new Vector2(x, -3));
					break;
				case 7:
					Key(new Vector2(0, 1)).Part<PartIce>();
					Key(new Vector2(2.04f, 1)).Part<PartSlime>();
					GameObject shown = Key(new Vector2(-2.6f, -2.5f)), hidden = Key(new Vector2(-1.2f, -2.5f)).Hidden();
					HideSwitch(new Vector2(-2.04f, 1), Action.HideSwitchChangeState, shown, hidden);
					Element<BoxCollider2D>("Crate", new Vector2(-3.16f, 1), b => b.size = new Vector2(0.6f, 0.6f)).Actions<StageElementActionContainerOnCollisionBullet>().Burns();
					Peg("TimeBomb", new Vector2(-3.9f, 4.6f)).Breakable(Score.Type.TimeBomb).Countdown<StageElementAttributeTimeBomb>(4, Action.GameOver);
					Element<BoxCollider2D>("Wall", new Vector2(0, -3), b => b.size = new Vector2(3, 0.3f)).Actions<StageElementActionContainerOnCollisionBullet>().Countdown<StageElementAttributeSubtractionTurn>(2, Action.SuicideDelay);
					break;
				case 8:
					foreach (float x in new[] { -2.3f, 0.3f, 2.3f })
						Lamp(new Vector2(x, 0), Action.FlashingSprite, Action.ChangeColor, Action.PlaySEIndex0).With<StageElementAttributePlaySE>(s => s.seList = new List<GameSound.SE> { GameSound.SE.LampOn });
					HideSwitch(new Vector2(3.16f, 1), Action.HideSwitchChangeStateToHide, Block(new Vector2(0, -2.5f), new Vector2(2.4f, 0.3f)));
					break;
			}
		}

		/// <summary>An element: its collider (set by shape), its sprite and StageElementCollidable.</summary>
		public static GameObject Element<T>(string name, Vector2 position, Action<T> shape) where T : Collider2D
		{
			GameObject go = Ui.Go(name);
			go.transform.position = position;
			go.With(shape);
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<StageElementCollidable>();
			return go;
		}

		public static GameObject Peg(string name, Vector2 position, float radius = 0.4f) { return Element<CircleCollider2D>(name, position, c => c.radius = radius); }

		/// <summary>A trigger area (turned by angle degrees) that a ball passes through.</summary>
		public static GameObject Zone(string name, Vector2 position, Vector2 size, float angle = 0)
		{
			GameObject go = Element<BoxCollider2D>(name, position, b => { b.isTrigger = true; b.size = size; });
			go.transform.rotation = Quaternion.Euler(0, 0, angle);
			return go;
		}

		/// <summary>An action container with its action list.</summary>
		public static GameObject Actions<T>(this GameObject go, params Action[] actions) where T : StageElementActionContainerAbstract
		{
			go.With<T>(c => c.actionTypeList = actions.ToList());
			return go;
		}

		/// <summary>A score sender with (when, type) pairs.</summary>
		public static GameObject Scores(this GameObject go, params (Score.When when, Score.Type type)[] scores)
		{
			go.With<StageElementAttributeScoreSender>(s => s.scoreList = scores.Select(p => new Score(p.when, p.type)).ToList());
			return go;
		}

		/// <summary>A score that the AddBonusScore action sends.</summary>
		public static GameObject Bonus(this GameObject go, Score.Type score)
		{
			go.AddComponent<StageElementAttributeBonusScore>();
			return go.Scores((Score.When.AttributeBonusScore, score));
		}

		/// <summary>
		/// A bullet's hit, a blast (dynamite, skill) takes life; at no life the element runs the
		/// given actions, goes and sends its score.
		/// </summary>
		public static GameObject Breakable(this GameObject go, Score.Type score, int life = StageElementBase.LifeDefault, params Action[] lost)
		{
			go.GetComponent<StageElementBase>().life = life;
			go.Actions<StageElementActionContainerOnCollisionBullet>(Action.ReceiveDamage).Actions<StageElementActionContainerOnTriggerBomb>(Action.ReceiveDamage, Action.BombMPE);
			return go.Actions<StageElementActionContainerOnLostLife>(lost.Append(Action.Suicide).ToArray()).Scores((Score.When.OnLostLife, score));
		}

		/// <summary>The flame of a flame bullet reaching the element takes its life.</summary>
		public static GameObject Burns(this GameObject go)
		{
			return go.Actions<StageElementActionContainerOnTriggerBulletFlame>(Action.ReceiveDamage, Action.FlameMPE).Actions<StageElementActionContainerOnLostLife>(Action.Suicide);
		}

		/// <summary>A part (ice, slime) laid on the element, which takes the bullet's hits first.</summary>
		public static GameObject Part<T>(this GameObject go) where T : StageElementPartAbstract
		{
			go.AddComponent<T>();
			return go;
		}

		public static GameObject Hidden(this GameObject go)
		{
			go.GetComponent<StageElementBase>().isHideStart = true;
			return go;
		}

		public static GameObject LifeGauge(this GameObject go)
		{
			go.With<StageElementAttributeDrawLifeGauge>(g => g.lifeGaugePrefab = Engine.LoadPrefab("Stage/LifeGauge"));
			return go;
		}

		/// <summary>A turn countdown (T: SubtractionTurn or TimeBomb): each turn end counts it down; at none left it runs the actions.</summary>
		public static GameObject Countdown<T>(this GameObject go, int turns, params Action[] none) where T : StageElementAttributeSubtractionTurn
		{
			go.With<T>(t => t.initRemainingTurn = turns);
			return go.Actions<StageElementActionContainerOnElapsedTurn>(Action.SubtrationTurn).Actions<StageElementActionContainerOnLostRemainingTurn>(none);
		}

		public static GameObject Block(Vector2 position, Vector2 size) { return Element<BoxCollider2D>("Block", position, b => b.size = size).Breakable(Score.Type.Normal); }

		public static GameObject Key(Vector2 position)
		{
			GameObject go = Peg("Key", position);
			go.AddComponent<StageElementAttributeUnlockKey>();
			return go.Breakable(Score.Type.Key);
		}

		/// <summary>A lamp: each hit switches it (and runs the other actions); the stage is clear when all are on.</summary>
		public static GameObject Lamp(Vector2 position, params Action[] more)
		{
			GameObject go = Peg("Lamp", position);
			go.AddComponent<StageElementAttributeUnlockToggle>();
			go.With<StageElementMarkController>(m => m.markType = MarkType.Lamp);
			return go.Actions<StageElementActionContainerOnCollisionBullet>(more.Prepend(Action.ChangeSwitchState).ToArray());
		}

		/// <summary>A capsule: it falls while shots fly and is rescued when it crosses the destroy line.</summary>
		public static GameObject Capsule(Vector2 position, CharacterData.Id chara = CharacterData.Id.Otonashi)
		{
			GameObject go = Peg("Capsule", position, 0.45f);
			go.With<Rigidbody2D>(r => r.isKinematic = true);
			go.With<StageElementAttributeCapsule>(c => c.charaId = chara);
			go.Actions<StageElementActionContainerOnCollisionBullet>().Actions<StageElementActionContainerOnTriggerDestroyLineLaser>(Action.ReceiveDamage);
			return go.Actions<StageElementActionContainerOnLostLife>(Action.Suicide).Scores((Score.When.OnLostLife, Score.Type.Capsule));
		}

		public static GameObject Prison(Vector2 position, CharacterData.Id chara = CharacterData.Id.Hinata)
		{
			GameObject go = Element<BoxCollider2D>("Prison", position, b => b.size = new Vector2(1.2f, 1.2f));
			go.With<StageElementAttributePrison>(p => p.charaId = chara);
			return go.Breakable(Score.Type.Prison, 2000);
		}

		/// <summary>The boss with its three phase objects.</summary>
		public static GameObject Boss(Vector2 position)
		{
			GameObject go = Peg("Boss", position, 0.9f);
			List<GameObject> phases = Enumerable.Range(0, 3).Select(i => go.Child("Phase" + i, i == 0)).ToList();
			go.With<StageElementAttributeBoss>(b => typeof(StageElementAttributeBoss).GetField("phaseGameObjectList", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(b, phases));
			return go.Breakable(Score.Type.Boss, 10000);
		}

		/// <summary>A small peg that gives something (the actions) when a ball breaks it.</summary>
		public static GameObject Pickup(string name, Vector2 position, params Action[] actions) { return Peg(name, position, 0.3f).Breakable(Score.Type.Normal, StageElementBase.LifeDefault, actions); }

		/// <summary>A bumper: it knocks the ball away harder, for a bonus score.</summary>
		public static GameObject Bumper(Vector2 position)
		{
			GameObject go = Peg("Bumper", position, 0.45f);
			go.AddComponent<StageElementAttributeBumperReflection>();
			return go.Bonus(Score.Type.Bumper).Actions<StageElementActionContainerOnCollisionBullet>(Action.BumperMPE, Action.AddBonusScore);
		}

		/// <summary>Slime: a ball that touches it stops there.</summary>
		public static GameObject Slime(Vector2 position, Vector2 size)
		{
			GameObject go = Element<BoxCollider2D>("Slime", position, b => b.size = size).Actions<StageElementActionContainerOnCollisionBullet>();
			go.AddComponent<StageElementAttributeSlime>();
			return go;
		}

		/// <summary>A warp zone: a ball entering it comes out at the exit.</summary>
		public static GameObject Warp(Vector2 position, Vector2 exit)
		{
			GameObject go = Zone("WarpZone", position, new Vector2(0.8f, 0.4f));
			GameObject to = Ui.Go("WarpExit");
			to.transform.position = exit;
			go.With<StageElementAttributeWarpZoneSender>(w => w.destinationObject = to);
			return go.Actions<StageElementActionContainerOnTriggerBullet>(Action.WarpZoneSend, Action.SmallThunderOPE);
		}

		/// <summary>A hide switch: a hit runs its action (switch, or hide only) on the targets.</summary>
		public static GameObject HideSwitch(Vector2 position, Action action, params GameObject[] targets)
		{
			GameObject go = Peg("HideSwitch", position, 0.3f);
			go.With<StageElementAttributeHideOperator>(h => { h.hideOperateTargetList = targets.ToList(); h.hideOperateToHideTargetList = targets.ToList(); });
			return go.Actions<StageElementActionContainerOnCollisionBullet>(action, Action.FlashingSprite);
		}
	}
}
