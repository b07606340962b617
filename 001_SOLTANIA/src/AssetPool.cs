/*
 * Holds one lazily created set of asset providers: twelve texture providers and one object
 * provider, each addressed by the integer value of its pool id enum. Requests and releases are
 * forwarded to the provider at that index. Methods that take a single id ignore ids at or beyond
 * the enum's MAX.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetPool
{
    private static AssetPool _instance;
    private List<TextureProvider> mPools;
    private List<ObjectProvider> oPools;

    /// <summary>
    /// A provider's position in the list is its pool id, so the order here must follow the
    /// AssetPoolId values; each provider gets its own constructor argument.
    /// </summary>
    private AssetPool()
    {
        mPools = new List<TextureProvider>();
        mPools.Add(new TextureProvider(30));
        mPools.Add(new TextureProvider(3));
        mPools.Add(new TextureProvider(100));
        mPools.Add(new TextureProvider(12));
        mPools.Add(new TextureProvider(2));
        mPools.Add(new TextureProvider(2));
        mPools.Add(new TextureProvider(2));
        mPools.Add(new TextureProvider(140));
        mPools.Add(new TextureProvider(20));
        mPools.Add(new TextureProvider(50));
        mPools.Add(new TextureProvider(20));
        mPools.Add(new TextureProvider(8));

        oPools = new List<ObjectProvider>();
        oPools.Add(new ObjectProvider(20));
    }
    
    public static AssetPool Instance
    {
        // Created on first access and reused afterwards.
        get { return _instance ?? (_instance = new AssetPool());  }
    }

    public int MAXPOOL
    {
        get { return mPools.Count; }
    }

    public int MAXOBJPOOL
    {
        get { return oPools.Count; }
    }

    public void GetAsset(string url, int version, Action<Texture> action,
        AssetPoolId poolId = AssetPoolId.DEFAULT)
    {
        // An id at or above MAX is dropped without calling the action.
        if (poolId < AssetPoolId.MAX)
        {
            int pid = (int)poolId;
            mPools[pid].Request(url, version, action);
        }
    }

    public void GetAsset(string url, int version, Action<GameObject> action,
        AssetObjectPoolId poolId = AssetObjectPoolId.DEFAULT)
    {
        if (poolId < AssetObjectPoolId.MAX)
        {
            int pid = (int) poolId;
            oPools[pid].Request(url, version, action);
        }
    }

    public void Release(AssetPoolId poolId, string url, int version, bool releaseResource = true)
    {
        if (poolId < AssetPoolId.MAX)
        {
            int pid = (int)poolId;
            mPools[pid].Release(url, version, releaseResource);
        }
    }

    public void Release(AssetObjectPoolId poolId, string url, int version, bool releaseResource)
    {
        if (poolId < AssetObjectPoolId.MAX)
        {
            int pid = (int)poolId;
            oPools[pid].Release(url, version, releaseResource);
        }
    }

    /// <summary>
    /// Loops up to each enum's MAX value, so MAX must not exceed the number of providers built in
    /// the constructor.
    /// </summary>
    public void Release()
    {
        for (int i = 0, max = (int)AssetPoolId.MAX; i < max; i++)
        {
            mPools[i].Release(true);
        }

        for (int i = 0, max = (int)AssetObjectPoolId.MAX; i < max; i++)
        {
            oPools[i].Release(true);
        }
    }

    public void Release(AssetPoolId poolId)
    {
        if (poolId < AssetPoolId.MAX)
        {
            int pid = (int)poolId;
            mPools[pid].Release(true);
        }
    }

    public void Release(AssetObjectPoolId poolId)
    {
        if (poolId < AssetObjectPoolId.MAX)
        {
            int pid = (int)poolId;
            oPools[pid].Release(true);
        }
    }

    public void DestroyObjectAsset(GameObject go)
    {
        if (go != null)
        {
            // DestroyImmediate removes the object right away instead of at the end of the frame.
            UnityEngine.Object.DestroyImmediate(go);
            go = null;
        }
    }
}
