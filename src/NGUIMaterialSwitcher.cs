using UnityEngine;

/// <summary>
/// Each click swaps every listed renderer between the two materials; isColor gives the current
/// state.
/// </summary>
public class NGUIMaterialSwitcher : MonoBehaviour {
    public Renderer[] objectsList;
    public Material colorMat;
    public Material shadedMat;
	public bool isColor = true;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    private void OnClick()
    {

        isColor = !isColor;

        foreach (Renderer ro in objectsList)
        {
            // Assigning .material gives each renderer its own material instance.
            ro.material = isColor ? colorMat : shadedMat;
        }
    }
}
