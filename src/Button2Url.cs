/*
 * Shows its renderer only while another collider overlaps this trigger, and opens targetURL when a
 * touch or left click is released during that overlap.
 */
using UnityEngine;

[RequireComponent (typeof (Collider))]
public class Button2Url : MonoBehaviour {
	
	public string targetURL = "";

	void Start () {
		collider.isTrigger = true;
		
		renderer.enabled = false;
	}
	void  OnTriggerEnter (){
		renderer.enabled = true;
	}
	void  OnTriggerExit (){
		renderer.enabled = false;
	}

	void  OnTriggerStay (){
		if(Input.touchCount > 0){
			if(Input.touches[0].phase == TouchPhase.Ended) Application.OpenURL(targetURL);
		}else{
			if(Input.GetMouseButtonUp(0)) Application.OpenURL(targetURL);
		}
	}
}
