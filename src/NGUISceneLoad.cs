/*
 * On click, asks SceneLoaderTarget to load sceneName if it is non-empty, else sceneIndex, whose
 * default of -1 is ignored there.
 */
using UnityEngine;

public class NGUISceneLoad : MonoBehaviour {
    public int sceneIndex = -1;
    public string sceneName = string.Empty;

    private void OnClick()
    {
        if (sceneName != string.Empty)
        {
            SceneLoaderTarget.LoadSceneByName(sceneName);
        }
        else
        {
            SceneLoaderTarget.LoadSceneByIndex(sceneIndex);
        }
    }
}
