using UnityEngine;

/// <summary>
/// Light mode overlay, on "Interface" beside LightUI. It fades in over the viewer while light mode is on, frames
/// the light camera's view and has a close button that raises CloseEvent.
/// </summary>
public class LightModeOverlay : MonoBehaviour {

	public enum AnimationDirection {FadeIn, FadeOut};

	public delegate void LightModeOverlayEventHandler(object sender);
	public static event LightModeOverlayEventHandler CloseEvent;

	private float fadeDuration = 0.3f;
	private float alpha;
	private AnimationDirection direction = AnimationDirection.FadeOut;

	// Viewport rects of the overlay's cameras in screen fractions, origin bottom left: 0 the model view,
	// 1 the light view.
	private Rect[] cameraRects = { new Rect(0f, 0f, 1f, 1f), new Rect(0.55f, 0.5f, 0.4f, 0.4f) };

	public void StartAnimation(AnimationDirection animationDirection) {
		direction = animationDirection;
	}

	public Rect GetCameraRect(int index) {
		return cameraRects[index];
	}

	void Update () {
		float step = Time.deltaTime / fadeDuration;
		alpha = Mathf.Clamp01(alpha + (direction == AnimationDirection.FadeIn ? step : -step));
	}

	void OnGUI () {
		if (alpha <= 0)
			return;
		Color c = GUI.color;
		c.a = alpha;
		GUI.color = c;

		// The light camera's frame in GUI coordinates (origin top left).
		Rect r = GetCameraRect(1);
		Rect frame = new Rect(r.x * Screen.width, (1f - r.y - r.height) * Screen.height, r.width * Screen.width, r.height * Screen.height);
		GUI.Box(frame, "Light", GUI.skin.box);

		// Only a fading-in or shown overlay can be closed.
		if (GUI.Button(new Rect(frame.xMax - 42f, frame.y, 42f, 42f), "X") && direction == AnimationDirection.FadeIn) {
			CloseEvent(this);
		}
	}
}
