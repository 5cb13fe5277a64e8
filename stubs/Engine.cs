// Stand-in for the engine (Unity): objects, components, transforms, the scripts' lifecycle, coroutines,
// scenes, resources and the host's driver. Written from the game's callers; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>Base of everything in a scene; a destroyed object compares equal to null.</summary>
	public class Object
	{
		string objName;
		internal bool destroyed;

		public string name {
			get { return this is Component c ? c.gameObject.name : objName; }
			set { if (this is Component c) c.gameObject.name = value; else objName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object x ? this == x : (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>Takes effect at the end of the frame, or after t seconds.</summary>
		public static void Destroy(Object obj, float t = 0f) { Engine.QueueDestroy(obj, t); }
		/// <summary>Takes effect at once.</summary>
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.scene = Engine.DontDestroyScene;
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var live = Engine.objects.Where(g => !g.destroyed && g.activeInHierarchy);
			if (typeof(T) == typeof(GameObject)) return live.Cast<T>().ToArray();
			return live.SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool isPrefab;
		internal string scene;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types) : this(name, false)
		{
			bool rect = types.Contains(typeof(RectTransform));
			components.Add(rect ? new RectTransform() : new Transform());
			components[0].gameObject = this;
			foreach (Type t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
		}
		internal GameObject(string name, bool bare)
		{
			this.name = name;
			Engine.Register(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy {
			get { return selfActive && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
		}
		/// <summary>Obsolete form of activeInHierarchy.</summary>
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool was = activeInHierarchy;
			selfActive = value;
			if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
		}

		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return transform;
			if (type == typeof(RectTransform)) {
				if (transform is RectTransform r) return r;
				var rect = new RectTransform();
				rect.CopyFrom(transform);
				components[0] = rect;
				return rect;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		/// <summary>This object and its children, depth first; inactive ones only when asked.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> list)
		{
			if (!inactive && !go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>());
			foreach (Transform c in go.transform.children.ToArray()) Collect(c.gameObject, inactive, list);
		}

		/// <summary>The first active object of that name, in load order.</summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
		/// <summary>
		/// In this stub an undefined tag gives null, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Message(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		/// <summary>Sent to this object and its active children.</summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in GetComponentsInChildren<Transform>().Select(t => t.gameObject))
				received |= Engine.Message(go, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) { return owner.tag == t; }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { owner.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage(methodName, value, options); }

		/// <summary>Copy for Instantiate; engine components copy all their state.</summary>
		internal virtual Component CloneComponent() { return (Component)MemberwiseClone(); }
		/// <summary>Per-frame work of engine components (fades, particles).</summary>
		internal virtual void Tick() { }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && m.awoken && gameObject.activeInHierarchy)
					Engine.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public void StopAllCoroutines() { Engine.routines.ForEach(r => { if (r.owner == this) r.done = true; }); }
		/// <summary>Calls the method by name after time seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time }); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPos;
		internal Quaternion localRot = Quaternion.identity;
		internal Vector3 localScl = Vector3.one;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		internal void CopyFrom(Transform t)
		{
			gameObject = t.gameObject; localPos = t.localPos; localRot = t.localRot; localScl = t.localScl;
			parentT = t.parentT; children = t.children;
			foreach (Transform c in children) c.parentT = this;
			if (parentT != null) parentT.children[parentT.children.IndexOf(t)] = this;
		}

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 position {
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
			set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentT) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = newParent;
			newParent?.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
			localScl = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>A child by name or path, inactive ones included.</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void Rotate(float x, float y, float z) { localRot = localRot * Quaternion.Euler(x, y, z); }

		internal override Component CloneComponent()
		{
			var t = (Transform)MemberwiseClone();
			t.children = new List<Transform>();
			t.parentT = null;
			return t;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>The position relative to the parent's anchor, kept as the local position.</summary>
		public Vector2 anchoredPosition {
			// Here this is always the local x and y whatever the anchors, while Unity measures it
			// from the anchors' reference point.
			get { return new Vector2(localPos.x, localPos.y); }
			set { localPos = new Vector3(value.x, value.y, localPos.z); }
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	/// <summary>A coroutine yielding one waits while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static int frameCount { get; internal set; }
		/// <summary>0 pauses scaled time, Update still runs.</summary>
		public static float timeScale { get; set; } = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1536;
		public static int height { get; internal set; } = 2048;
		public static float dpi { get; internal set; } = 264;
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish,
		Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		/// <summary>
		/// Stored only: frames here always last FrameTime, unlike Unity, which tries to run at this
		/// rate.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>From the operating system's culture, e.g. es-ES gives Spanish.</summary>
		public static SystemLanguage systemLanguage {
			get {
				var culture = System.Globalization.CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture && culture.Parent.Name != "") culture = culture.Parent;
				string english = culture.EnglishName;
				SystemLanguage lang;
				if (Enum.TryParse(new string(english.Where(char.IsLetter).ToArray()), out lang)) return lang;
				if (Enum.TryParse(english.Split(' ')[0], out lang)) return lang;
				return SystemLanguage.Unknown;
			}
		}
		/// <summary>
		/// Only prints the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[app] open URL " + url); }
		/// <summary>
		/// Only prints and raises QuitRequested for the host loop, where Unity closes the player.
		/// </summary>
		public static void Quit() { Console.WriteLine("[app] quit"); Engine.QuitRequested = true; }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for this process, unlike Unity, which keeps them on disk
		/// between runs.
		/// </summary>
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message)
		{
			Console.WriteLine("[error] " + message);
		}
		public static void LogException(Exception e) { LogError(e); }
	}

	public static class Resources
	{
		/// <summary>The prefab the host registered under that name, else a blank placeholder of that name.</summary>
		public static Object Load(string path) { return Engine.Prefab(path); }
		/// <summary>
		/// A missing path never gives null here (an AudioClip is made for any path, and other types
		/// get the placeholder), whereas Unity returns null.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (typeof(T) == typeof(AudioClip)) return (T)(Object)new AudioClip { name = path };
			return Load(path) as T;
		}
		/// <summary>
		/// Does nothing here.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>The host's driver: scenes and prefabs, frames, screen and touches.</summary>
	public static class Engine
	{
		internal const string DontDestroyScene = "DontDestroyOnLoad";
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static bool buildingPrefab, inFrame;
		static string buildingScene;
		static List<GameObject> deferred;
		static float fixedAccum;
		internal static string activeScene = "";

		public static bool QuitRequested;
		public const float FrameTime = 1f / 60f;

		internal class Invocation { public MonoBehaviour owner; public string method; public float due; }
		internal class Routine
		{
			public MonoBehaviour owner;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float until;
			public int frame;
			public bool done { get { return handle.done; } set { handle.done = value; } }
			public Coroutine handle = new Coroutine();
		}

		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed).ToArray(); } }
		public static IEnumerable<KeyValuePair<string, object>> PlayerPrefsDump() { return PlayerPrefs.values.ToArray(); }
		public static void RegisterScene(string name, Action build) { sceneBuilders[name] = build; }
		public static void RegisterPrefab(string name, Func<GameObject> build) { prefabBuilders[name] = build; }
		public static void SetScreen(int width, int height, float dpi) { Screen.width = width; Screen.height = height; Screen.dpi = dpi; }
		public static void SetTouches(params Touch[] touches) { Input.current = touches; }

		/// <summary>Clears every object, scene, prefab, preference, timer and the stand-ins' state.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parentT == null).Concat(prefabs.Values).ToList()) DestroyNow(go);
			objects.Clear(); routines.Clear(); invokes.Clear(); destroyQueue.Clear(); pendingLoads.Clear();
			sceneBuilders.Clear(); prefabBuilders.Clear(); prefabs.Clear();
			PlayerPrefs.DeleteAll();
			Input.current = new Touch[0];
			Time.time = Time.unscaledTime = Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			fixedAccum = 0; activeScene = ""; inFrame = false; buildingScene = null; QuitRequested = false;
			SetScreen(1536, 2048, 264);
			Social.Reset(); iCloudManager.Reset(); IOSDialog.Reset();
		}

		public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }
		/// <summary>Runs frames for that many real seconds.</summary>
		public static void Run(float seconds) { Step(Mathf.CeilToInt(seconds / FrameTime - 0.001f)); }

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed && g.activeInHierarchy); }
		static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList(); }

		static void Frame()
		{
			inFrame = true;
			Time.unscaledDeltaTime = FrameTime;
			Time.unscaledTime += FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			RunStarts();
			fixedAccum += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedAccum >= Time.fixedDeltaTime) {
				fixedAccum -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Resume(r => r.wait is WaitForFixedUpdate);
			}
			Time.deltaTime = frameDelta;
			// No LateUpdate pass follows, unlike Unity, which calls LateUpdate after Update every
			// frame.
			CallAll("Update");
			foreach (Component c in Live().SelectMany(g => g.components).ToList()) if (!c.destroyed) c.Tick();
			foreach (Invocation inv in invokes.Where(i => i.due <= Time.time).ToList()) {
				invokes.Remove(inv);
				if (inv.owner == null) continue;
				if (!Call(inv.owner, inv.method)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
			}
			Resume(r => r.wait == null ? r.frame < Time.frameCount
				: r.wait is WaitForSeconds ? Time.time >= r.until
				: r.wait is CustomYieldInstruction c ? !c.keepWaiting
				: r.wait is Coroutine co ? co.done : false);
			Resume(r => r.wait is WaitForEndOfFrame);
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToList()) {
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			inFrame = false;
			while (pendingLoads.Count > 0) {
				var load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadNow(load.Key, load.Value);
			}
		}

		/// <summary>A per-frame message to every started, enabled and active script.</summary>
		static void CallAll(string method)
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.enabled && Alive(b)) Call(b, method);
		}

		static bool Alive(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			List<MonoBehaviour> pending;
			while ((pending = Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToList()).Count > 0) {
				foreach (MonoBehaviour b in pending) {
					if (b.started || !Alive(b) || !b.enabled) continue;
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		internal static void Register(GameObject go)
		{
			if (buildingPrefab) { go.isPrefab = true; return; }
			go.scene = buildingScene ?? activeScene;
			objects.Add(go);
			deferred?.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isPrefab || deferred != null || !(c is MonoBehaviour m) || !c.gameObject.activeInHierarchy) return;
			Awaken(m);
		}

		static void Awaken(MonoBehaviour m)
		{
			if (m.awoken || m.destroyed) return;
			m.awoken = true;
			Call(m, "Awake");
			if (m.enabled && Alive(m)) Call(m, "OnEnable");
		}

		static void AwakenTree(GameObject go)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Awaken(m);
			foreach (Transform c in go.transform.children.ToList()) AwakenTree(c.gameObject);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (go.isPrefab || (deferred != null && nowActive)) return;
			if (nowActive) {
				foreach (var t in go.GetComponentsInChildren<Transform>()) {
					foreach (MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>().ToList()) {
						if (!m.awoken) Awaken(m);
						else if (m.enabled) Call(m, "OnEnable");
					}
				}
				return;
			}
			foreach (var t in go.GetComponentsInChildren<Transform>(true)) {
				if (!t.gameObject.selfActive && t.gameObject != go) continue;
				foreach (MonoBehaviour m in t.gameObject.components.OfType<MonoBehaviour>().ToList()) {
					m.StopAllCoroutines();
					if (m.awoken && m.enabled) Call(m, "OnDisable");
				}
			}
		}

		/// <summary>Calls a method found by name on the script, private and inherited ones too; false when it has none.</summary>
		internal static bool Call(MonoBehaviour target, string method, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(target.GetType(), method, arg, hasArg);
			if (m == null) return false;
			try {
				object result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator e && method == "Start") StartRoutine(target, e);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		static MethodInfo FindMethod(Type type, string name, object arg, bool hasArg)
		{
			string key = type.FullName + "." + name;
			if (!methodCache.TryGetValue(key, out MethodInfo[] found)) {
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(mi => mi.Name == name && mi.GetParameters().Length <= 1));
				methodCache[key] = found = list.ToArray();
			}
			if (hasArg) {
				MethodInfo one = found.FirstOrDefault(mi => mi.GetParameters().Length == 1
					&& (arg == null ? !mi.GetParameters()[0].ParameterType.IsValueType : mi.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
				if (one != null) return one;
			}
			return found.FirstOrDefault(mi => mi.GetParameters().Length == 0);
		}

		/// <summary>SendMessage on one object: every script with that method gets it.</summary>
		internal static bool Message(GameObject go, string method, object arg)
		{
			bool received = false;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList())
				received |= Call(m, method, arg, arg != null);
			return received;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(e);
			routines.Add(r);
			Advance(r);
			return r.handle;
		}

		static void Resume(Func<Routine, bool> ready)
		{
			foreach (Routine r in routines.ToList()) {
				if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (ready(r)) Advance(r);
			}
		}

		static void Advance(Routine r)
		{
			while (!r.done && r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					r.done = true;
					break;
				}
				if (!moved) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { r.stack.Push(nested); continue; }
				r.wait = y is YieldInstruction || y is CustomYieldInstruction ? y : null;
				r.frame = Time.frameCount;
				if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
				return;
			}
			r.done = true;
			routines.Remove(r);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			if (obj is null) return;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is Component c) {
				if (c is MonoBehaviour m && m.awoken) {
					if (m.enabled && c.gameObject.activeInHierarchy) Call(m, "OnDisable");
					Call(m, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)obj;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component comp in go.components.Skip(1).ToList()) DestroyNow(comp);
			go.destroyed = go.transform.destroyed = true;
			go.transform.parentT?.children.Remove(go.transform);
			objects.Remove(go);
		}

		/// <summary>Loads at once outside a frame, else at the end of the frame.</summary>
		internal static void LoadScene(string name, bool additive)
		{
			if (!sceneBuilders.ContainsKey(name)) {
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			// Outside a frame the scene is built before this returns, unlike Unity, where
			// LoadScene completes only in the next frame.
			if (inFrame) pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
			else LoadNow(name, additive);
		}

		static void LoadNow(string name, bool additive)
		{
			if (!additive) {
				foreach (GameObject go in objects.Where(g => g.transform.parentT == null && g.scene != DontDestroyScene).ToList()) DestroyNow(go);
				activeScene = name;
			}
			Build(name);
		}

		static void Build(string scene)
		{
			deferred = new List<GameObject>();
			buildingScene = scene;
			try {
				sceneBuilders[scene]();
			} finally {
				buildingScene = null;
				var built = deferred;
				deferred = null;
				foreach (GameObject go in built) if (!go.destroyed && go.activeInHierarchy) foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToList()) Awaken(m);
			}
		}

		internal static void UnloadScene(string name)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parentT == null && g.scene == name).ToList()) DestroyNow(go);
		}

		internal static Object Prefab(string name)
		{
			if (prefabs.TryGetValue(name, out GameObject go)) return go;
			buildingPrefab = true;
			try {
				go = prefabBuilders.TryGetValue(name, out Func<GameObject> build) ? build() : new GameObject(name);
			} finally {
				buildingPrefab = false;
			}
			return prefabs[name] = go;
		}

		/// <summary>Instantiate: copies the object with its children, components and their fields.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CloneTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) Remap(c, map);
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (deferred == null) AwakenTree(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var dst = new GameObject(src.name, true) { tag = src.tag, selfActive = src.selfActive };
			map[src] = dst;
			foreach (Component c in src.components) {
				Component n = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : c.CloneComponent();
				if (c is MonoBehaviour) CopyFields(c, n);
				n.gameObject = dst;
				dst.components.Add(n);
				map[c] = n;
			}
			dst.transform.SetParent(parent, false);
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, dst.transform, map);
			return dst;
		}

		/// <summary>
		/// Every public field is copied, even one marked NonSerialized, and private fields marked
		/// SerializeField are not, unlike Unity's Instantiate.
		/// </summary>
		static IEnumerable<FieldInfo> ScriptFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic) yield return f;
		}

		static void CopyFields(Component from, Component to)
		{
			foreach (FieldInfo f in ScriptFields(from.GetType())) {
				object v = f.GetValue(from);
				// A List field ends up shared between the original and the copy, whereas Unity
				// gives a copy its own list.
				f.SetValue(to, v is Array a ? a.Clone() : v);
			}
		}

		/// <summary>References to the copied objects point at their copies, as the engine does.</summary>
		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			if (!(c is MonoBehaviour)) return;
			foreach (FieldInfo f in ScriptFields(c.GetType())) {
				object v = f.GetValue(c);
				if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
				else if (v is Object[] arr)
					for (int i = 0; i < arr.Length; i++) if (arr[i] is Object e && map.TryGetValue(e, out Object m)) arr[i] = m;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public struct Scene
	{
		public string name { get; internal set; }
	}
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
		public static bool UnloadScene(string sceneName) { Engine.UnloadScene(sceneName); return true; }
	}
}
