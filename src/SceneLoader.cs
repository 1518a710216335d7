using UnityEngine;

/// <summary>
/// Scene loader receiver
/// </summary>
public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Initialization
    /// </summary>
    private void Start()
    {
        // Started as a coroutine by name although it is a plain method, so it runs immediately.
        StartCoroutine("LoadScene");
    }

    /// <summary>
    /// Scene loader itself
    /// </summary>
    private void LoadScene()
    {
        // -1 means load by name.
        if (SceneLoaderTarget.sceneIndex != -1)
        {
            Application.LoadLevelAsync(SceneLoaderTarget.sceneIndex);
        }
        else
        {
            Application.LoadLevelAsync(SceneLoaderTarget.sceneName);
        }
    }
}
