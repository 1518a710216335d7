/*
 * Sets UIGrid cells to the target panel's clip size plus margin at start and whenever update is
 * set; a 300x200 clip with margin (10,0) gives 310x200 cells.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIGrid))]
public class UIGridFromPanel : MonoBehaviour {
	private UIGrid grid;
	public UIPanel targetPanel;
	public bool update = false;
    public Vector2 margin = Vector2.zero;
	private void Start() {
        UpdateSizes();
	}

	private void UpdateSizes() {
		grid = GetComponent<UIGrid>();
		grid.cellWidth = targetPanel.clipRange.z + margin.x;
		grid.cellHeight = targetPanel.clipRange.w + margin.y;
		grid.Reposition();
    }

	private void Update() {
		if (update) {
			update = false;
			UpdateSizes();
        }
	}
}
