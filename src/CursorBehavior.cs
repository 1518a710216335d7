/*
 * Moves the cursorObj collider in the camera's local space to follow the first touch, so trigger
 * colliders can react when it overlaps them. Escape quits from level 1 and otherwise returns to
 * the menu.
 */
using UnityEngine;


[RequireComponent (typeof (Camera))]
public class CursorBehavior : MonoBehaviour {

	public Collider cursorObj;
	
	private Vector3 camInputScale;

	void Start () {
		camInputScale = new Vector3(1,1,1);
        // Converts pixels to world units for an orthographic camera: orthographicSize 5 on a
        // 1000-pixel-high screen gives 0.01 units per pixel. The x factor works out to the same
        // 2*size/height.
        camInputScale.y = 2 * Camera.main.orthographicSize / Screen.height;
        camInputScale.x = 2 * (Camera.main.orthographicSize * Screen.width / Screen.height) / Screen.width;
	}

	void Update () {
		UpdateTouchPos();
		if(Input.GetKeyDown(KeyCode.Escape)){
			if(Application.loadedLevel == 1) Application.Quit();
			else{
				AutoLoadScene.ReturnToMenu();
			}
		}
	}
	
	public virtual void UpdateMousePos()
	{
		if( Input.mousePosition.x >= 0
		&& Input.mousePosition.x <= Screen.width
		&& Input.mousePosition.y >= 0
		&& Input.mousePosition.y <= Screen.height
		){
			
			// Subtracting half the screen puts the screen centre at zero before scaling. A pointer
			// outside the screen parks the cursor a full screen width and height away, beyond the
			// view.
			cursorObj.transform.localPosition = Vector3.Scale(camInputScale, new Vector3(-Screen.width*.5f + Input.mousePosition.x, -Screen.height*.5f + Input.mousePosition.y,0));
		}
		else cursorObj.transform.localPosition = Vector3.Scale(camInputScale, new Vector3(Screen.width, Screen.height,0) );
	}
	
	public virtual void UpdateTouchPos()
	{
		// Touch positions are measured from the screen centre and scaled to world units as mouse
		// positions are; with no touch the cursor is parked off screen.
		if(Input.touchCount > 0)
		cursorObj.transform.localPosition = Vector3.Scale(camInputScale, new Vector3(-Screen.width*.5f + Input.touches[0].position.x, -Screen.height*.5f + Input.touches[0].position.y,0));
        else  cursorObj.transform.localPosition = Vector3.Scale(camInputScale, new Vector3(Screen.width, Screen.height, 0) );
	}
}
