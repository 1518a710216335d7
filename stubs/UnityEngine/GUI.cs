// Stand-in for Unity's immediate-mode GUI (not the real engine). Nothing is drawn: each control answers the
// mouse the host set (a button is clicked when the press began and the release ends inside it), and the last
// OnGUI pass is kept in Host.Drawn so a run can read the screen. Coordinates are GUI ones (top-left origin)
// through BeginGroup offsets and GUI.matrix.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextClipping { Overflow, Clip }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	/// <summary>One control of the last GUI pass: its kind, its screen rect in GUI coordinates, its text and texture name.</summary>
	public class GUIItem
	{
		public string kind, text, texture;
		public Rect rect;
		public float alpha;
		public override string ToString() { return kind + " " + rect + " " + (text ?? "") + " " + (texture ?? ""); }
	}

	[Serializable]
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }
	}

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public RectOffset margin = new RectOffset(), padding = new RectOffset();
		public float fixedWidth, fixedHeight;
		public TextAnchor alignment;
		public TextClipping clipping;
		public bool stretchWidth = true, stretchHeight;

		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			name = other.name; alignment = other.alignment; clipping = other.clipping;
			normal = new GUIStyleState { background = other.normal.background, textColor = other.normal.textColor };
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}
	}

	public class GUISkin : Object
	{
		/// <summary>
		/// Unity's default skin comes with its built-in styles; here each style is a blank GUIStyle
		/// with no name, background or fixed size.
		/// </summary>
		public GUIStyle label = new GUIStyle(), button = new GUIStyle(), box = new GUIStyle();
	}

	public class GUI
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static GUISkin skin = new GUISkin();
		static List<GUIItem> drawn = new List<GUIItem>();
		static readonly Stack<Rect> groups = new Stack<Rect>();
		static Rect group;

		protected GUI() { }

		internal static void BeginFrame() { drawn = new List<GUIItem>(); }
		internal static void BeginScript() { matrix = Matrix4x4.identity; color = Color.white; groups.Clear(); group = new Rect(); }
		internal static List<GUIItem> EndFrame() { return drawn; }

		/// <summary>A screen point (bottom-left origin) in the current group's GUI coordinates, before the group's clip.</summary>
		static Vector2 Local(Vector2 screen)
		{
			Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(screen.x, Screen.height - screen.y, 0));
			return new Vector2(p.x - group.x, p.y - group.y);
		}

		static bool Inside(Rect r, Vector2 screen)
		{
			Vector2 p = Local(screen);
			return r.Contains(p) && (groups.Count == 0 || (p.x >= 0 && p.y >= 0 && p.x < group.width && p.y < group.height));
		}

		static bool Pressed(Rect r) { return Input.pressed && Inside(r, Input.pressPosition); }

		static void Record(string kind, Rect r, string text, Texture texture)
		{
			Vector3 a = matrix.MultiplyPoint(new Vector3(r.x + group.x, r.y + group.y, 0));
			Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax + group.x, r.yMax + group.y, 0));
			drawn.Add(new GUIItem
			{
				kind = kind, text = text, texture = texture == null ? null : texture.name, alpha = color.a,
				rect = new Rect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Abs(b.x - a.x), Math.Abs(b.y - a.y))
			});
		}

		static bool Click(Rect r) { return Input.GetMouseButtonUp(0) && Inside(r, Input.mousePosition) && Pressed(r); }

		public static bool Button(Rect position, Texture image, GUIStyle style) { Record("Button", position, null, image); return Click(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { Record("Button", position, text, null); return Click(position); }
		public static bool Button(Rect position, string text) { return Button(position, text, skin.button); }

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			Record("RepeatButton", position, text, style == null ? null : style.normal.background);
			return Input.GetMouseButton(0) && Inside(position, Input.mousePosition) && Pressed(position);
		}

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		/// <summary>
		/// The style is ignored here, unlike Unity, where it sets the label's look; only the rect
		/// and text are recorded.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, null, image); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record("Texture", position, null, image); }
		/// <summary>
		/// The scale mode, alpha blending and aspect are ignored here. Unity uses them to fit the
		/// image, but this stub only records the rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Record("Texture", position, null, image); }

		static float Slide(Rect r, float value, float start, float end, bool vertical)
		{
			if (Input.GetMouseButton(0) && Pressed(r))
			{
				Vector2 p = Local(Input.mousePosition);
				float t = vertical ? (p.y - r.y) / r.height : (p.x - r.x) / r.width;
				value = start + (end - start) * Mathf.Clamp01(t);
			}
			Record(vertical ? "VerticalSlider" : "HorizontalSlider", r, value.ToString("0.###"), null);
			return value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return Slide(position, value, leftValue, rightValue, false); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return Slide(position, value, leftValue, rightValue, false); }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb) { return Slide(position, value, topValue, bottomValue, true); }

		/// <summary>Cells of equal width; a click on one selects it.</summary>
		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			float w = position.width / Math.Max(1, texts.Length);
			for (int i = 0; i < texts.Length; i++)
			{
				Rect cell = new Rect(position.x + i * w, position.y, w, position.height);
				Record(i == selected ? "Toolbar*" : "Toolbar", cell, texts[i], null);
				if (Click(cell)) selected = i;
			}
			return selected;
		}

		public static void BeginGroup(Rect position) { BeginGroup(position, null); }
		public static void BeginGroup(Rect position, GUIStyle style)
		{
			groups.Push(group);
			group = new Rect(group.x + position.x, group.y + position.y, position.width, position.height);
		}
		public static void EndGroup() { group = groups.Pop(); }
	}

	public static class GUIUtility
	{
		static Matrix4x4 Around(Vector2 pivot, Matrix4x4 m)
		{
			return Matrix4x4.TRS(pivot, Quaternion.identity, Vector3.one) * m * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			GUI.matrix = Around(pivotPoint, Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale.x, scale.y, 1)));
		}
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Around(pivotPoint, Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, angle), Vector3.one));
		}
	}

	public static class GUILayout
	{
		/// <summary>
		/// Unity's GUILayout places the label in the automatic layout. This stub records it with an
		/// empty rect at the origin, so it cannot be found by position.
		/// </summary>
		public static void Label(string text) { GUI.Label(new Rect(0, 0, 0, 0), text); }
	}
}
