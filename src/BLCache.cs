using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Texts and textures cached as files under persistentDataPath, one file per key; a file is
/// expired once it is older than the given seconds.
/// </summary>
public class BLCache
{
	private static string pathForKey(string key) {
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(key));
		return Application.persistentDataPath + "/BLCache_" + BitConverter.ToString(hash).Replace("-", string.Empty);
	}

	public static void cacheTexts(string texts, string key) {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(pathForKey(key), texts);
	}

	public static string textsForKey(string key) {
		string path = pathForKey(key);
		return File.Exists(path) ? File.ReadAllText(path) : null;
	}

	public static bool isFileExpired(string key, double seconds) {
		string path = pathForKey(key);
		return !File.Exists(path) || (DateTime.Now - File.GetLastWriteTime(path)).TotalSeconds > seconds;
	}

	public static void cacheTexture(Texture2D texture, string key) {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(pathForKey(key), texture.EncodeToPNG());
	}

	public static Texture2D textureForKey(string key, int width, int height) {
		if (isFileExpired(key, BLConstants.CACHE_EXPIRED_SECONDS)) {
			return null;
		}
		Texture2D texture = new Texture2D(width, height);
		texture.LoadImage(File.ReadAllBytes(pathForKey(key)));
		return texture;
	}
}
