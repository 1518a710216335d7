// The start. `example viewer` or `example face` registers that program's levels, loads level 0 and runs frames
// as the player does, taking input commands from standard input (one per line, `help` lists them) and
// printing what the game logs and what the scene holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// With no arguments the viewer runs; an unknown program name prints the usage and exits
		// with code 2 before any folder is made or any level is loaded.
		string program = args.Length > 0 ? args[0] : "viewer";
		if (program == "viewer") Scenes.RegisterViewer();
		else if (program == "face") Scenes.RegisterFace();
		else { Console.Error.WriteLine("usage: example viewer|face < commands"); return 2; }
		// A second argument names the data folder. Otherwise it is a per-program folder under the
		// system temp path, e.g. example-face for `example face`. CreateDirectory leaves an
		// existing folder as it is.
		Host.PersistentDataPath = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "example-" + program);
		Directory.CreateDirectory(Host.PersistentDataPath);
		Console.WriteLine("persistentDataPath " + Host.PersistentDataPath);
		Host.LoadLevel(0);
		Host.RunFrames(2);
		string line;
		// The loop ends at the end of standard input or, checked after each command, once the game
		// has asked to quit; both return 0.
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// After trimming, blank lines and lines starting with # are skipped, so a command file
			// can carry notes. This also guarantees that Run always gets at least one word.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			// Any exception a command throws is printed after "!", and the next line is read.
			// Examples are IndexOutOfRangeException for a missing argument and FormatException for
			// a bad number.
			try { Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("! " + e.GetType().Name + ": " + e.Message); }
			if (Host.QuitRequested) break;
		}
		return 0;
	}

	/// <summary>
	/// Parses with the invariant culture, so the decimal separator is a dot whatever the machine's
	/// locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] a)
	{
		// Commands that change input run at least one frame so the game sees the change. mouse,
		// screen and platform only set state, which the game sees at the next frame a later
		// command runs.
		switch (a[0])
		{
			case "frames": Host.RunFrames(a.Length > 1 ? int.Parse(a[1]) : 1); break;
			case "mouse": Host.MousePosition = new Vector2(F(a[1]), F(a[2])); break;
			// The button number defaults to 0, the left button, and the button stays down across
			// later commands until an up for the same number.
			case "down": Host.MouseButtons[a.Length > 1 ? int.Parse(a[1]) : 0] = true; Host.RunFrame(); break;
			case "up": Host.MouseButtons[a.Length > 1 ? int.Parse(a[1]) : 0] = false; Host.RunFrame(); break;
			case "wheel": Host.ScrollWheel = F(a[1]); Host.RunFrame(); break;
			// The key is held for exactly one frame and removed without a frame in between, so the
			// game sees it down once. Enum.Parse is case-sensitive: key Escape works, key escape
			// throws.
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), a[1]);
				Host.KeysHeld.Add(key); Host.RunFrame(); Host.KeysHeld.Remove(key); break;
			// The words after "touch" are joined back so that commas, not word counts, separate
			// the touches. The touches stay set for later frames until the next touch or notouch.
			case "touch": Host.Touches = Touches(string.Join(" ", a, 1, a.Length - 1)); Host.RunFrame(); break;
			case "notouch": Host.Touches = new Touch[0]; Host.RunFrame(); break;
			// A click is a hold of one frame.
			case "click": Hold(a[1], 1); break;
			case "hold": Hold(a[1], int.Parse(a[2])); break;
			// The drag runs one frame at the start, one frame with the left button down, then
			// steps frames of linear moves, then one release frame. Example: drag 0 0 100 0 5
			// moves through x 20, 40, 60, 80, 100, so the last step lands exactly on the end
			// point. With 0 or fewer steps there is no move at all.
			case "drag":
				Vector2 from = new Vector2(F(a[1]), F(a[2])), to = new Vector2(F(a[3]), F(a[4]));
				int steps = a.Length > 5 ? int.Parse(a[5]) : 10;
				Host.MousePosition = from; Host.RunFrame(); Host.MouseButtons[0] = true; Host.RunFrame();
				for (int i = 1; i <= steps; i++) { Host.MousePosition = from + (to - from) * ((float)i / steps); Host.RunFrame(); }
				Host.MouseButtons[0] = false; Host.RunFrame(); break;
			case "send":
				GameObject target = GameObject.Find(a[1]);
				// Words after the method name go to the receiver as one list; with no such words
				// it gets null. Fewer than three words throw inside GetRange, before any lookup
				// error. A name GameObject.Find does not match gives null and a
				// NullReferenceException on SendMessage.
				List<string> values = new List<string>(a).GetRange(3, Math.Max(0, a.Length - 3));
				target.SendMessage(a[2], a.Length > 3 ? values : null, SendMessageOptions.RequireReceiver);
				Host.RunFrame(); break;
			// In the UISlider shown, the value is clamped to 0..1 and onValueChange fires only
			// when the value changes. So "slider SmileSlider 1.5" sets 1, and setting the current
			// value calls nothing.
			case "slider": GameObject.Find(a[1]).GetComponent<UISlider>().sliderValue = F(a[2]); Host.RunFrame(); break;
			case "screen": Screen.SetResolution(int.Parse(a[1]), int.Parse(a[2]), true); break;
			case "platform": Host.Platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), a[1]); break;
			// The numbers printed here are the indexes that click #N and hold #N take.
			case "gui": for (int i = 0; i < Host.Drawn.Count; i++) Console.WriteLine("  #" + i + " " + Host.Drawn[i]); break;
			case "state": State(); break;
			// Any word not listed, including help, prints this list.
			default: Console.WriteLine("commands: frames N | mouse X Y | down [B] | up [B] | wheel V | key NAME | touch PHASE X Y DX DY[, ...] | notouch"
				+ " | click NAME|#INDEX | hold NAME|#INDEX N | drag X1 Y1 X2 Y2 [N] | send OBJECT METHOD [ARGS] | slider OBJECT V | screen W H | platform NAME | gui | state"); break;
		}
	}

	/// <summary>
	/// Each comma-separated part is PHASE X Y [DX DY], and its fingerId is its place in the list.
	/// Example: "Moved 10 20 1 2, Stationary 30 40" gives finger 0 moving at (10,20) by (1,2) and
	/// finger 1 at (30,40) with zero delta.
	/// </summary>
	static Touch[] Touches(string spec)
	{
		List<Touch> list = new List<Touch>();
		foreach (string part in spec.Split(','))
		{
			string[] t = part.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			list.Add(new Touch { fingerId = list.Count, phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), t[0]), position = new Vector2(F(t[1]), F(t[2])),
				deltaPosition = t.Length > 4 ? new Vector2(F(t[3]), F(t[4])) : Vector2.zero, tapCount = 1 });
		}
		return list.ToArray();
	}

	/// <summary>Presses the left button on the centre of the last GUI pass's control named so, holds it, releases it.</summary>
	static void Hold(string name, int frames)
	{
		// "#3" takes Host.Drawn[3], and an index out of range throws. Otherwise the first control
		// whose text or texture name equals the name wins, then the first whose texture name
		// contains it; controls without a texture never match the second test.
		GUIItem item = name.StartsWith("#") ? Host.Drawn[int.Parse(name.Substring(1))]
			: Host.Drawn.Find(i => i.text == name || i.texture == name) ?? Host.Drawn.Find(i => (i.texture ?? "").Contains(name));
		if (item == null) { Console.WriteLine("! no control " + name); return; }
		// GUI rects count y from the top while the mouse counts from the bottom. Example: rect
		// (10, 20, 100, 40) on a 480-pixel-high screen gives mouse (60, 480 − 40) = (60, 440).
		Host.MousePosition = new Vector2(item.rect.x + item.rect.width / 2, Screen.height - (item.rect.y + item.rect.height / 2));
		Host.RunFrame();
		Host.MouseButtons[0] = true;
		Host.RunFrames(frames);
		Host.MouseButtons[0] = false;
		Host.RunFrames(2);
	}

	static void State()
	{
		Console.WriteLine("  level " + Application.loadedLevel + " \"" + Application.loadedLevelName + "\", timeScale " + Time.timeScale + ", orientation " + Screen.orientation);
		GameObject models = GameObject.Find("Models");
		// Reading material rather than sharedMaterial makes each listed renderer take its own copy
		// of its material on first read (see Renderer.material). A state command therefore changes
		// which material later assignments reach.
		if (models)
			foreach (Transform layer in models.transform)
				foreach (Transform pose in layer)
					if (pose.gameObject.activeSelf) Console.WriteLine("  model " + pose.name + ", material " + pose.gameObject.renderer.material.shader.name);
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(OrbitCamera)))
		{
			OrbitCamera orbit = (OrbitCamera)o;
			Console.WriteLine("  " + orbit.name + " rotation " + orbit.transform.eulerAngles + ", cam " + orbit.cam.localPosition + ", target " + orbit.target.position);
		}
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(DrawGrid)))
			Console.WriteLine("  grid " + (((DrawGrid)o).enabled ? "on" : "off") + ", " + Host.Lines.Count + " lines drawn");
		// LightModeOverlay draws a Box labelled Light only while its alpha is above zero, so this
		// also reports an overlay that is still fading.
		if (Host.Drawn.Exists(i => i.kind == "Box" && i.text == "Light")) Console.WriteLine("  light overlay shown");
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(Morpher)))
		{
			Morpher m = (Morpher)o;
			// Each target is printed with the value at its own index in morphValues, rounded to at
			// most three decimals (0.33333 prints 0.333). Vertex 6 is one of the vertices that
			// Smile and BrowUp move in Scenes.FaceRig, so its position shows the applied morphs.
			Console.WriteLine("  morph " + string.Join(", ", Array.ConvertAll(m.morpherMesh.morphTargets, t => t.name + " " + m.morpherMesh.morphValues[Array.IndexOf(m.morpherMesh.morphTargets, t)].ToString("0.###")))
				+ ", vertex 6 at " + m.meshFilter.sharedMesh.vertices[6] + ", material " + m.renderer.material.name);
		}
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UILabel))) Console.WriteLine("  label " + o.name + " " + ((UILabel)o).text);
		// Camera.main is the first enabled camera tagged MainCamera, so a disabled main camera
		// prints nothing.
		Camera main = Camera.main;
		if (main) Console.WriteLine("  main camera at " + main.transform.localPosition + ", rotation " + main.transform.eulerAngles);
		GameObject slides = GameObject.Find("Slides");
		if (slides) Console.WriteLine("  slides at x " + slides.transform.localPosition.x);
	}
}
