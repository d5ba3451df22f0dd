/// <summary>
/// ステージのクリア条件の種類. The numbers are the stageType column of the master data and the
/// number in the clear target image name (clear_target_type_N).
/// </summary>
public enum StageType
{
	Key = 1,		///< 全てのカギを回収
	Lamp = 2,		///< 全てのランプを点灯
	Capsule = 3,	///< 戦線メンバー救出
	Prison = 4,		///< 檻を破壊
	Boss = 5,		///< ボス討伐
}
