using System;
using UnityEngine;

/// <summary>
/// Unityに埋め込まれているパスを
/// 列挙体から取得できるようにまとめたクラス.
/// </summary>
public static class UnityPath
{

	/// <summary>
	/// パスの種別.
	/// </summary>
	public enum Type
	{
		Data,
		PersistentData,
		StreamingAssets,
		TemporaryCache,
	}

	/// <summary>
	/// 種別を指定すると
	/// 対応するパスを返す.
	/// </summary>
	public static string GetPath(Type pathType)
	{
		// Each case returns the matching Application path unchanged.
		switch (pathType)
		{
		case Type.Data: return DataPath();
		case Type.PersistentData: return PersistentDataPath();
		case Type.StreamingAssets: return StreamingAssetsPath();
		case Type.TemporaryCache: return TemporaryCachePath();
		// Reached only for values cast to Type outside its four members. It logs an error and
		// returns an empty string instead of throwing.
		default:
			Debug.LogError("存在しないUnityPath.Type");
			return string.Empty;
		}
	}

	/// <summary>
	/// Data のパスを取得する
	/// </summary>
	public static string DataPath()
	{
		return Application.dataPath;
	}

	/// <summary>
	/// PersistentData のパスを取得する
	/// </summary>
	public static string PersistentDataPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// StreamingAssets のパスを取得する
	/// </summary>
	public static string StreamingAssetsPath()
	{
		return Application.streamingAssetsPath;
	}

	/// <summary>
	/// TemporaryCache のパスを取得する
	/// </summary>
	public static string TemporaryCachePath()
	{
		return Application.temporaryCachePath;
	}
}
