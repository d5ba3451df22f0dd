using UnityEngine;

public static class MyDebug
{
	/// <summary>
	/// 開発モード（本番リリース時はfalse）
	/// </summary>
	public const bool Debug = false;

	/// <summary>
	/// Mockモード
	/// </summary>
	public const bool Mock = false;

	/// <summary>
	/// 開発モードかチェック
	/// </summary>
	public static bool IsDebug ()
	{
        return Debug;
	}

	/// <summary>
	/// モックモードかチェック
	/// </summary>
	/// <returns></returns>
	public static bool IsMock ()
	{
		return Mock;
	}
}
