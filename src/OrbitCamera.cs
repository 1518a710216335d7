/*
 * Drives an orbit camera rig. This transform is a pivot turned by yaw and pitch, and cam is its
 * child, pushed back along local -z by distance and sideways by pan; the pivot follows target,
 * whose height is also panned. Unless locked, Update turns touch input on Android and iPhone, or
 * mouse input elsewhere, into goal values, then clamps them and eases the pivot and cam toward
 * them. Input that starts in a screen area rejected by RejectInputPosition is ignored until it
 * ends. Start records the first pose for Reset, and Save and Load copy the state through
 * CameraData.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Holds one exclusion rect in 0 to 1 screen units. Because it is a class, RemoveInputExclusionRect
/// needs the same handler object that was added.
/// </summary>
public class CameraExclusionRectHandler
{
public Rect rect;

public CameraExclusionRectHandler(Rect realRect)
{
this.rect = realRect;
}
}
public class OrbitCamera : MonoBehaviour {
	
#region Private fields
public Transform target;
float targetPositionY;
float originalTargetPositionY;
public Transform cam;
    float cameraRotSide = 0.0f;
    float originalCameraRotSide = 0.0f;
    float cameraRotSideCur = 0.0f;
    float originalCameraRotSideCur = 0.0f;
    float cameraRotUp = 0.0f;
    float originalCameraRotUp = 0.0f;
    float cameraRotUpCur = 0.0f;
    float originalCameraRotUpCur = 0.0f;
    float cameraPanX = 0.0f;
    float originalCameraPanX = 0.0f;
    float cameraPanY = 0.0f;
    float originalCameraPanY = 0.0f;
    float minY = -2.0f;
    float maxY = 18.0f;
    float distance = 0.0f;
    float originalDistance = 0.0f;
    /// <summary>
    /// Applied every frame, so no zoom step can leave distance outside 7 to 25.
    /// </summary>
    float minimumDistance = 7.0f;
    float maximumDistance = 25.0f;
    float maximumPanX = 15.0f;
    bool locked = false;
    bool cameraPanEnabled = true;
    public List<CameraExclusionRectHandler> exclusionRectHandlers = new List<CameraExclusionRectHandler>();
	public List<Rect> inclusionRects;
	public bool useDistance = true;

    void Start() {
        cameraRotSide = originalCameraRotSide = transform.eulerAngles.y;
        cameraRotSideCur = originalCameraRotSideCur = transform.eulerAngles.y;
        cameraRotUp = originalCameraRotUp = transform.eulerAngles.x;
        cameraRotUpCur = originalCameraRotUpCur = transform.eulerAngles.x;

        // The cam sits behind the pivot on negative local z, so distance is kept positive.
        distance = originalDistance = -cam.localPosition.z;
        cameraPanX = originalCameraPanX = cam.localPosition.x;
        cameraPanY = originalCameraPanY = cam.localPosition.y;

		targetPositionY = originalTargetPositionY = target.position.y;
        for(int i = 0; i < inputTouchRejected.Length; i++)
        {
            inputTouchRejected[i] = false;
        }
    }

/// <summary>
/// One flag per touch index, for the first five touches. It is set when a touch begins inside a
/// blocked area and cleared when it ends. The mouse reuses slot 0.
/// </summary>
bool[] inputTouchRejected = new bool[5];
    void Update() {
        
if (locked == false)
{
if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
{
if (Input.touchCount > 0)
    {
        for (int i = 0; i < Input.touchCount && i < inputTouchRejected.Length; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                if (RejectInputPosition(Input.GetTouch(i).position))
                {
                    inputTouchRejected[i] = true;
                }
            }
            else if (Input.GetTouch(i).phase == TouchPhase.Ended)
            {
                inputTouchRejected[i] = false;
            }
        }
    }

// The pixel delta is added as degrees with no scale, so a 10-pixel drag to the right adds 10 to
// yaw.
if (Input.touchCount == 1 && !inputTouchRejected[0])
{
    if (Input.GetTouch(0).phase == TouchPhase.Moved)
    {
        Vector2 deltaPos = Input.GetTouch(0).deltaPosition;
        cameraRotSide += deltaPos.x;
        cameraRotUp += deltaPos.y;
    }
}
        else if(Input.touchCount == 2 && !inputTouchRejected[0] && !inputTouchRejected[1])
        {
            Touch touch0 = Input.GetTouch(0);
            Touch touch1 = Input.GetTouch(1);

            // This is the cosine of the angle between the two finger moves. Below -0.7 (about 134
            // degrees apart) the fingers are pinching and the frame zooms; otherwise it pans. A
            // finger that did not move gives a zero vector, so the dot is 0 and the frame pans.
            float touchDot = Vector3.Dot(
                touch0.deltaPosition.normalized, touch1.deltaPosition.normalized);

            if (touchDot < -0.7f)
            {
				if (useDistance)
               {
                    // zoomMag is positive when the fingers spread.
                    Vector2 touchDelta = 
                        (touch0.position - touch1.position);

                    Vector2 touch0PrevPosition = (
                        touch0.position - touch0.deltaPosition);
                    Vector2 touch1PrevPosition = (
                        touch1.position - touch1.deltaPosition);
                    Vector2 prevTouchDelta = (
                        touch0PrevPosition - touch1PrevPosition);

                    float zoomMag = (touchDelta.magnitude
                        - prevTouchDelta.magnitude);

                    // A 4-pixel spread gives a factor of 0.8 and moves closer. A spread of 20 or
                    // more gives zero or less, which the distance clamp lifts to the minimum.
                    distance *= (1 - 0.05f * zoomMag);
               }

            }
            else if (cameraPanEnabled)
            {
                //팬 (좌우 카메라 이동 처리)

                cameraPanX += (touch0.deltaPosition.x + touch1.deltaPosition.x) / 2.0f
                    * (0.002f * cam.transform.localPosition.z);

                // Both pan steps use the average finger move times the cam's negative local z, so
                // larger distances pan faster. At z -10, an average 10-pixel move changes pan by
                // -0.2 and height by +0.2.
                targetPositionY -= (touch0.deltaPosition.y + touch1.deltaPosition.y) / 2.0f
                    * (0.002f * cam.transform.localPosition.z);
                
            }
        }
} else {

	// A press in a rejected area blocks left-drag rotation until the button is released.
	if (Input.GetMouseButtonDown(0))
	{
		if (RejectInputPosition(Input.mousePosition))
		{
			inputTouchRejected[0] = true;
		}
	}
	else if (Input.GetMouseButtonUp(0))
	{
		inputTouchRejected[0] = false;
	}
	
	if (Input.GetMouseButton(0) && !inputTouchRejected[0])
    {
        cameraRotSide += Input.GetAxis("Mouse X") * 1.5f;
        cameraRotUp += -Input.GetAxis("Mouse Y") * 1.5f;
    }

	if (useDistance == true)
	{
		if (Input.GetMouseButton(1))
        {
            distance *= (1 - 0.1f * Input.GetAxis("Mouse Y"));
        }
        // A scroll axis value of 0.1 multiplies distance by 0.9. Right-drag does the same through
        // Mouse Y at a tenth of that rate.
        distance *= (1 - 1 * Input.GetAxis("Mouse ScrollWheel"));
    }
}
}
	        // Slow Lerping
        cameraRotSideCur = Mathf.LerpAngle(cameraRotSideCur, cameraRotSide, Time.deltaTime * 5);
        // Yaw uses LerpAngle to take the short way across the 0/360 wrap. At 60 frames per second
        // each frame closes about 8 percent of the gap, and a frame of 0.2 seconds or more snaps.
        cameraRotUpCur = Mathf.Lerp(cameraRotUpCur, cameraRotUp, Time.deltaTime * 5);
        transform.rotation = Quaternion.Euler(cameraRotUpCur, cameraRotSideCur, 0);
		
		distance = Mathf.Clamp(distance, minimumDistance, maximumDistance);
		float curDistance = Mathf.Lerp(-cam.transform.localPosition.z, distance, Time.deltaTime * 5);
        
		cameraPanX = Mathf.Clamp(cameraPanX, -maximumPanX, maximumPanX);
		float curCameraPanX = Mathf.Lerp(cam.transform.localPosition.x, cameraPanX, Time.deltaTime * 5);
		// Rebuilt from distance and pan only, so cam's local y becomes 0.
		cam.localPosition = -Vector3.forward * curDistance + Vector3.right * curCameraPanX;
        
		targetPositionY = Mathf.Clamp(targetPositionY, minY, maxY);
        target.position = new Vector3(0, targetPositionY, 0);

        transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 5);
    }

    /// <summary>
    /// Locking only stops input; easing toward the last goals continues.
    /// </summary>
    public void Lock()
    {
        this.locked = true;
    }

    public void UnLock()
    {
        this.locked = false;
    }
    
    /// <summary>
    /// Wraps once by 360 when beyond ±360, then clamps to the range.
    /// </summary>
    private static float ClampAngle(float angle, float min, float max) {if (angle<-360){angle += 360;}if (angle>360){angle -= 360;}return Mathf.Clamp (angle, min, max);}
    #endregion

	#region Exclusion Input
	public void AddInputExclusionRectHandler(CameraExclusionRectHandler exclusionRect)
    {
        exclusionRectHandlers.Add(exclusionRect);
    }
	
    public void RemoveInputExclusionRect(CameraExclusionRectHandler exclusionRect)
    {
        exclusionRectHandlers.Remove(exclusionRect);
    }

    public void FlushInputExclusionRect()
    {
        exclusionRectHandlers.Clear();
    }

	public void AddInputInclusionRect(Rect inclusionRect)
	{
		this.inclusionRects.Add(inclusionRect);
	}
	
	public void FlushInputInclusionRect()
	{
		this.inclusionRects.Clear();
	}
	#endregion

	#region Private Methods
	private bool RejectInputPosition(Vector2 position)
	{
		// A point must lie inside every inclusion rect, since lying outside any one of them
		// rejects it.
		if (inclusionRects.Count > 0)
		{
			foreach (Rect inclusionRect in inclusionRects)
			{
				Rect tempInclusionRect = new Rect(inclusionRect);
				// On a 1080x1920 screen, (0, 0.8, 1, 0.2) becomes x 0 to 1080 and y 1536 to 1920
				// in pixels, the same bottom-left space as touch positions.
				tempInclusionRect.x *= Screen.width;
				tempInclusionRect.y *= Screen.height;
				tempInclusionRect.width *= Screen.width;
				tempInclusionRect.height *= Screen.height;
				
				if (!tempInclusionRect.Contains(position))
				{
					return true;
				}
			}
		}
		
		if (exclusionRectHandlers.Count > 0)
		{
			foreach (CameraExclusionRectHandler rectHandler in exclusionRectHandlers)
			{
				Rect tempExclusionRect = new Rect(rectHandler.rect);
				tempExclusionRect.x *= Screen.width;
				tempExclusionRect.y *= Screen.height;
				tempExclusionRect.width *= Screen.width;
				tempExclusionRect.height *= Screen.height;
				
				if (tempExclusionRect.Contains(position))
				{
					return true;
				}
			}
		}
		
		return false;
	}
	#endregion
	
    /// <summary>
    /// Writes straight to cam, target and the pivot, so the camera jumps back without easing.
    /// </summary>
    public void Reset()
    {
        cameraRotSide = originalCameraRotSide;
        cameraRotSideCur = originalCameraRotSideCur;
        cameraRotUp = originalCameraRotUp;
        cameraRotUpCur = originalCameraRotUpCur;
        distance = originalDistance;
        cameraPanX = originalCameraPanX;
        cameraPanY = originalCameraPanY;

        cam.transform.localPosition = new Vector3(cameraPanX, cameraPanY, -distance);

        targetPositionY = originalTargetPositionY;
        target.position = new Vector3(0, originalTargetPositionY, 0);

        transform.position = target.position;
    }

    /// <summary>
    /// Restores the Cur values too, so easing resumes where it was saved. originalDistance is
    /// replaced, so a later Reset uses the loaded value.
    /// </summary>
    public void Load(ref CameraData data)
    {
        cameraRotSide = data.camera_RotSide;
        cameraRotSideCur = data.camera_RotSideCur;
        cameraRotUp = data.camera_RotUp;
        cameraRotUpCur = data.camera_RotUpCur;
        distance = data.camera_distance;
        originalDistance = data.camera_originDistance;
        cameraPanX = data.camera_PanX;
        cameraPanY = data.camera_PanY;

        cam.transform.localPosition = new Vector3(cameraPanX, cameraPanY, -distance);

        targetPositionY = data.target_PositionY;
        target.position = new Vector3(0, targetPositionY, 0);

        transform.position = target.position;

    }

    public void Save(ref CameraData data)
    {
        data.camera_RotSide = cameraRotSide;
        data.camera_RotSideCur = cameraRotSideCur;
        data.camera_RotUp = cameraRotUp;
        data.camera_RotUpCur = cameraRotUpCur;
        data.camera_distance = distance;
        data.camera_originDistance = originalDistance;
        // Pan is read from cam's eased position, not the cameraPanX goal.
        data.camera_PanX = cam.transform.localPosition.x;
        data.camera_PanY = cam.transform.localPosition.y;
        data.target_PositionY = targetPositionY;
    }

    /// <summary>
    /// Only the two-finger pan branch checks this; pinch zoom still runs.
    /// </summary>
    public void DisableCameraPan()
    {
        cameraPanEnabled = false;
    }

    public void EnableCameraPan()
    {
        cameraPanEnabled = true;
    }
}
