/*
 * Sizes the attached panel's clip area from the camera drawing its layer, at start and whenever
 * update is set, and fits a BoxCollider on the object to that size.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class UIPanelsCameraClipper : MonoBehaviour {
	
	public enum Style {
		BasedOnHeight,
		Both,
	}
	
	public Style style;
	
	public bool update = false;
	
	private void Start() {
		UpdateRange();
	}
	
	private void UpdateRange() {
		UIPanel uiPanel = GetComponent<UIPanel>();
		Vector4 clipRange = uiPanel.clipRange;
		Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		
		if (style == Style.Both) {
			clipRange.z = camera.pixelWidth;
			clipRange.w = camera.pixelHeight;
			uiPanel.clipRange = clipRange;
		}
		else if (style == Style.BasedOnHeight) {
			// BasedOnHeight keeps the UIRoot manual height and follows the camera aspect: 768 on a
			// 1280x720 camera gives a width of 768*1280/720, about 1365.3.
			clipRange.z = ((float)root.manualHeight * (float)camera.pixelWidth / (float)camera.pixelHeight);
			clipRange.w = root.manualHeight;
			uiPanel.clipRange = clipRange;
        }
		// Only the box's X and Y follow the clip size; its Z is kept.
		if (collider != null && collider.GetType() == typeof(BoxCollider)) {
			BoxCollider col = collider as BoxCollider;
			Vector3 size = col.size;
			size.x = uiPanel.clipRange.z;
			size.y = uiPanel.clipRange.w;
			col.size = size;
        }
	}
	
	private void Update() {
		if (update) {
			update = false;
			UpdateRange();
		}
	}
}
