using UnityEngine;

/// <summary>
/// Plain helper, not a MonoBehaviour: its owner must call Start once before any Get*Rect, and
/// Update every frame, or sizes stay at their 1x defaults and controls never hide.
/// </summary>
public class UIElements {
    private float widthPlus;
    private float controlHideSpeed;
    private float controlRevealSpeed;
    private float controlHideDistance;
    private float goalControlHideDistance;
    private float controlHidingTimer;
    private float buttonWidth =80f;
    private float buttonHeight = 50f;
    private float arrowWidth = 38f;
    private float arrowHeight = 101f;
    private float spacing = 1f;
    private float controlHideOffset = 120f;
    private float doubleRatio = 1f;

    // time for control to hide after inactivity
    private static float TimeForControlToHide = 5f;

    /// <summary>
    /// Picks a scale factor from the exact screen width; any width other than 320, 640 or 960 gets
    /// 1.5. Example: width 960 gives buttons of 160x100.
    /// </summary>
    public void Start() {
        //Screen width choose itself on mobile devices but on standalone and webplayer we need to specify it
        if(Screen.width == 640f || Screen.width == 960f) {
            doubleRatio = 2f;
        }
        else if(Screen.width == 320f) {
            doubleRatio = 1f;
        }
        else {
            doubleRatio = 1.5f;
        }
        // Hide and reveal speeds are derived from the scaled offset so a full slide takes about
        // 0.33 s at any scale, e.g. 240 / 0.33 is about 727 units per second at 2x.
        controlHideOffset = controlHideOffset * doubleRatio;
        controlHideSpeed = controlHideOffset / 0.33f;
        controlRevealSpeed = controlHideOffset / 0.33f;
        buttonWidth = buttonWidth * doubleRatio;
        buttonHeight = buttonHeight * doubleRatio;
        arrowWidth = arrowWidth * doubleRatio;
        arrowHeight = arrowHeight * doubleRatio;
        spacing = spacing * doubleRatio;
        // Step between adjacent top buttons; Reset and Light are each one step right of the
        // previous button.
        widthPlus = buttonWidth + spacing;
    }
	
    public void Update() {
        ControlHidingUpdate();
    }
	
    ///<summary>
    ///AltUI: Control Hiding updates.
    ///Used to hide lower and upper options After inactivity time
    ///</summary>
    private void ControlHidingUpdate() 
    {
        // The timer grows only while nothing is pressed and is zeroed at the end of any frame with
        // input, so a press always starts the reveal.
        if (!Input.anyKey)
        {
            controlHidingTimer += Time.deltaTime;
        }
        if (controlHidingTimer >= TimeForControlToHide) {// Hides after /f seconds inactivity
            if (goalControlHideDistance < controlHideOffset) {
                // Can overshoot controlHideOffset by one frame's step; the hidden position is only
                // approximately the offset.
                goalControlHideDistance = goalControlHideDistance + controlHideSpeed * UnityEngine.Time.deltaTime;
            }
        } else {
            if (goalControlHideDistance > 0) {
                goalControlHideDistance = goalControlHideDistance - controlRevealSpeed * UnityEngine.Time.deltaTime;
                // Clamped so the reveal ends exactly at zero.
                if (goalControlHideDistance < 0)
                    goalControlHideDistance = 0;
            }
        }
        // With a factor of 150, deltaTime above about 0.0067 s makes the Lerp reach the goal in
        // one frame, so smoothing only shows at high frame rates.
        controlHideDistance = Mathf.Lerp(controlHideDistance, goalControlHideDistance, Time.deltaTime * 150f);
        if (Input.anyKey)
        {
            controlHidingTimer = 0;
        }
    }

    //Lite Version specific Rects from here
    #region Lite version Methods
    
    ///<summary>
    ///AltUI: Sets Camera Button arrowLeft (previous) position and size
    ///</summary>
    public Rect GetArrowLeftRect() {
        float x = 0f;
        float y = 0f;
        // Centres three buttons and places the left arrow one arrow width plus spacing left of
        // them.
        x = (Screen.width - (3f * buttonWidth + 2f * spacing)) / 2f - (arrowWidth + spacing);
        // On a screen exactly 480 units wide at the current ratio the arrow is pinned to the left
        // edge instead.
        if(Screen.width == 480f * doubleRatio)
            x = 0;
        // Adding the hide distance pushes the row down off screen as controls hide.
        y = Screen.height - arrowHeight + controlHideDistance;
        return new Rect(x, y, arrowWidth, arrowHeight);
    }
    ///<summary>
    ///AltUI: Sets Camera Button arrowRight (next) position and size
    ///</summary>
    public Rect GetArrowRightRect() {
        float x = 0f;
        float y = GetArrowLeftRect().y;
        // The right arrow follows the Light button, the third button in the row.
        x = GetLightButtonRect().x + GetLightButtonRect().width + spacing;
        return new Rect(x, y, arrowWidth, arrowHeight);
    }
    ///<summary>
    ///AltUI: Sets Camera Button dot position and size
    ///</summary>
    public Rect GetDotRect(int count, int dot) {
        float width = 8f * doubleRatio;
        float height = 8f * doubleRatio;
        // The spacing term is multiplied by the ratio twice: at 2x each dot step is (16 + 2) * 2 =
        // 36 units.
        float x = (Screen.width - (count * (width + 2f) * doubleRatio)) / 2f + dot * (width + 2f) * doubleRatio;
        float y = GetArrowLeftRect().y - 15f * doubleRatio;
        return new Rect(x, y, width, height);
    }

    ///<summary>
    ///AltUI: Sets Left Panel Button (camera/layer/silhouette) position and size
    ///</summary>
    public Rect GetLeftPanelButtonRect(int slot)
    {
        
        float width = 38f*doubleRatio;
        float height = 53f*doubleRatio;
        float x = 0;
        // The left panel slides out to the left as the hide distance grows.
        x -= controlHideDistance;
        // Slot 0 sits four button heights above the bottom arrow row; slots count downward toward
        // it.
        float y = Screen.height - arrowHeight - 4 * (height + spacing) + slot * (height + spacing);
        return new Rect(x, y, width, height);
    }
    ///<summary>
    ///AltUI: Sets Left Panel null Button (first slot) position and size
    ///</summary>
    public Rect GetLayerButtonRect(int layer) {
        return GetLeftPanelButtonRect(layer);
    }
    ///<summary>
    ///AltUI: Sets Left Panel Silhouette Button (fourth slot) position and size
    ///</summary>
    public Rect GetSilouhetteButtonRect() {
        return GetLeftPanelButtonRect(3);
    }
    ///<summary>
    ///AltUI: Sets Right Panel Button (Camera/Layers/8*images/Help?) position and size
    ///</summary>
    public Rect GetRightPanelButtonRect(int slot)
    {
        float width = 42f * doubleRatio;
        float height = 42f * doubleRatio;
        // Adding the hide distance slides the right panel off the right edge.
        float x = Screen.width - width + controlHideDistance - 5f * doubleRatio;
        float y = slot * (height + spacing) + 5f * doubleRatio;
        return new Rect(x, y, width, height);
    }
    ///<summary>
    ///AltUI: Sets Left Panel Background position and size
    ///</summary>
    public Rect GetLeftPanelRect() 
    {
        Rect rect = GetLeftPanelButtonRect(0);
        rect.y = arrowHeight + spacing;
        // Four buttons tall with three gaps between them.
        rect.height = rect.height * 4 + 3 * spacing;
        return rect;
    }
    ///<summary>
    ///AltUI: Sets Camera Button (names from string set) position and size
    ///</summary>
    public Rect GetCameraButtonRect(int slot) {
        Rect rect = new Rect(GetArrowLeftRect());
        rect.x = rect.x + rect.width + spacing + (spacing + buttonWidth) * slot;
        // Camera buttons sit one button height plus spacing below the arrow's top edge.
        rect.y = rect.y + buttonHeight + spacing;
        rect.width = buttonWidth;
        rect.height = buttonHeight;
        return rect;
    }
    ///<summary>
    ///AltUI: Sets Bottom Panel (background for Camera4/Next/Previous/Light buttons) position and size
    ///</summary>
    public Rect GetBottomMenuRect() {
        Rect arrowLeft = GetArrowLeftRect();
        Rect arrowRight = GetArrowRightRect();
        float x = arrowLeft.x;
        float y = 0;
        float width = arrowRight.x + arrowRight.width - arrowLeft.x;
        float height = arrowLeft.height - controlHideDistance;
        // Height is clamped at zero once the hide distance exceeds the arrow height.
        if (height < 0) {
            height = 0;
        }
        return new Rect(x, y, width, height);
    }
    ///<summary>
    ///AltUI: Sets Top Panel Button (next) position and size
    ///</summary>
    public Rect GetGridButtonRect() {
        Rect rect = new Rect(GetArrowLeftRect());
        rect.x = rect.x + rect.width + spacing;
        rect.width = buttonWidth;
        rect.height = buttonHeight;
        return rect;
    }
    ///<summary>
    ///AltUI: Sets Top Panel Button (reset) position and size
    ///</summary>
    public Rect GetResetButtonRect() {
        Rect rect = new Rect(GetGridButtonRect());
        rect.x = rect.x + widthPlus;
        return rect;
    }
    ///<summary>
    ///AltUI: Sets Top Panel Button (help) position and size
    ///</summary>
    public Rect GetHelpButtonRect() 
    {
        return GetRightPanelButtonRect(0);
    }
    ///<summary>
    ///AltUI: Sets Top Panel Button (light help) position and size
    ///</summary>
    public Rect GetLightButtonRect() {
        Rect rect = new Rect(GetResetButtonRect());
        rect.x = rect.x + widthPlus;
        return rect;
    }
    #endregion
    //End of Lite version rects
    
    #region Female-specific Rect methods
    ///<summary>
    ///AltUI: Sets Preview Panel Background position and size
    ///</summary>
    public Rect GetFemalePreviewPanelRect() {
        float width = 250f * doubleRatio;
        float height = 320f * doubleRatio;
        // Centred on screen; the close button is placed from this rect.
        float x = (Screen.width - width) / 2f;
        float y = (Screen.height - height) / 2f;
        return new Rect(x, y, width, height);
    }
    ///<summary>
    ///AltUI: Sets Preview Panel Close Button position and size
    ///</summary>
    public Rect GetCloseFemalePreviewButtonRect() {
        float width = 29f * doubleRatio;
        float height = 29f * doubleRatio;
        Rect rect = GetFemalePreviewPanelRect();
        // Centres the close button on the panel's top-right corner, half of it outside.
        rect.x = rect.x + rect.width - width / 2f;
        rect.y = rect.y - height / 2f;
        rect.width = width;
        rect.height = height;
        return rect;
    }
    #endregion //Female-specific Rects end
}
