// Part of the stand-in for the game's HTTP API server: the wire codec (knparam in, encrypted reply out).
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer;

public static class Codec
{
	public const string RequestDigestKey = "REQUEST_DIGEST_KEY_PLACEHOLDER";
	public const string RequestEncryptKey = "REQUEST_ENCRYPT_KEY_PLACEHOLDER";
	public const string ResponseEncryptKey = "RESPONSE_ENCRYPT_KEY_PLACEHOLDER";

	public static byte[] Xor (byte[] data, string key)
	{
		var result = new byte[data.Length];
		for (int i = 0; i < data.Length; i++)
			result[i] = (byte)(data[i] ^ key[i % key.Length]);
		return result;
	}

	public static byte[] Zlib (string text)
	{
		using var output = new MemoryStream();
		using (var z = new ZLibStream(output, CompressionLevel.Optimal))
			z.Write(Encoding.UTF8.GetBytes(text));
		return output.ToArray();
	}

	public static string Unzlib (byte[] data)
	{
		using var z = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress);
		using var reader = new StreamReader(z, Encoding.UTF8);
		return reader.ReadToEnd();
	}

	public static string Digest (string dataJson)
	{
		return Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.ASCII.GetBytes(RequestDigestKey), Encoding.UTF8.GetBytes(dataJson)));
	}

	/// <summary>knparam -> the checked "data" object {api, app_ver, data_ver, time, params}. Throws InvalidDataException when it cannot be read or the digest is wrong.</summary>
	public static JsonElement DecodeRequest (string knparam)
	{
		if (string.IsNullOrEmpty(knparam))
			throw new InvalidDataException("knparam missing");
		try {
			// a '+' that was not form-escaped arrives as a space
			string text = Unzlib(Xor(Convert.FromBase64String(knparam.Trim().Replace(' ', '+')), RequestEncryptKey));
			using var doc = JsonDocument.Parse(text);
			var data = doc.RootElement.GetProperty("data");
			if (doc.RootElement.GetProperty("digest").GetString() != Digest(data.GetRawText()))
				throw new InvalidDataException("bad digest");
			return data.Clone();
		} catch (InvalidDataException) {
			throw;
		} catch (Exception e) {
			throw new InvalidDataException("undecodable request: " + e.Message, e);
		}
	}

	public static string EncodeResponse (string json)
	{
		return Convert.ToBase64String(Xor(Zlib(json), ResponseEncryptKey));
	}
}
