using System;

using Ionic.Zip;
using Ionic.Zlib;

using UnityEngine;

/// <summary>
/// Stateless helpers. Gzip and UnGzip never throw: a failure is logged and returned as an empty
/// result, so callers must treat empty output as an error.
/// </summary>
[Serializable]
public struct EncDecUtil
{
	/// <summary>
	/// ペイロードを圧縮
	/// </summary>
	/// <returns>The gzip.</returns>
	/// <param name="data">圧縮対象文字列</param>
	public static byte[] Gzip (string data)
	{
		// An empty array, not null, is what callers get when compression fails.
		byte[] retVal = new byte[0];
		try {
			retVal = ZlibStream.CompressString (data);
		} catch (Exception e) {
			Debug.Log ("Exception: " + e);
		}
		
		return retVal;
	}
	
	/// <summary>
	/// ペイロードを伸長
	/// </summary>
	/// <returns>The un gzip.</returns>
	/// <param name="data">伸長対象データ</param>
	public static string UnGzip (byte[] data)
	{
		string retVal = string.Empty;
		try {
			retVal = ZlibStream.UncompressString (data);

		} catch (Exception e) {
			Debug.Log ("Exception: " + e);
		}
		return retVal;
	}
	
	/// <summary>
	/// XORアルゴリズムでデータを暗号化・複合するメソッド
	/// </summary>
	/// <returns>The XOR.</returns>
	/// <param name="data">暗号化対象</param>
	/// <param name="key">キー</param>
	public static byte[] XOR (byte[] data, string key)
	{
		// The key repeats cyclically, so with a 3-character key the 4th byte uses key[0] again.
		// Only the low 8 bits of each char take effect, and applying the same key twice restores
		// the input.
		byte[] retVal = new byte[data.Length];

		int j = 0;

		for (int i = 0; i < data.Length; i++) {
			retVal [i] = (byte)(data [i] ^ key [j]);

			if (j < key.Length - 1) {
				j++;
			} else {
				j = 0;
			}
		}

		return retVal;
	}
}
