using UnityEngine;

/// <summary>
/// 時間が止まっている時にでも動作するパーティクル.
/// 仕組みがまだ完全理解できないが動く。
/// </summary>
public class UnscaledTimeParticleSystem : MonoBehaviourBase
{
	/// <summary>
	/// Update advances this system by Time.unscaledDeltaTime, with children included and no
	/// restart, so it keeps playing while timeScale is 0.
	/// </summary>
	private ParticleSystem myParticleSystem;

	private void Awake()
	{
		myParticleSystem = GetComponent<ParticleSystem>();
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		//ポーズ中でも動くようにする
		myParticleSystem.Simulate( Time.unscaledDeltaTime, true, false );
	}
}
