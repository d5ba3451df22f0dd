/// <summary>
/// アイテムの種類.
/// </summary>
public enum ItemType
{
	/// <summary>
	/// Members count from 0 in this order, so inserting one shifts all after it.
	/// </summary>
	MaxBullet,		///< 弾数アップ
	SkillPlus,		///< スキル回数アップ
	TrophyPlus,		///< トロフィー
	FlameBullet,	///< 火炎弾
	Dynamite,		///< ダイナマイト
}
