/*
 * Drives the viewer scene through the GameTest helpers. Each test starts from level 0, waits for
 * "Viewer", then feeds simulated mouse, wheel and touch input frame by frame and checks the
 * results: which model poses are active, the orbit transforms, the controls drawn in the last GUI
 * pass, log lines and files in the temp data folder. The tests run one at a time because the host
 * and the game's static events are shared, and the base constructor clears them before each test.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The viewer program (MainUI on "Interface"), started from level 0 as the player starts it.</summary>
public class ViewerTests : GameTest
{
	/// <summary>
	/// This runs after the GameTest constructor, so the host has been reset and the static events
	/// cleared before the viewer's levels are registered and loaded.
	/// </summary>
	public ViewerTests() { Start(Scenes.RegisterViewer, "Viewer"); }

	/// <summary>
	/// Children of "Models" are layers and their children are poses. activeSelf ignores the
	/// parent's state, so a pose under an inactive layer would still be listed.
	/// </summary>
	static List<string> ActiveModels()
	{
		List<string> names = new List<string>();
		foreach (Transform layer in GameObject.Find("Models").transform)
			foreach (Transform pose in layer)
				if (pose.gameObject.activeSelf) names.Add(pose.name);
		return names;
	}

	static OrbitCamera MainOrbit { get { return Get<OrbitCamera>("CameraController"); } }
	static OrbitCamera LightOrbit { get { return Get<OrbitCamera>("LightController"); } }

	/// <summary>
	/// Six page markers are expected, one per pose, with index 0 matching Pose1. FindIndex returns
	/// -1 if no marker is drawn as selected.
	/// </summary>
	static int SelectedDot()
	{
		List<GUIItem> dots = Host.Drawn.FindAll(i => i.texture != null && i.texture.StartsWith("Page_Marker"));
		Assert.Equal(6, dots.Count);
		return dots.FindIndex(i => i.texture == "Page_Marker_Selected_4s");
	}

	[Fact]
	public void ArrowsStepThroughThePosesWrappingBothWaysAndLayerButtonsSwitchTheLayer()
	{
		// Stepping left from Pose2 twice reaches Pose6 (dot 5), and stepping right from Pose6
		// returns to Pose1. Both ends therefore wrap.
		Assert.Equal(new[] { "Skin_Pose1(Clone)" }, ActiveModels());
		Assert.Equal(0, SelectedDot());

		Click("Icon_Arrow_Right_Up_4s");
		Assert.Equal(new[] { "Skin_Pose2(Clone)" }, ActiveModels());
		Assert.Equal(1, SelectedDot());

		Click("Icon_Arrow_Left_Up_4s");
		Click("Icon_Arrow_Left_Up_4s");
		Assert.Equal(new[] { "Skin_Pose6(Clone)" }, ActiveModels());
		Assert.Equal(5, SelectedDot());

		Click("Icon_Arrow_Right_Up_4s");
		Assert.Equal(new[] { "Skin_Pose1(Clone)" }, ActiveModels());

		// Switching the layer keeps the current pose number. The chosen layer button is then drawn
		// with its pressed texture.
		Click("Button_Texture_3_Up_4s");
		Assert.Equal(new[] { "Skeleton_Pose1(Clone)" }, ActiveModels());
		Assert.NotNull(Control("Button_Texture_3_Pressed_4s"));
		Click("Button_Texture_2_Up_4s");
		Assert.Equal(new[] { "Muscles_Pose1(Clone)" }, ActiveModels());
	}

	[Fact]
	public void DragOrbitsWheelZoomsAndResetReturns()
	{
		// The drag moves 100 px right and 20 px up, because mouse y counts from the bottom, as
		// Centre shows. The 60 frames let the orbit settle, so yaw lands in 10–40 and the small
		// downward pitch wraps into 330–359.
		Drag(new Vector2(500, 400), new Vector2(600, 420), 10);
		Host.RunFrames(60);
		Vector3 turned = MainOrbit.transform.eulerAngles;
		Assert.InRange(turned.y, 10f, 40f);
		Assert.InRange(turned.x, 330f, 359f);

		// The camera starts at -15, as the reset check shows. With the wheel at 0.1 for 120
		// frames, it ends 1.5 nearer, at -13.5.
		Host.ScrollWheel = 0.1f;
		Host.RunFrames(120);
		Assert.Equal(-13.5f, MainOrbit.cam.localPosition.z, 2);

		Click("Icon_Reset_Up_4s");
		Assert.Equal(Vector3.zero, MainOrbit.transform.eulerAngles);
		Assert.Equal(-15f, MainOrbit.cam.localPosition.z, 3);
	}

	[Fact]
	public void DragsStartingInTheMenuOrLeftPanelDoNotOrbit()
	{
		// Both drags end in the open view. The first starts low on the screen at y 130, and the
		// second starts at x 20 on the left edge, so only the start point can keep the view from
		// orbiting.
		Drag(new Vector2(400, 130), new Vector2(500, 300), 10);
		Drag(new Vector2(20, 300), new Vector2(200, 350), 10);
		Host.RunFrames(30);
		Assert.Equal(Vector3.zero, MainOrbit.transform.eulerAngles);
	}

	[Fact]
	public void TouchesPinchZoomTwoFingerDragPansAndThreeFingersReset()
	{
		Host.Platform = RuntimePlatform.IPhonePlayer;
		// The first frame begins two touches 200 px apart. The second spreads them by 2 px, which
		// is a pinch outward. The third moves both 20 px up together, which is a pan, and it is
		// expected to raise the target above 0.4.
		Host.Touches = new[] { Touch(TouchPhase.Began, 400, 400, 0, 0), Touch(TouchPhase.Began, 600, 400, 0, 0) };
		Host.RunFrame();
		Host.Touches = new[] { Touch(TouchPhase.Moved, 399, 400, -1, 0), Touch(TouchPhase.Moved, 601, 400, 1, 0) };
		Host.RunFrame();
		Host.Touches = new[] { Touch(TouchPhase.Moved, 399, 420, 0, 20), Touch(TouchPhase.Moved, 601, 420, 0, 20) };
		Host.RunFrame();
		Host.Touches = new Touch[0];
		Host.RunFrames(120);
		Assert.Equal(-13.5f, MainOrbit.cam.localPosition.z, 2);
		Assert.True(MainOrbit.target.position.y > 0.4f);

		// Three touches beginning in the same frame reset the view at once, with no settle frames:
		// the distance returns to -15 and the target height to 0.
		Host.Touches = new[] { Touch(TouchPhase.Began, 100, 400, 0, 0), Touch(TouchPhase.Began, 500, 400, 0, 0), Touch(TouchPhase.Began, 700, 400, 0, 0) };
		Host.RunFrame();
		Assert.Equal(-15f, MainOrbit.cam.localPosition.z, 3);
		Assert.Equal(0f, MainOrbit.target.position.y);
	}

	static Touch Touch(TouchPhase phase, float x, float y, float dx, float dy)
	{
		return new Touch { phase = phase, position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), tapCount = 1 };
	}

	/// <summary>
	/// Light mode is on, so this first drag turns the light. The muscles layer and Pose2 are then
	/// chosen, and both rotations are recorded as the state to save.
	/// </summary>
	[Fact]
	public void HoldingACameraButtonSavesTheSlotAndThumbnailAndATapLoadsItBack()
	{
		Click("Icon_Light_Up_4s");
		Drag(new Vector2(700, 500), new Vector2(760, 540), 10);
		Click("Button_Texture_2_Up_4s");
		Click("Icon_Arrow_Right_Up_4s");
		Host.RunFrames(60);
		Quaternion camera = MainOrbit.transform.rotation, light = LightOrbit.transform.rotation;
		Assert.True(light.eulerAngles.magnitude > 5f);

		Vector2 button1 = Centre(Control("Button_Cam_1_Up_4s"));
		Press(button1, 30);
		// Holding the button for 30 frames must save only once. Button 1 maps to slot 0, hence the
		// ".000" file and a single sound.
		Assert.Single(Host.Log.FindAll(l => l == "SAVE done for slot#0"));
		Assert.Equal(1, Host.SoundsPlayed);
		Assert.True(File.Exists(Path.Combine(dataPath, "vldsavedata.000")));
		Texture2D thumbnail = new Texture2D(4, 4);
		Assert.True(thumbnail.LoadImage(File.ReadAllBytes(Path.Combine(dataPath, "CameraCapture0.png"))));
		Assert.Equal(128, thumbnail.width);
		Assert.Equal(80, thumbnail.height);
		// The 128×80 thumbnail's corner pixel has the screenshot camera's background blue, so the
		// capture comes from that camera.
		Assert.Equal(Mathf.RoundToInt(GameObject.Find("ScreenShotCamera").camera.backgroundColor.b * 255), Mathf.RoundToInt(thumbnail.GetPixel(0, 0).b * 255));

		// This drag must move both orbits at least 5 away from the saved rotations. Without that,
		// the later load checks would pass without anything being restored.
		Drag(new Vector2(700, 500), new Vector2(500, 600), 10);
		Host.RunFrames(30);
		Assert.False((light.eulerAngles - LightOrbit.transform.eulerAngles).magnitude < 5f);
		Assert.False((camera.eulerAngles - MainOrbit.transform.eulerAngles).magnitude < 5f);
		Click("Button_Texture_1_Up_4s");
		Click("Icon_Arrow_Right_Up_4s");
		// A 3-frame press counts as a tap and loads the slot. The extra frame lets the load finish
		// before the log and model are checked.
		Press(button1, 3);
		Host.RunFrame();
		Assert.Contains("LOAD done for slot#0", Host.Log);
		Assert.Equal(new[] { "Muscles_Pose2(Clone)" }, ActiveModels());
		AssertClose(camera.eulerAngles, MainOrbit.transform.rotation.eulerAngles);
		AssertClose(light.eulerAngles, LightOrbit.transform.rotation.eulerAngles);

		Host.LoadLevel(1);
		Host.RunFrames(2);
		// Casting to UnityEngine.Object uses its bool conversion. That is false for a destroyed
		// object and for a null target, as a static handler has.
		Assert.NotNull(Control("Button_Cam_Frame_4s"));
		// The reloaded scene's handlers replace the destroyed ones on the static events.
		foreach (System.Type type in new[] { typeof(VldSave), typeof(Help), typeof(LightModeOverlay) })
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
				if (field.GetValue(null) is System.Delegate handlers)
					foreach (System.Delegate handler in handlers.GetInvocationList())
						Assert.True((Object)handler.Target, handler.Method + " of a destroyed object still handles " + type + "." + field.Name);
	}

	/// <summary>
	/// Euler angles are compared component by component, so equal rotations whose angles wrap near
	/// 0/360 would fail.
	/// </summary>
	static void AssertClose(Vector3 expected, Vector3 actual)
	{
		Assert.True((expected - actual).magnitude < 0.5f, expected + " != " + actual);
	}

	[Fact]
	public void TappingAnEmptySlotLoadsNothing()
	{
		Click("Icon_Arrow_Right_Up_4s");
		// Button 2 maps to slot 1, which has never been saved. The tap logs no LOAD and leaves
		// Pose2 active.
		Press(Centre(Control("Button_Cam_2_Up_4s")), 3);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("LOAD"));
		Assert.Equal(new[] { "Skin_Pose2(Clone)" }, ActiveModels());
	}

	[Fact]
	public void GridButtonTogglesTheGridLines()
	{
		// At 1024×768 the grid draws 768/64 + 1024/64 + 4 = 12 + 16 + 4 = 32 lines. Pressing the
		// icon again clears them.
		Assert.Empty(Host.Lines);
		Click("Icon_Grid_Up_4s");
		Assert.True(Get<DrawGrid>("Camera").enabled);
		Assert.Equal(768 / 64 + 1024 / 64 + 4, Host.Lines.Count);
		Click("Icon_Grid_Pressed_4s");
		Assert.Empty(Host.Lines);
	}

	[Fact]
	public void SilhouetteButtonSwapsModelMaterialsAndBack()
	{
		Renderer model = GameObject.Find("Skin_Pose1(Clone)").renderer;
		Material original = model.material;
		Click("Button_Texture_4_Up_4s");
		Assert.Equal("Custom/Silhouette_contour", model.material.shader.name);
		Click("Button_Texture_4_Pressed_4s");
		// Turning the silhouette off must restore the very material instance that was read before,
		// not a copy of it.
		Assert.Same(original, model.material);
	}

	[Fact]
	public void LightButtonConnectsTheLightModeAndPressingAgainOrClosingDisconnects()
	{
		// The private "locked" field is read by reflection. Closing with "X" must behave like
		// pressing the icon again, and must also return the icon to its up state.
		Assert.True((bool)Field(LightOrbit, "locked"));
		Click("Icon_Light_Up_4s");
		Host.RunFrames(30);
		Assert.False((bool)Field(LightOrbit, "locked"));
		Assert.Equal(1f, Control("Light").alpha);

		Click("Icon_Light_Pressed_4s");
		Host.RunFrames(30);
		Assert.True((bool)Field(LightOrbit, "locked"));
		Assert.DoesNotContain(Host.Drawn, i => i.text == "Light");

		Click("Icon_Light_Up_4s");
		Host.RunFrames(30);
		Click("X");
		Host.RunFrames(30);
		Assert.True((bool)Field(LightOrbit, "locked"));
		Assert.DoesNotContain(Host.Drawn, i => i.text == "Light");
		Assert.NotNull(Control("Icon_Light_Up_4s"));
	}

	[Fact]
	public void InfoButtonLoadsTheTutorialThroughTheLoadingScreen()
	{
		Click("Button_Info_Up_4s");
		Host.RunFrames(2);
		List<string> loads = Host.Log.FindAll(l => l.StartsWith("Loaded level"));
		// The first two loads come from Start. The Info button then goes through the loading level
		// again before level 2.
		Assert.Equal(new[] { "Loaded level 0 \"Loading\"", "Loaded level 1 \"Viewer\"", "Loaded level 0 \"Loading\"", "Loaded level 2 \"Tutorial\"" }, loads);
	}

	[Fact]
	public void HelpPausesShowsTheScreenOpensLinksAndCloses()
	{
		// The screen is set to portrait before Help is shown, and Help is expected to pick the
		// iPad screen. Showing it pauses time and forces portrait.
		Screen.SetResolution(768, 1024, true);
		Help help = Get<Help>("Interface");
		Host.RunFrame();
		help.Show();
		Host.RunFrame();
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
		Assert.NotNull(Control("Help_Screen_Ipad"));

		// The three buttons with empty text are the links. They are pressed in drawing order, and
		// the opened URLs must follow that same order.
		List<GUIItem> links = Host.Drawn.FindAll(i => i.kind == "Button" && i.text == "");
		Assert.Equal(3, links.Count);
		foreach (GUIItem link in links) Press(Centre(link), 1);
		Assert.Equal(new[] { "http://www.facebook.com/ExampleStudio", "http://twitter.com/examplestudioapps", "http://www.youtube.com/examplestudioapps" }, Host.OpenedUrls);

		bool closed = false;
		// This subscribes after the base constructor cleared the events, so closing must raise
		// CloseEvent and restore time scale 1 and auto-rotation.
		Help.CloseEvent += sender => closed = true;
		Click("Button_Close_3gs");
		Assert.True(closed);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		Assert.DoesNotContain(Host.Drawn, i => i.texture == "Help_Screen_Ipad");
	}
}
