/*
 * Registers the slider under targetName in SlidersHolder. Unless liteVersionLock is set, each
 * value change shows as a whole percent in targetLabel and is forwarded as name and value to
 * targetMorpher's OnValueChange, except while SlidersHolder.lockSliders is set.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof(UISlider))]
public class NGUISlider2Percent : MonoBehaviour
{
    public UILabel targetLabel;
    public GameObject targetMorpher;
    public string targetName;
    public bool liteVersionLock;
    // Initialization
    void Start()
    {
        if (targetLabel == null || targetMorpher == null || targetName == null)
        {
            enabled = false;
            return;
        }
        UISlider s = gameObject.GetComponent<UISlider>();
        // Add throws if another slider already registered this name.
        SlidersHolder.slidersList.Add(targetName, s);
        if (!liteVersionLock)
        {
            s.onValueChange += UpdateValue;
        }
    }

    //Event function
    private void UpdateValue(float val)
    {
        // Updates label and send info to morphing script. Seemless to morpher

        targetLabel.text = Mathf.RoundToInt(val * 100).ToString() + "%";
        // Two items, name then float, the same shape SetValue in NGUISlidersController reads.
        ArrayList message = new ArrayList();
        message.Add(targetName);
        message.Add(val);
        // If sliders sets externally - lock from overwork
        if (!SlidersHolder.lockSliders)
        {
            targetMorpher.SendMessage("OnValueChange", message, SendMessageOptions.DontRequireReceiver);
        }
    }

}
