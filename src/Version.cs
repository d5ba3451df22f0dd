using UnityEngine;

/// <summary>
/// Version values shown to the user and used as the app's internal number.
/// </summary>
public static class Version
{
    /// <summary>
    /// ユーザ表示用バージョン
    /// </summary>
    public const string display = "1.0.4";

    /// <summary>
    /// アプリの内部識別番号
    /// デバッグビルドでは常にマスタデータが更新されるようバージョン番号を変更している
    /// ※注意！自動化ビルド（BuildPlayerTool）で上書きされる
    /// ※注意！Androidビルド（AndroidBuilder）で上書きされる
    /// </summary>
    public const int app = 4;
    
    /// <summary>
    /// ビルドバージョンを表示ようの文字列を作成する
    /// </summary>
    /// <returns>バージョン</returns>
    public static string GetDisplayVersion()
    {
        // Debug builds append the internal number, e.g. "1.0.4(debug) APP:4".
        if(MyDebug.IsDebug()){
            return Version.display + "(debug)" + " APP:" + Version.app;
        }
        return Version.display;
    }
}
