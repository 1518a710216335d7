/*
 * Shows a full-screen help image with a close button and three link buttons, choosing textures and
 * button positions by exact screen width. Show pauses game time and forces portrait orientation.
 * Close restores the time scale and auto-rotation, hides the screen and raises the static
 * CloseEvent. OnGUI draws nothing until Show has been called.
 */
using UnityEngine;

public class Help : MonoBehaviour {

	public delegate void HelpEventHandler(object sender);
	public static event HelpEventHandler CloseEvent;

	private bool show;	
	private Texture help;
	private Texture closeButton;
	private float doubleRatio = 1;
	public GUIStyle buttonStyle;
	public GUISkin theSkin;
	
	// Use this for initialization
	void Start () {
		// Widths 640 and 960 get the larger texture set, and 320 and 480 the smaller one. Any
		// other width gets the tablet help image with the small close button.
		if(Screen.width==640 || Screen.width==960){
			help = (Texture2D)Resources.Load("Textures/Help_Screen_4s");
			closeButton = (Texture2D)Resources.Load("Textures/Button_Close_4s");
		}else if(Screen.width==320 || Screen.width==480){
			help = (Texture2D)Resources.Load("Textures/Help_Screen_3gs");
			closeButton = (Texture2D)Resources.Load("Textures/Button_Close_3gs");
		}else{
			help = (Texture2D)Resources.Load("Textures/Help_Screen_Ipad");
			closeButton = (Texture2D)Resources.Load("Textures/Button_Close_3gs");
		}
	}
	
	void OnGUI () {
		if(!show) return;
		doubleRatio = 1;
		// Only a width of exactly 640 doubles sizes, giving an 84-pixel close button with a
		// 10-pixel gap, while 960 keeps the factor 1.
		if(Screen.width==640) doubleRatio = 2;
		
		float bw = 42*doubleRatio;
		float bh = 42*doubleRatio;
		
		float xGap = 5*doubleRatio;
		float yGap = 5*doubleRatio;
		
		//Background
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),help, ScaleMode.ScaleToFit, true, 0);
		
		//Close Button
		if(GUI.Button(new Rect(Screen.width-(bw+xGap),yGap,bw,bh), closeButton, buttonStyle)){
			Close();
		}
		
		// Link button positions are absolute pixels per width, and for width 640 the size goes
		// back to 42 after the doubling above.
		float xoffset = 522;
		float yoffset = 890;
		if(Screen.width==320){
			xoffset = 222;
			yoffset = 438;
			bw = 20;
			bh = 20;
		}else if(Screen.width==640){
			xoffset = 460;
			yoffset = 880;
			bw = 42;
			bh = 42;
		}
		
		if(GUI.Button(new Rect(xoffset,yoffset,bw,bh), "", buttonStyle)){
			Debug.Log("facebook");
			Application.OpenURL("http://www.facebook.com/ExampleStudio");
		}
		// Each following button sits one button width plus 10 pixels further right.
		xoffset+=bw+10;
		if(GUI.Button(new Rect(xoffset,yoffset,bw,bh), "", buttonStyle)){
			Debug.Log("twitter");
			Application.OpenURL("http://twitter.com/examplestudioapps");
		}
		xoffset+=bw+10;
		if(GUI.Button(new Rect(xoffset,yoffset,bw,bh), "", buttonStyle)){
			Debug.Log("youtube");
			Application.OpenURL("http://www.youtube.com/examplestudioapps");
		}
		
	}
	
	public void Show (){
		Time.timeScale = 0;
		Screen.orientation = ScreenOrientation.Portrait;
		show = true;
	}
	
	public void Close(){
		Time.timeScale = 1;
		show = false;
		Screen.orientation = ScreenOrientation.AutoRotation;
		// Raised with no null check, so a handler must be subscribed before Close is called.
		CloseEvent(this);
	}
}
