using UnityEngine;

/// <summary>
/// Forces the scroll bar to resetValue at start and once more on the first frame, then turns itself
/// off.
/// </summary>
[RequireComponent(typeof(UIScrollBar))]
public class NGUIScrollBarInstantReset : MonoBehaviour
{
    public float resetValue;
    private UIScrollBar scrollBar;
    private bool firstUpdate = true;
	
	void Start ()
	{
        scrollBar = GetComponent<UIScrollBar>();
        // Reset at the beggining
        scrollBar.scrollValue = Mathf.Clamp01(resetValue);
	}

	// Update is called once per frame
	void Update ()
	{
        // Reset at the first update
        if (firstUpdate)
        {
            // Repeated on the first frame in case something set the value again after Start.
            scrollBar.scrollValue = Mathf.Clamp01(resetValue);
            firstUpdate = false;
            enabled = false;
        }
	}
}
