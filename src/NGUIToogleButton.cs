using UnityEngine;

/// <summary>
/// Shows items1 and hides items2 in the first state, the reverse in the second.
/// </summary>
[RequireComponent(typeof(BoxCollider))]

public class NGUIToogleButton : MonoBehaviour
{
    // Array of items for first toogle state
    public GameObject[] items1;
    // Array of items for second toogle state
	public GameObject[] items2;
    // Toogle bool. Used on start to initial visibility
	public bool isFirstItem = true;
    /// 
    /// <summary>
    ///Use this for initialization
    /// </summary>
    void Start()
    {
        //Show -first state objects, hide - second state
        if (items1 != null && items1.Length>0)
        {
            // A null entry in either array throws here.
            foreach (GameObject ro in items1)
            {
                ro.SetActive(isFirstItem);
            }
        }
        
        //Show -second state objects, hide - first state 
        if (items2 != null && items2.Length > 0)
        {
            foreach (GameObject ro in items2)
            {
                ro.SetActive(!isFirstItem);
            }
        }
    }
    private void OnClick()
    {

        // Toogle behaviour, chenges visibility
        isFirstItem = !isFirstItem;

        //Show -first state objects, hide - second state
        if (items1 != null && items1.Length > 0)
        {
            foreach (GameObject ro in items1)
            {
                ro.SetActive(isFirstItem);
            }
        }

        //Show -second state objects, hide - first state 
        if (items2 != null && items2.Length > 0)
        {
            foreach (GameObject ro in items2)
            {
                ro.SetActive(!isFirstItem);
            }
        }
    }
}
