// Stand-in for Fabric (outside audio middleware, not rebuilt): events are accepted and logged, and no sound is played;
// audio components are kept by name with their volume, and a change of volume is logged.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
	public enum EventAction
	{
		PlaySound,
		StopSound
	}

	public class EventManager
	{
		private static readonly EventManager instance = new EventManager();

		public static EventManager Instance
		{
			get { return instance; }
		}

		public bool PostEvent(string eventName, EventAction action)
		{
			Debug.Log("Fabric " + action + " " + eventName);
			return true;
		}
	}

	public class FabricManager
	{
		private static readonly FabricManager instance = new FabricManager();
		private readonly Dictionary<string, Component> components = new Dictionary<string, Component>();

		public static FabricManager Instance
		{
			get { return instance; }
		}

		/// <summary>
		/// An unknown or destroyed name gets a new persistent GameObject with a Component of that
		/// name, so this never returns null, unlike Fabric, which gives null for a component it
		/// doesn't have.
		/// </summary>
		public Component GetComponentByName(string name)
		{
			Component component;
			if (!components.TryGetValue(name, out component) || component == null)
			{
				GameObject go = new GameObject(name);
				Object.DontDestroyOnLoad(go);
				components[name] = component = go.AddComponent<Component>();
			}
			return component;
		}

		public void LoadAsset(GameObject asset, string groupName)
		{
			asset.transform.parent = GetComponentByName(groupName).transform;
		}

		public void UnloadAsset(string name, bool unloadAudioClips)
		{
			Component component;
			if (components.TryGetValue(name, out component))
			{
				components.Remove(name);
				if (component != null)
					Object.Destroy(component.gameObject);
			}
		}
	}

	public class Component : MonoBehaviour
	{
		private float volume = 1f;

		public string Name
		{
			get { return name; }
		}

		public float Volume
		{
			get { return volume; }
			set { if (volume != value) Debug.Log("Fabric " + name + " volume " + value); volume = value; }
		}

		/// <summary>
		/// This does nothing here; in Fabric it pauses the component's sounds.
		/// </summary>
		public void Pause(bool pause)
		{
		}
	}

	public class EventListener : MonoBehaviour
	{
		public string _eventName;
	}
}
