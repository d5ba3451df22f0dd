/*
 * Drives a boss through three phases by watching StageElementBase.life every frame. Crossing a
 * threshold clears all shooting bullets, plays the phase-change effect and sounds, swaps the
 * active phase object and tints the stage background. The second change also switches to the boss
 * BGM. currentPhase indexes phaseGameObjectList, so the list needs at least three entries.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// ボス
/// </summary>
public class StageElementAttributeBoss : StageElementAttributeAbstract
{
	/// <summary>
	/// Starts at 0; only CheckChangePhase advances it, one step at a time, up to 2.
	/// </summary>
	private int currentPhase;

	[SerializeField]
	private List<GameObject> phaseGameObjectList = new List<GameObject>();

	private StageElementBase stageElementBase;
	
	/// <summary>
	/// Loaded once in Awake and instantiated at the prefab's own transform on each phase change.
	/// </summary>
	private Object effectResource0;
	private Object effectResource1;

	private void Awake()
	{
		this.stageElementBase = this.GetComponent<StageElementBase>();
		if (this.stageElementBase != null)
		{
			Debug.Log("BossLife:" + this.stageElementBase.life);
		}
		if (effectResource0 == null)
		{
			effectResource0 = Resources.Load(ResourcePath.Effects() + "EffectOneShotChar0");
		}
		if (effectResource1 == null)
		{
			effectResource1 = Resources.Load(ResourcePath.Effects() + "EffectOneShotChar1");
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		CheckChangePhase();
	}

	/// <summary>
	/// Checked every frame: phase 0 ends at life 7000 or below and phase 1 at 4000 or below; phase
	/// 2 has no further change.
	/// </summary>
	private void CheckChangePhase()
	{
		// ボスのフェイズチェンジ 
		if (currentPhase == 0 && this.stageElementBase.life <= 7000)
		{
			// 衝突しているバレットを削除して回る
			List<Bullet> shootingBulletList = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBulletList();
			// Queues every shooting bullet for destruction, not only the ones touching the boss.
			foreach (var bullet in shootingBulletList)
			{
				SingletonMonoBehaviour<BulletManager>.Instance.AddDestroyReserveList(bullet.gameObject);
			}

			// Clamps life to the threshold: a hit taking life from 7200 to 6800 leaves it at 7000.
			stageElementBase.life = 7000; // 位置を合わせるためにライフもセットする
			Instantiate(effectResource0);
			GameSound.PlaySE(GameSound.SE.SkillExecute);
			GameSound.PlaySE(GameSound.SE.CharChangePhase);

			ChangePhase( currentPhase + 1 );
			// GameObject.Find runs on each phase change and needs an object named StageBackground
			// with a SpriteRenderer.
			GameObject.Find("StageBackground").GetComponent<SpriteRenderer>().color = new Color(1f, 0.75f, 0.75f);
		}
		else if (currentPhase == 1 && this.stageElementBase.life <= 4000)
		{
			// 衝突しているバレットを削除して回る
			List<Bullet> shootingBulletList = SingletonMonoBehaviour<BulletManager>.Instance.GetShootingBulletList();
			foreach (var bullet in shootingBulletList)
			{
				SingletonMonoBehaviour<BulletManager>.Instance.AddDestroyReserveList(bullet.gameObject);
			}

			// Sets life to 5000 after the 4000 threshold, so for example 3900 becomes 5000.
			stageElementBase.life = 5000; // 位置を合わせるためにライフもセットする
			
			Instantiate(effectResource1);
			GameSound.PlaySE(GameSound.SE.SkillExecute);
			GameSound.PlaySE(GameSound.SE.CharChangePhase);
			
			ChangePhase( currentPhase + 1 );
			GameObject.Find("StageBackground").GetComponent<SpriteRenderer>().color = new Color(1f, 0.2f, 0.2f);

			// ボスBGMに変更
			SingletonMonoBehaviour<SoundManager>.Instance.StopBGMImmediately();
			GameSound.PlayBGM(GameSound.BGM.StageBoss);
		}
	}

	private void ChangePhase(int newPhase)
	{
		// Deactivates the current phase object before activating the next one, then records the
		// new index.
		phaseGameObjectList[currentPhase].SetActive(false);
		phaseGameObjectList[newPhase].SetActive(true);
		this.currentPhase = newPhase;
	}

	/// <summary>
	/// Plays the hit sound only for Bullet collisions; life is not changed here.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D opponent)
	{
		if (opponent.gameObject.GetComponent<Bullet>())
		{
			GameSound.PlaySE(GameSound.SE.CharHit);
		}
	}
}
