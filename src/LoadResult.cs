/*
 * Carries the outcome of one save-file load: a status code, the save type that was asked for and
 * the loaded key-value map. SaveData fills it in, and Save writes its map back to that type's
 * file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * @brief   SaveDataにおけるLoad()の戻り値を格納するクラス.
 */
public class LoadResult
{
	/**
	 * @brief   戻り値判定タイプ.
	 */
	public enum Type
    {
        /// <summary>
        /// Marks a result that has not been filled in yet; SaveData.LoadFile replaces it straight
        /// away.
        /// </summary>
        Non = -1,

        Succeeded = 1,      ///< 成功
        NotFoundFile,       ///< ファイルが見つからない
        NotFoundKey,        ///< 指定したキーがセーブファイルデータの中には見つからない
        EmptyPath,          ///< Loadする際のpathが空の場合のエラー
    }

    public Type type;
    public SaveData.Type saveDataType;
    public Dictionary<string, System.Object> data;

    public LoadResult()
    {
        type = Type.Non;
        saveDataType = SaveData.Type.Non;
        data = null;
    }

	/**
	 * @brief   キーからデータ取得( もし不要なキーを渡されたらエラーになるかもしれない )
	 */
	public System.Object GetValue(string key)
    {
        // Needs data to be non-null, which LoadFile guarantees only when type is Succeeded or
        // NotFoundKey. A key that is not present gives null instead of throwing.
        if (data.ContainsKey(key))
        {
            return data[key];
        }

        return null;
    }
}
