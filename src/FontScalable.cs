using UnityEngine;

/// <summary>
/// flamework内で使える、Editor上で見やすくするためのスクリプトです。
/// フォントサイズを設定する前に exeecuteInEditMode します。
/// 文字サイズを大きく、文字間隔は小さくおさえると PlayMode 時のカクツキがおさまります。
/// (文字サイズ12で間隔1.28がTextMeshのデフォルト設定→フォントサイズ6、文字間1を推奨します)
/// Editor の Play時、 TextMesh のサイズが scale ではなく font size で調整したり、
/// 文字間隔が小さすぎたりすると、なぜかすんごくカクツクのです。
/// </summary>
[ExecuteInEditMode]
public class FontScalable : MonoBehaviour {
	private TextMesh tetxMesh = null;
	[Range(1, 6)]
	public float fontScale = 1;

	// Use this for initialization
	void Start () {
		tetxMesh = GetComponent<TextMesh> ();
	}

		// Update is called once per frame
	void Update () {
		// At least 1 so the division below never divides by zero.
		int fontSize = Mathf.Max(1, tetxMesh.fontSize);
		tetxMesh.fontSize = fontSize;
		// Keeps fontSize times characterSize at 12.8 times fontScale: fontSize 6 and scale 2 gives
		// about 4.267.
		float oldSize = 12.8f / fontSize;
		tetxMesh.characterSize = oldSize * fontScale;
	}
}
