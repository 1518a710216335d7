/*
 * Draws the main on-screen controls every frame over an orbiting camera view and turns clicks and
 * touches into camera, grid, lighting, silhouette, model and layer changes. Start picks one of two
 * texture sets by screen size, registers two input exclusion rects with the OrbitCamera, and
 * subscribes to static help, light-mode and save/load events that OnDestroy removes again. OnGUI
 * refreshes those rects in screen fractions and draws every control, while Update runs the
 * camera-slot logic from raw input. The active model is named by a pose index plus a layer index,
 * and every change toggles the old pose off and the new one on through ModelList. A short tap on a
 * camera slot restores saved data through VldSave, while holding it for ten counted frames saves
 * the view and writes a thumbnail PNG for that slot.
 */
using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Main UI controller.
/// Display the UI controls of the left and bottom panels, and handles clicking on them.
/// </summary>
public class MainUI : MonoBehaviour
{
	/// <summary>
	/// Main means no extra interface is connected; Light means currentInterface holds the connected
	/// LightUI component.
	/// </summary>
	enum InterfaceMode {Main, Light};
	/// <summary>
	/// Direction for SelectModel; both directions wrap around the pose count.
	/// </summary>
	enum ModelSelectionType {Previous, Next};

	/// <summary>
	/// Starts as Main, the default enum value, and only LightMode changes it.
	/// </summary>
	private	InterfaceMode			interfaceMode;
	/// <summary>
	/// Both rects start empty in Start and are rewritten in every OnGUI pass from pixel rects
	/// divided by the screen size, so they hold fractions of the screen and not pixels.
	/// </summary>
	private	CameraExclusionRectHandler	menuExclusionRect;
	private	CameraExclusionRectHandler	leftPanelExclusionRect;
	/// <summary>
	/// Assigned only when entering Light mode; LightMode calls Disconnect on it before switching
	/// away.
	/// </summary>
	private	UIInterface				currentInterface;
	/// <summary>
	/// Supplies every control rect used here; its Start and Update are forwarded from this
	/// component's Start and Update.
	/// </summary>
	private	UIElements				uiElements;

	//Public Properties
	public	GUIStyle		vldGUIStyle;

	//Textures
	private	Texture			greyDot;
	private	Texture			whiteDot;
	private	Texture			lightButtonOn;
	private	Texture			lightButtonOff;
	private	Texture			resetButtonOff;
	private	Texture			gridButtonOn;
	private	Texture			gridButtonOff;
	private	Texture			helpButton;
	private	Texture			layer1OffButton;
	private	Texture			layer1OnButton;
	private	Texture			layer2OffButton;
	private	Texture			layer2OnButton;
	private	Texture			layer3OffButton;
	private	Texture			layer3OnButton;
	private	Texture			silouhetteButtonOff;
	private	Texture			silouhetteButtonOn;
	/// <summary>
	/// Idle textures for the three camera slots; in OnGUI a slot shows its captured thumbnail
	/// instead only when save data exists for that slot and the matching cameraButtonCapture entry
	/// is not null.
	/// </summary>
	private	Texture[]		cameraButtonOff = new Texture[3];
	/// <summary>
	/// One thumbnail per slot, null until it is loaded from disk in Start or captured by
	/// CaptureCameraScreenshot.
	/// </summary>
	private	Texture2D[]	    cameraButtonCapture = new Texture2D[3];
	private	Texture			arrowLeftOff;
	private	Texture			arrowLeftGlow;
	private	Texture			arrowRightOff;
	private	Texture			arrowRightGlow;
	private	Texture			glowTexture;
	private	Texture			closeButton;
	private	Texture			femalePreviewPanel;
	private	Texture			cameraFrame;
	
	// Sounds
	public AudioClip	snapshotSoundClip;
	
	//Model Management
	private	ModelList		modelList;
	/// <summary>
	/// Together with selectedLayerIndex this picks the one pose GameObject that is switched on; it
	/// ranges over 0 to PosesCount-1.
	/// </summary>
	private	int				selectedModelIndex;
	/// <summary>
	/// Set only to 0, 1 or 2 by the three bottom layer buttons, or to the saved value in OnLoad.
	/// </summary>
	private	int				selectedLayerIndex;
	private	bool			showFemalePreviewPanel;

	//Menu options
	private	bool	silouhetteMode;
	/// <summary>
	/// Mirrors the enabled state of the DrawGrid component, which SetGridModeActive applies.
	/// </summary>
	private	bool	gridMode;
	
	//Help/Tutorial
	private	bool	showHelp;
	private	Help	helpScript;
	
	//Camera Management
	private	OrbitCamera		orbitCamera;

	// The following vars are used for the camera saving UI
	// The are updated each frame and describe the touch or mouse click events over the
	// various controls
	int 	button1PressedFrameCount;
	/// <summary>
	/// Frames counted while a press stays over each slot; the count stops at 11, so the save at 10
	/// fires once per press.
	/// </summary>
	int 	button2PressedFrameCount;
	int		button3PressedFrameCount;
	/// <summary>
	/// Set only when a press begins over a slot, so a press that starts elsewhere and slides onto a
	/// button neither counts frames nor loads.
	/// </summary>
	bool	cameraButton1Touched;
	bool	cameraButton2Touched;
	bool	cameraButton3Touched;
	/// <summary>
	/// True only for an exact 2048x1536 screen in either orientation; OnGUI then doubles the GUI
	/// scale.
	/// </summary>
	bool	doubleRes;
	
	/// <summary>
	/// The "$" is replaced by the slot number, so slot 1 maps to CameraCapture1.png under
	/// persistentDataPath; Start and CaptureCameraScreenshot build the path the same way.
	/// </summary>
	private	static string	cameraCaptureFilename = "CameraCapture$.png";
	
	// Save / Load Data
	private	VldSave vldSave = new VldSave();	
	
	/// <summary>
	/// Order matters: InitModelSelection instantiates and activates the first model before any GUI
	/// draws, and orbitCamera must be found before exclusion rects are added to it.
	/// </summary>
	void Start ()
	{
		VldGUI.Init();
		SetGridModeActive(false);

		InitModelSelection();

		// Initialize exclusion rects
		GameObject cameraController = GameObject.Find("CameraController");
		orbitCamera = cameraController.GetComponent<OrbitCamera>();
		menuExclusionRect = new CameraExclusionRectHandler( new Rect(0, 0, 0, 0) );
		orbitCamera.AddInputExclusionRectHandler(menuExclusionRect);
		leftPanelExclusionRect = new CameraExclusionRectHandler( new Rect(0, 0, 0, 0) );
		orbitCamera.AddInputExclusionRectHandler(leftPanelExclusionRect);

		GameObject interfaceObject = GameObject.Find("Interface");
		helpScript = interfaceObject.GetComponent<Help>();
		
		uiElements = new UIElements();
		uiElements.Start();
		
		// Help close event
		Help.CloseEvent += OnCloseHelp;
		LightModeOverlay.CloseEvent += OnCloseLightMode;
		VldSave.SaveEvent += OnSave;
		VldSave.LoadEvent += OnLoad;
		
		float	aspectRatio;
		bool	bLoad4SWDefaultSize = false;
		
		// The check uses the shorter screen side: landscape tests height, portrait or square tests
		// width. For example 960x640 gives 1.5 and 640 >= 480, so the first texture set loads;
		// 480x320 gives height 320 and the second set loads.
		aspectRatio   = (float)Screen.width / Screen.height;
		
		if (aspectRatio > 1.0f)
		{
			bLoad4SWDefaultSize = (Screen.height >= 480);
		}
		else
		{
			bLoad4SWDefaultSize = (Screen.width >= 480); 			
		}
		
		// Load texture appropriate for the target device
		if (bLoad4SWDefaultSize) 
		{
			lightButtonOn = (Texture2D)Resources.Load("Textures/Icon_Light_Pressed_4s");
			lightButtonOff = (Texture2D)Resources.Load("Textures/Icon_Light_Up_4s");
			resetButtonOff = (Texture2D)Resources.Load("Textures/Icon_Reset_Up_4s");
			gridButtonOn = (Texture2D)Resources.Load("Textures/Icon_Grid_Pressed_4s");
			gridButtonOff = (Texture2D)Resources.Load("Textures/Icon_Grid_Up_4s");
			helpButton = (Texture2D)Resources.Load("Textures/Button_Info_Up_4s");
			greyDot = (Texture2D)Resources.Load("Textures/Page_Marker_Normal_4s");
			whiteDot = (Texture2D)Resources.Load("Textures/Page_Marker_Selected_4s");
			cameraButtonOff[0] = (Texture2D)Resources.Load("Textures/Button_Cam_1_Up_4s");
			cameraButtonOff[1] = (Texture2D)Resources.Load("Textures/Button_Cam_2_Up_4s");
			cameraButtonOff[2] = (Texture2D)Resources.Load("Textures/Button_Cam_3_Up_4s");
			layer1OffButton = (Texture2D)Resources.Load("Textures/Button_Texture_1_Up_4s");
			layer1OnButton = (Texture2D)Resources.Load("Textures/Button_Texture_1_Pressed_4s");
			layer2OffButton = (Texture2D)Resources.Load("Textures/Button_Texture_2_Up_4s");
			layer2OnButton = (Texture2D)Resources.Load("Textures/Button_Texture_2_Pressed_4s");
			layer3OffButton = (Texture2D)Resources.Load("Textures/Button_Texture_3_Up_4s");
			layer3OnButton = (Texture2D)Resources.Load("Textures/Button_Texture_3_Pressed_4s");
			silouhetteButtonOff = (Texture2D)Resources.Load("Textures/Button_Texture_4_Up_4s");
			silouhetteButtonOn = (Texture2D)Resources.Load("Textures/Button_Texture_4_Pressed_4s");
			arrowLeftOff = (Texture2D)Resources.Load("Textures/Icon_Arrow_Left_Up_4s");
			arrowLeftGlow = (Texture2D)Resources.Load("Textures/Icon_Arrow_Left_Pressed_4s");
			arrowRightOff = (Texture2D)Resources.Load("Textures/Icon_Arrow_Right_Up_4s");
			arrowRightGlow = (Texture2D)Resources.Load("Textures/Icon_Arrow_Right_Pressed_4s");
			glowTexture = (Texture2D)Resources.Load("Textures/Icon_Reset_Press_4s");
			cameraFrame = (Texture2D)Resources.Load("Textures/Button_Cam_Frame_4s");
			closeButton = (Texture2D)Resources.Load("Textures/Button_Close_4s");
			femalePreviewPanel = (Texture2D)Resources.Load("Textures/Popup_Msg_Box_4s_Ipad");
		} else {
			lightButtonOn = (Texture2D)Resources.Load("Textures/Icon_Light_Pressed_3gs");
			lightButtonOff = (Texture2D)Resources.Load("Textures/Icon_Light_Up_3gs");
			resetButtonOff = (Texture2D)Resources.Load("Textures/Icon_Reset_Up_3gs");
			gridButtonOn = (Texture2D)Resources.Load("Textures/Icon_Grid_Pressed_3gs");
			gridButtonOff = (Texture2D)Resources.Load("Textures/Icon_Grid_Up_3gs");
			helpButton = (Texture2D)Resources.Load("Textures/Button_Info_Up_3gs");
			greyDot = (Texture2D)Resources.Load("Textures/Page_Marker_Normal_3gs");
			whiteDot = (Texture2D)Resources.Load("Textures/Page_Marker_Selected_3gs");
			cameraButtonOff[0] = (Texture2D)Resources.Load("Textures/Button_Cam_1_Up_3gs");
			cameraButtonOff[1] = (Texture2D)Resources.Load("Textures/Button_Cam_2_Up_3gs");
			cameraButtonOff[2] = (Texture2D)Resources.Load("Textures/Button_Cam_3_Up_3gs");
			layer1OffButton = (Texture2D)Resources.Load("Textures/Button_Texture_1_Up_3gs");
			layer1OnButton = (Texture2D)Resources.Load("Textures/Button_Texture_1_Pressed_3gs");
			layer2OffButton = (Texture2D)Resources.Load("Textures/Button_Texture_2_Up_3gs");
			layer2OnButton = (Texture2D)Resources.Load("Textures/Button_Texture_2_Pressed_3gs");
			layer3OffButton = (Texture2D)Resources.Load("Textures/Button_Texture_3_Up_3gs");
			layer3OnButton = (Texture2D)Resources.Load("Textures/Button_Texture_3_Pressed_3gs");
			silouhetteButtonOff = (Texture2D)Resources.Load("Textures/Button_Texture_4_Up_3gs");
			silouhetteButtonOn = (Texture2D)Resources.Load("Textures/Button_Texture_4_Pressed_3gs");
			arrowLeftOff = (Texture2D)Resources.Load("Textures/Icon_Arrow_Left_Up_3gs");
			arrowLeftGlow = (Texture2D)Resources.Load("Textures/Icon_Arrow_Left_Pressed_3gs");
			arrowRightOff = (Texture2D)Resources.Load("Textures/Icon_Arrow_Right_Up_3gs");
			arrowRightGlow = (Texture2D)Resources.Load("Textures/Icon_Arrow_Right_Pressed_3gs");
			glowTexture = (Texture2D)Resources.Load("Textures/Icon_Reset_Press_3gs");
			cameraFrame = (Texture2D)Resources.Load("Textures/Button_Cam_Frame_3gs");
			closeButton = (Texture2D)Resources.Load("Textures/Button_Close_3gs");
			femalePreviewPanel = (Texture2D)Resources.Load("Textures/Popup_Msg_Box_3gs");
		}

		// Attempt to load existing camera save shortcuts
		for (int slot = 0; slot < cameraButtonCapture.Length; slot++) {
			string filePath = Application.persistentDataPath + "/" + cameraCaptureFilename.Replace("$", slot.ToString());
			if ( File.Exists(filePath) ) {
				byte[] fileData = File.ReadAllBytes(filePath);
				cameraButtonCapture[slot] = new Texture2D(4, 4);
				cameraButtonCapture[slot].LoadImage(fileData); //..this will auto-resize the texture dimensions.                               
			}
		}
		
		// Detect double resolution screens
		if ( ( Screen.width == 2048 && Screen.height == 1536) ||
			 ( Screen.width == 1536 && Screen.height == 2048) ){
			doubleRes = true;
		} else {
			doubleRes = false;
		}
	}
	
	// The events are static and outlive this scene, so the handlers leave with this object.
	void OnDestroy ()
	{
		Help.CloseEvent -= OnCloseHelp;
		LightModeOverlay.CloseEvent -= OnCloseLightMode;
		VldSave.SaveEvent -= OnSave;
		VldSave.LoadEvent -= OnLoad;
	}
	
	/// <summary>
	/// Forwards to uiElements, runs the camera-slot press logic, then checks for a three-finger
	/// reset.
	/// </summary>
	void Update ()
	{
		uiElements.Update();
		CameraSaveUpdate();
		
		// Reset the camera when three fingers touch the screen at once
		if (Input.touchCount == 3) {
			// All three touches must begin in the same frame; fingers landing on different frames
			// never reset the camera.
			bool allBegan = true;
			for (int touchIndex = 0; touchIndex < 3; touchIndex++) {
				if (Input.GetTouch(touchIndex).phase != TouchPhase.Began) {
					allBegan = false;
				}
			}
			if (allBegan) {
				orbitCamera.Reset();
			}
		}
	}
	
	void OnGUI()
	{
		// Scaling by 2 around the bottom-left corner must come before any GUI call so every
		// control drawn afterwards is doubled.
		if (doubleRes)  {
			GUIUtility.ScaleAroundPivot(Vector2.one * 2, Vector2.up * Screen.height);
		}
		// While help is shown nothing is drawn and the exclusion rects keep their last values.
		if (showHelp)
			return;
		
		// Update exclusion rect position
		Rect rect = uiElements.GetBottomMenuRect();
		// Pixel rect to screen fraction, e.g. rect (0, 400, 960, 240) on a 960x640 screen becomes
		// (0, 0.625, 1, 0.375).
		menuExclusionRect.rect.x = rect.x / Screen.width;
		menuExclusionRect.rect.y = rect.y / Screen.height;
		menuExclusionRect.rect.width = rect.width / Screen.width;
		menuExclusionRect.rect.height = rect.height / Screen.height;

		rect = uiElements.GetLeftPanelRect();
		leftPanelExclusionRect.rect.x = rect.x / Screen.width;
		leftPanelExclusionRect.rect.y = rect.y / Screen.height;
		leftPanelExclusionRect.rect.width = rect.width / Screen.width;
		leftPanelExclusionRect.rect.height = rect.height / Screen.height;
		
		
		//Left Side
		if (VldGUI.GlowButton(uiElements.GetResetButtonRect(), (Texture2D)resetButtonOff, (Texture2D)glowTexture, vldGUIStyle)) {
			orbitCamera.Reset();
			
		}
		
		// The icon shows the current state; the click flips gridMode and pushes it to the DrawGrid
		// component.
		Texture	gridButton = gridButtonOff;
		if (gridMode)
			gridButton = gridButtonOn;
					
		if (GUI.Button(uiElements.GetGridButtonRect(), gridButton, vldGUIStyle)) {
			gridMode = !gridMode;
			SetGridModeActive(gridMode);
		}
		
		Texture	lightButton = lightButtonOff;
		if (interfaceMode == InterfaceMode.Light)
			lightButton = lightButtonOn;
		
		if (GUI.Button(uiElements.GetLightButtonRect(), lightButton, vldGUIStyle)) {
			LightMode();
		}
				
		Texture	layerButton4 = silouhetteButtonOff;
		if (silouhetteMode) {
			layerButton4 = silouhetteButtonOn;
		}

		// The silhouette toggle sits at layer button slot 3 and applies to the whole "Models"
		// root.
		if (GUI.Button(uiElements.GetLayerButtonRect(3), layerButton4, vldGUIStyle)) {
			silouhetteMode = !silouhetteMode;
			
			GameObject	reference = GameObject.Find("Models"); // Root

			if (silouhetteMode == true)	{
				Silhouette.SetSilhouetteMode(reference);
			} else {
				Silhouette.ResetSilhouetteMode(reference);
			}
		}
		//Camera Buttons
		
		Texture	shortCutBn1 = cameraButtonOff[0];
		if (vldSave.IsSaveDataAvailable(0) && cameraButtonCapture[0] != null)	{
			shortCutBn1 = cameraButtonCapture[0];
		}
		
		// The slot image is drawn as the style background behind an empty RepeatButton; the press
		// itself is handled in CameraSaveUpdate from raw input, so the button only renders.
		vldGUIStyle.normal.background = (Texture2D)shortCutBn1;
		if (GUI.RepeatButton(uiElements.GetCameraButtonRect(0), string.Empty, vldGUIStyle))	{
		}
		
		if (vldSave.IsSaveDataAvailable(0) && cameraButtonCapture[0] != null) {
			GUI.DrawTexture(uiElements.GetCameraButtonRect(0), cameraFrame);
		}
		
		Texture	shortCutBn2 = cameraButtonOff[1];
		if (vldSave.IsSaveDataAvailable(1) && cameraButtonCapture[1] != null)	{
			shortCutBn2 = cameraButtonCapture[1];
		}
		vldGUIStyle.normal.background = (Texture2D)shortCutBn2;	
		if (GUI.RepeatButton(uiElements.GetCameraButtonRect(1), string.Empty, vldGUIStyle))	{
		}
		
		if (vldSave.IsSaveDataAvailable(1) && cameraButtonCapture[1] != null)	{
			GUI.DrawTexture(uiElements.GetCameraButtonRect(1), cameraFrame);
		}
		
		Texture shortCutBn3 = cameraButtonOff[2];
		if (vldSave.IsSaveDataAvailable(2) && cameraButtonCapture[2] != null) {
			shortCutBn3 = cameraButtonCapture[2];
		}

		vldGUIStyle.normal.background = (Texture2D)shortCutBn3;
		if (GUI.RepeatButton(uiElements.GetCameraButtonRect(2), string.Empty, vldGUIStyle)) {
		}

		if (vldSave.IsSaveDataAvailable(2) && cameraButtonCapture[2] != null) {
			GUI.DrawTexture(uiElements.GetCameraButtonRect(2), cameraFrame);
		}
				
		// Clears the background so the last slot's texture does not appear behind the buttons
		// drawn after it.
		vldGUIStyle.normal.background = null;
		if (GUI.Button(uiElements.GetHelpButtonRect(), helpButton, vldGUIStyle))
		{
			SceneLoaderTarget.LoadSceneByName("Tutorial");
		}

		//Switch Objects
		if (VldGUI.GlowButton(uiElements.GetArrowLeftRect(), (Texture2D)arrowLeftOff, (Texture2D)arrowLeftGlow, vldGUIStyle))
		{
			SelectModel(ModelSelectionType.Previous);
		}
		
		if (VldGUI.GlowButton(uiElements.GetArrowRightRect(), (Texture2D)arrowRightOff, (Texture2D)arrowRightGlow, vldGUIStyle))
		{
			SelectModel(ModelSelectionType.Next);
		}
				
		// One dot per pose, white for the selected pose and grey for the rest.
		for (int i = 0; i < modelList.PosesCount; ++i)
		{
			if (i == selectedModelIndex) {
				GUI.Label(uiElements.GetDotRect(modelList.PosesCount, i), whiteDot, vldGUIStyle);
			} else {
				GUI.Label(uiElements.GetDotRect(modelList.PosesCount, i), greyDot, vldGUIStyle);
			}
		}
		
		//Bottom Layer Buttons
		Texture	modelLayerbutton = layer1OffButton;
		if (selectedLayerIndex == 0)
		{
			modelLayerbutton = layer1OnButton;
		}
		
		if (GUI.Button(uiElements.GetLayerButtonRect(0), modelLayerbutton, vldGUIStyle))
		{
			SelectLayer(0);
		}
		
		modelLayerbutton = layer2OffButton;
		if (selectedLayerIndex == 1)
		{
			modelLayerbutton = layer2OnButton;
		}
		
		if (GUI.Button(uiElements.GetLayerButtonRect(1), modelLayerbutton, vldGUIStyle))
		{
			SelectLayer(1);
		}
		
		modelLayerbutton = layer3OffButton;
		if (selectedLayerIndex == 2)
		{
			modelLayerbutton = layer3OnButton;
		}
		
		if (GUI.Button(uiElements.GetLayerButtonRect(2), modelLayerbutton, vldGUIStyle))
		{
			SelectLayer(2);
		}
		
		// The preview panel can only appear while the first pose is selected, and its close button
		// hides it.
		if (selectedModelIndex == 0 && showFemalePreviewPanel == true) {
			GUI.DrawTexture(uiElements.GetFemalePreviewPanelRect(), femalePreviewPanel);
			
			if (GUI.Button (uiElements.GetCloseFemalePreviewButtonRect(), closeButton, vldGUIStyle)) {
				showFemalePreviewPanel = false;
			}	
		}
		
		VldGUI.ResetFrame();	// Used to normalize screen space coordinate used in code
	}
	
	/// <summary>
	/// Toggles the current model off, moves the index with wrap-around, then toggles the new one
	/// on. With 6 poses, Next from 5 reaches 6 and wraps to 0; Previous from 0 jumps to 5.
	/// </summary>
	void SelectModel(ModelSelectionType direction)
	{
		modelList.ToggleModelActivated(selectedModelIndex, selectedLayerIndex);
		if (direction == ModelSelectionType.Next) {
			++selectedModelIndex;
		} else {
			if (selectedModelIndex == 0) {
				selectedModelIndex = modelList.PosesCount-1;
        	} else {
				--selectedModelIndex;
			}
		}
		
		if (selectedModelIndex >= modelList.PosesCount)
			selectedModelIndex = 0;
		
		modelList.ToggleModelActivated(selectedModelIndex, selectedLayerIndex);
	}

	/// <summary>
	/// Keeps the pose and swaps the layer; choosing the current layer toggles the same model off
	/// and on again, so nothing changes.
	/// </summary>
	void SelectLayer(int newLayerIndex)
	{
		modelList.ToggleModelActivated(selectedModelIndex, selectedLayerIndex);
		selectedLayerIndex = newLayerIndex;
		modelList.ToggleModelActivated(selectedModelIndex, selectedLayerIndex);
	}

	/// <summary>
	/// Leaving Light mode disconnects the LightUI first; entering connects it. OnCloseLightMode
	/// also calls this, so closing the overlay returns to Main.
	/// </summary>
	void LightMode()
	{
		// Disconnect current interface if it's not the main one.
		if (interfaceMode != InterfaceMode.Main) {
			currentInterface.Disconnect();
		}
		
		// Toggle mode. 
		if (interfaceMode == InterfaceMode.Light) {
			interfaceMode = InterfaceMode.Main;
		} else {
			GameObject interfaceObject = GameObject.Find("Interface");
			currentInterface = interfaceObject.GetComponent<LightUI>();
			currentInterface.Connect();
			interfaceMode = InterfaceMode.Light;
		}
	}
	
	/// <summary>
	/// Looks up the object named "Camera" on every call and enables or disables its DrawGrid
	/// component.
	/// </summary>
	void SetGridModeActive(bool active)
	{
		GameObject modelCamera = GameObject.Find("Camera");
		modelCamera.GetComponent<DrawGrid>().enabled = active;
	}
	
	/// <summary>
	/// Building ModelList instantiates every model switched off, so the single toggle here makes
	/// pose 0 of layer 0 the only active one.
	/// </summary>
	void InitModelSelection()
	{
		modelList = new ModelList();
		selectedModelIndex = 0;
		selectedLayerIndex = 0;
		
		modelList.ToggleModelActivated(selectedModelIndex, selectedLayerIndex);
	}
	
	/// <summary>
	/// Restores the camera, then toggles the old model off before taking the saved indices and
	/// toggles the loaded one on.
	/// </summary>
	void OnLoad(object sender, VldSaveData data) {
		// Main camera data
		orbitCamera.Load(ref data.mainCameraData);
		
		// Model data
		modelList.ToggleModelActivated(selectedModelIndex, selectedLayerIndex);
		selectedModelIndex = data.model_pose;
		selectedLayerIndex = data.model_layer;
		modelList.ToggleModelActivated(selectedModelIndex, selectedLayerIndex);
	}
	
	/// <summary>
	/// Fills the VldSaveData passed in by VldSave with the camera state and the current pose and
	/// layer indices.
	/// </summary>
	void OnSave(object sender, VldSaveData data) {
		// Main camera data
		orbitCamera.Save(ref data.mainCameraData);
		
		// Model data
		data.model_pose = selectedModelIndex;
		data.model_layer = selectedLayerIndex;
	}
	
	/// <summary>
	/// Clears the help flag so OnGUI and CameraSaveUpdate run again, and unlocks the camera.
	/// </summary>
	void OnCloseHelp(object sender) {
		showHelp = false;
		orbitCamera.UnLock();
	}

	void OnCloseLightMode(object sender) {
		LightMode();
	}
	
	
	/// <summary>
	/// Plays the snapshot sound, renders the screenshot camera with silhouette mode briefly
	/// removed, then reads a 128x80 block starting 40 pixels up in the active RenderTexture into a
	/// new texture. The old thumbnail for the slot is destroyed before replacement, and the PNG
	/// overwrites that slot's file.
	/// </summary>
	void CaptureCameraScreenshot(int slot) {
		// Trigger camera sound
		audio.PlayOneShot(snapshotSoundClip);
		
		// Map current model colour manager configuration to additional textures. 
		GameObject	reference = GameObject.Find("Models"); // Root
		
		// Turn off horizontal lines to make appropriate thumbnail
		if (silouhetteMode) {
			Silhouette.ResetSilhouetteMode(reference);
		}
		
		// Render Screenshot Camera
		GameObject screenCameraObj = GameObject.Find("ScreenShotCamera");
		screenCameraObj.camera.Render();
		
		// Revert to Horizontal Lines
		if (silouhetteMode) {
			Silhouette.SetSilhouetteMode(reference);
		}

		// Bind to RenderTexture to fetch pixel data
		RenderTexture rt = (RenderTexture)Resources.Load("RenderTextures/CameraButton");
		RenderTexture.active = rt;
		
		// Copy pixels to texture2D
		int captureWidth = 128;
		int captureHeight = 80;
		Texture2D captureBuffer = new Texture2D(captureWidth, captureHeight, TextureFormat.RGB24, false);
		captureBuffer.ReadPixels(new Rect(0, captureHeight/2,captureWidth, captureHeight),0,0);
		captureBuffer.Apply();
		
		// Create PNG from pixel data
		byte[] pngData = captureBuffer.EncodeToPNG();
		if (cameraButtonCapture[slot] != null) Destroy(cameraButtonCapture[slot]);
		cameraButtonCapture[slot] = captureBuffer;
		
		// Save to file in documents folder
		
		string	filePath = Application.persistentDataPath + "/" + cameraCaptureFilename.Replace("$", slot.ToString());
		File.WriteAllBytes(filePath, pngData);
	}
	
	// The following functions apply some events and state management to the main camera buttons
	bool IntersectCameraButton(int slot, Vector2 controlPosition) {
		Rect buttonRect = uiElements.GetCameraButtonRect(slot);
		
		return controlPosition.x >= buttonRect.x && 
			controlPosition.x <= buttonRect.x + buttonRect.width &&
			controlPosition.y >= buttonRect.y &&
			controlPosition.y <= buttonRect.y + buttonRect.height;
	}
	
	// Returns the updated pressed frame count; saves the slot once the button has been held long enough
	int CameraButtonUpdate(Vector2 controlPosition, int slot, int buttonPressedFrameCount) {	
		if (IntersectCameraButton(slot, controlPosition) == true) {
			if (buttonPressedFrameCount == 10) {
				vldSave.Save(slot);
				CaptureCameraScreenshot(slot);
			}
			if (buttonPressedFrameCount <= 10) {
				buttonPressedFrameCount ++;
			}
		}
		return buttonPressedFrameCount;
	}
	
	/// <summary>
	/// Reads the first touch on the IPhonePlayer platform and the mouse elsewhere, then flips y so
	/// 0 is the top; on a 640-pixel-high screen an input y of 600 becomes 40.
	/// </summary>
	Vector2 GetControlPosition() {
		Vector2 controlPosition = new Vector2();
		
		// Normalize input position
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			controlPosition.x = Input.GetTouch(0).position.x;
			controlPosition.y = Input.GetTouch(0).position.y;
		} else {
			controlPosition.x = Input.mousePosition.x;
			controlPosition.y = Input.mousePosition.y;
		}
		
		controlPosition.y = Screen.height - controlPosition.y;
		return controlPosition;
	}
	
	// The following function manages the camera button color and event states
	void CameraSaveUpdate() {
		
		if (showHelp == true)
			return;
		
		// If initial touch or mouse down, then reset pressed frame count
		if ( Input.GetMouseButtonDown(0) || ( Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Began) ) {
			// Set touch state if intersect			
			Vector2 controlPosition = GetControlPosition();
			if (IntersectCameraButton(0, controlPosition) == true){
				cameraButton1Touched = true;
			}
			if (IntersectCameraButton(1, controlPosition) == true){
				cameraButton2Touched = true;
			}
			if (IntersectCameraButton(2, controlPosition) == true){
				cameraButton3Touched = true;
			}
			
		} else if (Input.GetMouseButton(0) || Input.touchCount == 1) {
			// If still pressed, accumulate frames while over rect while pressed
			Vector2 controlPosition = GetControlPosition();
			
			if (cameraButton1Touched == true) {
				button1PressedFrameCount = CameraButtonUpdate(controlPosition, 0, button1PressedFrameCount);
			}
			if (cameraButton2Touched == true) {
				button2PressedFrameCount = CameraButtonUpdate(controlPosition, 1, button2PressedFrameCount);	
			}
			if (cameraButton3Touched == true) {
				button3PressedFrameCount = CameraButtonUpdate(controlPosition, 2, button3PressedFrameCount);	
			}
			
		} else {
			// If key released, then reset pressed frame counts and events
			if (cameraButton1Touched == true)  {
				// A release at ten counted frames or fewer, before the save, is a tap and restores the
				// slot; a release after a long press, which already saved, restores nothing.
				if (button1PressedFrameCount <= 10 && vldSave.IsSaveDataAvailable(0)) {
					// Load
					vldSave.Load(0);
				} 
				cameraButton1Touched = false;
			}
			if (cameraButton2Touched == true)  {
				if (button2PressedFrameCount <= 10 && vldSave.IsSaveDataAvailable(1)) {
					// Load
					vldSave.Load(1);
				}
				cameraButton2Touched = false;
			}
			if (cameraButton3Touched == true)  {
				if (button3PressedFrameCount <= 10 && vldSave.IsSaveDataAvailable(2)) {
					// Load
					vldSave.Load(2);
				}
				cameraButton3Touched = false;
			}
			
			// Runs on every frame without a press, so each new press starts counting from zero.
			button1PressedFrameCount = 0;
			button2PressedFrameCount = 0;
			button3PressedFrameCount = 0;
		}
	}
}
