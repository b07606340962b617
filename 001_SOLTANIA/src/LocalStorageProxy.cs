/*
 * Builds cache folder and file paths under the device documents path and reads, writes and deletes
 * the cache files there.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using JsonFx.Json;

public class LocalStorageProxy : PureMVC.Patterns.Proxy
{
	public LocalStorageProxy(string name) : base(name)
	{

	}

	public string CacheFileDir (string cacheType = "")
	{
		// Creates the folder when it is missing. For cacheType "menu" the result ends in
		// "/cache/menu/", and CacheFilePath then appends, for example, "v2.json".
		string dir = PrideRo.Utils.GetMobileDeviceDocumentsPath() + "/cache/" + cacheType + "/";
		if (!Directory.Exists (dir)) {
			Directory.CreateDirectory (dir);
		}
		return dir;
	}

	public string CacheFilePath (string cacheType = "" ,string fileCacheBreaker = "" )
	{
			string filepath = CacheFileDir (cacheType) + fileCacheBreaker + ".json";
			return filepath;
	}

	public bool CacheFileExists (string filePath)
	{
		return File.Exists (filePath);
	}

	//write or overwrite the file
	public bool WriteToCacheFile(string cacheType, string filePath, string fileContent)
	{
		
		try {
			// false opens the file for overwrite, not append. Any exception is logged and makes
			// the method return false.
			using (StreamWriter sw =  new StreamWriter(filePath, false ,Encoding.Default)) {
				sw.Write(fileContent);
				sw.Close();
			}
			return true;
		} catch (Exception e) {
			HDebug.Log(e.StackTrace);
			return false;
		}
	}

    public void deleteFile(string filePath)
    {
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

	/// <summary>
	/// Deletes only the files directly in the folder; subfolders stay. Returns false and logs on
	/// failure.
	/// </summary>
	public bool CleanCacheDir (string cacheDir)
	{
		try {
			string[] files = Directory.GetFiles (cacheDir);
			foreach (string file in files) {
				File.Delete (file);
			}
			return true;
		} catch (Exception e) {
			HDebug.Log(e.StackTrace);
			return false;
		}
	}

	protected string ReadFromCacheFile(string pathName)
	{
		string content = null;
		// Returns null for a null or empty path. Otherwise File.ReadAllText throws when the file
		// is missing.
		if (string.IsNullOrEmpty (pathName)) {
			return content;
		}
		content = File.ReadAllText (pathName);
		return content;
	}
		
}
