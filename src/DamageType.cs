/// <summary>
/// ダメージの種類.
/// </summary>
public enum DamageType
{
	NotSet,		///< 未設定
	Attack,		///< 弾の攻撃
	Bomb,		///< 爆発
	Dynamite,	///< ダイナマイト
}
