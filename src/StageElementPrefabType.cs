/// <summary>
/// ステージデータのテキストで使うブロックの種類. The numbers are the first column of a stage data line,
/// as StageMaking writes it.
/// </summary>
public enum StageElementPrefabType
{
	BlockCircleRed = 0,
	BlockCircleBlue = 1,
	BlockBoxRed = 2,
	BlockBoxBlue = 3,
	BlockFanRed = 4,
	BlockFanBlue = 5,
}
