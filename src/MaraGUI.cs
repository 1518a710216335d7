/*
 * Drives an interactive face-morph viewer. It maps named morph targets onto a Morpher and uses
 * immediate-mode GUI to draw a scrollable row of vertical weight sliders, a button row and a
 * scrollable list of emotion or viseme presets. Touch or mouse drags scroll those lists, orbit the
 * camera and zoom it. Start must run before the first OnGUI, since GUIInit and drawing read the
 * index, range and neutral tables it builds, all indexed in parallel with morphTargetsNames.
 * Picking a preset or pressing reset calls InitSmoothSwitch, and Update then blends the morpher
 * toward the target weights each frame through UpdateSmoothSwitch. Showing or hiding the slider
 * zone is a timed slide run by ToggleSliders and SlidersTransition, and the Morpher's autoRefresh
 * is set to match slider visibility whenever a blend or slide ends.
 */
using System;

[Serializable]
public class MaraGUI : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Source of every style, texture and size used for layout and drawing; OnGUI logs an error and
	/// pauses the editor when it is unassigned.
	/// </summary>
	public FE_GUI_Styles GUIStyles;

	/// <summary>
	/// Set in GUIInit when the emotion buttons are wider than the list area; it decides whether the
	/// bottom scroll bar is drawn and which list band SwitchPresetsList picks.
	/// </summary>
	private bool sliderNeededForEmotions = true;

	private bool sliderNeededForVisemes = true;

	private int bottomExpressionsScroll;

	/// <summary>
	/// When set, the morph sliders and the viseme buttons are drawn read-only, each with a "full
	/// version only" overlay.
	/// </summary>
	public bool liteVersion;

	public UnityEngine.Transform camOrbitX;

	/// <summary>
	/// Limit in degrees either side of zero for camOrbitX's x angle; with 45, an angle that reaches
	/// 50 is pulled back to 45 and one at 300 (that is -60) goes to 315.
	/// </summary>
	public float xRotationTreshold = 45;

	public float xRotationMul = 0.5f;

	public UnityEngine.Transform camOrbitY;

	/// <summary>
	/// Same limit for camOrbitY's y angle; 120 allows -120 to 120.
	/// </summary>
	public float yRotationTreshold = 120;

	public float yRotationMul = 0.5f;

	public UnityEngine.Camera mainCam;

	/// <summary>
	/// Local z range of mainCam, enforced after every zoom step.
	/// </summary>
	public float camMinZ = 5f;

	public float camMaxZ = 15f;

	/// <summary>
	/// Converts pinch distance change or vertical mouse movement, in pixels, into a change of
	/// camera local z.
	/// </summary>
	public float camZoomMult = 0.5f;

	public Morpher faceMorpher;

	public UnityEngine.GUISkin guiSkin;

	/// <summary>
	/// Height of the bottom band in pixels, read only in Start.
	/// </summary>
	public int bottomZoneHeight = 64;

	private UnityEngine.Rect bottomZoneRect;

	public int expressionButtonWidth = 174;

	/// <summary>
	/// Index into expressions of the selected emotion, -1 for none; OnGUI compares it with
	/// oldExpression to detect a new pick.
	/// </summary>
	public int currentExpression = -1;

	private int oldExpression = -1;

	private UnityEngine.Rect bottomExpressionsRect;

	private string[] expressionNames;

	public int currentViseme = -1;

	private int oldViseme = -1;

	private int bottomPhonemesScroll;

	private UnityEngine.Rect bottomPhonemesRect;

	private string[] phonemesNames;

	/// <summary>
	/// Row size of the right-hand slider column laid out in Start and of the stack drawn by
	/// DrawMorphSliders.
	/// </summary>
	public int morphSliderWidth = 220;

	public int morphSliderHeight = 48;

	public int rightMargin = 24;

	private UnityEngine.Rect rightSlidersRect;

	private int rightSlidersTotalHeight;

	private UnityEngine.Rect rightSlidersCurrentRect;

	public int rightSlidersScroll;

	public UnityEngine.Vector2 toggleButtonsSize = new UnityEngine.Vector2(128f, 64f);

	private int toggleValue = 1;

	private int toggleValue_old = -1;

	private UnityEngine.Rect toggleRightDisabledRect;

	private UnityEngine.Rect toggleRightEnabledRect;

	public UnityEngine.Vector2 toggleRightButtonSize = new UnityEngine.Vector2(32f, 64f);

	private bool toggleRightView;

	/// <summary>
	/// Names looked up in faceMorpher.targetsIndexTable; the entry "_SPACE_" marks a gap and gets
	/// no slider. Every per-target array in this class, and every preset's morphTargetsValues, uses
	/// the same positions as this array.
	/// </summary>
	public string[] morphTargetsNames;

	/// <summary>
	/// Label drawn beside each slider, at the same index as morphTargetsNames.
	/// </summary>
	public string[] morphTargetsCorrespondingNames;

	private float[] morphTargetsCurrentValues;

	private int currentMorphTarget;

	private int previousMorphTarget;

	/// <summary>
	/// Each preset gives a button label (name) and one target weight per morphTargetsNames entry.
	/// </summary>
	public FacialPreset[] expressions;

	public FacialPreset[] phonemes;

	public bool swippingBottom;

	public bool swippingRight;

	/// <summary>
	/// Filled in Start with the morpher index, allowed range and starting weight of each named
	/// entry; "_SPACE_" positions keep default zeros.
	/// </summary>
	private int[] morphTargetsCorrespondingIndexes;

	private float[] morphTargetsCorrespondingMin;

	private float[] morphTargetsCorrespondingMax;

	public UnityEngine.Color[] vertexColors;

	public int expressionsTargets = 6;

	/// <summary>
	/// Codes held in currentPresets and passed to SwitchTo: EXPRESSION is 0, VISEME is 1.
	/// </summary>
	private int EXPRESSION;

	private int VISEME = 1;

	/// <summary>
	/// Which preset list the bottom area shows; SwitchPresetsList flips it.
	/// </summary>
	private int currentPresets;

	private int oldPresets;

	/// <summary>
	/// Morph weights read in Start; the reset button blends back to them.
	/// </summary>
	private float[] neutralValues;

	private float[] currentValues;

	public UnityEngine.Renderer[] matObjects;

	public UnityEngine.Material shadeMat;

	public UnityEngine.Material skinMat;

	private bool displaySkin = true;

	public UnityEngine.GUIStyle lightLabelStyle;

	public int[] targetVerticesIndexes;

	public MorphTarget tmpMorphTarget;

	public float vertexModifTreshold = 0.5f;

	/// <summary>
	/// Start weights captured by InitSmoothSwitch; newWeights refers to the target array.
	/// </summary>
	private float[] oldWeights;

	private float[] newWeights;

	public float switchAnimDuration = 0.5f;

	private float switchAnimTime;

	/// <summary>
	/// While true, Update advances the blend one frame through UpdateSmoothSwitch.
	/// </summary>
	private bool weightsSwitching;

	/// <summary>
	/// GUIInit reads GUIStyles and screen size, so it is run from the first OnGUI call; this flag
	/// limits that to once.
	/// </summary>
	private bool guiInitiated;

	private UnityEngine.GUIStyle clearStyle;

	/// <summary>
	/// The screen inset by GUIStyles.screenPadding on every side; every other GUI rect is laid out
	/// relative to it.
	/// </summary>
	private UnityEngine.Rect screenSafeRect;

	private bool showSliders;

	private bool showSliders_old;

	private UnityEngine.Rect topZoneRect;

	private UnityEngine.Rect topWheelRect;

	private UnityEngine.Rect topScrollRect;

	private UnityEngine.Rect morphSlidersBG;

	private UnityEngine.Rect morphSlidersTotalRect;

	private UnityEngine.Rect morphSlidersBaseRect;

	/// <summary>
	/// Position and width of each slider or gap inside morphSlidersTotalRect, built by GUIInit.
	/// </summary>
	private UnityEngine.Rect[] morphSlidersRectList;

	private UnityEngine.Rect morphSlidersSingleRect;

	private UnityEngine.Rect morphSlidersValuesSingleRect;

	/// <summary>
	/// Holds the translation that places each rotated slider name; rebuilt for each label in OnGUI.
	/// </summary>
	private UnityEngine.Matrix4x4 morphSlidersNameMatrix;

	private UnityEngine.Rect morphSlidersNameSingleRect;

	private UnityEngine.Rect bottomScrollBarRect;

	private UnityEngine.Rect bottomListGlobalRect;

	private UnityEngine.Rect bottomListGlobalRect_slider;

	private UnityEngine.Rect bottomListGlobalRect_no_slider;

	private UnityEngine.Rect bottomListDisplayRect;

	private UnityEngine.Rect bottomLeftButtonRect;

	private UnityEngine.Rect bottomRightButtonRect;

	private UnityEngine.Rect expressionsRect;

	/// <summary>
	/// Destination of the short eased scroll run in OnGUI while scrollTimer is below scrollTime.
	/// </summary>
	private float expressionsRectTarget;

	private UnityEngine.Rect visemesRect;

	private float visemesRectTarget;

	private UnityEngine.Rect genButtonsRect;

	private UnityEngine.Rect genButtonsRect_slider;

	private UnityEngine.Rect genButtonsRect_no_slider;

	private UnityEngine.Rect matSwitchRect;

	private UnityEngine.Rect presetsSwitchRect;

	private UnityEngine.Rect leftButtonsRect;

	private float scrollTime = 0.5f;

	/// <summary>
	/// SwitchPresetsList pushes this past scrollTime, which stops the eased scroll.
	/// </summary>
	private float scrollTimer;

	private UnityEngine.Rect tmpRect;

	/// <summary>
	/// Raised for the whole run of the SmoothSwitch coroutine.
	/// </summary>
	public bool lockValues;

	private float slidersStartVal;

	private float slidersEndVal;

	public float slidersTransitionDuration = 0.5f;

	private float slidersTransitionTime;

	private int slidersTransition;

	/// <summary>
	/// States of slidersTransition; Update calls SlidersTransition only while it is not NONE.
	/// </summary>
	private int NONE;

	private int SHOW = 1;

	private int HIDE = 2;

	public float multiTouchDelay = 0.2f;

	private float multiTouchTimer;

	/// <summary>
	/// Distance between two touches on this call and on the last; their difference drives pinch
	/// zoom.
	/// </summary>
	private float dualTouchDistance;

	private float dualTouchDistance_old;

	private float dualTouchDelta;

	public float animTime = 0.5f;

	/// <summary>
	/// Glide distance after release: finger or mouse speed in pixels per second times animTime.
	/// </summary>
	private float lastDeltaX;

	private float currentAnimTime;

	/// <summary>
	/// Scroll position at release; the glide is measured from it.
	/// </summary>
	private float animValue;

	public float tapTime = 0.5f;

	/// <summary>
	/// Time the current touch or left button has been held; past tapTime a drag may claim a swipe
	/// zone.
	/// </summary>
	private float tapTimer;

	/// <summary>
	/// swiping is set once a drag has claimed a zone; the zone flags say what it moves: the bottom
	/// list, the top slider row, or, for the middle, the camera orbit.
	/// </summary>
	private bool swiping;

	private bool swipingBottom;

	private bool swipingTop;

	private bool swipingMidle;

	/// <summary>
	/// Touch count from the previous TouchGestures call, used to spot the first call of a one- or
	/// two-touch gesture.
	/// </summary>
	private int prevTouchCount;

	private UnityEngine.Vector2 swipeTotal;

	/// <summary>
	/// Set by Update once a single touch has been held past tapTime; TouchGestures assigns a swipe
	/// zone only after that.
	/// </summary>
	private bool touch1Swipe;

	/// <summary>
	/// Scratch rect reused for every swipe-zone hit test.
	/// </summary>
	private UnityEngine.Rect touchRectTest = new UnityEngine.Rect(0f, 0f, 0f, 0f);

	private UnityEngine.Vector3 mousePosition_old = UnityEngine.Vector3.zero;

	private UnityEngine.Vector3 deltaMouse = UnityEngine.Vector3.zero;

	private UnityEngine.Rect tmpValueRect;

	private UnityEngine.Rect tmpLabelRect;

	private float oldMorphValue;

	public float switchTime = 0.5f;

	public virtual void Awake()
	{
		// Turning GUI layout off skips Unity's layout event for this component, so OnGUI must
		// place everything with explicit rects.
		useGUILayout = false;
	}

	/// <summary>
	/// Lays out a right-hand slider column and builds the lookup tables every other method reads,
	/// so it must run before the first OnGUI or blend.
	/// </summary>
	public virtual void Start()
	{
		rightSlidersTotalHeight = morphSliderHeight*morphTargetsNames.Length;
		rightSlidersRect = new UnityEngine.Rect(0f, 0f, 0f, 0f);
		rightSlidersRect.x = UnityEngine.Screen.width-morphSliderWidth-rightMargin;
		rightSlidersRect.width = morphSliderWidth;
		// Both operands are ints, so the division truncates and Ceil keeps that whole count. An
		// even count is cut by one so a single row sits in the middle. With a 768-pixel screen, a
		// 64 band and 48-pixel rows: 704/48 gives 14, cut to 13, height 624, y = ceil((704-624)/2)
		// = 40.
		float rowCount = UnityEngine.Mathf.Ceil((UnityEngine.Screen.height-bottomZoneHeight)/morphSliderHeight);
		if (rowCount%2==0)
		{
			rowCount -= 1f;
		}
		rightSlidersRect.height = rowCount*morphSliderHeight;
		rightSlidersRect.y = UnityEngine.Mathf.CeilToInt((UnityEngine.Screen.height-bottomZoneHeight-rightSlidersRect.height)*0.5f);
		// The current-row rect is that middle row. The toggle sits beside it at the right screen
		// edge, or just left of the column in its enabled position.
		rightSlidersCurrentRect = new UnityEngine.Rect(rightSlidersRect.x, rightSlidersRect.y+((rightSlidersRect.height-morphSliderHeight)*0.5f), rightSlidersRect.width, morphSliderHeight);
		toggleRightDisabledRect = new UnityEngine.Rect(UnityEngine.Screen.width-toggleRightButtonSize.x, rightSlidersRect.y+((rightSlidersRect.height-toggleRightButtonSize.y)*0.5f), toggleRightButtonSize.x, toggleRightButtonSize.y);
		toggleRightEnabledRect = toggleRightDisabledRect;
		toggleRightEnabledRect.x = rightSlidersRect.x-toggleRightButtonSize.x;
		bottomZoneRect = new UnityEngine.Rect(0f, UnityEngine.Screen.height-bottomZoneHeight, UnityEngine.Screen.width, bottomZoneHeight);
		bottomExpressionsRect = new UnityEngine.Rect(0f, 0f, expressionButtonWidth*expressions.Length, bottomZoneHeight);
		bottomPhonemesRect = new UnityEngine.Rect(0f, 0f, expressionButtonWidth*phonemes.Length, bottomZoneHeight);
		expressionNames = new string[expressions.Length];
		for (int i = 0; i < expressions.Length; i++)
		{
			expressionNames[i] = expressions[i].name;
		}
		phonemesNames = new string[phonemes.Length];
		for (int i = 0; i < phonemes.Length; i++)
		{
			phonemesNames[i] = phonemes[i].name;
		}
		// Automatic refresh starts off; blends call RefreshMesh themselves.
		faceMorpher.autoRefresh = false;
		morphTargetsCorrespondingIndexes = new int[morphTargetsNames.Length];
		morphTargetsCorrespondingMin = new float[morphTargetsNames.Length];
		morphTargetsCorrespondingMax = new float[morphTargetsNames.Length];
		morphTargetsCurrentValues = new float[morphTargetsNames.Length];
		neutralValues = new float[morphTargetsNames.Length];
		MorphTarget target = null;
		for (int i = 0; i < morphTargetsNames.Length; i++)
		{
			// Gap entries are skipped, so their slots keep index 0 and range 0 to 0.
			if (morphTargetsNames[i] != "_SPACE_")
			{
				morphTargetsCurrentValues[i] = 0;
				// Each non-gap name must be a key of targetsIndexTable.
				morphTargetsCorrespondingIndexes[i] = (int)faceMorpher.targetsIndexTable[morphTargetsNames[i]];
				target = faceMorpher.GetTarget(morphTargetsCorrespondingIndexes[i]);
				morphTargetsCorrespondingMin[i] = target.minApply;
				morphTargetsCorrespondingMax[i] = target.maxApply;
				// Read before any preset is applied, these are the weights the reset button
				// returns to.
				neutralValues[i] = faceMorpher.morpherMesh.morphValues[morphTargetsCorrespondingIndexes[i]];
			}
		}
		// One color per vertex of the morpher object's shared mesh.
		vertexColors = new UnityEngine.Color[((UnityEngine.MeshFilter)faceMorpher.gameObject.GetComponent(typeof(UnityEngine.MeshFilter))).sharedMesh.vertices.Length];
		oldWeights = new float[morphTargetsNames.Length];
		newWeights = new float[morphTargetsNames.Length];
		// Copy of the preset-button style with fixed sizes cleared so it fills whatever rect it is
		// given; it draws the "full version only" overlays.
		lightLabelStyle = new UnityEngine.GUIStyle(GUIStyles.presetButtons);
		lightLabelStyle.fixedWidth = 0f;
		lightLabelStyle.fixedHeight = 0f;
		lightLabelStyle.margin = new UnityEngine.RectOffset(15, 15, 15, 15);
	}

	/// <summary>
	/// Starts a blend toward targetValues. It captures the current weight of each named target and
	/// keeps a reference to targetValues, not a copy, then Update advances it. targetValues needs
	/// one value per morphTargetsNames entry. Calling it mid-blend restarts from wherever the
	/// weights are now.
	/// </summary>
	public virtual void InitSmoothSwitch(float[] targetValues)
	{
		for (int i = 0; i<morphTargetsNames.Length; i++)
		{
			if (morphTargetsNames[i] != "_SPACE_")
			{
				oldWeights[i] = faceMorpher.morpherMesh.morphValues[morphTargetsCorrespondingIndexes[i]];
			}
		}
		newWeights = targetValues;
		switchAnimTime = 0f;
		weightsSwitching = true;
		// Automatic refresh stays off while blending; UpdateSmoothSwitch refreshes each frame and
		// restores the flag at the end.
		faceMorpher.autoRefresh = false;
	}

	/// <summary>
	/// Advances the blend one frame. Mathf.Lerp clamps its fraction to 0..1, so the frame that
	/// overshoots the duration lands on the target, and the next call writes the targets again and
	/// ends the blend. With 0.5 s and 0.1 s frames the fractions run 0.2, 0.4 … 1.0, then the
	/// finishing call. A zero duration finishes on the first call.
	/// </summary>
	public virtual void UpdateSmoothSwitch()
	{
		if ((switchAnimTime) >= (switchAnimDuration))
		{
			for (int i = 0; i < morphTargetsNames.Length; i++)
			{
				if (morphTargetsNames[i] != "_SPACE_")
				{
					faceMorpher.SetValue(morphTargetsCorrespondingIndexes[i], newWeights[i]);
				}
			}
			weightsSwitching = false;
			// autoRefresh is set to match slider visibility, as SlidersTransition also does when a
			// slide ends.
			faceMorpher.autoRefresh = showSliders;
		}
		else
		{
			switchAnimTime += UnityEngine.Time.deltaTime;
			for (int i = 0; i < morphTargetsNames.Length; i++)
			{
				if (morphTargetsNames[i] != "_SPACE_")
				{
					faceMorpher.SetValue(morphTargetsCorrespondingIndexes[i], UnityEngine.Mathf.Lerp(oldWeights[i], newWeights[i], ((switchAnimTime)/(switchAnimDuration))));
				}
			}
		}
		faceMorpher.RefreshMesh();
	}

	/// <summary>
	/// Per-frame work: advances a running blend and slider slide, handles keys, and times a held
	/// single touch.
	/// </summary>
	public virtual void Update()
	{
		if (weightsSwitching)
		{
			UpdateSmoothSwitch();
		}
		if ((slidersTransition) != (NONE))
		{
			SlidersTransition();
		}
		// In the editor, F5 rebuilds the GUI layout, for example after the game view is resized;
		// this also clears both preset selections without starting a blend.
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.F5) && UnityEngine.Application.isEditor)
		{
			GUIInit();
		}
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
		{
			AutoLoadScene.ReturnToMenu();
		}
		// Hold time is counted per frame here; TouchGestures resets tapTimer when a new single
		// touch begins.
		if ((UnityEngine.Input.touchCount) == 1)
		{
			tapTimer += UnityEngine.Time.deltaTime;
			if ((tapTimer) > (tapTime))
			{
				touch1Swipe = true;
			}
		}
	}

	/// <summary>
	/// Computes every rect drawn by OnGUI from GUIStyles sizes and margins, relative to
	/// screenSafeRect. This covers the top zone (wheel, scroll bar one pixel below it, slider
	/// background), the button row, and the bottom list with its scroll bar. It also resets both
	/// preset selections and decides whether each preset list needs a scroll bar.
	/// </summary>
	public virtual void GUIInit()
	{
		clearStyle = new UnityEngine.GUIStyle();
		clearStyle.alignment = UnityEngine.TextAnchor.MiddleCenter;
		clearStyle.clipping = UnityEngine.TextClipping.Overflow;
		clearStyle.stretchWidth = false;
		clearStyle.stretchHeight = false;
		tmpRect = new UnityEngine.Rect(0f, 0f, 0f, 0f);
		screenSafeRect = new UnityEngine.Rect(GUIStyles.screenPadding, GUIStyles.screenPadding, (UnityEngine.Screen.width)-(2f*GUIStyles.screenPadding), (UnityEngine.Screen.height)-(2f*GUIStyles.screenPadding));
		topWheelRect = new UnityEngine.Rect(0f, 0f, screenSafeRect.width, GUIStyles.morphSlidersWheel.fixedHeight);
		topScrollRect = new UnityEngine.Rect(0f, topWheelRect.height+1f, screenSafeRect.width, GUIStyles.morphSliderScrollBarThumb.fixedHeight);
		morphSlidersBaseRect = new UnityEngine.Rect(0f, GUIStyles.morphSliderValue.margin.top, GUIStyles.morphSlider.fixedWidth, GUIStyles.morphSliderValue.fixedHeight+GUIStyles.morphSliderValue.margin.bottom+GUIStyles.morphSlider.fixedHeight);
		morphSlidersValuesSingleRect = new UnityEngine.Rect(0f, 0f, GUIStyles.morphSlider.fixedWidth, GUIStyles.morphSliderValue.fixedHeight);
		morphSlidersSingleRect = new UnityEngine.Rect(0f, GUIStyles.morphSliderValue.margin.bottom+GUIStyles.morphSliderValue.fixedHeight, morphSlidersBaseRect.width, GUIStyles.morphSlider.fixedHeight);
		// Name rect swaps the slider's width and height, so after the -90 degree turn in OnGUI the
		// text runs up along the slider.
		morphSlidersNameSingleRect = new UnityEngine.Rect(0f, 0f, morphSlidersSingleRect.height, morphSlidersSingleRect.width);
		morphSlidersNameMatrix = UnityEngine.Matrix4x4.TRS(new UnityEngine.Vector3(0f, morphSlidersSingleRect.height, 0f), UnityEngine.Quaternion.Euler(0f, 0f, -90f), UnityEngine.Vector3.one);
		morphSlidersBG = new UnityEngine.Rect(0f, topScrollRect.y+topScrollRect.height+GUIStyles.morphSliderScrollBarThumb.margin.bottom, screenSafeRect.width, GUIStyles.morphSliderValue.fixedHeight+GUIStyles.morphSliderValue.margin.vertical+GUIStyles.morphSlider.fixedHeight+GUIStyles.morphSlider.margin.bottom);
		// This rect's x is the row's scroll offset. It starts at the background's left padding,
		// the largest value the gesture clamps allow.
		morphSlidersTotalRect = new UnityEngine.Rect(GUIStyles.morphSlidersBG.padding.left, 0f, 0f, morphSlidersBG.height);
		topZoneRect = new UnityEngine.Rect(0f, 0f, screenSafeRect.width, (((topWheelRect.height+1)+topScrollRect.height)+GUIStyles.morphSliderScrollBarThumb.margin.bottom)+morphSlidersBG.height);
		morphSlidersRectList = new UnityEngine.Rect[morphTargetsNames.Length];
		UnityEngine.Rect sliderRect = morphSlidersBaseRect;
		sliderRect.width = 0f;
		// Each slot starts where the previous one ended, and morphSlider.margin.right is added
		// only after a real slider, never after a gap. With slider width 40, margin 10, gap width
		// 20 and names a, b, _SPACE_, c: a sits at 0, b at 50, the gap at 100, c at 120, total
		// width 160.
		for (int i = 0; i < morphTargetsNames.Length; i++)
		{
			if (morphTargetsNames[i] != "_SPACE_")
			{
				if ((i>0) && morphTargetsNames[i-1] != "_SPACE_")
				{
					sliderRect.x = sliderRect.x+sliderRect.width+GUIStyles.morphSlider.margin.right;
				}
				else
				{
					sliderRect.x = sliderRect.x+sliderRect.width;
				}
				sliderRect.width = morphSlidersBaseRect.width;
				morphSlidersRectList[i] = sliderRect;
			}
			else
			{
				if ((i>0) && morphTargetsNames[i-1] != "_SPACE_")
				{
					sliderRect.x = sliderRect.x+sliderRect.width+GUIStyles.morphSlider.margin.right;
				}
				else
				{
					sliderRect.x = sliderRect.x+sliderRect.width;
				}
				sliderRect.width = GUIStyles.morphSliderSpace;
				morphSlidersRectList[i] = sliderRect;
			}
		}
		morphSlidersTotalRect.width = sliderRect.x+sliderRect.width;
		bottomScrollBarRect = new UnityEngine.Rect(0f, screenSafeRect.height-GUIStyles.bottomScrollBar.fixedHeight, screenSafeRect.width, GUIStyles.bottomScrollBar.fixedHeight);
		// Two variants of the list band, flush with the bottom or raised above the scroll bar; the
		// raised one is used until SwitchPresetsList picks per list.
		bottomListGlobalRect_no_slider = new UnityEngine.Rect(0f, screenSafeRect.height-GUIStyles.bottomScrollButtons.fixedHeight, screenSafeRect.width, GUIStyles.bottomScrollButtons.fixedHeight);
		bottomListGlobalRect_slider = new UnityEngine.Rect(0f, (screenSafeRect.height-bottomScrollBarRect.height-GUIStyles.bottomScrollBar.margin.top)-GUIStyles.bottomScrollButtons.fixedHeight, screenSafeRect.width, GUIStyles.bottomScrollButtons.fixedHeight);
		bottomListGlobalRect = bottomListGlobalRect_slider;
		bottomListDisplayRect = new UnityEngine.Rect(0f, 0f, bottomListGlobalRect.width, bottomListGlobalRect.height);
		bottomLeftButtonRect = new UnityEngine.Rect(0f, 0f, GUIStyles.bottomScrollButtons.fixedWidth, bottomListGlobalRect.height);
		bottomRightButtonRect = new UnityEngine.Rect(bottomListGlobalRect.width-GUIStyles.bottomScrollButtons.fixedWidth, 0f, GUIStyles.bottomScrollButtons.fixedWidth, bottomListGlobalRect.height);
		currentExpression = -1;
		oldExpression = -1;
		// Width of all emotion buttons plus one gap between neighbours, the gap being the larger
		// of the left and right margins; 5 buttons of 160 with margins 8 and 4 give 5*160 + 4*8 =
		// 832.
		expressionsRect = new UnityEngine.Rect(0f, 0f, ((expressionNames.Length*GUIStyles.presetButtons.fixedWidth)+((expressionNames.Length-1)*UnityEngine.Mathf.Max(GUIStyles.presetButtons.margin.right, GUIStyles.presetButtons.margin.left))), GUIStyles.presetButtons.fixedHeight);
		sliderNeededForEmotions = (expressionsRect.width)>(bottomListGlobalRect.width);
		UnityEngine.Debug.Log("Need bottom slider for emotions ? "+sliderNeededForEmotions);
		currentViseme = -1;
		oldViseme = -1;
		visemesRect = new UnityEngine.Rect(0f, 0f, ((phonemesNames.Length*GUIStyles.presetButtons.fixedWidth)+((phonemesNames.Length-1)*UnityEngine.Mathf.Max(GUIStyles.presetButtons.margin.right, GUIStyles.presetButtons.margin.left))), GUIStyles.presetButtons.fixedHeight);
		sliderNeededForVisemes = (visemesRect.width)>(bottomListGlobalRect.width);
		UnityEngine.Debug.Log("Need bottom slider for visemes ? "+sliderNeededForVisemes);
		// Button row placed just above the list band, again in two variants; genButtonsRect starts
		// with the raised one.
		genButtonsRect_slider = new UnityEngine.Rect(0f, (bottomListGlobalRect_slider.y-GUIStyles.materialSwitchButton.fixedHeight)-GUIStyles.materialSwitchButton.margin.bottom, screenSafeRect.width, GUIStyles.materialSwitchButton.fixedHeight);
		genButtonsRect_no_slider = new UnityEngine.Rect(0f, (bottomListGlobalRect_no_slider.y-GUIStyles.materialSwitchButton.fixedHeight)-GUIStyles.materialSwitchButton.margin.bottom, screenSafeRect.width, GUIStyles.materialSwitchButton.fixedHeight);
		genButtonsRect = genButtonsRect_slider;
		// Material switch centred in the row; the presets switch fills from its right edge plus
		// margin to the row end, and the left box runs from 0 to its left margin.
		matSwitchRect = new UnityEngine.Rect((genButtonsRect.width-GUIStyles.materialSwitchButton.fixedWidth)*0.5f, 0f, GUIStyles.materialSwitchButton.fixedWidth, GUIStyles.materialSwitchButton.fixedHeight);
		presetsSwitchRect = new UnityEngine.Rect(matSwitchRect.x+matSwitchRect.width+GUIStyles.materialSwitchButton.margin.right, 0f, 0f, GUIStyles.materialSwitchButton.fixedHeight);
		presetsSwitchRect.width = genButtonsRect.width-presetsSwitchRect.x;
		leftButtonsRect = new UnityEngine.Rect(0f, 0f, matSwitchRect.x-GUIStyles.materialSwitchButton.margin.left, GUIStyles.materialSwitchButton.fixedHeight);
	}

	/// <summary>
	/// Draws the whole interface inside screenSafeRect on each GUI event: the top slider zone when
	/// shown, the button row, then the active preset list. Gestures are handled first, so the
	/// scroll offsets they change are used in this same pass.
	/// </summary>
	public virtual void OnGUI()
	{
		if (!guiInitiated)
		{
			if (null == GUIStyles)
			{
				UnityEngine.Debug.LogError("GUIStyles in "+gameObject.name+" is missing");
				UnityEngine.Debug.Break();
			}
			GUIInit();
			guiInitiated = true;
		}
		TouchGestures();
		UnityEngine.GUI.BeginGroup(screenSafeRect);
		if (showSliders)
		{
			UnityEngine.GUI.BeginGroup(topZoneRect, clearStyle);
			// scrollRatio is 0 at the left padding and 1 when the row is scrolled fully left;
			// wheelOffset is the fractional part of ratio times mark count.
			float minScroll = GUIStyles.morphSlidersBG.padding.left;
			float maxScroll = (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width;
			float scrollRatio = (morphSlidersTotalRect.x-minScroll)/(maxScroll-minScroll);
			float wheelOffset = scrollRatio*GUIStyles.marksOnWheel % 1f;
			UnityEngine.GUI.BeginGroup(topWheelRect, GUIStyles.morphSlidersWheel);
			tmpRect.x = 0f;
			tmpRect.y = (topWheelRect.height-GUIStyles.morphSlidersWheelMark.fixedHeight)*0.5f;
			tmpRect.width = GUIStyles.morphSlidersWheelMark.fixedWidth;
			tmpRect.height = GUIStyles.morphSlidersWheelMark.fixedHeight;
			for (int i = 0; i < GUIStyles.marksOnWheel; i++)
			{
				// Marks sit at the cosine of evenly spaced angles over half a turn, so they bunch
				// at both ends like lines on a turning drum. As wheelOffset runs from 0 to 1, each
				// mark slides to its neighbour's place. With 10 marks and offset 0, mark 0 is at
				// the right edge and mark 5 in the middle.
				tmpRect.x = (UnityEngine.Mathf.Cos(1*(i+wheelOffset)/GUIStyles.marksOnWheel*UnityEngine.Mathf.PI)*0.5f+0.5f)*topWheelRect.width;
				UnityEngine.GUI.Box(tmpRect, string.Empty, GUIStyles.morphSlidersWheelMark);
			}
			UnityEngine.GUI.EndGroup();
			// The returned value is not stored, so this bar only shows the row position; scrolling
			// comes from swipes.
			UnityEngine.GUI.HorizontalSlider(topScrollRect, morphSlidersTotalRect.x, GUIStyles.morphSlidersBG.padding.left, (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width, clearStyle, GUIStyles.morphSliderScrollBarThumb);
			UnityEngine.GUI.BeginGroup(morphSlidersBG, GUIStyles.morphSlidersBG);
			UnityEngine.GUI.BeginGroup(morphSlidersTotalRect, clearStyle);
			tmpRect = morphSlidersNameSingleRect;
			for (int i = 0; i < morphTargetsNames.Length; i++)
			{
				UnityEngine.GUI.BeginGroup(morphSlidersRectList[i]);
				if (morphTargetsNames[i] != "_SPACE_")
				{
					// While the row is swiped, or in the lite build, the slider is drawn but its
					// value is dropped. Max is passed as the top value, so dragging up raises the
					// weight.
					if (swipingTop || liteVersion)
					{
						UnityEngine.GUI.VerticalSlider(morphSlidersSingleRect, faceMorpher.morpherMesh.morphValues[morphTargetsCorrespondingIndexes[i]], morphTargetsCorrespondingMax[i], morphTargetsCorrespondingMin[i], GUIStyles.morphSlider, GUIStyles.morphSliderThumb);
					}
					else
					{
						// The slider writes straight into the morpher's value array, with no
						// SetValue or RefreshMesh call here.
						faceMorpher.morpherMesh.morphValues[morphTargetsCorrespondingIndexes[i]] = UnityEngine.GUI.VerticalSlider(morphSlidersSingleRect, faceMorpher.morpherMesh.morphValues[morphTargetsCorrespondingIndexes[i]], morphTargetsCorrespondingMax[i], morphTargetsCorrespondingMin[i], GUIStyles.morphSlider, GUIStyles.morphSliderThumb);
					}
					// Shows the weight as a percent of its own range: with min -1, max 1 and value
					// 0 it reads 50%.
					UnityEngine.GUI.Label(morphSlidersValuesSingleRect, UnityEngine.Mathf.RoundToInt((((faceMorpher.morpherMesh.morphValues[morphTargetsCorrespondingIndexes[i]]-morphTargetsCorrespondingMin[i])/(morphTargetsCorrespondingMax[i]-morphTargetsCorrespondingMin[i]))*100))+"%", GUIStyles.morphSliderValue);
				}
				UnityEngine.GUI.EndGroup();
			}
			UnityEngine.GUI.EndGroup();
			// Names are drawn after the row group closes, so the row's scroll offset is added by
			// hand to each translation. RotateAroundPivot turns GUI.matrix -90 degrees, the
			// translation is applied on top of that, and the matrix is reset to identity after
			// each label.
			for (int i = 0; i < morphTargetsNames.Length; i++)
			{
				if (morphTargetsNames[i] != "_SPACE_")
				{
					morphSlidersNameMatrix.SetTRS(new UnityEngine.Vector3(morphSlidersRectList[i].x+morphSlidersTotalRect.x, morphSlidersRectList[i].height+morphSlidersTotalRect.y, 0f), UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
					UnityEngine.GUIUtility.RotateAroundPivot(-90f, UnityEngine.Vector2.zero);
					UnityEngine.GUI.matrix = (morphSlidersNameMatrix)*(UnityEngine.GUI.matrix);
					UnityEngine.GUI.Label(morphSlidersNameSingleRect, morphTargetsCorrespondingNames[i], GUIStyles.morphSliderName);
					UnityEngine.GUI.matrix = UnityEngine.Matrix4x4.identity;
				}
			}
			UnityEngine.GUI.EndGroup();
			if (liteVersion)
			{
				UnityEngine.GUI.Label(morphSlidersBG, "full version only", lightLabelStyle);
			}
			UnityEngine.GUI.EndGroup();
		}
		UnityEngine.GUI.BeginGroup(genButtonsRect);
		UnityEngine.GUI.BeginGroup(leftButtonsRect, GUIStyles.bottomButtonsBox);
		// Dividers at one third and two thirds of the left box, whose three equal cells hold the
		// info, reset and sliders buttons.
		tmpRect.x = (2f*leftButtonsRect.width/6f)-(GUIStyles.dividerIcon.width*0.5f);
		tmpRect.y = (leftButtonsRect.height-GUIStyles.dividerIcon.height)*0.5f;
		tmpRect.width = GUIStyles.dividerIcon.width;
		tmpRect.height = GUIStyles.dividerIcon.height;
		UnityEngine.GUI.DrawTexture(tmpRect, GUIStyles.dividerIcon);
		tmpRect.x = (4f*leftButtonsRect.width/6f)-(GUIStyles.dividerIcon.width*0.5f);
		UnityEngine.GUI.DrawTexture(tmpRect, GUIStyles.dividerIcon);
		tmpRect.x = 0f;
		tmpRect.y = 0f;
		tmpRect.width = leftButtonsRect.width/3f;
		tmpRect.height = leftButtonsRect.height;
		// Leaves the scene through AutoLoadScene.ReturnToMenu, as Escape does in Update.
		if (UnityEngine.GUI.Button(tmpRect, GUIStyles.infoIcon, clearStyle))
		{
			AutoLoadScene.ReturnToMenu();
		}
		tmpRect.x = leftButtonsRect.width/3f;
		// Ignored while swiping is set. Reset clears both selections, old values included so the
		// list code sees no change, then blends to the weights read in Start.
		if (UnityEngine.GUI.Button(tmpRect, GUIStyles.resetIcon, clearStyle) && !swiping)
		{
			currentExpression = -1;
			oldExpression = -1;
			currentViseme = -1;
			oldViseme = -1;
			InitSmoothSwitch(neutralValues);
		}
		tmpRect.x = (2f*leftButtonsRect.width/3f);
		if (UnityEngine.GUI.Button(tmpRect, GUIStyles.weightsIcon, clearStyle))
		{
			ToggleSliders();
		}
		UnityEngine.GUI.EndGroup();
		// The whole switch is one button; the two icons drawn over its halves afterwards are
		// labels and take no clicks of their own.
		if (UnityEngine.GUI.Button(matSwitchRect, GUIStyles.dividerIcon, GUIStyles.bottomButtonsBox) && !swiping)
		{
			SwitchMaterial();
		}
		UnityEngine.GUI.BeginGroup(matSwitchRect);
		tmpRect.x = 0f;
		tmpRect.y = 0f;
		tmpRect.width = matSwitchRect.width*0.5f;
		tmpRect.height = matSwitchRect.height;
		UnityEngine.GUI.Label(tmpRect, GUIStyles.basicMatIcon, clearStyle);
		tmpRect.x = matSwitchRect.width*0.5f;
		UnityEngine.GUI.Label(tmpRect, GUIStyles.skinMatIcon, clearStyle);
		UnityEngine.GUI.EndGroup();
		if (UnityEngine.GUI.Button(presetsSwitchRect, GUIStyles.dividerIcon, GUIStyles.bottomButtonsBox) && !swiping)
		{
			SwitchPresetsList();
		}
		UnityEngine.GUI.BeginGroup(presetsSwitchRect);
		tmpRect.x = 0f;
		tmpRect.y = 0f;
		tmpRect.width = presetsSwitchRect.width*0.5f;
		tmpRect.height = presetsSwitchRect.height;
		// The label of the list on show gets its selected style.
		UnityEngine.GUI.Label(tmpRect, "emotions", (currentPresets != EXPRESSION)?(GUIStyles.emotionsPresetsUnselected):(GUIStyles.emotionsPresetsSelected));
		tmpRect.x = presetsSwitchRect.width*0.5f;
		UnityEngine.GUI.Label(tmpRect, "visemes", (currentPresets != VISEME)?(GUIStyles.visemesPresetsUnselected):(GUIStyles.visemesPresetsSelected));
		UnityEngine.GUI.EndGroup();
		UnityEngine.GUI.EndGroup();
		if ((currentPresets) == (EXPRESSION))
		{
			UnityEngine.GUI.BeginGroup(bottomListGlobalRect);
			// The list may scroll left only until its right end meets the visible edge, and
			// never past 0; a list that fits stays at 0.
			expressionsRect.x = UnityEngine.Mathf.Clamp(expressionsRect.x, UnityEngine.Mathf.Min(-expressionsRect.width+bottomListDisplayRect.width, 0f), 0f);
			UnityEngine.GUI.BeginGroup(bottomListDisplayRect);
			// During a swipe the toolbar is drawn but clicks are dropped, so a drag over it
			// selects nothing.
			if (swipingBottom)
			{
				UnityEngine.GUI.Toolbar(expressionsRect, currentExpression, expressionNames, GUIStyles.presetButtons);
			}
			else
			{
				currentExpression = UnityEngine.GUI.Toolbar(expressionsRect, currentExpression, expressionNames, GUIStyles.presetButtons);
			}
			// A new pick clears the viseme selection and blends to the preset. Both values are -1
			// until a button is pressed, so nothing starts before that.
			if (oldExpression != currentExpression)
			{
				currentViseme = -1;
				oldViseme = -1;
				oldExpression = currentExpression;
				InitSmoothSwitch(expressions[currentExpression].morphTargetsValues);
			}
			UnityEngine.GUI.EndGroup();
			// Eased scroll toward expressionsRectTarget: each pass moves a fraction
			// sqrt(scrollTimer/scrollTime) of the remaining distance, so at half time one pass
			// covers about 71 percent.
			if (!((scrollTimer)>=(scrollTime)))
			{
				expressionsRect.x = expressionsRect.x+((expressionsRectTarget-expressionsRect.x)*UnityEngine.Mathf.Pow((((scrollTimer)/(scrollTime))), 0.5f));
				scrollTimer += UnityEngine.Time.deltaTime;
			}
			UnityEngine.GUI.EndGroup();
			// The slider runs from 0 to a negative left limit, so moving the thumb right moves the
			// list left; it is read-only during a swipe, like the toolbar.
			if (sliderNeededForEmotions)
			{
				if (swipingBottom)
				{
					UnityEngine.GUI.HorizontalSlider(bottomScrollBarRect, expressionsRect.x, 0f, -expressionsRect.width+bottomListDisplayRect.width, new UnityEngine.GUIStyle(), GUIStyles.bottomScrollBar);
				}
				else
				{
					expressionsRect.x = UnityEngine.GUI.HorizontalSlider(bottomScrollBarRect, expressionsRect.x, 0f, -expressionsRect.width+bottomListDisplayRect.width, new UnityEngine.GUIStyle(), GUIStyles.bottomScrollBar);
				}
			}
		}
		else if ((currentPresets) == (VISEME))
		{
			UnityEngine.GUI.BeginGroup(bottomListGlobalRect);
			visemesRect.x = UnityEngine.Mathf.Clamp(visemesRect.x, UnityEngine.Mathf.Min(-visemesRect.width+bottomListDisplayRect.width, 0f), 0f);
			UnityEngine.GUI.BeginGroup(bottomListDisplayRect);
			// Also read-only in the lite build, where an overlay is drawn over the list.
			if (swipingBottom || liteVersion)
			{
				UnityEngine.GUI.Toolbar(visemesRect, currentViseme, phonemesNames, GUIStyles.presetButtons);
			}
			else
			{
				currentViseme = UnityEngine.GUI.Toolbar(visemesRect, currentViseme, phonemesNames, GUIStyles.presetButtons);
			}
			// A new viseme pick clears the emotion selection and blends to that phoneme preset.
			if (oldViseme != currentViseme)
			{
				currentExpression = -1;
				oldExpression = -1;
				oldViseme = currentViseme;
				InitSmoothSwitch(phonemes[currentViseme].morphTargetsValues);
			}
			UnityEngine.GUI.EndGroup();
			if (liteVersion)
			{
				UnityEngine.GUI.Label(bottomListDisplayRect, "full version only", lightLabelStyle);
			}
			if (!((scrollTimer)>=(scrollTime)))
			{
				visemesRect.x = visemesRect.x+((visemesRectTarget-visemesRect.x)*UnityEngine.Mathf.Pow((((scrollTimer)/(scrollTime))), 0.5f));
				scrollTimer += UnityEngine.Time.deltaTime;
			}
			UnityEngine.GUI.EndGroup();
			if (sliderNeededForVisemes)
			{
				if (swipingBottom)
				{
					UnityEngine.GUI.HorizontalSlider(bottomScrollBarRect, visemesRect.x, 0f, -visemesRect.width+bottomListDisplayRect.width, new UnityEngine.GUIStyle(), GUIStyles.bottomScrollBar);
				}
				else
				{
					visemesRect.x = UnityEngine.GUI.HorizontalSlider(bottomScrollBarRect, visemesRect.x, 0f, -visemesRect.width+bottomListDisplayRect.width, new UnityEngine.GUIStyle(), GUIStyles.bottomScrollBar);
				}
			}
		}
		UnityEngine.GUI.EndGroup();
	}

	/// <summary>
	/// Shows the zone if it is hidden or still hiding, otherwise hides it. The remaining time is
	/// mirrored so a reversal mid-slide keeps the zone in place. Hiding with 0.2 of 0.5 s left and
	/// toggling gives a show with 0.3 s left; both formulas in SlidersTransition then give y =
	/// -height * sin(0.6 * π/2).
	/// </summary>
	public virtual void ToggleSliders()
	{
		if (!showSliders || (slidersTransition) == (HIDE))
		{
			// showSliders turns on at once so the zone is drawn while sliding in; a hide clears it
			// only when its slide ends.
			showSliders = true;
			slidersTransition = SHOW;
			slidersTransitionTime = slidersTransitionDuration-slidersTransitionTime;
		}
		else
		{
			slidersTransition = HIDE;
			slidersTransitionTime = slidersTransitionDuration-slidersTransitionTime;
		}
	}

	/// <summary>
	/// Counts slidersTransitionTime down each frame and moves topZoneRect.y along a quarter sine
	/// between 0 (shown) and minus its height (hidden). The last step snaps to the end position,
	/// clears the state and sets the morpher's autoRefresh to match visibility.
	/// </summary>
	public virtual void SlidersTransition()
	{
		if (!((slidersTransitionTime)<=(0)))
		{
			if ((slidersTransition) == (HIDE))
			{
				topZoneRect.y = -topZoneRect.height*UnityEngine.Mathf.Sin(1.57079637f*(1f-((1f*slidersTransitionTime)/slidersTransitionDuration)));
			}
			else if ((slidersTransition) == (SHOW))
			{
				topZoneRect.y = -topZoneRect.height*UnityEngine.Mathf.Sin(1.57079637f*(1f*slidersTransitionTime)/slidersTransitionDuration);
			}
			slidersTransitionTime -= UnityEngine.Time.deltaTime;
		}
		else
		{
			if ((slidersTransition) == (HIDE))
			{
				topZoneRect.y = -topZoneRect.height;
				showSliders = false;
			}
			else if ((slidersTransition) == (SHOW))
			{
				topZoneRect.y = 0f;
			}
			slidersTransition = NONE;
			slidersTransitionTime = 0f;
			faceMorpher.autoRefresh = showSliders;
		}
	}

	/// <summary>
	/// Swaps every renderer in matObjects between shadeMat and skinMat; displaySkin records which
	/// is on.
	/// </summary>
	public virtual void SwitchMaterial()
	{
		if (displaySkin)
		{
			for (int i = 0; i < matObjects.Length; i++)
			{
				matObjects[i].material = shadeMat;
			}
			displaySkin = false;
		}
		else
		{
			for (int i = 0; i < matObjects.Length; i++)
			{
				matObjects[i].material = skinMat;
			}
			displaySkin = true;
		}
	}

	/// <summary>
	/// Flips the bottom list between emotions and visemes and scrolls both back to 0. It stops any
	/// eased scroll by pushing scrollTimer past scrollTime, then picks the raised or flush band
	/// depending on whether the newly shown list needs its scroll bar.
	/// </summary>
	public virtual void SwitchPresetsList()
	{
		expressionsRect.x = 0f;
		visemesRect.x = 0f;
		scrollTimer = (scrollTime)+(10f);
		if ((currentPresets) == (EXPRESSION))
		{
			currentPresets = VISEME;
			if (sliderNeededForVisemes)
			{
				bottomListGlobalRect = bottomListGlobalRect_slider;
			}
			else
			{
				bottomListGlobalRect = bottomListGlobalRect_no_slider;
			}
		}
		else if ((currentPresets) == (VISEME))
		{
			currentPresets = EXPRESSION;
			if (sliderNeededForEmotions)
			{
				bottomListGlobalRect = bottomListGlobalRect_slider;
			}
			else
			{
				bottomListGlobalRect = bottomListGlobalRect_no_slider;
			}
		}
	}

	/// <summary>
	/// Turns touches into gestures by touch count. None ends a swipe and plays its glide, one drags
	/// the claimed zone, two pinch-zoom the camera. prevTouchCount, saved at the end, lets each
	/// case detect the first call of a new gesture.
	/// </summary>
	public virtual void TouchGestures()
	{
		if ((UnityEngine.Input.touchCount) < (1))
		{
			// On release the current position becomes the glide start and the glide timer
			// restarts.
			if (swiping)
			{
				if (swipingBottom)
				{
					if ((currentPresets) == (EXPRESSION))
					{
						animValue = expressionsRect.x;
					}
					if ((currentPresets) == (VISEME))
					{
						animValue = visemesRect.x;
					}
				}
				if (swipingTop)
				{
					animValue = morphSlidersTotalRect.x;
				}
				swiping = false;
				currentAnimTime = 0f;
			}
			// For animTime seconds after release the content glides lastDeltaX pixels along an
			// ease-out quarter sine; after that it is set to the end position and the zone flags
			// are cleared. The slider row is clamped to its scroll range here, and the lists are
			// clamped later in OnGUI.
			if (!((currentAnimTime)>=(animTime)))
			{
				currentAnimTime += UnityEngine.Time.deltaTime;
				if (swipingBottom)
				{
					if ((currentPresets) == (EXPRESSION))
					{
						expressionsRect.x = animValue+((lastDeltaX)*UnityEngine.Mathf.Sin(((((currentAnimTime)/(animTime))*UnityEngine.Mathf.PI)*0.5f)));
					}
					if ((currentPresets) == (VISEME))
					{
						visemesRect.x = animValue+((lastDeltaX)*UnityEngine.Mathf.Sin(((((currentAnimTime)/(animTime))*UnityEngine.Mathf.PI)*0.5f)));
					}
				}
				if (swipingTop)
				{
					morphSlidersTotalRect.x = UnityEngine.Mathf.Clamp(animValue+((lastDeltaX)*UnityEngine.Mathf.Sin(((((currentAnimTime)/(animTime))*UnityEngine.Mathf.PI)*0.5f))), (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width, GUIStyles.morphSlidersBG.padding.left);
				}
			}
			else
			{
				if (swipingBottom)
				{
					if ((currentPresets) == (EXPRESSION))
					{
						expressionsRect.x = animValue+lastDeltaX;
					}
					if ((currentPresets) == (VISEME))
					{
						visemesRect.x = animValue+lastDeltaX;
					}
				}
				if (swipingTop)
				{
					morphSlidersTotalRect.x = UnityEngine.Mathf.Clamp(animValue+lastDeltaX, (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width, GUIStyles.morphSlidersBG.padding.left);
				}
				swipingBottom = false;
				swipingTop = false;
			}
			swipingMidle = false;
			touch1Swipe = false;
		}
		if ((UnityEngine.Input.touchCount) == (1))
		{
			if (UnityEngine.TouchPhase.Moved == UnityEngine.Input.touches[0].phase)
			{
				// Speed in pixels per second times animTime: 10 pixels in a 0.02 s frame with
				// animTime 0.5 gives a 250-pixel glide.
				lastDeltaX = ((animTime)*(UnityEngine.Input.touches[0].deltaPosition.x))/(UnityEngine.Time.deltaTime);
			}
			// First call with one touch: reset the drag total and the hold timer that Update
			// advances.
			if ((prevTouchCount) != (1))
			{
				swipeTotal = UnityEngine.Vector2.zero;
				tapTimer = 0f;
			}
			else
			{
				swipeTotal += UnityEngine.Input.touches[0].deltaPosition;
			}
			// Zones are tested once the touch is held past tapTime and no zone holds it yet. Touch
			// positions start at the bottom left, so ScreenToGUI flips y before comparing with GUI
			// rects, and the list zone is grown by swipeZonesTreshold on every side.
			if (touch1Swipe && !swiping)
			{
				touchRectTest.x = (screenSafeRect.x+bottomListGlobalRect.x+bottomListDisplayRect.x)-GUIStyles.swipeZonesTreshold;
				touchRectTest.y = (screenSafeRect.y+bottomListGlobalRect.y+bottomListDisplayRect.y)-GUIStyles.swipeZonesTreshold;
				touchRectTest.width = bottomListDisplayRect.width+((GUIStyles.swipeZonesTreshold)*(2));
				touchRectTest.height = bottomListDisplayRect.height+((GUIStyles.swipeZonesTreshold)*(2));
				if (touchRectTest.Contains(ScreenToGUI(UnityEngine.Input.touches[0].position)))
				{
					swiping = true;
					swipingBottom = true;
				}
				// The middle zone spans the full width, from below the top zone when shown down
				// toward the button row, and drives the camera orbit.
				touchRectTest.x = 0f;
				touchRectTest.y = screenSafeRect.y+(showSliders?(topZoneRect.y+topZoneRect.height):0);
				touchRectTest.width = UnityEngine.Screen.width;
				touchRectTest.height = genButtonsRect.y-(showSliders?topZoneRect.height:0);
				if (touchRectTest.Contains(ScreenToGUI(UnityEngine.Input.touches[0].position)))
				{
					swiping = true;
					swipingMidle = true;
				}
				// The wheel zone counts only while the sliders are shown.
				if (showSliders)
				{
					touchRectTest.x = (screenSafeRect.x+topZoneRect.x+topWheelRect.x)-GUIStyles.swipeZonesTreshold;
					touchRectTest.y = (screenSafeRect.y+topZoneRect.y+topWheelRect.y)-GUIStyles.swipeZonesTreshold;
					touchRectTest.width = topWheelRect.width+((GUIStyles.swipeZonesTreshold)*(2));
					touchRectTest.height = topWheelRect.height+((GUIStyles.swipeZonesTreshold)*(2));
					if (touchRectTest.Contains(ScreenToGUI(UnityEngine.Input.touches[0].position)))
					{
						swipingTop = true;
						swiping = true;
					}
				}
			}
			// Touch drag deltas are divided by Time.maximumDeltaTime, not by the frame time.
			if (swipingBottom)
			{
				if ((currentPresets) == (EXPRESSION))
				{
					expressionsRect.x = expressionsRect.x+((UnityEngine.Input.touches[0].deltaPosition.x)/(UnityEngine.Time.maximumDeltaTime));
				}
				if ((currentPresets) == (VISEME))
				{
					visemesRect.x = visemesRect.x+((UnityEngine.Input.touches[0].deltaPosition.x)/(UnityEngine.Time.maximumDeltaTime));
				}
			}
			if (swipingTop)
			{
				morphSlidersTotalRect.x = UnityEngine.Mathf.Clamp(morphSlidersTotalRect.x+((UnityEngine.Input.touches[0].deltaPosition.x)/(UnityEngine.Time.maximumDeltaTime)), (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width, GUIStyles.morphSlidersBG.padding.left);
			}
			if (swipingMidle)
			{
				camOrbitX.Rotate((UnityEngine.Vector3.right)*(UnityEngine.Input.touches[0].deltaPosition.y)*((xRotationMul)/(UnityEngine.Time.maximumDeltaTime)));
				// localEulerAngles reports 0 to 360. An angle above the limit but under 180 is set
				// to the limit, and one from 180 up to 360 minus the limit is set to 360 minus the
				// limit; with 45, 50 becomes 45 and 300 becomes 315. Assigning the whole vector
				// also zeroes that transform's other two angles.
				if (!((camOrbitX.localEulerAngles.x)<=(xRotationTreshold)))
				{
					if (!((camOrbitX.localEulerAngles.x)>=(180f)))
					{
						camOrbitX.localEulerAngles = (UnityEngine.Vector3.right)*xRotationTreshold;
					}
					else
					{
						if (!((camOrbitX.localEulerAngles.x)>=(360f-xRotationTreshold)))
						{
							camOrbitX.localEulerAngles = (UnityEngine.Vector3.right)*(360f-xRotationTreshold);
						}
					}
				}
				// Same orbit and clamp for the y angle, driven by horizontal movement.
				camOrbitY.Rotate((UnityEngine.Vector3.up)*(UnityEngine.Input.touches[0].deltaPosition.x)*((yRotationMul)/(UnityEngine.Time.maximumDeltaTime)));
				if (!((camOrbitY.localEulerAngles.y)<=(yRotationTreshold)))
				{
					if (!((camOrbitY.localEulerAngles.y)>=(180f)))
					{
						camOrbitY.localEulerAngles = (UnityEngine.Vector3.up)*yRotationTreshold;
					}
					else
					{
						if (!((camOrbitY.localEulerAngles.y)>=(360f-yRotationTreshold)))
						{
							camOrbitY.localEulerAngles = (UnityEngine.Vector3.up)*(360f-yRotationTreshold);
						}
					}
				}
			}
		}
		if ((UnityEngine.Input.touchCount) == (2))
		{
			// A second finger cancels the single-touch hold.
			touch1Swipe = false;
			if ((prevTouchCount) != (2))
			{
				dualTouchDistance = (UnityEngine.Input.touches[0].position-UnityEngine.Input.touches[1].position).magnitude;
				dualTouchDistance_old = dualTouchDistance;
				dualTouchDelta = 0f;
			}
			else
			{
				dualTouchDistance = (UnityEngine.Input.touches[0].position-UnityEngine.Input.touches[1].position).magnitude;
				// Fingers moving together give a positive delta, which raises the camera's local
				// z. Going from 200 to 180 pixels with camZoomMult 0.5 adds 10, and z is then
				// clamped to camMinZ..camMaxZ.
				dualTouchDelta = dualTouchDistance_old-dualTouchDistance;
				dualTouchDistance_old = dualTouchDistance;
			}
			float zoomedZ = (mainCam.transform.localPosition.z)+((dualTouchDelta)*(camZoomMult));
			UnityEngine.Vector3 camPosition = mainCam.transform.localPosition;
			camPosition.z = zoomedZ;
			mainCam.transform.localPosition = camPosition;
			float clampedZ = UnityEngine.Mathf.Clamp(mainCam.transform.localPosition.z, camMinZ, camMaxZ);
			UnityEngine.Vector3 clampedPosition = mainCam.transform.localPosition;
			clampedPosition.z = clampedZ;
			mainCam.transform.localPosition = clampedPosition;
		}
		prevTouchCount = UnityEngine.Input.touchCount;
	}

	/// <summary>
	/// Mouse counterpart of TouchGestures, skipped while any touch exists. Right drag orbits, the
	/// scroll wheel and right+left or middle drags zoom, and a held left button drags the claimed
	/// zone. It sets prevTouchCount to 1 on press and to 0 on other calls except release.
	/// </summary>
	public virtual void MouseGestures()
	{
		if ((UnityEngine.Input.touchCount) > (0))
		{
			return;
		}
		deltaMouse = (UnityEngine.Input.mousePosition)-(mousePosition_old);
		mousePosition_old = UnityEngine.Input.mousePosition;
		if (UnityEngine.Input.GetMouseButton(1) && !UnityEngine.Input.GetMouseButton(0))
		{
			// Mouse deltas are applied per frame, without the maximumDeltaTime scaling used for
			// touch.
			camOrbitX.Rotate((UnityEngine.Vector3.right)*(deltaMouse.y)*(xRotationMul));
			if (!((camOrbitX.localEulerAngles.x)<=(xRotationTreshold)))
			{
				if (!((camOrbitX.localEulerAngles.x)>=(180f)))
				{
					camOrbitX.localEulerAngles = (UnityEngine.Vector3.right)*xRotationTreshold;
				}
				else
				{
					if (!((camOrbitX.localEulerAngles.x)>=(360f-xRotationTreshold)))
					{
						camOrbitX.localEulerAngles = (UnityEngine.Vector3.right)*(360f-xRotationTreshold);
					}
				}
			}
			camOrbitY.Rotate((UnityEngine.Vector3.up)*(deltaMouse.x)*(yRotationMul));
			if (!((camOrbitY.localEulerAngles.y)<=(yRotationTreshold)))
			{
				if (!((camOrbitY.localEulerAngles.y)>=(180f)))
				{
					camOrbitY.localEulerAngles = (UnityEngine.Vector3.up)*yRotationTreshold;
				}
				else
				{
					if (!((camOrbitY.localEulerAngles.y)>=(360f-yRotationTreshold)))
					{
						camOrbitY.localEulerAngles = (UnityEngine.Vector3.up)*(360f-yRotationTreshold);
					}
				}
			}
		}
		// The wheel axis is subtracted, so scrolling forward lowers the camera's local z.
		float scrolledZ = mainCam.transform.localPosition.z-UnityEngine.Input.GetAxis("Mouse ScrollWheel");
		UnityEngine.Vector3 camPosition = mainCam.transform.localPosition;
		camPosition.z = scrolledZ;
		mainCam.transform.localPosition = camPosition;
		if (UnityEngine.Input.GetMouseButton(1) && UnityEngine.Input.GetMouseButton(0) || UnityEngine.Input.GetMouseButton(2))
		{
			float zoomedZ = (mainCam.transform.localPosition.z)+((deltaMouse.y)*(camZoomMult));
			UnityEngine.Vector3 zoomedPosition = mainCam.transform.localPosition;
			zoomedPosition.z = zoomedZ;
			mainCam.transform.localPosition = zoomedPosition;
		}
		float clampedZ = UnityEngine.Mathf.Clamp(mainCam.transform.localPosition.z, camMinZ, camMaxZ);
		UnityEngine.Vector3 clampedPosition = mainCam.transform.localPosition;
		clampedPosition.z = clampedZ;
		mainCam.transform.localPosition = clampedPosition;
		// Runs on every call except the one in which the left button is released. It ends a
		// claimed swipe and plays or finishes the glide, as the no-touch branch of TouchGestures
		// does.
		if (!UnityEngine.Input.GetMouseButtonUp(0))
		{
			if (swiping)
			{
				if (swipingBottom)
				{
					if ((currentPresets) == (EXPRESSION))
					{
						animValue = expressionsRect.x;
					}
					if ((currentPresets) == (VISEME))
					{
						animValue = visemesRect.x;
					}
				}
				if (swipingTop)
				{
					animValue = morphSlidersTotalRect.x;
				}
				swiping = false;
				currentAnimTime = 0f;
			}
			if (!((currentAnimTime)>=(animTime)))
			{
				currentAnimTime += UnityEngine.Time.deltaTime;
				if (swipingBottom)
				{
					if ((currentPresets) == (EXPRESSION))
					{
						expressionsRect.x = animValue+((lastDeltaX)*UnityEngine.Mathf.Sin(((((currentAnimTime)/(animTime))*UnityEngine.Mathf.PI)*0.5f)));
					}
					if ((currentPresets) == (VISEME))
					{
						visemesRect.x = animValue+((lastDeltaX)*UnityEngine.Mathf.Sin(((((currentAnimTime)/(animTime))*UnityEngine.Mathf.PI)*0.5f)));
					}
				}
				if (swipingTop)
				{
					morphSlidersTotalRect.x = UnityEngine.Mathf.Clamp(animValue+((lastDeltaX)*UnityEngine.Mathf.Sin(((((currentAnimTime)/(animTime))*UnityEngine.Mathf.PI)*0.5f))), (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width, GUIStyles.morphSlidersBG.padding.left);
				}
			}
			else
			{
				if (swipingBottom)
				{
					if ((currentPresets) == (EXPRESSION))
					{
						expressionsRect.x = animValue+lastDeltaX;
					}
					if ((currentPresets) == (VISEME))
					{
						visemesRect.x = animValue+lastDeltaX;
					}
				}
				if (swipingTop)
				{
					morphSlidersTotalRect.x = UnityEngine.Mathf.Clamp(animValue+lastDeltaX, (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width, GUIStyles.morphSlidersBG.padding.left);
				}
				swipingBottom = false;
				swipingTop = false;
			}
			prevTouchCount = 0;
		}
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			swipeTotal = UnityEngine.Vector2.zero;
			prevTouchCount = 1;
			tapTimer = 0f;
		}
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			// The glide distance comes from the release frame's mouse movement, scaled as in
			// TouchGestures.
			lastDeltaX = ((animTime)*(deltaMouse.x))/(UnityEngine.Time.deltaTime);
		}
		if (UnityEngine.Input.GetMouseButton(0))
		{
			swipeTotal += new UnityEngine.Vector2(deltaMouse.x, deltaMouse.y);
			tapTimer += UnityEngine.Time.deltaTime;
			// Zones are tested only after the button has been held past tapTime and while no zone
			// holds the drag.
			if (!((tapTimer)<=(tapTime)) && !swiping)
			{
				touchRectTest.x = (screenSafeRect.x+bottomListGlobalRect.x+bottomListDisplayRect.x)-GUIStyles.swipeZonesTreshold;
				touchRectTest.y = (screenSafeRect.y+bottomListGlobalRect.y+bottomListDisplayRect.y)-GUIStyles.swipeZonesTreshold;
				touchRectTest.width = bottomListDisplayRect.width+((GUIStyles.swipeZonesTreshold)*(2));
				touchRectTest.height = bottomListDisplayRect.height+((GUIStyles.swipeZonesTreshold)*(2));
				if (touchRectTest.Contains(ScreenToGUI(UnityEngine.Input.mousePosition)))
				{
					swipingBottom = true;
					swiping = true;
				}
				if (showSliders)
				{
					touchRectTest.x = (screenSafeRect.x+topZoneRect.x+topWheelRect.x)-GUIStyles.swipeZonesTreshold;
					touchRectTest.y = (screenSafeRect.y+topZoneRect.y+topWheelRect.y)-GUIStyles.swipeZonesTreshold;
					touchRectTest.width = topWheelRect.width+((GUIStyles.swipeZonesTreshold)*(2));
					touchRectTest.height = topWheelRect.height+((GUIStyles.swipeZonesTreshold)*(2));
					if (touchRectTest.Contains(ScreenToGUI(UnityEngine.Input.mousePosition)))
					{
						swipingTop = true;
						swiping = true;
					}
				}
			}
			if (swipingBottom)
			{
				if ((currentPresets) == (EXPRESSION))
				{
					expressionsRect.x = expressionsRect.x+(deltaMouse.x);
				}
				if ((currentPresets) == (VISEME))
				{
					visemesRect.x = visemesRect.x+(deltaMouse.x);
				}
			}
			if (swipingTop)
			{
				morphSlidersTotalRect.x = UnityEngine.Mathf.Clamp(morphSlidersTotalRect.x+(deltaMouse.x), (morphSlidersBG.width-GUIStyles.morphSlidersBG.padding.right)-morphSlidersTotalRect.width, GUIStyles.morphSlidersBG.padding.left);
			}
		}
	}

	/// <summary>
	/// Flips y between screen space, origin bottom left, and GUI space, origin top left; on a
	/// 768-pixel screen, y 700 becomes 68.
	/// </summary>
	public virtual UnityEngine.Vector2 ScreenToGUI(UnityEngine.Vector2 input)
	{
		UnityEngine.Vector2 vector = input;
		vector.y = (UnityEngine.Screen.height)-(vector.y);
		return vector;
	}

	/// <summary>
	/// Draws a stack of horizontal sliders from origin, one per morphTargetsNames entry and
	/// morphSliderHeight apart; only the row at currentMorphTarget is editable. Its percent label
	/// is the raw value times 100, not scaled to the target's range. It changes the shared GUI.skin
	/// label alignment and leaves it at LowerRight.
	/// </summary>
	public virtual void DrawMorphSliders(UnityEngine.Vector2 origin)
	{
		tmpRect = new UnityEngine.Rect(origin.x, origin.y, morphSliderWidth, morphSliderHeight);
		for (int i = 0; i < morphTargetsNames.Length; i++)
		{
			tmpRect.y = origin.y+((i)*(morphSliderHeight));
			if ((i) == (currentMorphTarget))
			{
				morphTargetsCurrentValues[i] = UnityEngine.GUI.HorizontalSlider(tmpRect, morphTargetsCurrentValues[i], morphTargetsCorrespondingMin[i], morphTargetsCorrespondingMax[i]);
			}
			else
			{
				UnityEngine.GUI.HorizontalSlider(tmpRect, morphTargetsCurrentValues[i], morphTargetsCorrespondingMin[i], morphTargetsCorrespondingMax[i]);
			}
			UnityEngine.GUI.skin.label.alignment = UnityEngine.TextAnchor.LowerLeft;
			UnityEngine.GUI.Label(tmpRect, UnityEngine.Mathf.RoundToInt((morphTargetsCurrentValues[i]*100))+"%");
			UnityEngine.GUI.skin.label.alignment = UnityEngine.TextAnchor.LowerRight;
			UnityEngine.GUI.Label(tmpRect, morphTargetsNames[i]);
		}
		// The morpher is set and refreshed only when the edited value differs from the last one
		// pushed.
		if ((oldMorphValue) != (morphTargetsCurrentValues[currentMorphTarget]))
		{
			faceMorpher.SetValue(morphTargetsCorrespondingIndexes[currentMorphTarget], morphTargetsCurrentValues[currentMorphTarget]);
			faceMorpher.RefreshMesh();
			oldMorphValue = morphTargetsCurrentValues[currentMorphTarget];
		}
	}

	/// <summary>
	/// Starts the SmoothSwitch coroutine toward the preset at inIndex in the list named by inType;
	/// any other inType does nothing.
	/// </summary>
	public virtual void SwitchTo(int inType, int inIndex)
	{
		if ((inType) == (EXPRESSION))
		{
			StartCoroutine(SmoothSwitch(expressions[inIndex].morphTargetsValues));
		}
		else if ((inType) == (VISEME))
		{
			StartCoroutine(SmoothSwitch(phonemes[inIndex].morphTargetsValues));
		}
	}

	/// <summary>
	/// Coroutine form of the blend. It sets targets by name rather than by index, yields one frame
	/// per step and holds lockValues for its whole run. Time is added after each yield, so the
	/// first step uses fraction 0. Once switchTime has passed, the targets are written exactly and
	/// the mesh is refreshed.
	/// </summary>
	public virtual System.Collections.IEnumerator SmoothSwitch(float[] inValues)
	{
		lockValues = true;
		float lapsedTime = 0f;
		float[] initialValues = new float[morphTargetsNames.Length];
		for (int k = 0; k < morphTargetsNames.Length; k++)
		{
			if (morphTargetsNames[k] != "_SPACE_")
			{
				initialValues[k] = faceMorpher.morpherMesh.morphValues[morphTargetsCorrespondingIndexes[k]];
			}
		}
		while (lapsedTime < switchTime)
		{
			float focusValue = lapsedTime/switchTime;
			for (int k = 0; k < morphTargetsNames.Length; k++)
			{
				if (morphTargetsNames[k] != "_SPACE_")
				{
					faceMorpher.SetValue(morphTargetsNames[k], UnityEngine.Mathf.Lerp(initialValues[k], inValues[k], focusValue));
				}
			}
			faceMorpher.RefreshMesh();
			yield return null;
			lapsedTime += UnityEngine.Time.deltaTime;
		}
		for (int k = 0; k < morphTargetsNames.Length; k++)
		{
			if (morphTargetsNames[k] != "_SPACE_")
			{
				faceMorpher.SetValue(morphTargetsNames[k], inValues[k]);
			}
		}
		faceMorpher.RefreshMesh();
		lockValues = false;
		yield return null;
	}
}
