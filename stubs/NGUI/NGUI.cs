// Stand-in for the NGUI 2 UI kit (not the real library), written from what the game's scripts call: sliders,
// labels, scroll bars, panels, widgets, sprites, grids, the UI root and the NGUITools/NGUIMath helpers.
// Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Vector2 relativeSize = Vector2.one;
	public Vector2 pivotOffset = Vector2.zero;
	public Transform cachedTransform { get { return transform; } }
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
	public float pixelSize = 1f;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public Texture mainTexture;
	/// <summary>The sprite's outer rect in the atlas, in UV (0..1) units.</summary>
	public Rect outerUV = new Rect(0, 0, 1, 1);
}

/// <summary>Value 0..1; any change calls onValueChange.</summary>
public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);
	public OnValueChange onValueChange;
	float value = 1f;

	public float sliderValue
	{
		get { return value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (this.value == v) return;
			this.value = v;
			if (onValueChange != null) onValueChange(v);
		}
	}
}

public class UIScrollBar : MonoBehaviour
{
	float value;
	public float scrollValue { get { return value; } set { this.value = Mathf.Clamp01(value); } }
}

public class UIDrawCall
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
	/// <summary>Centre in x and y, size in z and w.</summary>
	public Vector4 clipRange = Vector4.zero;
}

/// <summary>Lays its active children out in rows of cells.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(cellWidth * x, -cellHeight * y, child.localPosition.z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

/// <summary>The UI's virtual height: manualHeight pixels tall whatever the screen.</summary>
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
	public int activeHeight { get { return manualHeight; } }
	public float pixelSizeAdjustment { get { return (float)activeHeight / Screen.height; } }
}

public static class NGUITools
{
	/// <summary>The first enabled camera that draws the layer.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera cam = (Camera)o;
			if (cam.enabled && (cam.cullingMask & (1 << layer)) != 0) return cam;
		}
		return null;
	}

	/// <summary>The component on the object or the nearest parent that has it.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T found = t.gameObject.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}
}

public static class NGUIMath
{
	/// <summary>UV rect to pixel rect of a width x height texture, rounded to whole pixels when asked.</summary>
	public static Rect ConvertToPixels(Rect rect, int width, int height, bool round)
	{
		Rect r = new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
		if (round) r = new Rect(Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.y), Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height));
		return r;
	}
}
