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
			foreach (string name in new[] { "CapsuleCharaSpriteObj", "PrisonCharaSpriteObj" })
				Engine.RegisterPrefab("Prefabs/Blocks/Others/" + name, () => Ui.Go(name).With<SpriteRenderer>().gameObject);
		}

		/// <summary>A blank sprite named by what it shows.</summary>
		public static Sprite Art(string name) { return Sprite.Create(new Texture2D { name = name }, new Rect(0, 0, 64, 64), Vector2.zero); }

		/// <summary>A stage scene: the walls, the bottom zone that kills a bullet, and the targets of the stage type.</summary>
		public static void Layout(StageType type)
		{
			Ui.Go("Walls").With<EdgeCollider2D>(e => e.points = new[] { new Vector2(-4.68f, -9), new Vector2(-4.68f, 7.5f), new Vector2(4.68f, 7.5f), new Vector2(4.68f, -9) });
			Element<BoxCollider2D>("BottomZone", new Vector2(0, -8.2f), b => { b.isTrigger = true; b.size = new Vector2(12, 1); }).Actions<StageElementActionContainerOnTriggerBullet>(Action.KillBullet);
			switch (type)
			{
				case StageType.Key:
					Key(new Vector2(0, 2.5f));
					Key(new Vector2(0, 0.5f));
					Key(new Vector2(3.2f, -1.8f));
					break;
				case StageType.Lamp:
					Lamp(new Vector2(0.3f, 2));
					Lamp(new Vector2(-2.5f, -5.5f));
					Lamp(new Vector2(2.5f, -5.5f));
					break;
				case StageType.Capsule:
					Block(new Vector2(0.5f, -3.2f), new Vector2(2.4f, 0.3f));
					Capsule(new Vector2(0.9f, -2.6f));
					break;
				case StageType.Prison:
					Prison(new Vector2(0, 0.5f));
					break;
				case StageType.Boss:
					Boss(new Vector2(0, 0.5f));
					break;
			}
		}

		/// <summary>An element: its collider (set by shape) and StageElementCollidable.</summary>
		public static GameObject Element<T>(string name, Vector2 position, Action<T> shape) where T : Collider2D
		{
			GameObject go = Ui.Go(name);
			go.transform.position = position;
			go.With(shape);
			go.AddComponent<StageElementCollidable>();
			return go;
		}

		public static GameObject Peg(string name, Vector2 position, float radius = 0.4f) { return Element<CircleCollider2D>(name, position, c => c.radius = radius); }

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

		/// <summary>A bullet's hit takes life; at no life the element goes and sends its score.</summary>
		public static GameObject Breakable(this GameObject go, Score.Type score, int life = StageElementBase.LifeDefault)
		{
			go.GetComponent<StageElementBase>().life = life;
			return go.Actions<StageElementActionContainerOnCollisionBullet>(Action.ReceiveDamage).Actions<StageElementActionContainerOnLostLife>(Action.Suicide).Scores((Score.When.OnLostLife, score));
		}

		public static GameObject Block(Vector2 position, Vector2 size) { return Element<BoxCollider2D>("Block", position, b => b.size = size).Breakable(Score.Type.Normal); }

		public static GameObject Key(Vector2 position)
		{
			GameObject go = Peg("Key", position);
			go.AddComponent<StageElementAttributeUnlockKey>();
			return go.Breakable(Score.Type.Key);
		}

		/// <summary>A lamp: each hit switches it; the stage is clear when all are on.</summary>
		public static GameObject Lamp(Vector2 position)
		{
			GameObject go = Peg("Lamp", position);
			go.AddComponent<StageElementAttributeUnlockToggle>();
			go.With<StageElementMarkController>(m => m.markType = MarkType.Lamp);
			return go.Actions<StageElementActionContainerOnCollisionBullet>(Action.ChangeSwitchState);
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
	}
}
