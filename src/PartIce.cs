/*
 * Models an ice part whose life starts at 2000 or 1000, depending on the state set in the
 * inspector. After each hit, the base class subtracts the damage and purges the part at zero or
 * below. CheckState then moves Max to Crash once life is at or below 1000, spawning a crack
 * effect, playing a sound and switching to the crash sprite or material. Purging plays its own
 * effect and sound before the base purge runs.
 */
using UnityEngine;

/// <summary>
/// 氷。ダメージでヒビが入り、ライフが尽きると壊れる。
/// </summary>
public class PartIce : StageElementPartAbstract
{
	public State iceState;
	const int iceMaxLife = 2000;
	const int iceCrashLife = 1000;
	
	public Sprite maxSprite;
	public Sprite crashSprite;

	public Material maxMaterial;
	public Material crashMaterial;


	public enum State
	{
		Max,
		Crash
	}


	protected override void Awake()
	{
		// The base Awake must run first so that partGameObject exists before ChangeDisplay swaps
		// its look.
		base.Awake();

		if(iceState == State.Max){
			life = iceMaxLife;
		}
		else if( iceState == State.Crash ){
			life = iceCrashLife;
		}
		
		ChangeDisplay(iceState);
	}

	public override void OnReceiveDamage(int damage, DamageType damageType)
	{
		// Life is reduced here, and Purge may be called, before CheckState reads the new value.
		base.OnReceiveDamage(damage, damageType);

		CheckState();
	}

	

	/// <summary>
	///　ステートを更新する
	/// </summary>
	void CheckState()
	{
		//変更前のメモ
		var oldState = iceState;

		//IceStateを更新する
		if(life <= iceCrashLife){
			// State only moves toward Crash; nothing here sets it back to Max. For example, 2000
			// life taking 1200 damage leaves 800, which is at or below 1000, so the ice cracks.
			iceState = State.Crash;
		}

		//Maxで、氷の最大hpを餌ったら
		//ヒビが入るエフェクト再生
		if( oldState == State.Max && iceState == State.Crash )
		{
			var pos = this.transform.position;
			Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotBreakIce"), pos, Quaternion.identity);

            GameSound.PlaySE(GameSound.SE.IceMax);
			
			ChangeDisplay(State.Crash);
		}
	}

	/// <summary>
	/// 状態にそって、ステートに切替
	/// </summary>
	/// <param name="state">State.Max / State.Crash</param>
	void ChangeDisplay(State state)
	{
		if( isCreatePartMesh ){
			ChangeIceMaterial(state);
		}
		else{
			ChangeIceSprite(state);
		}
	}

	/// <summary>
	/// 氷のスプライトを切り替える
	/// </summary>
	void ChangeIceSprite(State state)
	{
		if( partGameObject )
		{
			Sprite newSprite = null;
			// The choice reads the iceState field, not the state argument; at both call sites the
			// two hold the same value.
			if (iceState == State.Max) {
				newSprite = maxSprite;
			} else if (iceState == State.Crash) {
				newSprite = crashSprite;
			}
			
			if (newSprite) {
				ChangeSprite(newSprite);
			}
		}
	}

	/// <summary>
	/// 氷のマテリアルを切り替える
	/// </summary>
	void ChangeIceMaterial(State state)
	{
		if( partGameObject )
		{
			Material newMaterial = null;
			if (iceState == State.Max) {
				newMaterial = maxMaterial;
			} else if (iceState == State.Crash) {
				newMaterial = crashMaterial;
			}
			
			if (newMaterial) {
				ChangeMaterial(newMaterial);
			}
		}
	}

	protected override void OnCollisionEnter2D(Collision2D opponent)
	{
		base.OnCollisionEnter2D(opponent);
	}


	public override void Purge()
	{
        var pos = this.transform.position;
        Instantiate(Resources.Load(ResourcePath.Effects() + "EffectOneShotPurgeIce"), pos, Quaternion.identity);

        GameSound.PlaySE(GameSound.SE.IceCrash);
		
		base.Purge();
	}
}
