/*
 * Puts the light-controller orbit camera under this UI mode. The camera stays locked until
 * Connect, is locked again on Disconnect, and the light overlay fades in or out with it. Camera
 * state is written to and read from save data through the static VldSave events. While this mode
 * is current, the camera's accepted input area is rebuilt every frame from the overlay's camera
 * rect 1.
 */
using UnityEngine;

public class LightUI : UIInterface {

	Camera lightCamera;
	Camera mainCamera;
	OrbitCamera lightOrbitCamera;
	LightModeOverlay lightModeOverlay;
	
	void Start () {
		// Both objects must exist by these names in the scene, since GetComponent is called on the
		// result of Find directly.
		GameObject go = GameObject.Find("LightController");
		lightOrbitCamera = go.GetComponent<OrbitCamera>();
		lightOrbitCamera.Lock();
		lightOrbitCamera.DisableCameraPan();
		
		GameObject interfaceObject = GameObject.Find("Interface");
		lightModeOverlay = interfaceObject.GetComponent<LightModeOverlay>();
		
		VldSave.SaveEvent += new VldSave.VldSaveEventHandler(OnSave);
		VldSave.LoadEvent += new VldSave.VldSaveEventHandler(OnLoad);
		
		//Light Controller
		lightOrbitCamera.AddInputInclusionRect(lightModeOverlay.GetCameraRect(1));
		
	}
	
	// The save events are static and outlive this scene, so the handlers leave with this object.
	void OnDestroy () {
		VldSave.SaveEvent -= new VldSave.VldSaveEventHandler(OnSave);
		VldSave.LoadEvent -= new VldSave.VldSaveEventHandler(OnLoad);
	}
	
	void Update () {
		if(!isCurrent) return;
		// Flushing first leaves only the current rect, so the input area follows the overlay
		// instead of collecting old rects.
		lightOrbitCamera.FlushInputInclusionRect();
		lightOrbitCamera.AddInputInclusionRect(lightModeOverlay.GetCameraRect(1));
	}
	
	void OnGUI () {
		if(!isCurrent) return;
	}
	
	public override void Connect(){
		base.Connect();
		lightOrbitCamera.UnLock();
		lightModeOverlay.StartAnimation(LightModeOverlay.AnimationDirection.FadeIn);
	}
	
	public override void Disconnect(){
		base.Disconnect();
		lightOrbitCamera.Lock();
		lightModeOverlay.StartAnimation(LightModeOverlay.AnimationDirection.FadeOut);
	}
	
	void OnLoad(object sender, VldSaveData data){
		lightOrbitCamera.Load(ref data.lightCameraData);
	}
	
	void OnSave(object sender, VldSaveData data){
		lightOrbitCamera.Save(ref data.lightCameraData);
	}
}
