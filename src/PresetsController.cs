/*
 * Blends a Morpher face between stored presets. Start maps each entry of morphTargetsNames to a
 * morph index and apply range, skipping "_SPACE_" placeholders, then sends neutral positions to
 * the sliders object. SwitchTo picks an expression or viseme preset and runs the SmoothSwitch
 * coroutine. SmoothSwitch locks the sliders, lerps every mapped weight from its current value over
 * switchTime, sets the exact targets, reports normalised values back to the sliders and unlocks
 * them. A second, per-frame blend path, InitSmoothSwitch followed by UpdateSmoothSwitch, is driven
 * from Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PresetsController : MonoBehaviour {

	//Main scripts attributes
	public FE_GUI_Styles GUIStyles;
	
	private bool sliderNeededForEmotions = true;
	private bool sliderNeededForVisemes = true;
	
	//test scrollbar
	int bottomExpressionsScroll;
	
	public bool liteVersion = false;
	public Transform camOrbitX;
	public float xRotationTreshold = 45;
	public float xRotationMul = .5f;
	
	public Transform camOrbitY;
	public float yRotationTreshold = 120;
	public float yRotationMul = .5f;
	
	public Camera mainCam;
	public float camMinZ = 5;
	public float camMaxZ = 15;
	public float camZoomMult = .5f;
	
	public Morpher faceMorpher;
	
	public GUISkin guiSkin;
	
	public int bottomZoneHeight = 64;
	private Rect bottomZoneRect = new Rect(0,0,0,0);

	
	public int expressionButtonWidth = 174;
	
	public int currentExpression = -1;
	private int oldExpression = -1;
	private Rect bottomExpressionsRect = new Rect(0,0,0,0);
	private string[] expressionNames;
	
	public int currentViseme = -1;
	private int oldViseme = -1;
	private int bottomPhonemesScroll;
	private Rect bottomPhonemesRect = new Rect(0,0,0,0);
	private string[] phonemesNames;

	public int morphSliderWidth = 220;
	public int morphSliderHeight = 48;
	public int rightMargin = 24;
	private Rect rightSlidersRect = new Rect(0,0,0,0);
	private int rightSlidersTotalHeight;
	private Rect rightSlidersCurrentRect = new Rect(0,0,0,0);
	public int rightSlidersScroll;
	
	//Toggles for the Expressions / Visemes / Sliders
	public Vector2 toggleButtonsSize = new Vector2(128,64);
	private int toggleValue = 1;
	private int toggleValue_old = -1;
	private Rect toggleRightDisabledRect = new Rect(0,0,0,0);
	private Rect toggleRightEnabledRect = new Rect(0,0,0,0);
	public Vector2 toggleRightButtonSize = new Vector2(32,64);
	private bool toggleRightView = true;

	/// <summary>
	/// Entries equal to "_SPACE_" are placeholders: every loop below skips them, and their slots in
	/// the parallel arrays stay 0.
	/// </summary>
	public string[] morphTargetsNames;
	public string[] morphTargetsCorrespondingNames;

	float[] morphTargetsCurrentValues;
	
	int currentMorphTarget = -1;
	int previousMorphTarget = -1;
	
	public int expressionsTargets = 6;
	
	public FacialPreset[] expressions;
	public FacialPreset[] phonemes;
	
	public bool swippingBottom = true;
	public bool swippingRight = false;
	
	/// <summary>
	/// These arrays run parallel to morphTargetsNames and are filled in Start with the Morpher
	/// index and the apply range of each entry.
	/// </summary>
	int[] morphTargetsCorrespondingIndexes;
	float[] morphTargetsCorrespondingMin;
	float[] morphTargetsCorrespondingMax;
	
	public Color[] vertexColors;
	
	/// <summary>
	/// Type codes accepted by SwitchTo(int, int).
	/// </summary>
	int EXPRESSION = 0;
	int VISEME = 1;
	int currentPresets = 0;
	int oldPresets;
	
	/// <summary>
	/// Every slot stays 0, so SetNeutral blends each mapped weight to zero.
	/// </summary>
	float[] neutralValues;
	float[] currentValues;
	
	public Renderer[] matObjects;
	public Material shadeMat;
	public Material skinMat;
	
	private bool displaySkin = true;
	
	public GUIStyle lightLabelStyle;
	
	public int[] targetVerticesIndexes;
	
	public MorphTarget tmpMorphTarget;
	public float vertexModifTreshold = .5f;
	
	/// <summary>
	/// oldWeights holds the start of the per-frame blend and newWeights its target;
	/// weightsSwitching tells Update to keep advancing it.
	/// </summary>
	float[] oldWeights;
	float[] newWeights;
	public float switchAnimDuration = .5f;
	float switchAnimTime = 0;
	bool weightsSwitching = false;
	
	//Multitouch support
	public float multiTouchDelay = .2f;
	float multiTouchTimer;
	float dualTouchDistance;
	float dualTouchDistance_old;
	float dualTouchDelta;
	
	//Animations
	public float animTime = .5f;
	float lastDeltaX;
	float currentAnimTime;
	float animValue;
	
	public float tapTime = .5f;
	float tapTimer;

	bool swiping = false;
	bool swipingBottom = false;
	bool swipingTop = false;
	bool swipingMidle = false;
	int prevTouchCount;
	Vector2 swipeTotal;
	bool touch1Swipe;
	
	Rect touchRectTest = new Rect(0,0,0,0);
	Vector3 mousePosition_old = Vector3.zero;
	Vector3 deltaMouse = Vector3.zero;
	
	Rect tmpValueRect;
	Rect tmpLabelRect;
	
	float oldMorphValue = 0;
	public float switchTime = .5f;
	
	public GameObject slidersController;
		
	/// <summary>
	/// With useGUILayout off, Unity skips the layout pass for this behaviour, so any OnGUI here
	/// could use GUI calls but not GUILayout.
	/// </summary>
	void  Awake (){useGUILayout = false;}
	
	void  Start (){
		rightSlidersTotalHeight = morphSliderHeight * morphTargetsNames.Length;
		
		rightSlidersRect = new Rect(0,0,0,0);
		rightSlidersRect.x = Screen.width - morphSliderWidth - rightMargin;
		rightSlidersRect.width = morphSliderWidth;
		
		// Counts the slider rows that fit above the bottom zone, rounded up and made odd so that
		// one row sits in the middle. With a 768 screen, a 64 zone and 48 rows: 704/48 = 14.67,
		// giving 15 rows and a height of 720. The y below is then ceil(-16*0.5) = -8.
		float heightFactor = Mathf.Ceil( (float)(Screen.height - bottomZoneHeight) / (float)morphSliderHeight);
		if(heightFactor % 2 == 0) heightFactor -= 1;
		rightSlidersRect.height = heightFactor * morphSliderHeight;
		
		rightSlidersRect.y = Mathf.CeilToInt( (Screen.height - bottomZoneHeight - rightSlidersRect.height) * .5f );
		
		// Picks the middle row. With the numbers above it is at -8 + (720-48)/2 = 328.
		rightSlidersCurrentRect = new Rect(rightSlidersRect.x, rightSlidersRect.y + ((rightSlidersRect.height-morphSliderHeight) * .5f), rightSlidersRect.width, morphSliderHeight);
		
		// The toggle is centred vertically on the slider column. The disabled rect sits at the
		// right screen edge and the enabled rect just left of the sliders.
		toggleRightDisabledRect = new Rect(Screen.width - toggleRightButtonSize.x, rightSlidersRect.y + ((rightSlidersRect.height - toggleRightButtonSize.y) * .5f), toggleRightButtonSize.x, toggleRightButtonSize.y);
		
		toggleRightEnabledRect = toggleRightDisabledRect;
		toggleRightEnabledRect.x = rightSlidersRect.x -  toggleRightButtonSize.x;
		
		
		bottomZoneRect = new Rect(0, Screen.height - bottomZoneHeight, Screen.width, bottomZoneHeight);
		
		// Each strip is as wide as all of its buttons together, e.g. 6 expressions at 174 pixels
		// give 1044.
		bottomExpressionsRect = new Rect(0,0,expressionButtonWidth * expressions.Length, bottomZoneHeight);
		bottomPhonemesRect = new Rect(0,0,expressionButtonWidth * phonemes.Length, bottomZoneHeight);
		
		expressionNames = new string[expressions.Length];
		for(int i = 0; i < expressions.Length; i++)
			expressionNames[i] = expressions[i].name;
			
		phonemesNames = new string[phonemes.Length];
		for(int i = 0; i < phonemes.Length; i++)
			phonemesNames[i] = phonemes[i].name;
		
		// Automatic refresh is switched off; the blend methods below call RefreshMesh once after
		// setting each batch of weights.
		faceMorpher.autoRefresh = false;
		
		morphTargetsCorrespondingIndexes = new int[morphTargetsNames.Length];
		morphTargetsCorrespondingMin = new float[morphTargetsNames.Length];
		morphTargetsCorrespondingMax = new float[morphTargetsNames.Length];
		morphTargetsCurrentValues = new float[morphTargetsNames.Length];
		neutralValues = new float[morphTargetsNames.Length];
		
		MorphTarget tmpTarget = null;
		
		for(int i = 0; i < morphTargetsNames.Length; i++)
		{
			if(morphTargetsNames[i] != "_SPACE_")
			{
				morphTargetsCurrentValues[i] = 0;
				
				// The stored index is later used to read morpherMesh.morphValues directly and to
				// set weights in UpdateSmoothSwitch.
				morphTargetsCorrespondingIndexes[i] = (int)faceMorpher.targetsIndexTable[morphTargetsNames[i]];
				tmpTarget = faceMorpher.GetTarget(morphTargetsCorrespondingIndexes[i]);
				
				morphTargetsCorrespondingMin[i] = tmpTarget.minApply;
				morphTargetsCorrespondingMax[i] = tmpTarget.maxApply;
				
				neutralValues[i] = 0;
			}
		}
		
		//Build the vertex color modifications list
		vertexColors = new Color[((MeshFilter) faceMorpher.gameObject.GetComponent(typeof(MeshFilter))).sharedMesh.vertices.Length];
		
		oldWeights = new float[morphTargetsNames.Length];
		newWeights = new float[morphTargetsNames.Length];
		
		// Only sends neutral slider positions; the morph weights themselves are not changed here.
		SetNeutralDirect();
	}
	
	/// <summary>
	/// Captures the current weights as the blend start. targetValues is stored by reference, not
	/// copied, so later changes to that array change the blend target.
	/// </summary>
	public virtual void InitSmoothSwitch(float[] targetValues){
		for(int i = 0; i < morphTargetsNames.Length; i++)
		{
			if(morphTargetsNames[i] != "_SPACE_") oldWeights[i] = faceMorpher.morpherMesh.morphValues[ morphTargetsCorrespondingIndexes[i] ];
		}
		
		newWeights = targetValues;
		switchAnimTime = 0;
		weightsSwitching = true;
		faceMorpher.autoRefresh = false;
	}
	
	public virtual void UpdateSmoothSwitch(){
		// The time is advanced before the lerp. With 0.5 s and 0.1 s frames the fractions run 0.2,
		// 0.4 and up to about 1.0; the following frame takes the else branch, sets the exact
		// targets and ends the blend.
		if(switchAnimTime < switchAnimDuration){
			switchAnimTime += Time.deltaTime;
			for(int i = 0; i < morphTargetsNames.Length; i++)
			{
				if(morphTargetsNames[i] != "_SPACE_") faceMorpher.SetValue(morphTargetsCorrespondingIndexes[i], Mathf.Lerp(oldWeights[i], newWeights[i], switchAnimTime / switchAnimDuration) );
			}
		}
		else{
			//Set the completed weights and stop the animating
			for(int i = 0; i < morphTargetsNames.Length; i++)
			{
				if(morphTargetsNames[i] != "_SPACE_") faceMorpher.SetValue(morphTargetsCorrespondingIndexes[i], newWeights[i] );
			}
			weightsSwitching = false;
		}
		// Runs on every call, including the last one, so the final weights reach the mesh.
		faceMorpher.RefreshMesh();
	}
	
	
	void  Update (){
		if(weightsSwitching) UpdateSmoothSwitch();
		if(Input.GetKeyDown(KeyCode.Escape)) AutoLoadScene.ReturnToMenu();
	}
	
	
	/// <summary>
	/// Swaps every renderer in matObjects between skinMat and shadeMat. displaySkin starts true, so
	/// the first call applies shadeMat.
	/// </summary>
	public virtual void SwitchMaterial(){
		if(displaySkin)
		{
			for(int i = 0; i < matObjects.Length; i++) matObjects[i].material = shadeMat;
			displaySkin = false;
		}
		else
		{
			for(int i = 0; i < matObjects.Length; i++) matObjects[i].material = skinMat;
			displaySkin = true;
		}
	}
	
	public virtual void TouchGestures(){
	}
	
	public virtual void MouseGestures(){
		
		if(Input.touchCount>0) return;
		
	}
	
	/// <summary>
	/// Input positions have their origin at the bottom left and GUI positions at the top left. With
	/// a 768 screen, y 100 becomes 668.
	/// </summary>
	public virtual Vector2 ScreenToGUI(Vector2 input)
	{
		var output = input;
		output.y = Screen.height - output.y;
		return output;
	}
	
	/// <summary>
	/// Expects exactly two entries: a type given as "expression" or "0", or as "viseme" or "1" (the
	/// words compared case-insensitively), and a preset index. Any other count or type is ignored,
	/// and a non-numeric index makes int.Parse throw.
	/// </summary>
	public virtual void SwitchTo(List<string> input)
	{
		if(input.Count != 2) return;
		
		if( input[0].ToLower() == "expression" || input[0] == "0" )
		{
			StartCoroutine(SmoothSwitch(expressions[ int.Parse(input[1]) ].morphTargetsValues));
		}else if( input[0].ToLower() == "viseme" || input[0] == "1" )
		{
			StartCoroutine(SmoothSwitch(phonemes[ int.Parse(input[1]) ].morphTargetsValues));
		}
	}
	
	
	/// <summary>
	/// Same as the list overload, but the type is given as EXPRESSION or VISEME.
	/// </summary>
	public virtual void SwitchTo(int inType, int inIndex)
	{
		if(inType == EXPRESSION)
		{
			StartCoroutine(SmoothSwitch(expressions[inIndex].morphTargetsValues));
		}else if(inType == VISEME)
		{
			StartCoroutine(SmoothSwitch(phonemes[inIndex].morphTargetsValues));
		}
	}
	
	/// <summary>
	/// Reused message payload of [target name, normalised value]; the methods below add the two
	/// slots on first use.
	/// </summary>
	ArrayList tmpArrList = new ArrayList();
	MorphTarget tmpTarget;
	
	public virtual void SetNeutral(){
		StartCoroutine(SmoothSwitch(neutralValues));
	}
	
	/// <summary>
	/// Reports weight 0 as a slider position: (0 - min) / (max - min). A range of -1 to 1 gives
	/// 0.5, and a range of 0 to 1 gives 0.
	/// </summary>
	public virtual void SetNeutralDirect(){
		if(tmpArrList.Count < 2)
		{
			tmpArrList.Add("");
			tmpArrList.Add(0);
		}
		for(int i = 0; i < morphTargetsNames.Length; i++){
			if(morphTargetsNames[i] != "_SPACE_")
			{
				tmpTarget = ((MorphTarget) faceMorpher.targetsTable[ morphTargetsNames[i] ]);
				tmpArrList[0] = morphTargetsNames[i];
				tmpArrList[1] = (0 - tmpTarget.minApply) / (tmpTarget.maxApply - tmpTarget.minApply);
				slidersController.SendMessage("SetValue", tmpArrList, SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	/// <summary>
	/// inValues is indexed by position in morphTargetsNames, so a preset array needs at least that
	/// many entries. The weights are set by name here, while UpdateSmoothSwitch sets them by index.
	/// </summary>
	public virtual IEnumerator SmoothSwitch(float[] inValues){

		//Set Input locked to interact with sliders
		slidersController.SendMessage("SetSliderslock", true, SendMessageOptions.DontRequireReceiver );
		
		float currentAnimTime = 0;
		float lerpValue;
		
		// Start weights are read from the mesh, so a blend begins from whatever is currently
		// shown.
		float[] manualSwitcherInitialWeights = new float[morphTargetsNames.Length];
		for(int i = 0; i < morphTargetsNames.Length; i++){
			if(morphTargetsNames[i] != "_SPACE_") manualSwitcherInitialWeights[i] = faceMorpher.morpherMesh.morphValues[ morphTargetsCorrespondingIndexes[i] ];
		}
		
		if(tmpArrList.Count < 2)
		{
			tmpArrList.Add("");
			tmpArrList.Add(0);
		}
		
		// With switchTime 0 or less the loop never runs and the exact values below are set at once.
		while(currentAnimTime < switchTime)
		{
			// The first frame uses fraction 0 and shows the start weights; the time is added after
			// drawing, so the loop ends once the elapsed time reaches switchTime.
			lerpValue = currentAnimTime/switchTime;
			
			for(int i = 0; i < morphTargetsNames.Length; i++){
				if(morphTargetsNames[i] != "_SPACE_") faceMorpher.SetValue(morphTargetsNames[i], Mathf.Lerp( manualSwitcherInitialWeights[i], inValues[i], lerpValue ) );
			}
			faceMorpher.RefreshMesh();
			
			currentAnimTime += Time.deltaTime;
			yield return null;
		}
		
		// Exact target values are set at the end, so the blend does not stop short of them.
		for(int i = 0; i < morphTargetsNames.Length; i++){
			if(morphTargetsNames[i] != "_SPACE_") faceMorpher.SetValue(morphTargetsNames[i], inValues[i]);
		}
		faceMorpher.RefreshMesh();
		
		for(int i = 0; i < morphTargetsNames.Length; i++){
			if(morphTargetsNames[i] != "_SPACE_")
			{
				tmpTarget = ((MorphTarget) faceMorpher.targetsTable[ morphTargetsNames[i] ]);
				tmpArrList[0] = morphTargetsNames[i];
				// Converts each final weight into the slider's 0 to 1 range. For example, 0.3 in a
				// 0 to 0.6 range gives 0.5.
				tmpArrList[1] = (inValues[i] - tmpTarget.minApply) / (tmpTarget.maxApply - tmpTarget.minApply);
				slidersController.SendMessage("SetValue", tmpArrList, SendMessageOptions.DontRequireReceiver );
			}
		}
		
		// Unlocks the sliders only after every final value has been sent to them.
		slidersController.SendMessage("SetSliderslock", false, SendMessageOptions.DontRequireReceiver );
	}
}
