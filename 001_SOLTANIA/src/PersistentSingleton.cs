/*
 * A component that exists once and survives scene loads. Instance finds the one in the scene or
 * creates it on a new object; a second copy destroys its own object in Awake.
 */
using UnityEngine;

public class PersistentSingleton<T> : MonoBehaviour where T : PersistentSingleton<T>
{
	private static T mInstance;

	public static T Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(T)) as T;
			}
			if (mInstance == null)
			{
				GameObject go = new GameObject(typeof(T).Name);
				mInstance = go.AddComponent<T>();
			}
			return mInstance;
		}
	}

	public virtual void Awake()
	{
		if (mInstance == null)
		{
			mInstance = this as T;
		}
		else if (mInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
}
