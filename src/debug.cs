using UnityEngine;

public class debug : MonoBehaviour {
	
	private float fps;
	private float fpsTime;
	private int fpsFrames;
	public int fpsSmooth = 10;
	
	private Rect tmpRect = new Rect(0,0,0,0);
	
	/// <summary>
	/// Disabled outside debug builds, which also stops OnGUI.
	/// </summary>
	void  Start (){if(!Debug.isDebugBuild)this.enabled=false;}

	void  Update (){
		if(fpsFrames < fpsSmooth)  fpsTime += Time.deltaTime;
		else{
			// Averages over fpsSmooth frames; e.g. 10 frames in 0.2 s gives 50 FPS. The frame that
			// resets starts the next window with its delta time.
			fps = fpsSmooth / fpsTime;
			fpsFrames = 0;
			fpsTime = Time.deltaTime;
		}
		fpsFrames ++;
	}
	
	void OnGUI ()
	{
		GUILayout.Label( "FPS: " + fps.ToString() );
		
		tmpRect.width = 20;
		tmpRect.height = 20;
		
		for(int i = 0; i < Input.touchCount; i++){
			tmpRect.x = Input.touches[i].position.x - 10;
			// Touch y counts up from the bottom, GUI y from the top, hence the flip; the 10 px
			// offset centres the 20 px label.
			tmpRect.y = Screen.height - Input.touches[i].position.y - 10;
			GUI.Label(tmpRect, i.ToString(), GUI.skin.button);
		}
		
		tmpRect.x = 0;
		tmpRect.y = (Screen.height - 20) * .5f;
		tmpRect.width = Screen.width;
		tmpRect.height = 20;
		if(Input.touchCount == 1) GUI.Label(tmpRect, "Taps: " + Input.touches[0].tapCount.ToString() );
		else GUI.Label(tmpRect, "Taps: 0");
	}
}
