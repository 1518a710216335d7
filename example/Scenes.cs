// The scenes of the two programs, built in code: scene files are not part of the scripts, so these builders
// stand in for them, with placeholder art. The host registers them as the build's levels.
using UnityEngine;

/// <summary>
/// Each builder is handed to Host.RegisterLevel and creates its scene's objects directly. The names
/// given to Make are the ones that GameObject.Find and the commands in Program look up, such as
/// Models, Slides and the slider objects.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// There are four names while FaceRig has three targets. _SPACE_ gets no slider in FaceSliders,
	/// an empty corresponding name in both editors, and 0 in every preset.
	/// </summary>
	public static readonly string[] MorphNames = { "Smile", "JawOpen", "_SPACE_", "BrowUp" };

	/// <summary>The viewer: level 0 the loading screen, level 1 the model viewer, then the tutorial.</summary>
	public static void RegisterViewer()
	{
		// The order of RegisterLevel calls follows the level numbers in the summary, so the
		// loading screen must stay first: Program loads level 0.
		Host.RegisterLevel("Loading", ViewerLoading);
		Host.RegisterLevel("Viewer", Viewer);
		Host.RegisterLevel("Tutorial", Tutorial);
	}

	/// <summary>The face program: level 0 the loading screen, level 1 the 3D-button menu, then the editors.</summary>
	public static void RegisterFace()
	{
		Host.RegisterLevel("Loading", FaceLoading);
		Host.RegisterLevel("Menu", Menu);
		Host.RegisterLevel("Face", Face);
		Host.RegisterLevel("FaceSliders", FaceSliders);
	}

	/// <summary>
	/// The parent is set before localPosition, so the position is relative to the parent. With a
	/// null parent it is a world position.
	/// </summary>
	public static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Make(string name) { return Make(name, null, Vector3.zero); }

	/// <summary>
	/// The tag is what Camera.main searches for; an untagged camera is never the main one.
	/// </summary>
	static Camera MainCamera(GameObject go)
	{
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	public static void ViewerLoading() { Make("Loader").AddComponent<SceneLoader>(); }

	public static void Viewer()
	{
		// MainUI, Help, LightUI and LightModeOverlay share this one object beside an AudioSource.
		// MainUI's snapshot sound is a bare clip named Snapshot.
		GameObject ui = Make("Interface");
		ui.AddComponent<AudioSource>();
		MainUI mainUI = ui.AddComponent<MainUI>();
		mainUI.snapshotSoundClip = new AudioClip { name = "Snapshot" };
		ui.AddComponent<Help>();
		ui.AddComponent<LightUI>();
		ui.AddComponent<LightModeOverlay>();

		OrbitCamera orbit = Orbit("CameraController", "CameraTarget", "Camera");
		GameObject cam = orbit.cam.gameObject;
		// The orbit rig's child camera becomes the main camera and carries the grid, whose
		// material uses an unlit colour shader.
		MainCamera(cam);
		cam.AddComponent<DrawGrid>().mat = new Material(Shader.Find("Unlit/Color"));
		// The screenshot camera is a child at zero offset, so it follows the main camera. It is
		// disabled, so Camera.main and the enabled-camera searches skip it; its render texture
		// comes from Resources.
		Camera shot = Make("ScreenShotCamera", cam.transform, Vector3.zero).AddComponent<Camera>();
		shot.enabled = false;
		shot.targetTexture = (RenderTexture)Resources.Load("RenderTextures/CameraButton");
		// The light rig's camera is not tagged, so Camera.main stays the viewer camera.
		Orbit("LightController", "LightTarget", "LightCamera");
		// An empty parent. State walks it as layers whose children are poses and reports the
		// active ones.
		Make("Models");
	}

	/// <summary>
	/// The pivot and the target are separate top-level objects. The camera is a child of the pivot,
	/// 15 units back on z, so turning the pivot swings the camera around it.
	/// </summary>
	static OrbitCamera Orbit(string name, string targetName, string camName)
	{
		GameObject pivot = Make(name);
		OrbitCamera orbit = pivot.AddComponent<OrbitCamera>();
		orbit.target = Make(targetName).transform;
		orbit.cam = Make(camName, pivot.transform, new Vector3(0, 0, -15)).transform;
		return orbit;
	}

	public static void Tutorial()
	{
		Camera cam = MainCamera(Make("Main Camera"));
		cam.orthographic = true;
		GameObject strip = Make("Slides");
		SlideshowCtrl slideshow = strip.AddComponent<SlideshowCtrl>();
		Texture2D page = (Texture2D)Resources.Load("Textures/Help_Screen_Ipad");
		// The screens and imagesWidth values come from SlideshowCtrl. Each slide sits one image
		// width further along x in the Slides strip, e.g. slide 2 at 2 × imagesWidth, and all
		// share one page texture.
		for (int i = 0; i < slideshow.screens; i++)
		{
			GUIPlane plane = Make("Slide" + i, strip.transform, new Vector3(i * slideshow.imagesWidth, 0, 0)).AddComponent<GUIPlane>();
			plane.texture = page;
			plane.Init();
		}
	}

	public static void FaceLoading() { Make("Loader").AddComponent<AutoLoadScene>(); }

	public static void Menu()
	{
		GameObject camera = Make("Main Camera");
		Camera cam = MainCamera(camera);
		cam.orthographic = true;
		// The cursor is a small box collider that moves with the menu camera and is handed to
		// CursorBehavior.
		BoxCollider cursor = Make("Cursor", camera.transform, Vector3.zero).AddComponent<BoxCollider>();
		cursor.size = new Vector3(0.1f, 0.1f, 1f);
		camera.AddComponent<CursorBehavior>().cursorObj = cursor;
		// Target scene names must match the names registered in RegisterFace, here Face and
		// FaceSliders.
		MenuButton("FaceButton", new Vector3(-3, 1, 0)).AddComponent<Button2Scene>().targetScene = "Face";
		MenuButton("SlidersButton", new Vector3(3, 1, 0)).AddComponent<Button2Scene>().targetScene = "FaceSliders";
		MenuButton("WebButton", new Vector3(0, -3, 0)).AddComponent<Button2Url>().targetURL = "https://example.com/apps";
	}

	static GameObject MenuButton(string name, Vector3 position)
	{
		GameObject button = Make(name, null, position);
		// With the box collider's default unit size, the scale makes each button's collider 3 by
		// 1.5 world units around its position.
		button.transform.localScale = new Vector3(3f, 1.5f, 1f);
		button.AddComponent<BoxCollider>();
		button.AddComponent<MeshRenderer>();
		return button;
	}

	/// <summary>A 3x3 vertex face patch (placeholder art) with three morph targets.</summary>
	public static Morpher FaceRig()
	{
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[9];
		Vector2[] uv = new Vector2[9];
		Vector3[] normals = new Vector3[9];
		Vector4[] tangents = new Vector4[9];
		for (int i = 0; i < 9; i++)
		{
			// Vertex i sits at column i % 3 and row i / 3 of a grid from −1 to 1. For example,
			// vertex 7 is (0, 1, 0), and vertex 6 is the top-left corner (−1, 1, 0). The UVs span
			// 0..1 in halves.
			vertices[i] = new Vector3(i % 3 - 1, i / 3 - 1, 0);
			uv[i] = new Vector2((i % 3) * 0.5f, (i / 3) * 0.5f);
			normals[i] = -Vector3.forward;
			tangents[i] = new Vector4(1, 0, 0, 1);
		}
		mesh.vertices = vertices;
		mesh.uv = uv;
		// These are eight triangles, two per grid square. Vertices are assigned first because
		// Unity rejects triangles that index past the current vertices.
		mesh.triangles = new[] { 0, 3, 1, 1, 3, 4, 1, 4, 2, 2, 4, 5, 3, 6, 4, 4, 6, 7, 4, 7, 5, 5, 7, 8 };
		mesh.normals = normals;
		mesh.tangents = tangents;
		// The bounds come out centred at the origin with size (2, 2, 0).
		mesh.RecalculateBounds();

		GameObject face = Make("Face");
		MeshFilter filter = face.AddComponent<MeshFilter>();
		filter.sharedMesh = mesh;
		face.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Skin"));
		Morpher morpher = face.AddComponent<Morpher>();
		morpher.meshFilter = filter;
		// Smile lifts the top corners 6 and 8 by 0.5, JawOpen drops the bottom middle vertex 1 by
		// 1, and BrowUp moves the whole top row by 0.3 in a range of −1..1. morphValues and
		// defaultMorphValues have one slot per target.
		morpher.morpherMesh = new MorpherMesh
		{
			name = "Face", origMesh = mesh,
			morphTargets = new[]
			{
				Target("Smile", 0, 1, 6, new Vector3(0, 0.5f, 0), 8, new Vector3(0, 0.5f, 0)),
				Target("JawOpen", 0, 1, 1, new Vector3(0, -1, 0)),
				Target("BrowUp", -1, 1, 6, new Vector3(0, 0.3f, 0), 7, new Vector3(0, 0.3f, 0), 8, new Vector3(0, 0.3f, 0)),
			},
			morphValues = new float[3], defaultMorphValues = new float[3]
		};
		return morpher;
	}

	/// <summary>
	/// Arguments alternate vertex index and offset; an odd trailing one is dropped by the integer
	/// division. An offset that is not a boxed Vector3, or an index that is not an int, throws
	/// InvalidCastException.
	/// </summary>
	static MorphTarget Target(string name, float min, float max, params object[] indexAndDiff)
	{
		VerticesInfo[] info = new VerticesInfo[indexAndDiff.Length / 2];
		for (int i = 0; i < info.Length; i++)
			info[i] = new VerticesInfo { index = (int)indexAndDiff[2 * i], diff = (Vector3)indexAndDiff[2 * i + 1] };
		return new MorphTarget { name = name, minApply = min, maxApply = max, verticesInfo = info };
	}

	/// <summary>Presets in MorphNames order: expressions, then visemes.</summary>
	public static FacialPreset[] Presets(bool visemes)
	{
		// Each preset lists four values in MorphNames order: smile, jaw open, the _SPACE_ slot and
		// brow up. So Surprised opens the jaw and raises the brow fully, and Angry uses BrowUp's
		// lower limit of −1.
		return visemes
			? new[] { Preset("A", 0, 1, 0, 0), Preset("O", 0, 0.6f, 0, 0), Preset("E", 0.5f, 0.3f, 0, 0) }
			: new[] { Preset("Happy", 1, 0, 0, 0.5f), Preset("Surprised", 0, 1, 0, 1), Preset("Angry", 0, 0, 0, -1), Preset("Sad", 0, 0.2f, 0, -0.5f) };
	}

	static FacialPreset Preset(string name, params float[] values) { return new FacialPreset { name = name, morphTargetsValues = values }; }

	/// <summary>
	/// The Y pivot is the parent of the X pivot, and the camera hangs 10 units along z below the X
	/// pivot. Callers get the X pivot and reach the Y pivot as its parent.
	/// </summary>
	static Transform CameraRig(out Camera cam)
	{
		Transform orbitY = Make("CamOrbitY").transform;
		Transform orbitX = Make("CamOrbitX", orbitY, Vector3.zero).transform;
		cam = MainCamera(Make("Main Camera", orbitX, new Vector3(0, 0, 10)));
		return orbitX;
	}

	/// <summary>
	/// The icon's name is what the GUI stub records as a control's texture, so `click Reset` finds
	/// the reset button.
	/// </summary>
	static Texture2D Icon(string name) { return new Texture2D(16, 16) { name = name }; }

	public static void Face()
	{
		Morpher face = FaceRig();
		Camera cam;
		Transform orbitX = CameraRig(out cam);
		GameObject ui = Make("GUI");
		FE_GUI_Styles styles = ui.AddComponent<FE_GUI_Styles>();
		// Only fixed sizes and icons are set; every other style field keeps GUIStyle's defaults.
		styles.morphSlidersWheel.fixedHeight = 20;
		styles.morphSlidersWheelMark.fixedWidth = 2;
		styles.morphSlidersWheelMark.fixedHeight = 10;
		styles.morphSliderScrollBarThumb.fixedHeight = 10;
		styles.morphSlider.fixedWidth = 40;
		styles.morphSlider.fixedHeight = 150;
		styles.morphSliderValue.fixedHeight = 20;
		styles.bottomScrollBar.fixedHeight = 16;
		styles.bottomScrollButtons.fixedWidth = 32;
		styles.bottomScrollButtons.fixedHeight = 64;
		styles.presetButtons.fixedWidth = 400;
		styles.presetButtons.fixedHeight = 60;
		styles.materialSwitchButton.fixedWidth = 160;
		styles.materialSwitchButton.fixedHeight = 64;
		styles.dividerIcon = Icon("Divider");
		styles.infoIcon = Icon("Info");
		styles.resetIcon = Icon("Reset");
		styles.weightsIcon = Icon("Weights");
		styles.basicMatIcon = Icon("BasicMat");
		styles.skinMatIcon = Icon("SkinMat");

		MaraGUI gui = ui.AddComponent<MaraGUI>();
		gui.GUIStyles = styles;
		gui.faceMorpher = face;
		gui.camOrbitX = orbitX;
		gui.camOrbitY = orbitX.parent;
		gui.mainCam = cam;
		gui.morphTargetsNames = MorphNames;
		gui.morphTargetsCorrespondingNames = new[] { "smile", "jaw open", "", "brow up" };
		gui.expressions = Presets(false);
		gui.phonemes = Presets(true);
		gui.matObjects = new Renderer[] { face.renderer };
		gui.shadeMat = new Material(Shader.Find("Shaded"));
		// sharedMaterial is read, not material, so no copy is made. skinMat is the same Skin
		// material the face renderer holds.
		gui.skinMat = face.renderer.sharedMaterial;
	}

	/// <summary>The editor with NGUI sliders: a slider and percent label per morph target, driven by PresetsController.</summary>
	public static void FaceSliders()
	{
		Morpher face = FaceRig();
		// NGUI2Morpher sits on the face object, which each NGUISlider2Percent gets as
		// targetMorpher below.
		face.gameObject.AddComponent<NGUI2Morpher>();
		GameObject controller = Make("SlidersController");
		controller.AddComponent<NGUISlidersController>();
		foreach (string name in MorphNames)
		{
			// The spacer name gets no slider or label.
			if (name == "_SPACE_") continue;
			GameObject slider = Make(name + "Slider");
			slider.AddComponent<UISlider>();
			NGUISlider2Percent percent = slider.AddComponent<NGUISlider2Percent>();
			// The objects are named after the target, e.g. SmileSlider with a SmileLabel child;
			// the slider command looks up these names.
			percent.targetLabel = Make(name + "Label", slider.transform, Vector3.zero).AddComponent<UILabel>();
			percent.targetMorpher = face.gameObject;
			percent.targetName = name;
		}
		Camera cam;
		Transform orbitX = CameraRig(out cam);
		// The preset controller takes the same wiring as MaraGUI in Face, plus the object holding
		// the sliders controller.
		PresetsController presets = Make("Presets").AddComponent<PresetsController>();
		presets.faceMorpher = face;
		presets.camOrbitX = orbitX;
		presets.camOrbitY = orbitX.parent;
		presets.mainCam = cam;
		presets.morphTargetsNames = MorphNames;
		presets.morphTargetsCorrespondingNames = new[] { "smile", "jaw open", "", "brow up" };
		presets.expressions = Presets(false);
		presets.phonemes = Presets(true);
		presets.matObjects = new Renderer[] { face.renderer };
		presets.shadeMat = new Material(Shader.Find("Shaded"));
		presets.skinMat = face.renderer.sharedMaterial;
		presets.slidersController = controller;
	}
}
