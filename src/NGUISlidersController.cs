/*
 * Static SlidersHolder shares a name-to-slider map filled by NGUISlider2Percent and a flag that
 * blocks its forwarding; the controller's private methods set a slider by name or set that flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class SlidersHolder
{
    public static bool lockSliders = false;
    public static Dictionary<string, UISlider> slidersList = new Dictionary<string, UISlider>();

}
public class NGUISlidersController : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    private void SetValue(ArrayList input)
    {
        if (input.Count != 2) return;
        // An unknown name throws KeyNotFoundException.
        SlidersHolder.slidersList[(string)input[0]].sliderValue = (float)input[1];
    }

    private void SetSliderslock(bool state)
    {
        SlidersHolder.lockSliders = state;
    }
}
