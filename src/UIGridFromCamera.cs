/*
 * Makes each UIGrid cell the pixel size of the camera drawing this layer, at start and once each
 * time update is ticked, then flags the grid to reposition.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
[ExecuteInEditMode]
public class UIGridFromCamera : MonoBehaviour {
	private UIGrid grid;
	public bool update = false;
	private void Start() {
        UpdateSizes();
	}
	private void UpdateSizes() {
		grid = GetComponent<UIGrid>();
		Camera camera = NGUITools.FindCameraForLayer(gameObject.layer);
		grid.cellWidth = camera.pixelWidth;
		grid.cellHeight = camera.pixelHeight;
        grid.repositionNow = true;
	}
	private void Update() {
        if (update) {
            update = false;
            UpdateSizes();
        }
	}
}
