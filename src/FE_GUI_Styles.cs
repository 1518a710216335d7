/*
 * Holds the styles, icons and numeric settings for an on-screen morph editor: slider panel and
 * wheel, bottom buttons and scroller, emotion and viseme preset buttons, and swipe zones.
 */
using System;
using UnityEngine;

[Serializable]
public class FE_GUI_Styles : MonoBehaviour
{
	public int screenPadding;

	public int morphSlidersMax;

	public GUIStyle morphSlidersBG;

	public GUIStyle morphSlider;

	public GUIStyle morphSliderThumb;

	public GUIStyle morphSliderValue;

	public GUIStyle morphSliderName;

	public int morphSliderSpace;

	public GUIStyle morphSliderScrollBarThumb;

	public Texture2D morphSlidersScrollBarImg;

	public GUIStyle morphSlidersWheel;

	public GUIStyle morphSlidersWheelMark;

	public int marksOnWheel;

	public GUIStyle bottomButtonsBox;

	public GUIStyle materialSwitchButton;

	public Texture2D dividerIcon;

	public Texture2D infoIcon;

	public Texture2D resetIcon;

	public Texture2D weightsIcon;

	public Texture2D basicMatIcon;

	public Texture2D skinMatIcon;

	public GUIStyle emotionsPresetsSelected;

	public GUIStyle emotionsPresetsUnselected;

	public GUIStyle visemesPresetsSelected;

	public GUIStyle visemesPresetsUnselected;

	public GUIStyle presetButtons;

	public GUIStyle bottomScrollButtons;

	public Texture2D bottomScrollLeft;

	public Texture2D bottomScrollRight;

	public GUIStyle bottomScrollBar;

	public int swipeZonesTreshold;

	/// <summary>
	/// These defaults hold for newly added components; values serialized in a scene or prefab
	/// replace them once Unity deserializes the object.
	/// </summary>
	public FE_GUI_Styles()
	{
		this.screenPadding = 2;
		this.morphSlidersMax = 6;
		this.morphSliderSpace = 30;
		this.marksOnWheel = 15;
		this.swipeZonesTreshold = 20;
	}
}
