/// <summary>
/// ステージ要素に付けるマークの種類. The name builds the prefab path Prefabs/Blocks/Marks/Mark + name.
/// </summary>
public enum MarkType
{
	NotSet,	///< 未設定
	Lamp,	///< ランプ
}
