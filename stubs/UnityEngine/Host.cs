// Stand-in only (not part of Unity): the host's side of the engine stand-in. It registers the build's levels,
// runs frames the way the engine's player loop does, takes the input, screen, platform and data path, and
// shows what left the game (URLs opened, Quit, log lines, the last GUI pass and the GL lines).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static Dictionary<long, Collider[]> overlaps = new Dictionary<long, Collider[]>();
		static int building;
		static string pendingLevel;
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = string.Empty;

		// Input the host sets; it stays until changed.
		public static Vector2 MousePosition;
		public static readonly bool[] MouseButtons = new bool[3];
		public static float ScrollWheel;
		public static Touch[] Touches = new Touch[0];
		public static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();
		public static RuntimePlatform Platform = RuntimePlatform.LinuxPlayer;
		public static string PersistentDataPath = System.IO.Path.GetTempPath();
		public static bool DebugBuild;

		// What left the game.
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static readonly List<string> Log = new List<string>();
		public static List<GUIItem> Drawn = new List<GUIItem>();
		public static readonly List<Vector3[]> Lines = new List<Vector3[]>();
		public static int SoundsPlayed;
		public static bool Echo = true;

		/// <summary>Adds a level to the build: its index is the order of registration.</summary>
		public static void RegisterLevel(string name, Action build) { levels.Add(new KeyValuePair<string, Action>(name, build)); }
		internal static int LevelCount { get { return levels.Count; } }

		/// <summary>Forgets the scene, the levels, input and outputs, as a fresh start of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in scene.ToArray()) Object.Destroy(go);
			scene.Clear(); coroutines.Clear(); levels.Clear(); overlaps.Clear();
			pendingLevel = null; loadedLevel = -1; loadedLevelName = string.Empty;
			MousePosition = Vector2.zero; Array.Clear(MouseButtons, 0, 3); ScrollWheel = 0; Touches = new Touch[0]; KeysHeld.Clear();
			Input.Clear();
			OpenedUrls.Clear(); QuitRequested = false; Log.Clear(); Drawn = new List<GUIItem>(); Lines.Clear(); SoundsPlayed = 0;
			Time.Reset(); Screen.orientation = ScreenOrientation.AutoRotation; RenderTexture.active = null; Resources.Clear();
		}

		/// <summary>Loads a level now, as the player does for the first scene.</summary>
		public static void LoadLevel(int index) { pendingLevel = index.ToString(); FinishLoad(); }

		internal static void RequestLoad(string nameOrIndex) { pendingLevel = nameOrIndex; }

		static void FinishLoad()
		{
			string request = pendingLevel;
			pendingLevel = null;
			int index = levels.FindIndex(l => l.Key == request);
			if (index < 0) index = int.Parse(request);
			foreach (GameObject go in scene.ToArray()) if (go.transform.parent == null) Object.Destroy(go);
			coroutines.Clear();
			overlaps.Clear();
			loadedLevel = index;
			loadedLevelName = levels[index].Key;
			building++;
			try { levels[index].Value(); }
			finally { building--; }
			foreach (GameObject go in scene.ToArray()) Awaken(go);
			Say("Loaded level " + index + " \"" + loadedLevelName + "\"");
		}

		internal static bool HasLevel(string name) { return levels.Exists(l => l.Key == name); }

		internal static void Say(string line)
		{
			Log.Add(line);
			if (Echo) Console.WriteLine(line);
		}

		/// <summary>Runs Awake on the components of an active object that have not had it (deferred while a level builds).</summary>
		internal static void Awaken(GameObject go)
		{
			if (building > 0 || !go.activeInHierarchy || !scene.Contains(go)) return;
			foreach (Component c in go.components.ToArray())
				if (!c.awoken && c is MonoBehaviour)
				{
					c.awoken = true;
					Call(c, "Awake");
					if (((Behaviour)c).enabled) Call(c, "OnEnable");
				}
			foreach (Transform child in go.transform) Awaken(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name, int parameters)
		{
			string key = type.FullName + ":" + name + ":" + parameters;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == parameters) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		internal static void Call(Component c, string message)
		{
			MethodInfo m = FindMethod(c.GetType(), message, 0);
			if (m == null) return;
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { throw Rethrow(e); }
		}

		static Exception Rethrow(TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			return e;
		}

		/// <summary>Calls every method of that name on the object's behaviours that takes the value (or no argument).</summary>
		internal static bool Send(GameObject go, string name, object value, bool withValue)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo one = withValue ? FindMethod(c.GetType(), name, 1) : null;
				if (one != null && (value == null || one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				{
					try { one.Invoke(c, new[] { value }); }
					catch (TargetInvocationException e) { throw Rethrow(e); }
					received = true;
				}
				else if (FindMethod(c.GetType(), name, 0) != null) { Call(c, name); received = true; }
			}
			return received;
		}

		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in scene.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && c.awoken && ((Behaviour)c).enabled && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Live()) if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, message);
		}

		/// <summary>One pass of the player loop: physics triggers, Start, Update, coroutines, LateUpdate, rendering, OnGUI, then any level load asked for.</summary>
		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);
			Input.BeginFrame();
			Triggers();
			foreach (MonoBehaviour b in Live()) if (!b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (!co.routine.MoveNext()) coroutines.Remove(co);
			}
			Each("LateUpdate");
			Lines.Clear();
			foreach (Camera cam in Camera.Enabled()) foreach (Component c in cam.gameObject.components.ToArray())
					if (c is MonoBehaviour && ((Behaviour)c).enabled) Call(c, "OnPostRender");
			GUI.BeginFrame();
			foreach (MonoBehaviour b in Live()) { GUI.BeginScript(); Call(b, "OnGUI"); }
			Drawn = GUI.EndFrame();
			ScrollWheel = 0;
			if (pendingLevel != null) FinishLoad();
		}

		public static void RunFrame() { RunFrame(1f / 60f); }
		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

		/// <summary>Trigger messages where the world boxes of two colliders overlap and one of them is a trigger.</summary>
		static void Triggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) if (((Collider)o).enabled) all.Add((Collider)o);
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!a.WorldBounds().Intersects(b.WorldBounds())) continue;
					long key = ((long)a.GetHashCode() << 32) ^ (uint)b.GetHashCode();
					now[key] = new[] { a, b };
					string message = overlaps.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a.gameObject, message, b, true);
					Send(b.gameObject, message, a, true);
				}
			foreach (KeyValuePair<long, Collider[]> pair in overlaps)
				if (!now.ContainsKey(pair.Key))
				{
					Send(pair.Value[0].gameObject, "OnTriggerExit", pair.Value[1], true);
					Send(pair.Value[1].gameObject, "OnTriggerExit", pair.Value[0], true);
				}
			overlaps = now;
		}
	}
}
