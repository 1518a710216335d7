/*
 * Tests a Unity face-morphing program through a simulated host. Each test starts either the full
 * program or a one-level rig scene, then feeds it clicks, touches, keys and frames. It then reads
 * the morph weights, mesh vertices, the GUI items drawn in the last pass and the host log. Blends
 * are checked part-way after a few frames and again once settled, about forty frames later. Host,
 * AutoLoadScene.SCENE_TO_LOAD and SlidersHolder.lockSliders are static, so every test opens its
 * own level before it reads anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Helpers for the face program's tests: levels of the face start, small rig scenes, touches and reads.</summary>
public abstract class FaceTest : GameTest
{
	/// <summary>Starts the face program and goes, as LoadSceneWithScreen does, through the loading screen to the level.</summary>
	protected static void Open(string level)
	{
		// The static outlives each test, so it is set on every open and no earlier test's target
		// carries over into this one.
		AutoLoadScene.SCENE_TO_LOAD = level;
		Start(Scenes.RegisterFace, level);
	}

	/// <summary>A one-level build holding what the test builds (a rig and its components), loaded and run one frame.</summary>
	protected static void Level(Action build)
	{
		// LoadLevel(0) picks the build because it is the only level registered here. The single
		// frame lets components run their first update, so values such as the animator's clamped
		// weights can be asserted straight away.
		Host.RegisterLevel("Rig", build);
		Host.LoadLevel(0);
		Host.RunFrame();
	}

	/// <summary>
	/// The extra action runs inside the build, after FaceRig, so edits such as a normal delta or
	/// default weights are in place before the first frame. The local face is set only when Level
	/// runs the build.
	/// </summary>
	protected static Morpher Rig(Action<Morpher> extra = null)
	{
		Morpher face = null;
		Level(() => { face = Scenes.FaceRig(); if (extra != null) extra(face); });
		return face;
	}

	/// <summary>
	/// Reads the mesh on the filter, which holds the morphed result; morpherMesh.origMesh is the
	/// unchanged base the tests compare against.
	/// </summary>
	protected static Vector3[] Vertices(Morpher m) { return m.meshFilter.sharedMesh.vertices; }

	/// <summary>
	/// Compares the length of the difference vector. A Vector4 argument converts implicitly and
	/// loses w, which is why the light test checks w on its own.
	/// </summary>
	protected static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual); }

	protected static void Touches(TouchPhase phase, params Vector2[] at)
	{
		// Replaces every touch with one per point, all in the same phase. The array stays set, so
		// later frames see it again; tests clear Host.Touches to an empty array to end a touch.
		Host.Touches = Array.ConvertAll(at, p => new Touch { phase = phase, position = p, tapCount = 1 });
		Host.RunFrame();
	}

	protected static void Key(KeyCode key)
	{
		// The key is held for exactly one frame and then released.
		Host.KeysHeld.Add(key);
		Host.RunFrame();
		Host.KeysHeld.Remove(key);
	}

	protected static List<GUIItem> All(string kind) { return Host.Drawn.FindAll(i => i.kind == kind); }

	/// <summary>Clicks the nth button of the last GUI pass that shows the texture.</summary>
	protected static void ClickButton(string texture, int nth) { Press(Centre(Host.Drawn.FindAll(i => i.kind == "Button" && i.texture == texture)[nth]), 1); }

	protected static void DragToTop(GUIItem slider)
	{
		// GUI rect y counts down from the top while screen y counts up, so Screen.height - rect.y
		// is the top edge in screen pixels. Adding 10 overshoots it, so the slider ends at its
		// maximum, which the tests read as weight 1. For example, height 768 and rect.y 100 give
		// 678.
		Vector2 from = Centre(slider);
		Drag(from, new Vector2(from.x, Screen.height - slider.rect.y + 10), 10);
	}
}

/// <summary>Counts what reaches the morpher's object as OnValueChange (the sliders' messages).</summary>
public class EchoSpy : MonoBehaviour
{
	/// <summary>
	/// The slider-sync test needs this to stay at 0.
	/// </summary>
	public int received;
	void OnValueChange(ArrayList args) { received++; }
}

public class MaraGUITests : FaceTest
{
	MaraGUI gui;
	Morpher face;

	void OpenFace()
	{
		Open("Face");
		gui = Get<MaraGUI>("GUI");
		face = gui.faceMorpher;
	}

	[Fact]
	public void WeightsButtonShowsTheSlidersAndDraggingOneMovesTheMesh()
	{
		OpenFace();
		Assert.Empty(All("VerticalSlider"));
		Click("Weights");
		Host.RunFrames(40);
		Assert.Equal(3, All("VerticalSlider").Count);

		// Vertex 6 starts at (-1,1,0), so Smile at weight 1 adds 0.5 to its y.
		DragToTop(All("VerticalSlider")[0]);
		Assert.Equal(new[] { 1f, 0f, 0f }, face.morpherMesh.morphValues);
		Near(new Vector3(-1, 1.5f, 0), Vertices(face)[6]);
		Assert.Contains(Host.Drawn, i => i.kind == "Label" && i.text == "100%");

		Click("Weights");
		Host.RunFrames(40);
		Assert.Empty(All("VerticalSlider"));
		// Closing the sliders leaves the morpher's autoRefresh off.
		Assert.False(face.autoRefresh);
	}

	[Fact]
	public void PickingAnExpressionBlendsToItsExactWeightsAndResetBlendsBack()
	{
		OpenFace();
		Click("Happy");
		Host.RunFrames(5);
		// The first weight is checked strictly between 0 and 1 to show the change is blended over
		// frames, not set at once.
		Assert.InRange(face.morpherMesh.morphValues[0], 0.01f, 0.99f);
		Host.RunFrames(40);
		Assert.Equal(new[] { 1f, 0f, 0.5f }, face.morpherMesh.morphValues);
		// 1 + 0.5·1 (Smile) + 0.3·0.5 (BrowUp) = 1.65, so BrowUp moves vertex 6 by 0.3 at weight
		// 1.
		Near(new Vector3(-1, 1.65f, 0), Vertices(face)[6]);

		Click("Reset");
		Host.RunFrames(40);
		Assert.Equal(new[] { 0f, 0f, 0f }, face.morpherMesh.morphValues);
		Near(new Vector3(-1, 1, 0), Vertices(face)[6]);
		Assert.Equal(-1, gui.currentExpression);
	}

	[Fact]
	public void AVisemeReplacesTheExpressionSelectionAndItsWeights()
	{
		OpenFace();
		Click("Happy");
		Host.RunFrames(40);
		// The second "Divider" button opens the viseme toolbar; the first one switches material.
		ClickButton("Divider", 1);
		Assert.Contains(Host.Drawn, i => i.kind == "Toolbar" && i.text == "O");
		Click("O");
		Host.RunFrames(40);
		Assert.Equal(new[] { 0f, 0.6f, 0f }, face.morpherMesh.morphValues);
		Assert.Equal(1, gui.currentViseme);
		Assert.Equal(-1, gui.currentExpression);
	}

	[Fact]
	public void PresetListsThatFitTheScreenAreStillDrawnAndPickable()
	{
		Screen.SetResolution(2048, 768, true);
		OpenFace();
		Click("Surprised");
		Host.RunFrames(40);
		Assert.Equal(new[] { 0f, 1f, 1f }, face.morpherMesh.morphValues);
		ClickButton("Divider", 1);
		Click("O");
		Host.RunFrames(40);
		Assert.Equal(new[] { 0f, 0.6f, 0f }, face.morpherMesh.morphValues);
	}

	[Fact]
	public void MaterialSwitchSwapsTheFaceMaterialAndBack()
	{
		OpenFace();
		ClickButton("Divider", 0);
		Assert.Same(gui.shadeMat, face.renderer.sharedMaterial);
		ClickButton("Divider", 0);
		Assert.Same(gui.skinMat, face.renderer.sharedMaterial);
	}

	[Fact]
	public void LiteVersionLocksTheSlidersAndTheVisemes()
	{
		OpenFace();
		gui.liteVersion = true;
		Click("Weights");
		Host.RunFrames(40);
		DragToTop(All("VerticalSlider")[0]);
		Assert.Contains(Host.Drawn, i => i.text == "full version only");

		ClickButton("Divider", 1);
		Click("A");
		Host.RunFrames(40);
		Assert.Equal(-1, gui.currentViseme);
		Assert.Equal(new[] { 0f, 0f, 0f }, face.morpherMesh.morphValues);
	}

	[Fact]
	public void AHeldFingerOrbitsWithinTheThresholdAndAPinchZoomsWithinTheLimits()
	{
		OpenFace();
		Vector2 at = new Vector2(512, 400);
		Touches(TouchPhase.Began, at);
		// Began plus 31 stationary frames hold the finger for 32 frames before it moves.
		for (int i = 0; i < 31; i++) Touches(TouchPhase.Stationary, at);
		Host.Touches[0].phase = TouchPhase.Moved;
		Host.Touches[0].deltaPosition = new Vector2(0, 20);
		Host.RunFrames(3);
		// Three frames of +20 pixels reach 45 degrees; six frames of -20 then reach 315, which is
		// -45.
		Assert.Equal(45f, gui.camOrbitX.localEulerAngles.x, 2);
		Host.Touches[0].deltaPosition = new Vector2(0, -20);
		Host.RunFrames(6);
		Assert.Equal(315f, gui.camOrbitX.localEulerAngles.x, 2);

		// Sets a pinch baseline 400 px apart. Closing to 300 puts the camera at camMaxZ, and
		// spreading to 700 puts it at camMinZ.
		Touches(TouchPhase.Moved, new Vector2(312, 384), new Vector2(712, 384));
		Touches(TouchPhase.Moved, new Vector2(362, 384), new Vector2(662, 384));
		Assert.Equal(gui.camMaxZ, gui.mainCam.transform.localPosition.z);
		Touches(TouchPhase.Moved, new Vector2(162, 384), new Vector2(862, 384));
		Assert.Equal(gui.camMinZ, gui.mainCam.transform.localPosition.z);
	}

	[Theory]
	[InlineData("Face", "Info")]
	[InlineData("Face", "Escape")]
	[InlineData("FaceSliders", "Escape")]
	public void InfoAndEscapeReturnToTheMenuThroughTheLoadingScreen(string level, string action)
	{
		Open(level);
		// The log is cleared so that only the two loads triggered by the action remain: Loading at
		// index 0, then Menu at index 1.
		Host.Log.Clear();
		if (action == "Escape") Key(KeyCode.Escape);
		else Click(action);
		Host.RunFrame();
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(new[] { "Loaded level 0 \"Loading\"", "Loaded level 1 \"Menu\"" }, Host.Log);
	}
}

public class PresetsTests : FaceTest
{
	PresetsController presets;
	Morpher face;

	void OpenSliders()
	{
		Open("FaceSliders");
		presets = Get<PresetsController>("Presets");
		face = presets.faceMorpher;
	}

	/// <summary>
	/// Finds the object named target + "Slider", for example "BrowUpSlider".
	/// </summary>
	static float Slider(string target) { return Get<UISlider>(target + "Slider").sliderValue; }
	static string Label(string target) { return Get<UILabel>(target + "Label").text; }

	[Fact]
	public void SwitchToBlendsToTheExactPresetAndSetsTheSlidersWithoutEcho()
	{
		OpenSliders();
		EchoSpy spy = face.gameObject.AddComponent<EchoSpy>();
		presets.SwitchTo(0, 0);
		Host.RunFrames(5);
		Assert.InRange(face.morpherMesh.morphValues[0], 0.01f, 0.99f);
		// The lock is held while the blend runs.
		Assert.True(SlidersHolder.lockSliders);
		Host.RunFrames(40);

		Assert.Equal(new[] { 1f, 0f, 0.5f }, face.morpherMesh.morphValues);
		Near(new Vector3(-1, 1.65f, 0), Vertices(face)[6]);
		// BrowUp's slider maps weight -1..1 onto 0..1 as (w+1)/2, so weight 0.5 shows as 0.75.
		// Smile and JawOpen read their weights directly.
		Assert.Equal(new[] { 1f, 0f, 0.75f }, new[] { Slider("Smile"), Slider("JawOpen"), Slider("BrowUp") });
		Assert.Equal("75%", Label("BrowUp"));
		// Setting the sliders sent nothing back to the morpher, and the lock is released once the
		// blend ends.
		Assert.Equal(0, spy.received);
		Assert.False(SlidersHolder.lockSliders);
	}

	[Theory]
	[InlineData("Expression", "1", 0f, 1f, 1f)]
	[InlineData("1", "2", 0.5f, 0.3f, 0f)]
	public void SwitchToTakesTypeAndIndexAsStringsBySendMessage(string type, string index, float smile, float jaw, float brow)
	{
		OpenSliders();
		GameObject.Find("Presets").SendMessage("SwitchTo", new List<string> { type, index }, SendMessageOptions.RequireReceiver);
		Host.RunFrames(40);
		Assert.Equal(new[] { smile, jaw, brow }, face.morpherMesh.morphValues);
		Assert.Equal(jaw, Slider("JawOpen"));
	}

	[Fact]
	public void SwitchToIgnoresOtherListLengthsAndUnknownTypes()
	{
		OpenSliders();
		GameObject presetsObject = GameObject.Find("Presets");
		// Lists of length 1 and 3 are ignored, as are the unknown type "smile" and the numeric
		// type 2. No blend starts, the lock is never taken and nothing is logged as an error.
		presetsObject.SendMessage("SwitchTo", new List<string> { "expression" }, SendMessageOptions.RequireReceiver);
		presetsObject.SendMessage("SwitchTo", new List<string> { "expression", "0", "1" }, SendMessageOptions.RequireReceiver);
		presetsObject.SendMessage("SwitchTo", new List<string> { "smile", "0" }, SendMessageOptions.RequireReceiver);
		presets.SwitchTo(2, 0);
		Host.RunFrames(40);
		Assert.Equal(new[] { 0f, 0f, 0f }, face.morpherMesh.morphValues);
		Assert.False(SlidersHolder.lockSliders);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error"));
	}

	[Fact]
	public void MovingASliderShowsItsPercentAndDrivesTheMorph()
	{
		OpenSliders();
		Get<UISlider>("BrowUpSlider").sliderValue = 0.25f;
		Assert.Equal("25%", Label("BrowUp"));
		// Slider 0.25 gives weight 0.25·2 - 1 = -0.5, so vertex 6 is at 1 + (-0.5·0.3) = 0.85.
		Assert.Equal(-0.5f, face.morpherMesh.morphValues[2]);
		Near(new Vector3(-1, 0.85f, 0), Vertices(face)[6]);
	}

	[Fact]
	public void SetNeutralBlendsBackAndPutsTheSlidersAtTheirZeroWeight()
	{
		OpenSliders();
		presets.SwitchTo(0, 2);
		Host.RunFrames(40);
		// Preset (0,2) leaves BrowUp at weight -1, which the slider shows as 0. Neutral weight 0
		// shows as 0.5.
		Assert.Equal(0f, Slider("BrowUp"));
		presets.SetNeutral();
		Host.RunFrames(40);
		Assert.Equal(new[] { 0f, 0f, 0f }, face.morpherMesh.morphValues);
		Assert.Equal(0.5f, Slider("BrowUp"));
		Assert.Equal("50%", Label("BrowUp"));
		Assert.Equal(0f, Slider("Smile"));
	}

	[Fact]
	public void SwitchMaterialSwapsTheFaceMaterialAndBack()
	{
		OpenSliders();
		presets.SwitchMaterial();
		Assert.Same(presets.shadeMat, face.renderer.sharedMaterial);
		presets.SwitchMaterial();
		Assert.Same(presets.skinMat, face.renderer.sharedMaterial);
	}
}

public class MorphRigTests : FaceTest
{
	[Fact]
	public void WeightsMoveVerticesAndNormalsAndTargetsAddUp()
	{
		// Sets the normal delta of target 0's first vertex entry.
		Morpher face = Rig(m => m.morpherMesh.morphTargets[0].verticesInfo[0].ndiff = new Vector3(0, 1, 0));
		face.SetValue("Smile", 1);
		face.SetValue("BrowUp", 1);
		Host.RunFrame();
		Vector3[] v = Vertices(face);
		// Vertex 6 is at 1 + 0.5 + 0.3 = 1.8. Vertex 7 moves only with BrowUp, and vertex 0 moves
		// with neither.
		Near(new Vector3(-1, 1.8f, 0), v[6]);
		Near(new Vector3(0, 1.3f, 0), v[7]);
		Near(new Vector3(-1, -1, 0), v[0]);
		// The normal (0,0,-1) plus the delta (0,1,0) is expected unnormalised.
		Near(new Vector3(0, 1, -1), face.meshFilter.sharedMesh.normals[6]);
		Near(new Vector3(-1, 1, 0), face.morpherMesh.origMesh.vertices[6]);
	}

	[Fact]
	public void UnknownTargetsWarnAndChangeNothing()
	{
		Morpher face = Rig(m => m.gameObject.AddComponent<NGUI2Morpher>());
		Assert.Null(face.SetValue("Nose", 1));
		Assert.Null(face.GetTarget("Nose"));
		// Index 3 is past the rig's three targets, so it logs the "target 3" warning.
		face.SetValue(3, 1);
		Assert.False(face.morpherMesh.SetValue("Nose", 1));
		face.GetComponent<NGUI2Morpher>().SetValueInRange("Nose", 1);
		Host.RunFrame();
		Assert.Equal(new[] { 0f, 0f, 0f }, face.morpherMesh.morphValues);
		Near(new Vector3(-1, 1, 0), Vertices(face)[6]);
		Assert.Contains("Warning: The target Nose doesn't exist.", Host.Log);
		Assert.Contains("Warning: The target 3 doesn't exist.", Host.Log);
		Assert.Contains("Warning: Target not found.", Host.Log);
	}

	[Fact]
	public void ApplyMorphBuildsOneMorphedMeshKeepingUnlistedVertices()
	{
		Morpher face = Rig();
		Mesh source = face.morpherMesh.origMesh;
		// Weight 3 is clamped to 1, so vertex 6 only reaches 1.5. Passing false below turns the
		// clamp off: 1 + 4·0.5 = 3. The source mesh is left as it was.
		Mesh morphed = face.GetTarget("Smile").ApplyMorph(source, 3f);
		Vector3[] v = morphed.vertices;
		Near(new Vector3(-1, 1.5f, 0), v[6]);
		Near(new Vector3(0, 1, 0), v[7]);
		Near(new Vector3(-1, -1, 0), v[0]);
		Assert.Equal(source.triangles, morphed.triangles);
		Near(-Vector3.forward, morphed.normals[4]);
		Near(new Vector3(-1, 1, 0), source.vertices[6]);
		Near(new Vector3(-1, 3, 0), face.GetTarget("Smile").ApplyMorph(source, 4f, false).vertices[6]);
	}

	[Fact]
	public void ResetMorpherRestoresTheDefaultsEveryTime()
	{
		// Reset twice, once before and once after a change, to show the defaults come back every
		// time and are not altered by SetValue.
		Morpher face = Rig(m => m.morpherMesh.defaultMorphValues = new[] { 0.5f, 0f, 0f });
		face.morpherMesh.ResetMorpher();
		face.SetValue("Smile", 1);
		face.morpherMesh.ResetMorpher();
		Assert.Equal(new[] { 0.5f, 0f, 0f }, face.morpherMesh.morphValues);
		Assert.Equal(new[] { 0.5f, 0f, 0f }, face.morpherMesh.defaultMorphValues);
		// Default Smile 0.5 puts vertex 6 at 1 + 0.25.
		Near(new Vector3(-1, 1.25f, 0), Vertices(face)[6]);
	}

	static MorpherAnimationContainer Weight(float weight)
	{
		// Each container is a separate object whose weight the animator reads.
		MorpherAnimationContainer c = Scenes.Make("Weight").AddComponent<MorpherAnimationContainer>();
		c.weight = weight;
		return c;
	}

	[Fact]
	public void MorpherAnimatorDrivesTheWeightsClampedToEachRange()
	{
		MorpherAnimator animator = null;
		Morpher face = Rig(m =>
		{
			animator = m.gameObject.AddComponent<MorpherAnimator>();
			animator.morpher = m;
			animator.animationObjs = new[] { Weight(0.5f), Weight(3f), Weight(-2f) };
			animator.isAnimating = true;
		});
		// 3 clamps to JawOpen's top of 1 and -2 to BrowUp's bottom of -1. JawOpen 1 moves vertex 1
		// from y -1 to -2.
		Assert.Equal(new[] { 0.5f, 1f, -1f }, face.morpherMesh.morphValues);
		Near(new Vector3(0, -2, 0), Vertices(face)[1]);

		animator.animationObjs[0].weight = 0.25f;
		Host.RunFrame();
		Assert.Equal(0.25f, face.morpherMesh.morphValues[0]);
		// With isAnimating off, a new container weight is no longer copied over.
		animator.isAnimating = false;
		animator.animationObjs[0].weight = 1f;
		Host.RunFrame();
		Assert.Equal(0.25f, face.morpherMesh.morphValues[0]);
	}

	[Fact]
	public void MorphTargetFollowerCopiesTheOtherMorphersWeight()
	{
		Morpher leader = null, follower = null;
		Level(() =>
		{
			leader = Scenes.FaceRig();
			follower = Scenes.FaceRig();
			MorphTargetFollower f = follower.gameObject.AddComponent<MorphTargetFollower>();
			f.thisMorphTargetName = "JawOpen";
			f.targetMorpher = leader;
			f.targetMorphTargetName = "Smile";
		});
		// The follower's JawOpen takes the leader's Smile: 0.7 moves vertex 1 from -1 to -1.7.
		leader.SetValue("Smile", 0.7f);
		Host.RunFrame();
		Assert.Equal(new[] { 0f, 0.7f, 0f }, follower.morpherMesh.morphValues);
		Near(new Vector3(0, -1.7f, 0), Vertices(follower)[1]);
	}

	[Fact]
	public void RotationBinderTurnsWithTheWeightAndSwitchesOffWithoutItsTarget()
	{
		RotationBinder jaw = null, lost = null;
		Morpher face = Rig(m =>
		{
			jaw = Scenes.Make("Jaw").AddComponent<RotationBinder>();
			jaw.targetMorpher = m;
			jaw.targetMorphName = "JawOpen";
			jaw.rotationAxis = RotationAxis.Z;
			jaw.zeroRotationValue = 10;
			jaw.oneRotationValue = 40;
			lost = Scenes.Make("Lost").AddComponent<RotationBinder>();
			lost.targetMorpher = m;
			lost.targetMorphName = "Nose";
		});
		face.SetValue("JawOpen", 0.5f);
		Host.RunFrame();
		// 10 + 0.5·(40 - 10) = 25 degrees about Z.
		Assert.Equal(25f, jaw.transform.localEulerAngles.z, 2);
		// A binder whose target name is unknown disables itself and logs a warning.
		Assert.False(lost.enabled);
		Assert.Contains("Warning: The target Nose doesn't exist.", Host.Log);
	}

	[Fact]
	public void VertexBinderKeepsTheObjectOnItsVertex()
	{
		Transform pin = null;
		Morpher face = Rig(m =>
		{
			m.transform.position = new Vector3(2, 0, 0);
			pin = Scenes.Make("Pin", m.transform, new Vector3(-1, 1, 0)).transform;
			pin.gameObject.AddComponent<VertexBinder>().targetObj = m.meshFilter;
			pin.GetComponent<VertexBinder>().targetVertexIndex = 6;
		});
		// The binder adds a parent named after the pin with "_binder". Its rotation turns forward
		// into -forward and keeps right, matching vertex 6's normal.
		Transform binder = GameObject.Find("Pin_binder").transform;
		Assert.Same(binder, pin.parent);
		Near(-Vector3.forward, binder.rotation * Vector3.forward);
		Near(Vector3.right, binder.rotation * Vector3.right);

		face.SetValue("Smile", 1);
		Host.RunFrames(2);
		// Local (-1,1.5,0) offset by the rig's x of 2 gives (1,1.5,0). Two frames are run to let
		// the pin follow the new vertex.
		Near(new Vector3(1, 1.5f, 0), pin.position);
	}

	[Fact]
	public void LighDir2ShaderPublishesTheLightsForwardAxis()
	{
		// Cleared first so that a value left by an earlier test cannot pass.
		Shader.SetGlobalVector("Light0", Vector4.zero);
		Level(() =>
		{
			GameObject light = Scenes.Make("Light", null, new Vector3(5, 5, 5));
			light.transform.localRotation = Quaternion.Euler(0, 90, 0);
			light.transform.localScale = new Vector3(2, 2, 2);
			light.AddComponent<lighDir2Shader>();
		});
		Vector4 direction = Shader.GetGlobalVector("Light0");
		// Rotating 90 degrees about Y turns forward into (1,0,0), and scale 2 makes (2,0,0). The
		// position is not used, and w is 0.
		Near(new Vector3(2, 0, 0), direction);
		Assert.Equal(0f, direction.w);
	}
}

public class MenuTests : FaceTest
{
	static readonly Vector2 FaceButton = new Vector2(281, 461);

	[Fact]
	public void TouchingAButtonLightsItAndItsReleaseLoadsTheSceneThroughTheLoadingScreen()
	{
		Start(Scenes.RegisterFace, "Menu");
		Renderer light = GameObject.Find("FaceButton").renderer;
		Assert.False(light.enabled);
		Touches(TouchPhase.Began, FaceButton);
		Touches(TouchPhase.Stationary, FaceButton);
		// The button's light is off until touched and on while the touch rests on it.
		Assert.True(light.enabled);

		Host.Log.Clear();
		Touches(TouchPhase.Ended, FaceButton);
		// Clearing the touches keeps the Ended touch from being replayed on the next frame.
		Host.Touches = new Touch[0];
		Host.RunFrame();
		Assert.Equal("Face", Application.loadedLevelName);
		Assert.Equal(new[] { "Load scene: Face", "Loaded level 0 \"Loading\"", "Loading level: Face", "Loaded level 2 \"Face\"" }, Host.Log.GetRange(0, 4));
	}

	[Fact]
	public void ReleasingOnTheWebButtonOpensItsUrlOnceAndLeavingDimsIt()
	{
		Start(Scenes.RegisterFace, "Menu");
		// The point sits 3/10 of the screen height below the centre: 384 - 230.4 = 153.6.
		Vector2 web = new Vector2(512, 384 - 3 * 768 / 10f);
		Touches(TouchPhase.Began, web);
		Touches(TouchPhase.Moved, web);
		Touches(TouchPhase.Ended, web);
		Host.Touches = new Touch[0];
		Host.RunFrames(3);
		// The URL opens once, even though three frames pass after release.
		Assert.Equal(new[] { "https://example.com/apps" }, Host.OpenedUrls);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(GameObject.Find("WebButton").renderer.enabled);
	}

	[Fact]
	public void TheCursorFollowsTheTouchInWorldUnitsAndParksOffScreenWithoutOne()
	{
		Start(Scenes.RegisterFace, "Menu");
		Transform cursor = GameObject.Find("Cursor").transform;
		Touches(TouchPhase.Began, new Vector2(896, 768));
		// Ten world units span 768 pixels from the centre (512,384): (896-512)·10/768 = 5 and
		// (768-384)·10/768 = 5.
		Near(new Vector3(5, 5, 0), cursor.localPosition);
		Touches(TouchPhase.Began, FaceButton);
		Near(new Vector3(-231 * 10f / 768, 77 * 10f / 768, 0), cursor.position);
		Host.Touches = new Touch[0];
		Host.RunFrame();
		// With no touch, the cursor parks at the right edge's x, 1024·10/768, and y 10.
		Near(new Vector3(1024 * 10f / 768, 10, 0), cursor.localPosition);
	}

	[Theory]
	[InlineData("Menu", true)]
	[InlineData("MenuCopy", false)]
	public void EscapeQuitsOnLevelOneAndReturnsToTheMenuElsewhere(string level, bool quits)
	{
		AutoLoadScene.SCENE_TO_LOAD = level;
		// MenuCopy is built from the same scene as Menu but is not registered at the Menu level's
		// index, so only the Menu level quits.
		Start(() => { Scenes.RegisterFace(); Host.RegisterLevel("MenuCopy", Scenes.Menu); }, level);
		Key(KeyCode.Escape);
		Host.RunFrame();
		Assert.Equal(quits, Host.QuitRequested);
		// Both cases end on Menu: quitting only sets a flag in the host and logs "Quit" once.
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(quits ? 1 : 0, Host.Log.FindAll(l => l == "Quit").Count);
	}
}
