/*
 * Downloads lists of asset bundles into Unity's cache ahead of use (over-the-air resources), one
 * after the other, on a hidden object kept across scenes. The callback gets, for each bundle,
 * 0 when it was already cached and skipped, 1 when it was loaded, 2 when the download failed;
 * then once more (0) when the list is done, which OTADownloadingView waits for to move on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OTAResourceManager : MonoBehaviour
{
	private static OTAResourceManager _instance;

	public static OTAResourceManager Instance()
	{
		if (_instance == null)
		{
			GameObject go = new GameObject("OTAResourceManager");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<OTAResourceManager>();
		}
		return _instance;
	}

	public void BeginDownloadAndCache(List<OTABundleVO> list, Action<int> callBack, bool bCache)
	{
		StartCoroutine(DownloadAndCache(list, callBack, bCache));
	}

	/// <summary>
	/// With bCache, bundles already in the cache are skipped; otherwise each is loaded (from the
	/// cache when there) and unloaded again.
	/// </summary>
	public IEnumerator DownloadAndCache(List<OTABundleVO> list, Action<int> callBack, bool bCache)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		foreach (OTABundleVO vo in list)
		{
			int state = 0;
			if (!bCache || !Caching.IsVersionCached(vo.url, vo.version))
			{
				WWW www = WWW.LoadFromCacheOrDownload(vo.url, vo.version);
				yield return www;
				if (www.error == null)
				{
					state = 1;
					if (www.assetBundle != null)
						www.assetBundle.Unload(true);
				}
				else
				{
					state = 2;
					HDebug.Log("OTA download " + vo.url + ": " + www.error);
				}
				www.Dispose();
			}
			if (callBack != null)
				callBack(state);
		}
		if (callBack != null)
			callBack(0);
	}
}
