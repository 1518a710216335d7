using UnityEngine;

/// <summary>
/// This script can be used to stretch a sprite (background) based on the size of its container.
/// </summary>

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Stretch_Custom")]
public class UIStretch_Custom : MonoBehaviour
{
	/// <summary>
	/// BasedOnHeight scales both axes from the container height.
	/// </summary>
	public enum Style
	{
		None,
		Horizontal,
		Vertical,
		Both,
        BasedOnHeight,
	}

	/// <summary>
	/// Camera used to determine the anchor bounds.
	/// </summary>

	public Camera uiCamera;
    public UIWidget widgetContainer;
    public UIPanel panelContainer;

	/// <summary>
	/// Stretch style.
	/// </summary>
	public Style style = Style.None;
    private UISprite sprite;
    public bool keepRatio = false;
    public bool recalculateRatio = false;
    public Vector2 relativeSize = Vector2.one;
    private float ratio = 1f;
	/// <summary>
	/// Additional margin to be added to the bounds. X = left and right, Y = bottom and top, relative to uiCamera or virtual screen size.
	/// </summary>

	public Vector2 margin = Vector2.zero;

	/// <summary>
	/// Whether to take the UIRoot's pixelSizeAdjustment into consideration (CameraUI only).
	/// </summary>

	public bool sizeAdjustment = true;

	// Cached as an optimization
	private Transform mTrans;
	private UIRoot mRoot;
	private Animation mAnim;

    /// <summary>
    /// Cached so Update can skip scaling while an animation plays.
    /// </summary>
    private void Awake() 
    {
        mAnim = animation;
    }
	private void Start ()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        GetRatio();
	}
    /// <summary>
    /// Width to height ratio of the sprite's outer pixel area in the atlas; without a texture it
    /// falls back to 1.
    /// </summary>
    private void GetRatio()
    {
        sprite = gameObject.GetComponent<UISprite>();
        Texture tex = sprite.mainTexture;
        if (tex != null)
        {
            Rect outer = NGUIMath.ConvertToPixels(sprite.outerUV, tex.width, tex.height, true);
            float pix = sprite.atlas.pixelSize;
            float w = Mathf.RoundToInt(outer.width * pix);
            float h = Mathf.RoundToInt(outer.height * pix);
            ratio = w / h;
        }
        else ratio = 1f;
    }
	private void Update()
	{
		// Animations must take priority
		if (mAnim != null && mAnim.isPlaying) return;

		// Only continue to update the scale if a style is set
        if (style != Style.None)
		{
			if (mTrans == null) mTrans = transform;
			
			Rect bounds;

            // Choose the relative size
            
            bounds = new Rect();
            
            // Containers are tried in order panel, widget, camera; with none the scale is left as
            // is.
            if (panelContainer!=null)
            {
                if (panelContainer.clipping==UIDrawCall.Clipping.None)
                {
                    // An unclipped panel is treated as the whole screen centred on the origin.
                    bounds.xMin = -Screen.width * 0.5f;
                    bounds.yMin = -Screen.height * 0.5f;
                    bounds.xMax = -bounds.xMin;
                    bounds.yMax = -bounds.yMin;
                }
                else
                {
                    Vector4 clipR = panelContainer.clipRange;
                    // clipRange holds the centre in x and y and the size in z and w.
                    bounds.x = clipR.x - clipR.z * 0.5f;
                    bounds.y = clipR.y - clipR.w * 0.5f;
                    bounds.width = clipR.z;
                    bounds.height = clipR.w;
                }
            }
            else if (widgetContainer!=null)
            {
                Transform widgT = this.widgetContainer.cachedTransform;
                Vector3 wScale = widgT.localScale;
                Vector3 wPosition = widgT.localPosition;
                Vector3 widgetSize = widgetContainer.relativeSize;
                Vector3 posOffset = widgetContainer.pivotOffset;
                
                // Moves the pivot offset so bounds.y refers to the widget's bottom edge.
                posOffset.y -= 1f;
                posOffset.x *= widgetContainer.relativeSize.x * wScale.x;
                posOffset.y *= widgetContainer.relativeSize.y * wScale.y;
                
                bounds.x = wPosition.x + posOffset.x;
                bounds.y = wPosition.y + posOffset.y;
                bounds.width = widgetSize.x * wScale.x;
                bounds.height = widgetSize.y * wScale.y;
            }
            else if (uiCamera!=null)
            {
                bounds = uiCamera.pixelRect;
            }
            else return;

			float lw = bounds.width;
			float lh = bounds.height;

			float pixelAdjustment = (mRoot != null) ? mRoot.pixelSizeAdjustment : 1f;
			
			// Take the root's scaling into consideration
			if (sizeAdjustment && (pixelAdjustment != 1f) && (lh > 1f))
			{
				// Converts the size into the root's virtual units.
				float scale = mRoot.activeHeight / lh;
				lw *= scale;
				lh *= scale;
			}
			
			// Adjust the bounds of the anchor
			lw -= margin.x*2f;
			// Margin is taken off both sides of each axis.
			lh -= margin.y*2f;
			
			// Calculate the new scale
            Vector3 scale2 = mTrans.localScale;
			
			// With keepRatio one axis follows the other through the sprite ratio, e.g. width 300
			// and ratio 1.5 give height 200.
			if (keepRatio) 
			{
                if (style == Style.Both || style == Style.Horizontal)
				{
                    scale2.x = relativeSize.x * lw;
                    // Height uses relativeSize.x, matching the width, so the ratio is kept.
                    scale2.y = relativeSize.x * lw / ratio;
				}
			    if (style == Style.BasedOnHeight || style == Style.Vertical)	
			    {
                    scale2.x = relativeSize.x *  lh * ratio;
				    scale2.y = relativeSize.y * lh;
			    }
			}
			else if (style == Style.BasedOnHeight)
			{
				// Without keepRatio both axes take their size from the height alone.
				scale2.x = relativeSize.x * lh;
                scale2.y = relativeSize.y * lh;
			}
			else
			{
                if (style == Style.Both || style == Style.Horizontal)
				{
                    scale2.x = relativeSize.x * lw;
				}
                if (style == Style.Both || style == Style.Vertical)
				{
				    scale2.y = relativeSize.y * lh;
				}
			}

			// Assigned only on change to avoid touching the transform every frame.
			if (mTrans.localScale != scale2) 
		    {
                mTrans.localScale = scale2;
		    }
		    if (recalculateRatio) 
		    {
		        GetRatio();
		        // One-shot: cleared after one recalculation.
		        recalculateRatio = false;
		    }
        }
	}
}
