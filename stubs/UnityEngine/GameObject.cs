// Stand-in for UnityEngine (engine, not rebuilt): GameObject with components, active flags, find by name/tag, messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_template;      // prefab asset (loaded by name, or a placeholder for a prefab field): not in the scene, never awake
		internal bool m_placeholder;   // blank placeholder: GetComponent answers a filled component
		internal bool m_dontDestroy;
		internal int m_fillDepth;
		internal HashSet<Type> m_fillPath;
		readonly Transform m_transform;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }

		internal GameObject(string name, bool inScene)
		{
			m_name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (inScene) PlayerLoop.s_roots.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is kept here. Unity accepts only layers 0 to 31 and reports an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored here, whether or not it is a defined tag, and null becomes
		/// "Untagged". Unity reports an error when the tag is not defined in its tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public bool CompareTag(string t) { return m_tag == t; }
		public bool isStatic { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || !m_activeSelf || m_template) return false;
				Transform p = m_transform.m_parent;
				return p == null || p.m_gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActiveRecursively(bool state) { foreach (Transform t in m_transform) t.gameObject.SetActiveRecursively(state); SetActive(state); }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || m_destroyed) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (r != null && !r.IsAbstract && FindComponent(r) == null) AddComponent(r);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			if (m_placeholder) Placeholders.Fill(c);
			if (activeInHierarchy) PlayerLoop.AwakeAndEnable(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { Type t = PlayerLoop.FindType(className); return t == null ? null : AddComponent(t); }

		internal Component FindComponent(Type type)
		{
			foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// On a blank placeholder a missing concrete component is added (and filled) on request; its collider is a BoxCollider,
		// the one NGUI gives a widget.
		public Component GetComponent(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && m_placeholder && !m_destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) c = AddComponent(type == typeof(Collider) ? typeof(BoxCollider) : type);
			return c;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { Type t = PlayerLoop.FindType(type); return t == null ? null : GetComponent(t); }

		public Component[] GetComponents(Type type) { return m_components.FindAll(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, false, found, true);
			// A placeholder gets the component added here when none is found in the tree. Unity's
			// lookup methods never add components.
			if (found.Count == 0 && m_placeholder && activeInHierarchy) return GetComponent(type);
			return found.Count > 0 ? found[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			Collect(type, includeInactive, found, false);
			return found.ToArray();
		}
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c); }
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public Component GetComponentInParent(Type type)
		{
			// Parents are searched here whether or not they are active. Unity's
			// GetComponentInParent, by default, returns components only from active GameObjects.
			for (Transform t = m_transform; t != null; t = t.m_parent) { Component c = t.m_gameObject.FindComponent(type); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() where T : Component { return (T)GetComponentInParent(typeof(T)); }

		void Collect(Type type, bool includeInactive, List<Component> found, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c)) { found.Add(c); if (firstOnly) return; }
			foreach (Transform t in m_transform.m_children.ToArray())
			{
				if (t.m_gameObject.m_template) continue;	// a prefab asset is not in the scene
				t.m_gameObject.Collect(type, includeInactive, found, firstOnly);
				if (firstOnly && found.Count > 0) return;
			}
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool got = false;
			for (Transform t = m_transform; t != null; t = t.m_parent) got |= t.m_gameObject.Deliver(methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Broadcast(methodName, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + name + ")");
		}

		bool Broadcast(string methodName, object value)
		{
			bool got = Deliver(methodName, value);
			foreach (Transform t in m_transform.m_children.ToArray()) got |= t.m_gameObject.Broadcast(methodName, value);
			return got;
		}

		// Calls the method on every MonoBehaviour of this (active) object; true when one had it.
		internal bool Deliver(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour && !c.m_destroyed) got |= PlayerLoop.Call(c, methodName, value, true);
			return got;
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject r in PlayerLoop.s_roots)
					if (r.name == parts[0] && r.activeInHierarchy)
					{
						Transform t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			return PlayerLoop.FindGameObject(go => go.name == name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return PlayerLoop.FindGameObject(go => go.m_tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> all = new List<GameObject>();
			foreach (Object o in PlayerLoop.FindAll(typeof(GameObject), false)) if (((GameObject)o).m_tag == tag) all.Add((GameObject)o);
			return all.ToArray();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}
}
