/*
 * Opens the URL held in adress when the object is clicked.
 */
using UnityEngine;

public class NGUIWebButton : MonoBehaviour
{
    public string adress = string.Empty;

    void OnClick()
    {
        Application.OpenURL(adress);
    }
}
