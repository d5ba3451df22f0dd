/// <summary>
/// ステージ要素のアクションの種類. Each member but Null names the StageElementAction class that
/// StageElementActionWrapper creates for it.
/// </summary>
public enum StageElementActionType
{
	Null = 0,
	KillBullet,
	Suicide,
	SuicideDelay,
	ReceiveDamage,
	AddBulletRestCount,
	ChangeColor,
	ChangeSwitchState,
	HideSwitchChangeState,
	HideSwitchChangeStateToHide,
	AddBonusScore,
	AddSkillRestCount,
	GetBonusTrophy,
	FlashingSprite,
	PlaySEIndex0,
	PlaySEIndex1,
	WarpZoneSend,
	SubtrationTurn,
	GameOver,
	ParticleTestExplosion,
	ParticleTestExplosion2,
	BumperMPE,
	FlameMPE,
	BombMPE,
	SkillPlusMPE,
	SaveBulletOPE,
	SmallThunderOPE,
	SkullCPE,
	BulletPlusUIE,
	SkillPlusUIE,
}
