/*
 * Draws texture buttons whose glow overlay jumps to full opacity on click and fades on later
 * calls. Buttons are told apart only by call order within a frame, so ResetFrame must run before
 * each frame's first GlowButton, and at most 20 fit.
 */
using UnityEngine;

class VldGUI : GUI {
	static float[] buttonAlpha = new float[20];
	static int currentButton = 0;
	
	public static bool GlowButton(Rect rect, Texture2D texture, Texture2D glowTexture, GUIStyle style){
		bool returnState = false;
		
		// At 60 fps each call keeps 1 − 1.5/60 = 97.5% of the glow alpha.
		buttonAlpha[currentButton] = Mathf.Lerp(buttonAlpha[currentButton], 0, Time.deltaTime*1.5f);
		
		if (GUI.Button(rect, texture, style)){
			buttonAlpha[currentButton] = 1;
			returnState = true;
		}
		
		Color c = GUI.color;
		c.a = buttonAlpha[currentButton];
		GUI.color = c;
		GUI.DrawTexture(rect, glowTexture, ScaleMode.ScaleToFit);
		c.a = 1;
		GUI.color = c;
		
		currentButton++;
		return returnState;
	}
	
	public static void Init(){
		for(int i=0; i<buttonAlpha.Length; i++){
			buttonAlpha[i] = 0;
		}
	}

	public static void ResetFrame(){
		currentButton = 0;
	}
}
