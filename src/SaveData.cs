/*
 * Reads and writes save files as string-keyed object maps through JsonSerializer, one file per
 * save type. Every entry point first turns the type into a file name with TypeToPath, and Non or
 * any unmapped value gives an empty name. LoadFile and LoadFileKey wrap the map in a LoadResult
 * with a status. Save writes that map back to the type it came from, so a typical cycle is load,
 * edit data, then save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZENVARIA;

/**
 * @brief   SaveDataクラス.
 */
public static class SaveData
{
	/**
	 * @brief   セーブデータファイル名定義.
	 */
	public static class Key
    {
        public const string LAST_SELECTED_CHARACTER_ID = "LastSelectedCharacterId";
        public const string LAST_SELECTED_STAGE_ID     = "LastSelectedStageId";
        public const string USER_UNIQUE_ID             = "UserUniqueId";
        public const string USER_DISPLAY_ID            = "UserDisplayId";
        public const string USER_TUTORIAL_END          = "UserTutorialEnd";
        public const string USER_USE_ITEM_STAGE_ID                = "UserUseItemStageId";
        public const string USER_USE_ITEM_COUNT_FLAME_BULLET      = "UserUseItemCountFlameBullet";
        public const string USER_USE_ITEM_COUNT_DYNAMITE          = "UserUseItemCountDynamite";
        public const string PGP_CONSUME        = "PGP_Consume";
        public const string PGP_GRANT          = "PGP_Grant";
        public const string PGP_PURCHASE_DATA  = "PGP_PurchaseData";
        public const string PGP_SIGNATURE      = "PGP_Signature";
        public const string PGP_PRODUCT_ID     = "PGP_ProductId";
        public const string PGP_PRICE          = "PGP_Price";
        public const string PAS_GRANT          = "PAS_Grant";
        public const string PAS_RECEIPT        = "PAS_Receipt"; 
        public const string PAS_PRODUCT_ID     = "PAS_ProductId";
        public const string PAS_PRICE          = "PAS_Price";
        public const string CBGM_USE           = "CBGM_USE";
        /// <summary>
        /// Prefix of the numbered keys below: CBGM_BASE plus 0 equals CBGM_0, and so on up to 6.
        /// </summary>
        public const string CBGM_BASE          = "CBGM_";
        public const string CBGM_0             = "CBGM_0"; 
        public const string CBGM_1             = "CBGM_1";
        public const string CBGM_2             = "CBGM_2";
        public const string CBGM_3             = "CBGM_3";
        public const string CBGM_4             = "CBGM_4";
        public const string CBGM_5             = "CBGM_5";
        public const string CBGM_6             = "CBGM_6";
        public const string NEWS_ID_ARRAY      = "NEWS_ID_ARRAY";
        public const string NEWS_REDISPLAY_TIME_ARRAY      = "NEWS_REDISPLAY_TIME_ARRAY";
        public const string PA_AGREE           = "PA_AGREE";
    }

	/**
	 * @brief   セーブデータのタイプ.
	 */
	public enum Type
    {
        /// <summary>
        /// Non has no file name, so loading or saving with it fails the path check.
        /// </summary>
        Non = -1,

        Temp,                           ///< 一時データ
        User,                           ///< ユーザー
        PurchaseGooglePlay,             ///< 購入データ(GooglePlay版の場合の専用セーブファイルとなる)
        PurchaseAppStore,               ///< 購入データ(AppStore版の場合の専用セーブファイルとなる)
        CustomBGM,                      ///< カスタムBGM使用
        News,                           ///< お知らせ情報の表示判定解決用
        PurchaseAgree,                  ///< 課金規約をチェックしたか判定セーブ用
    };

	/**
	 * @brief   セーブデータタイプをファイルパスに変換する.
	 * @return  ファイルパス.
	 */
	private static string TypeToPath(Type type)
    {
        // Stays empty for Non and for unknown values; every caller treats an empty result as an
        // error.
        string path = string.Empty;

        switch (type)
        {
        case Type.Temp:                     path = "temp";                      break;
        case Type.User:                     path = "user";                      break;
        case Type.PurchaseGooglePlay:       path = "purchasegoogleplay";        break;
        case Type.PurchaseAppStore:         path = "purchaseappstore";          break;
        case Type.CustomBGM:                path = "custombgm";                 break;
        case Type.News:                     path = "news";                      break;
        case Type.PurchaseAgree:            path = "purchaseagree";             break;
        default:                            path = string.Empty;                break;
        }

        return path ;
    }

	/**
	 * @brief   Dictionary形式のハッシュリストをセーブデータファイルに書き込み保存を行う.( 直接保存 )
	 */
	public static void SaveBasic(Dictionary<string, System.Object> dic, Type type)
    {
        string path = TypeToPath(type);

        // Logs the error and writes nothing when the type has no file name.
        if (path.Equals(string.Empty))
        {
            Debug.LogError("path is empty.   SaveData.Save()");
            return;
        }

        JsonSerializer.Save(dic, path);
    }

	/**
	 * @brief   Dictionary形式のハッシュリストをセーブデータファイルに書き込み保存を行う.( 読み込み関数から込みの返却値を使用して保存 )
	 */
	public static void Save(LoadResult loadResult)
    {
        // The map goes back to the file of the type it was loaded from. A NotFoundKey result still
        // holds its map, so it can be saved after the key is added.
        SaveBasic(loadResult.data, loadResult.saveDataType);
    }

	/**
	 * @brief   セーブデータファイルからセーブデータ取得する.( 直接保存 )
	 */
	public static Dictionary<string, System.Object> LoadBasic(Type type)
    {
        string path = TypeToPath(type);

        if (path.Equals(string.Empty))
        {
            Debug.LogError("path is empty.   SaveData.Load()");
        }

        // Returns whatever JsonSerializer.Load gives, with no status. Use LoadFile to tell a
        // missing file apart from a success.
        return JsonSerializer.Load(path);
    }

	/**
	 * @brief   セーブデータファイルからセーブデータ取得する.( ファイル単位で判定 )
	 */
	public static LoadResult LoadFile(Type type)
    {
        LoadResult loadResult = new LoadResult();

        loadResult.saveDataType = type;
        // NotFoundFile is the default, so a null map from Load is reported as a missing file
        // without any further check.
        loadResult.type = LoadResult.Type.NotFoundFile;

        string path = TypeToPath(type);

        if (path.Equals(string.Empty))
        {
            Debug.LogError("path is empty.   SaveData.Load()");
            // Returns before any read happens, with data left null.
            loadResult.type = LoadResult.Type.EmptyPath;
            return loadResult;
        }

        loadResult.data = JsonSerializer.Load(path);

        // Any non-null map counts as success, even an empty one.
        if (loadResult.data != null)
        {
            loadResult.type = LoadResult.Type.Succeeded;
        }

        return loadResult;
    }

	/**
	 * @brief   セーブデータファイルからセーブデータ取得する.
	 * @param   type	セーブデータのタイプ.
	 * @param   key		セーブデータファイルの構造によっては細かいキー単位で管理したい場合に使用する.
	 */
	public static LoadResult LoadFileKey(Type type, string key)
    {
        LoadResult loadResult = LoadFile(type);

        // The key is checked only after a successful load; NotFoundFile and EmptyPath keep their
        // earlier status.
        if (loadResult.type == LoadResult.Type.Succeeded)
        {
            if (! loadResult.data.ContainsKey(key))
            {
                // data is kept, so the caller can add the key and pass this result to Save.
                loadResult.type = LoadResult.Type.NotFoundKey;
            }
        }

        return loadResult;
    }
}
