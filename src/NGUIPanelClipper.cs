/*
 * Each frame, in edit mode too, sets the attached UIPanel's clip width and height to the target
 * widget's local X and Y scale and leaves the clip centre alone; with no widget it does nothing.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class NGUIPanelClipper : MonoBehaviour
{
    public UIWidget targetWidget;
    private UIPanel thisPanel;
    private Vector4 tmpVector = Vector4.zero;
	
	// Use this for initialization
	void Start ()
	{
        thisPanel = GetComponent<UIPanel>();
    }
	
	// Update is called once per frame
	void Update ()
	{
        if (targetWidget == null) return;

        tmpVector = thisPanel.clipRange;

        tmpVector.z = targetWidget.transform.localScale.x;
        tmpVector.w = targetWidget.transform.localScale.y;
        
        thisPanel.clipRange = tmpVector;
    }
}
