// Stand-in for Unity's player services (not the real engine): input, time, screen, application, debug log and
// resources. Their state comes from the host through Host; nothing here reads a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape, F5 }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	public static class Input
	{
		static readonly bool[] held = new bool[3], before = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static Vector2 mouse, mouseBefore;
		static bool first = true;
		internal static bool pressed;
		internal static Vector2 pressPosition;

		internal static void Clear() { Array.Clear(held, 0, 3); Array.Clear(before, 0, 3); keys.Clear(); keysBefore.Clear(); first = true; pressed = false; }

		internal static void BeginFrame()
		{
			Array.Copy(held, before, 3);
			Array.Copy(Host.MouseButtons, held, 3);
			keysBefore.Clear(); keysBefore.UnionWith(keys);
			keys.Clear(); keys.UnionWith(Host.KeysHeld);
			mouseBefore = first ? Host.MousePosition : mouse;
			mouse = Host.MousePosition;
			first = false;
			if (held[0] && !before[0]) { pressed = true; pressPosition = mouse; }
		}

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return held[button] && !before[button]; }
		public static bool GetMouseButtonUp(int button) { return !held[button] && before[button]; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
		public static bool anyKey { get { return keys.Count > 0 || held[0] || held[1] || held[2]; } }
		public static int touchCount { get { return Host.Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])Host.Touches.Clone(); } }
		public static Touch GetTouch(int index) { return Host.Touches[index]; }

		/// <summary>Axes in the default input settings: mouse motion times 0.1, and the wheel.</summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse X": return (mouse.x - mouseBefore.x) * 0.1f;
				case "Mouse Y": return (mouse.y - mouseBefore.y) * 0.1f;
				case "Mouse ScrollWheel": return Host.ScrollWheel;
				default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float maximumDeltaTime = 1f / 3f;
		internal static void Advance(float dt) { deltaTime = Math.Min(dt, maximumDeltaTime) * timeScale; }
		internal static void Reset() { deltaTime = 0; timeScale = 1f; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;
		/// <summary>
		/// The fullscreen argument is ignored here and the size changes at once. Unity applies the
		/// change once the current frame has finished.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	/// <summary>
	/// This AsyncOperation has no progress or isDone, unlike Unity's.
	/// </summary>
	public class AsyncOperation { }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static bool isEditor { get { return false; } }
		public static int levelCount { get { return Host.LevelCount; } }
		public static int loadedLevel { get { return Host.loadedLevel; } }
		public static string loadedLevelName { get { return Host.loadedLevelName; } }

		/// <summary>The scene is replaced at the end of this frame.</summary>
		public static void LoadLevel(int index)
		{
			if (index < 0 || index >= levelCount) { Debug.LogError("Level " + index + " couldn't be loaded because it is not in the build."); return; }
			Host.RequestLoad(index.ToString());
		}

		public static void LoadLevel(string name)
		{
			if (!Host.HasLevel(name)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			Host.RequestLoad(name);
		}

		public static AsyncOperation LoadLevelAsync(int index) { LoadLevel(index); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(string name) { LoadLevel(name); return new AsyncOperation(); }
		/// <summary>
		/// Nothing is opened here; the address is only recorded and logged, while Unity opens it in
		/// the system's browser.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Host.Say("OpenURL " + url); }
		public static void Quit() { Host.QuitRequested = true; Host.Say("Quit"); }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return Host.DebugBuild; } }
		public static void Log(object message) { Host.Say(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Host.Say("Warning: " + message); }
		public static void LogError(object message) { Host.Say("Error: " + message); }
		public static void Break() { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>Loads from the Resources folder shipped beside the build; an asset is loaded once and shared.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static void Clear() { loaded.Clear(); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = null;
			if (Directory.Exists(folder))
				foreach (string f in Directory.GetFiles(folder))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) file = f;
			if (file == null) return null;
			string name = Path.GetFileName(path);
			switch (Path.GetExtension(file))
			{
				case ".xml":
				case ".txt":
					asset = new TextAsset { text = new UTF8Encoding(false).GetString(File.ReadAllBytes(file)) };
					break;
				case ".png":
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(file));
					asset = tex;
					break;
				case ".renderTexture":
					string[] size = File.ReadAllText(file).Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
					asset = new RenderTexture(int.Parse(size[0]), int.Parse(size[1]), 24);
					break;
				case ".prefab":
					asset = Placeholder.Model(name);
					break;
			}
			if (asset != null) { asset.name = name; loaded[path] = asset; }
			return asset;
		}
	}
}
