// Stand-in for UnityEngine (engine, not rebuilt): the frame loop the host drives, message dispatch by reflection,
// activation/destroy bookkeeping, Instantiate cloning and the blank placeholder filling of scene/prefab fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float time, repeat; }
		internal static readonly List<GameObject> s_roots = new List<GameObject>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static int s_pendingRequests;

		// Scene root objects (the host walks the hierarchy from these).
		public static GameObject[] Roots { get { return s_roots.ToArray(); } }
		// Number of WWW requests still in flight (the host may wait in real time for them).
		public static int PendingRequests { get { return s_pendingRequests; } }

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Application.ProcessLoads();
			RunStarts();
			foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.m_started && Live(mb)) Call(mb, "Update", null, false);
			Animation.Step(deltaTime);
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (Object.IsNull(i.owner)) { s_invokes.Remove(i); continue; }
				if (i.time > Time.time || !s_invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else s_invokes.Remove(i);
				Call(i.owner, i.method, null, true);
			}
			StepCoroutines(false);
			foreach (MonoBehaviour mb in ActiveBehaviours()) if (mb.m_started && Live(mb)) Call(mb, "LateUpdate", null, false);
			StepCoroutines(true);
			foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
				if (d.Value <= Time.time) { s_destroys.Remove(d); DestroyNow(d.Key); }
		}

		static bool Live(MonoBehaviour mb) { return !mb.m_destroyed && mb.enabled && mb.m_gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			for (int pass = 0; pass < 4; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in ActiveBehaviours())
					if (!mb.m_started && mb.m_awoken && Live(mb)) { mb.m_started = true; any = true; Call(mb, "Start", null, false); }
				if (!any) break;
			}
		}

		static void StepCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (!c.m_done && (c.m_owner.m_destroyed || !c.m_owner.m_gameObject.activeInHierarchy)) c.m_done = true;
				if (c.Ready(endOfFrame)) c.Step();
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Object o in FindAll(typeof(MonoBehaviour), false)) if (((MonoBehaviour)o).enabled) list.Add((MonoBehaviour)o);
			return list;
		}

		// Objects of a type (GameObject or Component) in the scene, active ones unless includeInactive.
		internal static List<Object> FindAll(Type type, bool includeInactive)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject r in s_roots.ToArray()) Walk(r, type, includeInactive, found);
			return found;
		}

		static void Walk(GameObject go, Type type, bool includeInactive, List<Object> found)
		{
			if (go.m_destroyed || !includeInactive && !go.m_activeSelf) return;
			if (type.IsInstanceOfType(go)) found.Add(go);
			foreach (Component c in go.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) found.Add(c);
			foreach (Transform t in go.transform.m_children.ToArray()) Walk(t.m_gameObject, type, includeInactive, found);
		}

		internal static GameObject FindGameObject(Predicate<GameObject> match)
		{
			foreach (Object o in FindAll(typeof(GameObject), false)) if (match((GameObject)o)) return (GameObject)o;
			return null;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t;
				try { t = a.GetType(name) ?? a.GetType("UnityEngine." + name); }
				catch (Exception) { continue; }
				if (t != null) return t;
			}
			return null;
		}

		// Zero-argument form for engine messages; with a value, the one-argument form that takes it is preferred.
		static MethodInfo FindMethod(Type type, string name, object value, bool allowArg)
		{
			Dictionary<string, MethodInfo> cache;
			if (!s_methods.TryGetValue(type, out cache)) s_methods[type] = cache = new Dictionary<string, MethodInfo>();
			string key = name + (allowArg ? "|" + (value == null ? "" : value.GetType().FullName) : "");
			MethodInfo found;
			if (cache.TryGetValue(key, out found)) return found;
			MethodInfo zero = null, one = null;
			for (Type t = type; t != null && zero == null && one == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0 && zero == null) zero = m;
					else if (ps.Length == 1 && allowArg && one == null && (value == null || ps[0].ParameterType.IsInstanceOfType(value))) one = m;
				}
			cache[key] = found = value == null ? zero ?? one : one ?? zero;
			return found;
		}

		// Calls a message by name (any access level); an IEnumerator result runs as a coroutine. True when the method exists.
		internal static bool Call(Component target, string method, object value, bool passValue)
		{
			MethodInfo m = FindMethod(target.GetType(), method, value, passValue);
			if (m == null) return false;
			object r = Invoke(target, m, value);
			if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
			return true;
		}

		internal static object CallReturning(Component target, string method, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), method, value, true);
			return m == null ? null : Invoke(target, m, value);
		}

		static object Invoke(Component target, MethodInfo m, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
			return null;
		}

		internal static void AwakeAndEnable(Component c)
		{
			if (!(c is MonoBehaviour) || c.m_destroyed) return;
			if (!c.m_awoken) { c.m_awoken = true; Call(c, "Awake", null, false); }
			if (!c.m_destroyed && ((Behaviour)c).enabled && c.m_gameObject.activeInHierarchy) Call(c, "OnEnable", null, false);
		}

		// The object's active-in-hierarchy state flipped: wake/enable or disable its behaviours and those of active children.
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_destroyed) continue;
				if (nowActive) AwakeAndEnable(c);
				else
				{
					if (c.m_awoken && ((Behaviour)c).enabled) Call(c, "OnDisable", null, false);
					((MonoBehaviour)c).StopAllCoroutines();
				}
				if (nowActive != go.activeInHierarchy) return;
			}
			foreach (Transform t in go.transform.m_children.ToArray())
				if (t.m_gameObject.m_activeSelf && !t.m_gameObject.m_template && !t.m_destroyed) ActiveChanged(t.m_gameObject, nowActive);
		}

		internal static void QueueDestroy(Object obj, float delay) { s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is Transform) obj = ((Transform)obj).gameObject;
			if (obj is GameObject) DestroyGameObject((GameObject)obj, ((GameObject)obj).activeInHierarchy);
			else if (obj is Component)
			{
				Component c = (Component)obj;
				DestroyComponent(c, c.m_gameObject.activeInHierarchy);
				c.m_gameObject.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is MonoBehaviour)
			{
				MonoBehaviour mb = (MonoBehaviour)c;
				if (active && mb.m_awoken && mb.enabled) Call(mb, "OnDisable", null, false);
				if (mb.m_awoken) Call(mb, "OnDestroy", null, false);
				mb.StopAllCoroutines();
				mb.CancelInvoke();
			}
			c.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject go, bool active)
		{
			if (go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray()) if (!(c is Transform)) DestroyComponent(c, active);
			foreach (Transform t in go.transform.m_children.ToArray()) DestroyGameObject(t.m_gameObject, active && t.m_gameObject.m_activeSelf);
			Transform p = go.transform.m_parent;
			if (p != null) p.m_children.Remove(go.transform);
			s_roots.Remove(go);
			go.transform.m_destroyed = true;
			go.m_destroyed = true;
		}
	}

	// Object.Instantiate: deep copy of a GameObject tree; serialized fields copied, references into the tree remapped.
	static class Clones
	{
		static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Instantiate(Object original)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is Component) && !(original is GameObject))
			{
				Object copy = (Object)s_memberwise.Invoke(original, null);
				copy.m_id = new Object().m_id;
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			GameObject src = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(src, map);
			root.m_name = src.name + "(Clone)";
			root.m_template = false;
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform)) CopyFields((Component)p.Key, (Component)p.Value, map);
			if (src.m_template && src.m_placeholder) Placeholders.Refill(root, 0);
			PlayerLoop.s_roots.Add(root);
			if (root.activeInHierarchy) PlayerLoop.ActiveChanged(root, true);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name, false);
			map[src] = go;
			map[src.transform] = go.transform;
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_placeholder = src.m_placeholder;
			go.m_template = src.m_template;
			go.m_fillDepth = src.m_fillDepth;
			go.m_fillPath = src.m_fillPath;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform t in src.transform.m_children)
			{
				if (t.m_destroyed) continue;
				GameObject child = CloneTree(t.m_gameObject, map);
				child.transform.m_parent = go.transform;
				go.transform.m_children.Add(child.transform);
			}
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof(Object).Assembly;
					if (!engine && !Placeholders.Serialized(f) || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly) continue;
					if (!engine && !Copyable(f.FieldType)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static bool Copyable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsClass && t.IsSerializable && !typeof(IDictionary).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object mapped;
			if (v is Object) return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			if (v is Array)
			{
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			if (v != null && !(v is string) && v.GetType().IsClass) return s_memberwise.Invoke(v, null);
			return v;
		}
	}

	// Scenes and prefabs are not written: null serialized GameObject/Component fields (and each element of such arrays) get blank
	// child objects named after the field.
	static class Placeholders
	{
		static readonly Dictionary<Type, Type> s_concrete = new Dictionary<Type, Type>();

		// A field of an abstract component type gets the first concrete subtype (by name) of its assembly.
		static Type Concrete(Type abstractType)
		{
			Type found;
			if (!s_concrete.TryGetValue(abstractType, out found))
			{
				foreach (Type t in abstractType.Assembly.GetTypes())
					if (!t.IsAbstract && abstractType.IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && (found == null || string.CompareOrdinal(t.Name, found.Name) < 0))
						found = t;
				s_concrete[abstractType] = found;
			}
			return found;
		}

		const int MaxDepth = 5;	// bounds the fan-out of nested placeholder fields

		internal static bool Serialized(FieldInfo f)
		{
			return f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), true);
		}

		// An instance of a prefab placeholder is filled on as a root of its own, below where its prefab's filling stopped.
		internal static void Refill(GameObject go, int depth)
		{
			go.m_fillDepth = depth;
			go.m_fillPath = null;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is Transform) continue;
				// Arrays left empty below the prefab's depth are filled as at a root.
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.FieldType.IsArray && !f.IsInitOnly && Serialized(f) && f.GetValue(c) is Array && ((Array)f.GetValue(c)).Length == 0) f.SetValue(c, null);
				Fill(c);
			}
			foreach (Transform t in go.transform.m_children.ToArray()) Refill(t.m_gameObject, depth + 1);
		}

		internal static void Fill(Component c)
		{
			GameObject go = c.m_gameObject;
			// Owners are the components above; a field of the component's own type (or a base of it) is another object.
			HashSet<Type> above = go.m_fillPath ?? new HashSet<Type>();
			HashSet<Type> path = new HashSet<Type>(above);
			path.Add(c.GetType());
			if (go.m_fillDepth >= MaxDepth) return;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (Serialized(f) && !f.IsInitOnly && f.GetValue(c) == null && (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
					{
						Type et = ft.IsArray && go.m_fillDepth <= 1 ? Fillable(ft.GetElementType(), above) : null;
						object v = ft.IsArray ? Array.CreateInstance(ft.GetElementType(), et == null ? 0 : ArrayLength) : Activator.CreateInstance(ft);
						for (int i = 0; et != null && i < ArrayLength; i++) ((Array)v).SetValue(Child(go, f.Name, et, path), i);
						f.SetValue(c, v);
						continue;
					}
					Component owner = Serialized(f) && !f.IsInitOnly && f.GetValue(c) == null ? Owner(go, ft, above) : null;
					if (owner != null) { f.SetValue(c, owner); continue; }
					// An array the code sizes itself gets a blank child in each empty slot.
					Array sized = Serialized(f) && ft.IsArray ? f.GetValue(c) as Array : null;
					Type st = sized != null ? Fillable(ft.GetElementType(), above) : null;
					for (int i = 0; st != null && i < sized.Length; i++)
						if (Object.IsNull(sized.GetValue(i) as Object)) sized.SetValue(Child(go, f.Name, st, path), i);
					ft = Fillable(ft, above);
					if (ft == null || !Serialized(f) || f.IsInitOnly) continue;
					if (f.GetValue(c) != null) continue;	// a destroyed object stays, as a missing reference does
					f.SetValue(c, Child(go, f.Name, ft, path));
				}
		}

		// An array of scene objects in a module view or a prefab's root gets this many blank children (the scene's own counts
		// are not written); deeper arrays stay empty, as nested placeholders are only partly filled.
		const int ArrayLength = 12;

		// A field back up to an owner of its type (or a subtype) refers to that owner, as a prefab's references into itself do.
		static Component Owner(GameObject go, Type ft, HashSet<Type> path)
		{
			Transform up = go.transform.m_parent;
			if (up == null || !typeof(Component).IsAssignableFrom(ft)) return null;
			foreach (Type held in path) if (ft.IsAssignableFrom(held)) return up.m_gameObject.GetComponentInParent(ft);
			return null;
		}

		// The type a blank child of this field type gets, or null when the field is not a scene object.
		static Type Fillable(Type ft, HashSet<Type> path)
		{
			if (ft.IsAbstract && typeof(Component).IsAssignableFrom(ft)) ft = Concrete(ft);
			if (ft == null || ft.IsAbstract) return null;
			foreach (Type held in path) if (ft.IsAssignableFrom(held)) return null;	// a field back up to an owner: see Owner
			return ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) ? ft : null;
		}

		static object Child(GameObject go, string name, Type ft, HashSet<Type> path)
		{
			GameObject child = new GameObject(name);
			child.m_placeholder = true;
			child.m_template = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;	// a prefab field holds an asset
			child.m_fillDepth = go.m_fillDepth + 1;
			child.m_fillPath = path;
			child.layer = go.layer;
			child.transform.SetParent(go.transform, false);
			return ft == typeof(GameObject) ? (object)child : ft == typeof(Transform) ? child.transform : child.AddComponent(ft);
		}
	}
}
