/*
 * Shows its renderer only while another collider overlaps this trigger, and loads targetScene
 * through AutoLoadScene when a touch or left click is released during that overlap.
 */
using UnityEngine;

[RequireComponent (typeof (Collider))]
public class Button2Scene : MonoBehaviour {
	
	public string targetScene = "";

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
			if(Input.touches[0].phase == TouchPhase.Ended) AutoLoadScene.LoadSceneWithScreen(targetScene);
		}else{
			if(Input.GetMouseButtonUp(0)) AutoLoadScene.LoadSceneWithScreen(targetScene);
		}
	}
}
