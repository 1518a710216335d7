using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh player for each test: the engine stand-in is reset, the game's static events and registries are
/// cleared (they outlive scenes, as in Unity), and saves go to a temp folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Host.Echo = false;
		Host.Reset();
		Screen.SetResolution(1024, 768, true);
		Host.Platform = RuntimePlatform.LinuxPlayer;
		Host.DebugBuild = false;
		Directory.CreateDirectory(dataPath);
		Host.PersistentDataPath = dataPath;
		foreach (Type t in new[] { typeof(VldSave), typeof(Help), typeof(LightModeOverlay) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		SlidersHolder.slidersList.Clear();
		SlidersHolder.lockSliders = false;
		SceneLoaderTarget.sceneIndex = 1;
		AutoLoadScene.SCENE_TO_LOAD = string.Empty;
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(dataPath, true);
	}

	/// <summary>Registers a program's levels, loads level 0 and runs frames until the given level is loaded.</summary>
	protected static void Start(Action register, string level)
	{
		register();
		Host.LoadLevel(0);
		for (int i = 0; i < 10 && Application.loadedLevelName != level; i++) Host.RunFrame();
		Assert.Equal(level, Application.loadedLevelName);
		Host.RunFrame();
	}

	/// <summary>The control of the last GUI pass whose texture name or text is given.</summary>
	protected static GUIItem Control(string name)
	{
		GUIItem item = Host.Drawn.Find(i => i.texture == name || i.text == name);
		Assert.True(item != null, "no control " + name);
		return item;
	}

	protected static Vector2 Centre(GUIItem item) { return new Vector2(item.rect.x + item.rect.width / 2, Screen.height - (item.rect.y + item.rect.height / 2)); }

	/// <summary>Moves the mouse onto the point, presses, holds for the given frames and releases.</summary>
	protected static void Press(Vector2 at, int frames)
	{
		Host.MousePosition = at;
		Host.RunFrame();
		Host.MouseButtons[0] = true;
		Host.RunFrames(frames);
		Host.MouseButtons[0] = false;
		Host.RunFrames(2);
	}

	protected static void Click(string control) { Press(Centre(Control(control)), 1); }

	/// <summary>A left-button drag in the given number of steps.</summary>
	protected static void Drag(Vector2 from, Vector2 to, int steps)
	{
		Host.MousePosition = from;
		Host.RunFrame();
		Host.MouseButtons[0] = true;
		Host.RunFrame();
		for (int i = 1; i <= steps; i++) { Host.MousePosition = from + (to - from) * ((float)i / steps); Host.RunFrame(); }
		Host.MouseButtons[0] = false;
		Host.RunFrame();
	}

	protected static T Get<T>(string objectName) where T : Component { return GameObject.Find(objectName).GetComponent<T>(); }

	protected static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}
}
