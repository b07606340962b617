// Stand-in for UnityEngine (engine, not rebuilt): Resources (real text files and data assets, blank placeholders otherwise), and the blank
// placeholder assets and components: textures, materials, shaders, audio, asset bundles, camera, renderer, colliders, GUI, Android.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Resources reads a text file under the resources root (the UNITY_RESOURCES variable, or
	/// 001_SOLTANIA/Resources in the working directory) into a TextAsset, and otherwise builds a
	/// blank placeholder through Blank, caching each result by path and type until UnloadAsset
	/// drops it; AssetBundle hands out the same placeholders. The other classes keep the values set
	/// on them and draw, play or render nothing. A path with no asset gives a placeholder here
	/// unless a TextAsset is asked for, unlike Unity, which returns null.
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
		static readonly string[] s_textExts = { ".txt", ".json", ".bytes", ".xml" };

		static string Root { get { return Environment.GetEnvironmentVariable("UNITY_RESOURCES") ?? Path.Combine(Path.Combine(Environment.CurrentDirectory, "001_SOLTANIA"), "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object o;
			if (s_cache.TryGetValue(key, out o) && !Object.IsNull(o)) return o;
			o = null;
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in s_textExts)
				{
					string file = Path.Combine(Root, path + ext);
					if (File.Exists(file)) { o = new TextAsset { m_bytes = File.ReadAllBytes(file) }; break; }
				}
			if (o == null && type != typeof(TextAsset)) o = Blank(path, type);
			if (o != null) { o.m_name = path.Substring(path.LastIndexOf('/') + 1); s_cache[key] = o; }
			return o;
		}

		// A blank placeholder asset of the type asked for; GameObjects are inactive templates (not in the scene).
		internal static Object Blank(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract && type != typeof(Object) && type != typeof(Component)) return null;
				GameObject go = new GameObject(name, false);
				go.m_template = true;
				go.m_placeholder = true;
				return type == typeof(Object) || type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
			}
			if (type == typeof(Texture)) type = typeof(Texture2D);
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || type == typeof(TextAsset)) return null;
			Object o = (Object)Activator.CreateInstance(type, true);
			o.m_name = name;
			// A blank data asset holds empty arrays and lists, as a component placeholder does.
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (!f.IsNotSerialized && f.GetValue(o) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
					f.SetValue(o, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
			// A data asset written out as <path>.json under Resources is read into its fields.
			string file = Path.Combine(Root, path + ".json");
			if (o is ScriptableObject && File.Exists(file)) Newtonsoft.Json.JsonConvert.PopulateObject(File.ReadAllText(file), o);
			return o;
		}

		/// <summary>
		/// LoadAll always returns an empty array in this stub, while Unity returns every asset of
		/// the type under that folder.
		/// </summary>
		public static Object[] LoadAll(string path, Type type) { return new Object[0]; }
		public static Object[] FindObjectsOfTypeAll(Type type) { return PlayerLoop.FindAll(type, true).ToArray(); }
		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(s_cache))
				if (ReferenceEquals(kv.Value, assetToUnload)) s_cache.Remove(kv.Key);
		}
		/// <summary>
		/// The operation is finished at once and frees nothing, where Unity's runs over later
		/// frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { m_done = true }; }
	}

	public class TextAsset : Object
	{
		internal byte[] m_bytes = new byte[0];
		public string text { get { string s = Encoding.UTF8.GetString(m_bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
		public byte[] bytes { get { return m_bytes; } }
		public override string ToString() { return text; }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get { return Load(name, typeof(GameObject)); } }
		public Object Load(string name) { return Load(name, typeof(Object)); }
		public Object Load(string name, Type type) { return Resources.Blank(name, type); }
		/// <summary>
		/// Contains answers true for any name, and Load gives a blank placeholder, where Unity
		/// answers only for assets the bundle holds.
		/// </summary>
		public bool Contains(string name) { return true; }
		public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public int anisoLevel { get; set; }
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Texture2D : Texture
	{
		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Blank texture: only the size is read from a PNG/JPEG header when there is one.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24) return false;
			if (data[0] == 0x89 && data[1] == 'P') { width = Be32(data, 16); height = Be32(data, 20); return true; }
			for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8; )
			{
				if (data[i] != 0xFF) break;
				byte m = data[i + 1];
				if (m >= 0xC0 && m <= 0xC2) { height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8]; return true; }
				i += 2 + (data[i + 2] << 8 | data[i + 3]);
			}
			return false;
		}
		static int Be32(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// GetPixel always gives Color.clear and SetPixel keeps nothing, while Unity reads and
		/// writes the texture's pixels.
		/// </summary>
		public Color GetPixel(int x, int y) { return Color.clear; }
		public void SetPixel(int x, int y, Color color) { }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();
		/// <summary>
		/// Find returns a new shader for any name, where Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static int PropertyToID(string name) { int id; if (!s_ids.TryGetValue(name, out id)) s_ids[name] = id = s_ids.Count + 1; return id; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
		Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(string contents) { }
		public Material(Material source) { shader = source.shader; m_props = new Dictionary<string, object>(source.m_props); name = source.name; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; }
		T Get<T>(string n) { object v; return m_props.TryGetValue(n, out v) && v is T ? (T)v : default(T); }
		public void SetTexture(string n, Texture t) { m_props[n] = t; }
		public Texture GetTexture(string n) { return Get<Texture>(n); }
		public void SetColor(string n, Color c) { m_props[n] = c; }
		public Color GetColor(string n) { return Get<Color>(n); }
		public void SetFloat(string n, float f) { m_props[n] = f; }
		/// <summary>
		/// A value set by id is kept under its own key, so GetFloat or HasProperty by name doesn't
		/// see it, unlike Unity, where id and name reach the same property; HasProperty here is
		/// true only for names already set, not for those the shader declares.
		/// </summary>
		public void SetFloat(int id, float f) { m_props["#" + id] = f; }
		public float GetFloat(string n) { return Get<float>(n); }
		public void SetVector(string n, Vector4 v) { m_props[n] = v; }
		public void SetTextureScale(string n, Vector2 s) { m_props[n + "_ST"] = s; }
		public void SetTextureOffset(string n, Vector2 o) { m_props[n + "_OF"] = o; }
		public bool HasProperty(string n) { return m_props.ContainsKey(n); }
	}

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	public static class AudioSettings
	{
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static FogMode fogMode { get; set; }
		public static Color ambientLight { get; set; }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { foreach (Object o in PlayerLoop.FindAll(typeof(Camera), false)) if (((Camera)o).CompareTag("MainCamera")) return (Camera)o; return null; } }
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Array.ConvertAll(PlayerLoop.FindAll(typeof(Camera), false).ToArray(), o => (Camera)o); } }
		public float depth { get; set; }
		public bool orthographic { get; set; } = true;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize { get; set; } = 1f;
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = -10f;
		public float farClipPlane { get; set; } = 10f;
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; }
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Orthographic mapping: viewport (0..1) spans 2*size*aspect by 2*size around the camera.
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			// This mapping is used even when orthographic is false, where Unity projects in
			// perspective and reads z as the distance from the camera.
			return transform.TransformPoint(new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z));
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = transform.InverseTransformPoint(p);
			return new Vector3(l.x / (2f * orthographicSize * aspect) + 0.5f, l.y / (2f * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
		public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }
		public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(s), transform.forward); }
		public Ray ViewportPointToRay(Vector3 v) { return new Ray(ViewportToWorldPoint(v), transform.forward); }
		public void Render() { }
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// The getter hands back the one stored material, shared with sharedMaterial, where Unity's
		/// material getter makes a copy for this renderer on first use.
		/// </summary>
		public Material material { get { return m_material ?? (m_material = new Material((Shader)null)); } set { m_material = value; } }
		public Material sharedMaterial { get { return material; } set { m_material = value; } }
		public Material[] materials { get { return new[] { material }; } set { m_material = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		/// <summary>
		/// The bounds here are a zero-size box at the position, where Unity gives the world box of
		/// what is drawn.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
	}

	public class Rigidbody : Component
	{
		public float drag { get; set; }
		public float mass { get; set; } = 1f;
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
	}

	// No clips are loaded: a clip is blank unless the code (or MainContainer, as the scene had it) gives it events. A played
	// clip runs until its last event's time and sends each event, as it passes, up from its object to the first that has
	// the function (the scene's receivers are not written); a clip without events ends at once.
	public class Animation : Behaviour
	{
		internal static readonly List<Animation> s_playing = new List<Animation>();
		readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();
		AnimationClip m_current;
		float m_time;

		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return m_current != null; } }
		public bool Play() { return Play(clip); }
		public bool Play(string animation) { AnimationClip c; m_clips.TryGetValue(animation, out c); return Play(c); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string animation, PlayMode mode) { return Play(animation); }
		public void CrossFade(string animation) { Play(animation); }
		public bool IsPlaying(string name) { AnimationClip c; return m_clips.TryGetValue(name, out c) && c == m_current; }
		public void Stop() { m_current = null; }
		public void Stop(string name) { if (IsPlaying(name)) Stop(); }
		public void Rewind() { m_time = 0f; }
		public void Rewind(string name) { if (IsPlaying(name)) Rewind(); }
		public void Sample() { }
		public void AddClip(AnimationClip clip, string newName) { m_clips[newName] = clip; }
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name]
		{
			get { AnimationState st; if (!m_states.TryGetValue(name, out st)) m_states[name] = st = new AnimationState(); return st; }
		}

		bool Play(AnimationClip c)
		{
			if (c == null || c.m_events.Count == 0) return false;
			m_current = c;
			m_time = 0f;
			if (!s_playing.Contains(this)) s_playing.Add(this);
			return true;
		}

		// A frame of the playing clip (objects that are off don't play): the events it passes fire, and at its end it stops
		// unless an event played it again.
		internal static void Step(float deltaTime)
		{
			foreach (Animation a in s_playing.ToArray())
			{
				AnimationClip c = a.m_current;
				if (c == null || a.m_destroyed) { s_playing.Remove(a); continue; }
				if (!a.enabled || !a.m_gameObject.activeInHierarchy) continue;
				float from = a.m_time;
				a.m_time += deltaTime;
				bool end = a.m_time >= c.length;
				foreach (AnimationEvent e in c.m_events.ToArray())
					if (e.time >= from && (e.time < a.m_time || end) && a.m_current == c)
						for (Transform t = a.transform; t != null; t = t.parent)
							if (t.m_gameObject.Deliver(e.functionName, null)) break;
				if (end && a.m_current == c && a.m_time >= c.length) a.Stop();
			}
		}
	}

	// Clips are blank: a state keeps what the code sets; length is 0.
	public class AnimationState
	{
		public float speed = 1f;
		public float time;
		public float length { get { return 0f; } }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
		public float length { get { float end = 0f; foreach (AnimationEvent e in m_events) end = Mathf.Max(end, e.time); return end; } }
		public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
	}

	public class AnimationEvent
	{
		public string functionName;
		public float time;
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; }
		public float startLifetime { get; set; }
		public Color startColor { get; set; }
		public float emissionRate { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { isPlaying = false; }
		public void Clear() { }
		public void Clear(bool withChildren) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; }
		/// <summary>
		/// isPlaying is always false and the Play calls do nothing, where Unity plays the clip.
		/// </summary>
		public bool isPlaying { get { return false; } }
		public float time { get; set; }
		public void Play() { }
		public void Play(ulong delay) { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { }
		public void Pause() { }
	}

	public sealed class GUILayoutOption { }

	// OnGUI is never called by the stand-in loop; these draw nothing.
	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static void Label(string text, params GUILayoutOption[] options) { }
	}

	// There is no Android: a static call on a Java class goes to the static method of that name on its stand-in, the
	// class of the same full name in stubs/ThirdParty (e.g. the billing plugin com.privetor.lab.pay.KPayment), when
	// there is one; other calls do nothing and answer defaults.
	public class AndroidJavaObject : IDisposable
	{
		readonly Type m_standIn;
		public AndroidJavaObject(string className, params object[] args) { m_standIn = Type.GetType(className + ", ThirdParty"); }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { CallStatic<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args)
		{
			System.Reflection.MethodInfo m = m_standIn == null ? null : m_standIn.GetMethod(methodName);
			return m == null ? default(T) : (T)m.Invoke(null, args);
		}
		public T Get<T>(string fieldName) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
