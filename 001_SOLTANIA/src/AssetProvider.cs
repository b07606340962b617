/*
 * Keeps up to a number of assets downloaded from asset bundles (the bundle's main asset), by url
 * and version. A request for a kept asset is answered at once, one still loading waits for it,
 * others start a download (through Unity's cache). When more are kept than the capacity, the
 * least recently requested ones that have finished loading are released. A failed download
 * answers null and is not kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class AssetProvider<T> where T : UnityEngine.Object
{
	class Entry
	{
		public AssetBundle bundle;
		public T asset;
		public bool loading = true;
		public List<Action<T>> waiting = new List<Action<T>>();
	}

	private int capacity;
	private Dictionary<string, Entry> entries = new Dictionary<string, Entry>();
	private List<string> order = new List<string>();	// least recently requested first

	public AssetProvider(int capacity)
	{
		this.capacity = capacity;
	}

	public void Request(string url, int version, Action<T> action)
	{
		string key = url + "#" + version;
		Entry e;
		if (entries.TryGetValue(key, out e))
		{
			order.Remove(key);
			order.Add(key);
			if (e.loading)
			{
				if (action != null)
					e.waiting.Add(action);
			}
			else if (action != null)
			{
				action(e.asset);
			}
			return;
		}
		e = new Entry();
		if (action != null)
			e.waiting.Add(action);
		entries[key] = e;
		order.Add(key);
		Trim();
		Coroutines.Run(Load(url, version, key, e));
	}

	public void Release(string url, int version, bool releaseResource)
	{
		Remove(url + "#" + version, releaseResource);
	}

	public void Release(bool releaseResource)
	{
		foreach (string key in order.ToArray())
		{
			Remove(key, releaseResource);
		}
	}

	private IEnumerator Load(string url, int version, string key, Entry e)
	{
		while (!Caching.ready)
		{
			yield return null;
		}
		WWW www = WWW.LoadFromCacheOrDownload(url, version);
		yield return www;
		if (www.error == null)
		{
			e.bundle = www.assetBundle;
			if (e.bundle != null)
				e.asset = e.bundle.mainAsset as T;
		}
		else
		{
			HDebug.Log("AssetProvider " + url + ": " + www.error);
		}
		www.Dispose();
		e.loading = false;

		Entry kept;
		if (!entries.TryGetValue(key, out kept) || kept != e)
		{
			// Released while loading.
			Unload(e, true);
		}
		else if (e.asset == null)
		{
			Remove(key, true);
		}
		List<Action<T>> waiting = e.waiting;
		e.waiting = new List<Action<T>>();
		foreach (Action<T> action in waiting)
		{
			action(e.asset);
		}
		Trim();
	}

	private void Trim()
	{
		for (int i = 0; i < order.Count && order.Count > capacity; )
		{
			if (entries[order[i]].loading)
				i++;
			else
				Remove(order[i], true);
		}
	}

	private void Remove(string key, bool releaseResource)
	{
		Entry e;
		if (!entries.TryGetValue(key, out e))
			return;
		entries.Remove(key);
		order.Remove(key);
		if (!e.loading)
			Unload(e, releaseResource);
	}

	private static void Unload(Entry e, bool releaseResource)
	{
		if (e.bundle != null)
		{
			e.bundle.Unload(releaseResource);
			e.bundle = null;
		}
		if (releaseResource)
			e.asset = null;
	}
}
