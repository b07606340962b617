/*
 * Loads a named effect asset from the streaming path and instantiates it under this object. The
 * instance is removed again after tick, unless tick is zero or less. Play starts the load and
 * marks the effect live; Stop destroys the instance and clears that mark.
 */
using UnityEngine;

public class EffectObject : MonoBehaviour
{
	private GameObject go;
	public string effectName;
	private bool bLive;
    public int tick = 1500;
    private void Awake()
    {
	
    }
    
    private void Start()
    {
	}
	
	// Update is called once per frame
	private void Update()
    {
	}

	public void Load()
	{
		if(effectName == "shield")
		{
			HDebug.Log("add shield!!!!");
		}

		AssetPool.Instance.GetAsset(MainContainer.BuildTargetPlatform.GetStreamingPath() + effectName + ".unity3d", 1229, new System.Action<GameObject>(OnLoad), AssetObjectPoolId.DEFAULT);
		HDebug.Log("Get Effect Asset:" + MainContainer.BuildTargetPlatform.GetStreamingPath() + effectName + ".unity3d");
	}
	
	public void OnLoad(GameObject t)
	{
		if(t == null)
		{
			HDebug.Log("Effect Object is null!");
			return;
        }

        // A second load replaces the previous instance, returning it to the pool first.
        if (go != null)
        {
            AssetPool.Instance.DestroyObjectAsset(go);
        }

        go = Instantiate(t) as GameObject;
        // This local copy lets the timeout check whether its instance is still current, so a timer
        // left from an earlier load cannot stop a later effect.
        GameObject instance = go;
        go.transform.parent = transform;
		go.transform.localScale = new Vector3(1f, 1f, 1f);
		go.transform.localPosition = new Vector3(0f, 0f, 0f);

        if (tick > 0)
        {
            FPSDisplay.SetTimeout(tick, () =>
            {
                if (go == instance)
                {
                    Stop();
                }
            });
        }
        
    }
	
	public void Play()
	{
		bLive = true;
		Load();
	}
	
	public void Stop()
	{
		if(go != null)
		{
			AssetPool.Instance.DestroyObjectAsset(go);
			go = null;
			bLive = false;
		}
	}

	public bool Live 
	{
		get{
			return bLive;
		}
	}
}
