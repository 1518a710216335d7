using UnityEngine;

/// <summary>
/// Sreen orientation on load.
/// </summary>
public class SreenOrientationOnLoad : MonoBehaviour
{
    /// <summary>
    /// AutoRotation lets the device rotate freely.
    /// </summary>
    public ScreenOrientation targetOrientation = ScreenOrientation.AutoRotation;
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        Screen.orientation = targetOrientation;
    }
}
