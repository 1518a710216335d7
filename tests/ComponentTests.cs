/*
 * Most tests here build a few objects with Scenes.Make, set the component's public fields, run one
 * or more frames through Host, and then check the result: transforms, camera rects, panel clip
 * ranges, meshes, log lines or recorded URLs. ComponentTest holds the shared set-ups that the four
 * test classes use. They register a Loading/Menu/Game trio of levels, imitate clicks and touches,
 * make a camera that sees one layer, build the camera orbit rig and a sprite to stretch, and
 * compare vectors, rects and floats within 1e-3. Touch and StartOnMenu run frames themselves, so a
 * test's frame count includes theirs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Shared set-ups: small levels, rigs and checks for the components that have no program of their own.</summary>
public abstract class ComponentTest : GameTest
{
	/// <summary>The names of the levels loaded since the log was last cleared, in order.</summary>
	protected static string[] Loaded() { return Host.Log.Where(l => l.StartsWith("Loaded level ")).Select(l => l.Split('"')[1]).ToArray(); }

	/// <summary>Level 0 the given loading screen, level 1 "Menu" with a button "Play" (NGUISceneLoad), level 2 "Game"; starts on Menu.</summary>
	protected static NGUISceneLoad StartOnMenu(Action loading)
	{
		// The registration order gives the indexes 0, 1 and 2 that the tests load by, and the
		// assert below requires the loading level to reach Menu within one frame.
		Host.RegisterLevel("Loading", loading);
		Host.RegisterLevel("Menu", () => Scenes.Make("Play").AddComponent<NGUISceneLoad>());
		Host.RegisterLevel("Game", () => Scenes.Make("Board"));
		Host.LoadLevel(0);
		Host.RunFrame();
		Assert.Equal("Menu", Application.loadedLevelName);
		// Clearing the log here lets Loaded and Host.Log checks see only what the test itself sets
		// off.
		Host.Log.Clear();
		return Get<NGUISceneLoad>("Play");
	}

	/// <summary>
	/// A click is imitated by sending OnClick to the object; DontRequireReceiver keeps an object
	/// without a handler from logging an error.
	/// </summary>
	protected static void Click(GameObject go) { go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); }

	protected static Camera LayerCamera(int layer, Rect rect)
	{
		Camera cam = Scenes.Make("Camera" + layer).AddComponent<Camera>();
		// The mask 1 << layer makes the camera see that layer alone, e.g. layer 8 gives 256.
		cam.cullingMask = 1 << layer;
		cam.rect = rect;
		return cam;
	}

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		// The failure message also prints the raw components at full float precision, since a
		// small gap can be lost when a vector is turned into text.
		Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected.ToString() + " got " + actual.ToString() + " (" + actual.x + ", " + actual.y + ", " + actual.z + ")");
	}

	protected static void Near(float expected, float actual) { Assert.True(Math.Abs(expected - actual) < 1e-3f, "expected " + expected + " got " + actual); }

	protected static void Near(Vector4 expected, Vector4 actual)
	{
		// The Vector4 check is split: x, y and z as a distance under 1e-3, and w as its own
		// difference under 1e-3.
		Near(new Vector3(expected.x, expected.y, expected.z), new Vector3(actual.x, actual.y, actual.z));
		Near(expected.w, actual.w);
	}

	/// <summary>
	/// A rect is compared as (x, y, width, height).
	/// </summary>
	protected static void Near(Rect expected, Rect actual) { Near(new Vector4(expected.x, expected.y, expected.width, expected.height), new Vector4(actual.x, actual.y, actual.width, actual.height)); }

	/// <summary>The orbit rig CameraController turns: orbitY, its child orbitX, and the camera 4 units out; the touch zone is y 84..684 of 768.</summary>
	protected static CameraController Rig()
	{
		CameraController c = Scenes.Make("CameraController").AddComponent<CameraController>();
		c.orbitY = Scenes.Make("OrbitY").transform;
		c.orbitX = Scenes.Make("OrbitX", c.orbitY, Vector3.zero).transform;
		c.cameraZ = Scenes.Make("Cam", c.orbitX, new Vector3(0, 0, 4)).AddComponent<Camera>();
		// The two screen targets sit 800 x 600 units apart, centred on the origin.
		c.TopLeftScreenTarget = Scenes.Make("TopLeft", null, new Vector3(-400, 300, 0)).transform;
		c.BottomRightScreenTarget = Scenes.Make("BottomRight", null, new Vector3(400, -300, 0)).transform;
		return c;
	}

	protected static void Touch(params Vector2[] positionAndDelta)
	{
		// Arguments come in pairs of position then delta, and an odd last one is dropped by the
		// integer division (5 vectors make 2 touches). Each touch is Moved, with tapCount 1 and
		// its index as fingerId. Touch() with no arguments lifts all fingers before the frame
		// runs.
		Touch[] touches = new Touch[positionAndDelta.Length / 2];
		for (int i = 0; i < touches.Length; i++)
			touches[i] = new Touch { fingerId = i, position = positionAndDelta[2 * i], deltaPosition = positionAndDelta[2 * i + 1], phase = TouchPhase.Moved, tapCount = 1 };
		Host.Touches = touches;
		Host.RunFrame();
	}

	/// <summary>A sprite whose atlas area is 120 x 50 pixels (ratio 2.4) of a 200 x 100 texture.</summary>
	protected static UIStretch_Custom Stretch(UIPanel container, UIStretch_Custom.Style style)
	{
		UIStretch_Custom stretch = Scenes.Make("Background").AddComponent<UIStretch_Custom>();
		// This relies on adding UIStretch_Custom also adding a UISprite, since the sprite is used
		// at once.
		UISprite sprite = stretch.GetComponent<UISprite>();
		sprite.atlas = Scenes.Make("Atlas").AddComponent<UIAtlas>();
		sprite.mainTexture = new Texture2D(200, 100);
		// 0.6 of 200 and 0.5 of 100 give the 120 x 50 pixel area, and 120 / 50 gives the 2.4
		// ratio.
		sprite.outerUV = new Rect(0.1f, 0.2f, 0.6f, 0.5f);
		stretch.panelContainer = container;
		stretch.style = style;
		return stretch;
	}
}

/// <summary>Each component placed on an object and run by the host's messages (Start, Update, LateUpdate, OnGUI, OnClick).</summary>
public class ComponentTests : ComponentTest
{
	[Fact]
	public void SceneLoaderTargetGoesThroughTheLoadingScreenToTheIndex()
	{
		StartOnMenu(Scenes.ViewerLoading);
		SceneLoaderTarget.LoadSceneByIndex(2);
		// Two frames are enough for both loads: first the loading screen, then the level it was
		// given.
		Host.RunFrames(2);
		Assert.Equal(new[] { "Loading", "Game" }, Loaded());
		Assert.Equal(2, SceneLoaderTarget.sceneIndex);
	}

	[Fact]
	public void NGUISceneLoadClickedByIndexGoesThroughLevelZeroToIt()
	{
		NGUISceneLoad button = StartOnMenu(Scenes.ViewerLoading);
		button.sceneIndex = 2;
		Click(button.gameObject);
		Host.RunFrames(2);
		Assert.Equal(new[] { "Loading", "Game" }, Loaded());
	}

	[Fact]
	public void AutoLoadSceneOpensLevelOneThenLoadsASceneThroughTheScreen()
	{
		StartOnMenu(Scenes.FaceLoading);
		AutoLoadScene.LoadSceneWithScreen("Game");
		Host.RunFrames(2);
		// The log shows the order: the request, the loading screen at level 0, its own message,
		// then the target level at index 2.
		Assert.Equal(new[] { "Load scene: Game", "Loaded level 0 \"Loading\"", "Loading level: Game", "Loaded level 2 \"Game\"" }, Host.Log);
	}

	[Fact]
	public void SlideshowTurnsThePageOnALongDragAndEasesIntoPlace()
	{
		Host.RegisterLevel("Tutorial", Scenes.Tutorial);
		Host.LoadLevel(0);
		Host.RunFrame();
		Transform strip = GameObject.Find("Slides").transform;
		Drag(new Vector2(800, 384), new Vector2(300, 384), 5);
		// Right after the drag the strip stands at -520, between pages; the ten frames that follow
		// let it settle on the second page at -640.
		Assert.Equal(-520f, strip.localPosition.x);
		Host.RunFrames(10);
		Assert.Equal(-640f, strip.localPosition.x);
		Assert.Equal(1, Field(strip.GetComponent<SlideshowCtrl>(), "currentScreen"));
	}

	[Fact]
	public void GUIPlaneInitBuildsACentredQuadOfTheWholeTexture()
	{
		GUIPlane plane = Scenes.Make("Page").AddComponent<GUIPlane>();
		plane.texture = new Texture2D(512, 256) { name = "Page" };
		plane.cropRectangle = new Rect(128, 64, 100, 100);
		plane.Init();
		Mesh mesh = plane.GetComponent<MeshFilter>().sharedMesh;
		// A 512 x 256 texture gives a quad of that size centred on the origin, with its corners
		// ordered top-left, top-right, bottom-left, bottom-right. The crop set before Init does
		// not show in the UVs, which span the whole 0..1.
		Assert.Equal(new[] { new Vector3(-256, 128, 0), new Vector3(256, 128, 0), new Vector3(-256, -128, 0), new Vector3(256, -128, 0) }, mesh.vertices);
		// The two triangles 0-1-2 and 2-1-3 share the quad's diagonal.
		Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, mesh.triangles);
		Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(0, 0), new Vector2(1, 0) }, mesh.uv);
		Assert.All(mesh.normals, n => Assert.Equal(-Vector3.forward, n));
		Material mat = plane.GetComponent<MeshRenderer>().sharedMaterial;
		Assert.Equal("Unlit/Texture", mat.shader.name);
		Assert.Same(plane.texture, mat.mainTexture);
	}

	[Fact]
	public void UIStretchCustomFillsTheCameraOfItsLayerInRootUnits()
	{
		LayerCamera(0, new Rect(0, 0, 1, 1));
		// Layer 8's camera covers the left half of the screen, 512 of 1024 pixels, and the
		// stretched object is on layer 8, so this is the camera it fills.
		LayerCamera(8, new Rect(0, 0, 0.5f, 1));
		UIRoot root = Scenes.Make("UI Root").AddComponent<UIRoot>();
		UIStretch_Custom stretch = Stretch(null, UIStretch_Custom.Style.Both);
		stretch.transform.parent = root.transform;
		stretch.gameObject.layer = 8;
		// The y factor of 0.5 halves the 720 units to 360; z stays 1.
		stretch.relativeSize = new Vector2(1, 0.5f);
		Host.RunFrame();
		// 512 x 768 pixels are 480 x 720 in a root 720 units high.
		Near(new Vector3(480, 360, 1), stretch.transform.localScale);
	}

	[Fact]
	public void UIViewportGivesItsCameraTheScreenAreaBetweenTheCorners()
	{
		Camera main = Scenes.Make("Main Camera", null, new Vector3(0, 0, -10)).AddComponent<Camera>();
		main.tag = "MainCamera";
		main.orthographic = true;
		UIViewport viewport = Scenes.Make("Viewport").AddComponent<UIViewport>();
		viewport.topLeft = Scenes.Make("TL", null, new Vector3(-10f / 3, 2.5f, 0)).transform;
		viewport.bottomRight = Scenes.Make("BR", null, new Vector3(10f / 3, -2.5f, 0)).transform;
		viewport.fullSize = 2;
		Host.RunFrame();
		Camera cam = viewport.GetComponent<Camera>();
		// With an orthographic size of 5 on a 4:3 screen, the view spans 40/3 by 10 units. Corners
		// at ±10/3 and ±2.5 therefore cut out the middle half, giving the rect (0.25, 0.25, 0.5,
		// 0.5).
		Near(new Rect(0.25f, 0.25f, 0.5f, 0.5f), cam.rect);
		Near(1f, cam.orthographicSize);
	}

	[Fact]
	public void UIGridFromPanelMakesCellsThePanelClipSizeAndLaysOutTheActiveChildren()
	{
		UIPanel panel = Scenes.Make("Panel").AddComponent<UIPanel>();
		panel.clipRange = new Vector4(0, 0, 300, 200);
		UIGridFromPanel fit = Scenes.Make("Grid").AddComponent<UIGridFromPanel>();
		fit.targetPanel = panel;
		fit.margin = new Vector2(10, 0);
		Transform a = Scenes.Make("A", fit.transform, new Vector3(5, 5, -1)).transform;
		Transform b = Scenes.Make("B", fit.transform, new Vector3(5, 5, 0)).transform;
		Transform c = Scenes.Make("C", fit.transform, new Vector3(5, 5, 0)).transform;
		b.gameObject.SetActive(false);
		Host.RunFrame();
		UIGrid grid = fit.GetComponent<UIGrid>();
		// A cell is the panel's 300 x 200 clip size plus the (10, 0) margin, giving 310 x 200.
		Assert.Equal(new Vector2(310, 200), new Vector2(grid.cellWidth, grid.cellHeight));
		// A's x and y are reset by the layout while its z of -1 is kept. The inactive B is left
		// where it was, so C takes the second cell at x 310.
		Assert.Equal(new Vector3(0, 0, -1), a.localPosition);
		Assert.Equal(new Vector3(5, 5, 0), b.localPosition);
		Assert.Equal(new Vector3(310, 0, 0), c.localPosition);
	}

	[Fact]
	public void UIGridFromCameraMakesCellsTheViewportOfTheLayersCamera()
	{
		LayerCamera(0, new Rect(0, 0, 1, 1));
		LayerCamera(9, new Rect(0, 0, 1, 0.5f));
		UIGridFromCamera fit = Scenes.Make("Pages").AddComponent<UIGridFromCamera>();
		fit.gameObject.layer = 9;
		fit.GetComponent<UIGrid>().maxPerLine = 2;
		Transform[] pages = { Scenes.Make("P0", fit.transform, Vector3.zero).transform, Scenes.Make("P1", fit.transform, Vector3.zero).transform,
			Scenes.Make("P2", fit.transform, Vector3.zero).transform };
		Host.RunFrames(2);
		// Layer 9's camera shows the full width and half the height, 1024 x 384 pixels. With two
		// items per line, P1 goes to x 1024 and P2 wraps to the next row at y -384.
		Assert.Equal(new Vector3(1024, 0, 0), pages[1].localPosition);
		Assert.Equal(new Vector3(0, -384, 0), pages[2].localPosition);
	}

	[Fact]
	public void UIPanelsCameraClipperClipsToTheScreenAndSizesTheCollider()
	{
		LayerCamera(10, new Rect(0, 0, 1, 1));
		UIPanelsCameraClipper clipper = Scenes.Make("Panel").AddComponent<UIPanelsCameraClipper>();
		clipper.gameObject.layer = 10;
		clipper.style = UIPanelsCameraClipper.Style.Both;
		UIPanel panel = clipper.GetComponent<UIPanel>();
		panel.clipRange = new Vector4(7, 3, 1, 1);
		BoxCollider box = clipper.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(1, 1, 5);
		Host.RunFrame();
		// The clip range keeps its centre (7, 3) and takes the camera's 1024 x 768 pixels. The box
		// collider takes the same x and y and keeps its z of 5.
		Near(new Vector4(7, 3, 1024, 768), panel.clipRange);
		Assert.Equal(new Vector3(1024, 768, 5), box.size);
	}

	[Fact]
	public void NGUIPanelClipperClipsToTheWidgetsScaleEachFrame()
	{
		NGUIPanelClipper clipper = Scenes.Make("Panel").AddComponent<NGUIPanelClipper>();
		UIPanel panel = clipper.GetComponent<UIPanel>();
		panel.clipRange = new Vector4(5, 6, 0, 0);
		clipper.targetWidget = Scenes.Make("Frame").AddComponent<UISprite>();
		clipper.targetWidget.transform.localScale = new Vector3(120, 80, 1);
		Host.RunFrame();
		// Only the width and height follow the widget's scale; the centre (5, 6) stays, and the
		// change is picked up on the next frame.
		Near(new Vector4(5, 6, 120, 80), panel.clipRange);
		clipper.targetWidget.transform.localScale = new Vector3(60, 90, 1);
		Host.RunFrame();
		Near(new Vector4(5, 6, 60, 90), panel.clipRange);
	}

	/// <summary>Sets the scroll bar in its Start, after the reset's Start.</summary>
	class ScrollsInStart : MonoBehaviour
	{
		void Start() { GetComponent<UIScrollBar>().scrollValue = 0.2f; }
	}

	[Fact]
	public void NGUIScrollBarInstantResetResetsOnStartAndTheFirstFrameThenStops()
	{
		NGUIScrollBarInstantReset reset = Scenes.Make("ScrollBar").AddComponent<NGUIScrollBarInstantReset>();
		reset.resetValue = 1.5f;
		reset.gameObject.AddComponent<ScrollsInStart>();
		UIScrollBar bar = reset.GetComponent<UIScrollBar>();
		// After one frame, the 0.2 that ScrollsInStart set has been replaced by 1 rather than the
		// 1.5 given, and the reset has turned itself off. A value set after that stays.
		Host.RunFrame();
		Assert.Equal(1f, bar.scrollValue);
		Assert.False(reset.enabled);
		bar.scrollValue = 0.6f;
		Host.RunFrame();
		Assert.Equal(0.6f, bar.scrollValue);
	}

	[Fact]
	public void NGUIToogleButtonShowsOneSetAndHidesTheOtherOnEachClick()
	{
		NGUIToogleButton toggle = Scenes.Make("Toggle").AddComponent<NGUIToogleButton>();
		GameObject a = Scenes.Make("A"), b = Scenes.Make("B"), c = Scenes.Make("C");
		toggle.items1 = new[] { a, b };
		toggle.items2 = new[] { c };
		toggle.isFirstItem = false;
		Host.RunFrame();
		// With isFirstItem false, the second set is shown first and the first set is hidden.
		Assert.Equal(new[] { false, false, true }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
		Click(toggle.gameObject);
		Assert.Equal(new[] { true, true, false }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
		Click(toggle.gameObject);
		Assert.Equal(new[] { false, false, true }, new[] { a.activeSelf, b.activeSelf, c.activeSelf });
	}

	[Fact]
	public void NGUIMaterialSwitcherSwapsEveryRendererBetweenTheTwoMaterials()
	{
		NGUIMaterialSwitcher switcher = Scenes.Make("Switch").AddComponent<NGUIMaterialSwitcher>();
		Material color = new Material(Shader.Find("Diffuse")), shaded = new Material(Shader.Find("Shaded"));
		Renderer[] renderers = { Scenes.Make("M1").AddComponent<MeshRenderer>(), Scenes.Make("M2").AddComponent<MeshRenderer>() };
		renderers[0].sharedMaterial = renderers[1].sharedMaterial = color;
		switcher.objectsList = renderers;
		switcher.colorMat = color;
		switcher.shadedMat = shaded;
		// This frame runs Start before the first click.
		Host.RunFrame();
		Click(switcher.gameObject);
		// One click turns isColor off and gives every listed renderer the shaded material; the
		// next click gives them all the colour material again.
		Assert.False(switcher.isColor);
		Assert.All(renderers, r => Assert.Same(shaded, r.sharedMaterial));
		Click(switcher.gameObject);
		Assert.All(renderers, r => Assert.Same(color, r.sharedMaterial));
	}

	[Fact]
	public void NGUIWebButtonOpensItsAddressOnClick()
	{
		NGUIWebButton button = Scenes.Make("Web").AddComponent<NGUIWebButton>();
		button.adress = "https://example.com/apps";
		Host.RunFrame();
		Click(button.gameObject);
		// The address is only recorded by the host, once for one click.
		Assert.Equal(new[] { "https://example.com/apps" }, Host.OpenedUrls);
	}

	[Fact]
	public void SreenOrientationOnLoadSetsTheOrientationWhenTheSceneStarts()
	{
		Host.RegisterLevel("Landscape", () => Scenes.Make("Orientation").AddComponent<SreenOrientationOnLoad>().targetOrientation = ScreenOrientation.LandscapeLeft);
		Host.LoadLevel(0);
		// Loading alone leaves the orientation at AutoRotation; it changes once a frame has
		// started the scene.
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		Host.RunFrame();
		Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
	}

	[Fact]
	public void CameraControllerOrbitsWithOneFinger()
	{
		CameraController c = Rig();
		// A tenth of the screen width turns maxScreenRotation / 10 degrees on each axis.
		Touch(new Vector2(512, 384), new Vector2(51.2f, 38.4f));
		// Yaw goes on orbitY and pitch on orbitX, while the camera's distance of 4 is left as it
		// was.
		Near(5f, c.orbitY.localEulerAngles.y);
		Near(3.75f, c.orbitX.localEulerAngles.x);
		Near(new Vector3(0, 0, 4), c.cameraZ.transform.localPosition);
	}

	[Fact]
	public void DebugShowsFpsAndTouchesInADebugBuild()
	{
		Host.DebugBuild = true;
		Scenes.Make("Debug").AddComponent<debug>();
		Host.Touches = new[] { new Touch { position = new Vector2(100, 200), tapCount = 2 } };
		for (int i = 0; i < 11; i++) Host.RunFrame(1f / 32);
		// Eleven frames of 1/32 s each yield the text FPS: 32. The touch is drawn as a 20 x 20 box
		// centred on it, with y counted from the top: 100 - 10 gives 90, and 768 - 200 - 10 gives
		// 558.
		Assert.Equal(new[] { "FPS: 32", "0", "Taps: 2" }, Host.Drawn.Select(d => d.text));
		Assert.Equal(new Rect(90, 558, 20, 20), Host.Drawn[1].rect);
		// The tap line spans the full 1024 width and is centred on the screen's height: 384 - 10
		// gives 374.
		Assert.Equal(new Rect(0, 374, 1024, 20), Host.Drawn[2].rect);
	}
}

/// <summary>The loading rules: the loading screen at level 0 takes the index or name it was given.</summary>
public class SceneLoadingRules : ComponentTest
{
	[Fact]
	public void AnIndexOutsideTheLevelListIsIgnored()
	{
		StartOnMenu(Scenes.ViewerLoading);
		// Index 3 and index -1 both fall outside the three registered levels, so nothing loads and
		// sceneIndex stays at 1, the Menu's index.
		SceneLoaderTarget.LoadSceneByIndex(3);
		SceneLoaderTarget.LoadSceneByIndex(-1);
		Host.RunFrames(2);
		Assert.Empty(Loaded());
		Assert.Equal(1, SceneLoaderTarget.sceneIndex);
	}

	[Fact]
	public void ANameIsLoadedUntilAnIndexIsGivenAgain()
	{
		StartOnMenu(Scenes.ViewerLoading);
		SceneLoaderTarget.LoadSceneByName("Game");
		Host.RunFrames(2);
		// Giving index 1 after a load by name goes back to Menu, not to Game again.
		SceneLoaderTarget.LoadSceneByIndex(1);
		Host.RunFrames(2);
		Assert.Equal(new[] { "Loading", "Game", "Loading", "Menu" }, Loaded());
	}

	[Fact]
	public void NGUISceneLoadPrefersTheNameAndWithNeitherDoesNothing()
	{
		NGUISceneLoad button = StartOnMenu(Scenes.ViewerLoading);
		// With neither a name nor an index set, a click loads nothing. Once both are set, the name
		// Game wins over index 1.
		Click(button.gameObject);
		Host.RunFrames(2);
		Assert.Empty(Loaded());
		button.sceneIndex = 1;
		button.sceneName = "Game";
		Click(button.gameObject);
		Host.RunFrames(2);
		Assert.Equal(new[] { "Loading", "Game" }, Loaded());
	}

	[Fact]
	public void ReturnToMenuForgetsTheRequestedSceneAndOpensLevelOne()
	{
		StartOnMenu(Scenes.FaceLoading);
		AutoLoadScene.LoadSceneWithScreen("Game");
		Host.RunFrames(2);
		AutoLoadScene.ReturnToMenu();
		Host.RunFrames(2);
		// Going back to the menu leaves the requested scene as an empty string.
		Assert.Equal(string.Empty, AutoLoadScene.SCENE_TO_LOAD);
		Assert.Equal(new[] { "Loading", "Game", "Loading", "Menu" }, Loaded());
	}
}

/// <summary>The layout rules: containers, ratio, margins, anchors and crops, and the update flags.</summary>
public class LayoutRules : ComponentTest
{
	[Fact]
	public void StretchTakesThePanelBeforeTheWidgetLessTheMargins()
	{
		UIPanel panel = Scenes.Make("Panel").AddComponent<UIPanel>();
		UIStretch_Custom stretch = Stretch(panel, UIStretch_Custom.Style.Both);
		stretch.widgetContainer = Scenes.Make("Frame").AddComponent<UISprite>();
		stretch.widgetContainer.transform.localScale = new Vector3(300, 200, 1);
		Host.RunFrame();
		// A panel without clipping gives the full 1024 x 768 screen, and the widget container is
		// not used while the panel is set.
		Near(new Vector3(1024, 768, 1), stretch.transform.localScale);
		panel.clipping = UIDrawCall.Clipping.SoftClip;
		panel.clipRange = new Vector4(50, 50, 400, 300);
		stretch.margin = new Vector2(10, 20);
		Host.RunFrame();
		// Once clipping is on, the 400 x 300 clip size less twice the margins gives 400 - 20 = 380
		// by 300 - 40 = 260.
		Near(new Vector3(380, 260, 1), stretch.transform.localScale);
		stretch.panelContainer = null;
		stretch.style = UIStretch_Custom.Style.Horizontal;
		Host.RunFrame();
		// Without a panel, the widget's 300 wide scale less 20 gives 280 on the horizontal axis,
		// while the height stays at 260.
		Near(new Vector3(280, 260, 1), stretch.transform.localScale);
	}

	[Fact]
	public void KeepRatioSizesOneAxisFromTheOtherThroughTheSpriteRatio()
	{
		UIPanel panel = Scenes.Make("Panel").AddComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.HardClip;
		panel.clipRange = new Vector4(0, 0, 400, 300);
		UIStretch_Custom stretch = Stretch(panel, UIStretch_Custom.Style.Horizontal);
		stretch.keepRatio = true;
		stretch.relativeSize = new Vector2(0.5f, 9);
		Host.RunFrame();
		// Horizontal takes 0.5 of the 400 width, which is 200, and keepRatio sets the height to
		// 200 / 2.4; the y factor of 9 is not used.
		Near(new Vector3(200, 200 / 2.4f, 1), stretch.transform.localScale);
		stretch.style = UIStretch_Custom.Style.BasedOnHeight;
		stretch.relativeSize = new Vector2(0.5f, 0.5f);
		Host.RunFrame();
		// BasedOnHeight takes 0.5 of the 300 height, which is 150, and keepRatio sets the width to
		// 150 × 2.4 = 360.
		Near(new Vector3(360, 150, 1), stretch.transform.localScale);
		stretch.keepRatio = false;
		Host.RunFrame();
		// Without keepRatio, both axes come out as 150.
		Near(new Vector3(150, 150, 1), stretch.transform.localScale);
	}

	[Fact]
	public void RecalculateRatioReadsTheSpriteAgainOnce()
	{
		UIPanel panel = Scenes.Make("Panel").AddComponent<UIPanel>();
		UIStretch_Custom stretch = Stretch(panel, UIStretch_Custom.Style.Vertical);
		stretch.keepRatio = true;
		Host.RunFrame();
		// The panel does not clip, so the 768 screen height is used and the width follows the 2.4
		// ratio.
		Near(new Vector3(768 * 2.4f, 768, 1), stretch.transform.localScale);
		// 100 x 50 pixels of the texture at an atlas pixel size of 0.5: 50 x 25, ratio 2.
		stretch.GetComponent<UISprite>().outerUV = new Rect(0, 0.5f, 0.5f, 0.5f);
		stretch.GetComponent<UISprite>().atlas.pixelSize = 0.5f;
		stretch.recalculateRatio = true;
		Host.RunFrames(2);
		// The flag is cleared once the ratio has been read again.
		Assert.False(stretch.recalculateRatio);
		Near(new Vector3(768 * 2f, 768, 1), stretch.transform.localScale);
	}

	[Fact]
	public void GUIPlaneAnchorsTheQuadAndMapsTheCropToUVs()
	{
		GUIPlane plane = Scenes.Make("Page").AddComponent<GUIPlane>();
		plane.texture = new Texture2D(512, 256);
		plane.Init();
		plane.cropRectangle = new Rect(128, 64, 256, 128);
		plane.targetSize = new Vector2(100, 50);
		plane.anchor = TextAnchor.UpperLeft;
		plane.RefreshMesh();
		Mesh mesh = plane.GetComponent<MeshFilter>().sharedMesh;
		// UpperLeft puts the origin at the quad's top-left corner, so the 100 x 50 quad hangs
		// right and down from it. The crop's 128..384 of 512 gives u 0.25..0.75, and 64..192 of
		// 256 gives v 0.25..0.75, with v at 0.75 along the top.
		Assert.Equal(new[] { new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(0, -50, 0), new Vector3(100, -50, 0) }, mesh.vertices);
		Assert.Equal(new[] { new Vector2(0.25f, 0.75f), new Vector2(0.75f, 0.75f), new Vector2(0.25f, 0.25f), new Vector2(0.75f, 0.25f) }, mesh.uv);
		plane.anchor = TextAnchor.LowerRight;
		plane.RefreshMesh();
		// LowerRight puts the origin at the bottom-right corner instead.
		Assert.Equal(new[] { new Vector3(-100, 50, 0), new Vector3(0, 50, 0), new Vector3(-100, 0, 0), new Vector3(0, 0, 0) }, plane.GetComponent<MeshFilter>().sharedMesh.vertices);
	}

	[Fact]
	public void UpdateFlagsRecomputeAfterAChangeAndBasedOnHeightKeepsTheScreenAspect()
	{
		UIPanel target = Scenes.Make("Target").AddComponent<UIPanel>();
		target.clipRange = new Vector4(0, 0, 300, 200);
		UIGridFromPanel fromPanel = Scenes.Make("PanelGrid").AddComponent<UIGridFromPanel>();
		fromPanel.targetPanel = target;
		Scenes.Make("First", fromPanel.transform, Vector3.zero);
		Transform second = Scenes.Make("Second", fromPanel.transform, Vector3.zero).transform;
		Camera cam = LayerCamera(11, new Rect(0, 0, 1, 1));
		UIGridFromCamera fromCamera = Scenes.Make("CameraGrid").AddComponent<UIGridFromCamera>();
		fromCamera.gameObject.layer = 11;
		UIRoot root = Scenes.Make("UI Root").AddComponent<UIRoot>();
		root.manualHeight = 640;
		UIPanelsCameraClipper clipper = Scenes.Make("Clipped", root.transform, Vector3.zero).AddComponent<UIPanelsCameraClipper>();
		clipper.gameObject.layer = 11;
		Host.RunFrame();
		Assert.Equal(new Vector3(300, 0, 0), second.localPosition);
		Assert.Equal(1024f, fromCamera.GetComponent<UIGrid>().cellWidth);
		// With the root's manualHeight of 640, the full 1024 x 768 screen becomes 640 × 1024 /
		// 768, about 853.3, by 640 units.
		Near(new Vector4(0, 0, 640 * 1024 / 768f, 640), clipper.GetComponent<UIPanel>().clipRange);

		target.clipRange = new Vector4(0, 0, 250, 200);
		cam.rect = new Rect(0, 0, 0.5f, 1);
		Host.RunFrame();
		// Changing the panel and the camera alone re-lays nothing: the second child stays at 300.
		Assert.Equal(new Vector3(300, 0, 0), second.localPosition);
		fromPanel.update = fromCamera.update = clipper.update = true;
		Host.RunFrames(2);
		Assert.False(fromPanel.update || fromCamera.update || clipper.update);
		// Setting the update flags makes each component compute once more and clear its flag. This
		// gives the new 250 width, the half-width camera's 512, and 640 × 512 / 768, about 426.7.
		Assert.Equal(new Vector3(250, 0, 0), second.localPosition);
		Assert.Equal(512f, fromCamera.GetComponent<UIGrid>().cellWidth);
		Near(new Vector4(0, 0, 640 * 512 / 768f, 640), clipper.GetComponent<UIPanel>().clipRange);
	}
}

/// <summary>The input rules of the slideshow, the touch camera and the debug overlay.</summary>
public class InputRules : ComponentTest
{
	[Fact]
	public void AShortDragOrOnePastTheEndsSpringsBack()
	{
		Host.RegisterLevel("Tutorial", Scenes.Tutorial);
		Host.LoadLevel(0);
		Host.RunFrame();
		Transform strip = GameObject.Find("Slides").transform;
		// A 200 pixel drag is too short to turn the page, so the strip springs back to 0.
		Drag(new Vector2(500, 384), new Vector2(300, 384), 4);
		Host.RunFrames(10);
		Assert.Equal(0f, strip.localPosition.x);
		// Dragging right on the first page has no page to go to, so the strip stays at 0 and
		// currentScreen at 0.
		Drag(new Vector2(100, 384), new Vector2(900, 384), 4);
		Assert.Equal(0f, strip.localPosition.x);
		Assert.Equal(0, Field(strip.GetComponent<SlideshowCtrl>(), "currentScreen"));
	}

	[Fact]
	public void OrbitStopsAtItsLimitsOnBothSides()
	{
		CameraController c = Rig();
		for (int i = 0; i < 20; i++) Touch(new Vector2(512, 384), new Vector2(102.4f, 102.4f));
		// Twenty large drags stop at 90 degrees of yaw and 45 of pitch.
		Near(90f, c.orbitY.localEulerAngles.y);
		Near(45f, c.orbitX.localEulerAngles.x);
		for (int i = 0; i < 40; i++) Touch(new Vector2(512, 384), new Vector2(-102.4f, -102.4f));
		// Forty drags the other way stop at -90 and -45, which read as 270 and 315 because euler
		// angles run 0..360.
		Near(270f, c.orbitY.localEulerAngles.y);
		Near(315f, c.orbitX.localEulerAngles.x);
	}

	[Fact]
	public void AOneFingerGestureThatBeginsOutsideTheZoneIsIgnoredUntilLifted()
	{
		CameraController c = Rig();
		// A finger that lands at y 50 starts outside the zone, so its later moves inside the zone
		// still turn nothing.
		Touch(new Vector2(512, 50), new Vector2(51.2f, 0));
		Touch(new Vector2(512, 384), new Vector2(51.2f, 0));
		Near(0f, c.orbitY.localEulerAngles.y);
		Touch();
		// Once the fingers are lifted, a new gesture in the zone turns 5 degrees again.
		Touch(new Vector2(512, 384), new Vector2(51.2f, 0));
		Near(5f, c.orbitY.localEulerAngles.y);
	}

	[Fact]
	public void PinchZoomMovesTheCameraWithinMinAndMax()
	{
		CameraController c = Rig();
		Touch(new Vector2(400, 384), Vector2.zero, new Vector2(500, 384), Vector2.zero);
		// The first two-finger frame sets the starting spread and does not move the camera.
		Near(new Vector3(0, 0, 4), c.cameraZ.transform.localPosition);
		Touch(new Vector2(399, 384), Vector2.zero, new Vector2(501, 384), Vector2.zero);
		// Spreading the fingers from 100 to 102 pixels apart brings the camera in from 4 to 3. The
		// large spread stops at 2, and the tight pinch that follows stops at 5.
		Near(new Vector3(0, 0, 3), c.cameraZ.transform.localPosition);
		Touch(new Vector2(300, 384), Vector2.zero, new Vector2(600, 384), Vector2.zero);
		Near(new Vector3(0, 0, 2), c.cameraZ.transform.localPosition);
		Touch(new Vector2(450, 384), Vector2.zero, new Vector2(460, 384), Vector2.zero);
		Near(new Vector3(0, 0, 5), c.cameraZ.transform.localPosition);
	}

	[Fact]
	public void DebugIsOffOutsideADebugBuild()
	{
		debug overlay = Scenes.Make("Debug").AddComponent<debug>();
		Host.Touches = new[] { new Touch { position = new Vector2(100, 200) } };
		Host.RunFrames(12);
		// Outside a debug build, the overlay turns itself off, draws nothing and counts no frames.
		Assert.False(overlay.enabled);
		Assert.Empty(Host.Drawn);
		Assert.Equal(0, Field(overlay, "fpsFrames"));
	}
}
