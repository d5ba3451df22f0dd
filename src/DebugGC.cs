/*
 * Debug buttons force a garbage collection, unload unused assets, or load StartScene directly.
 */
using UnityEngine;

/// <summary>
/// デバッグでGCを呼びたいときのオブジェクト。
/// </summary>
public class DebugGC : MonoBehaviour
{
    //ガベージコレクター
    //メモリを即座に回収します。
    public void GC()
    {
        System.GC.Collect();
    }

    //最新には不要と思われるが、UnityEngine.Resources.UnloadUnusedAssetsもあります。
    //必ずここで呼ばないといけないわけではないと思われる。
    public void UnloadUnusedAssets()
    {
        UnityEngine.Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Loads StartScene without a fade, replacing the current scene.
    /// </summary>
    public void GoTitle()
    {
        // 基本的にFadeは使用しません。
        Application.LoadLevel("StartScene");
    }

}
