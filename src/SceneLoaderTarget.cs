using UnityEngine;

/// <summary>
/// Scene loader target 
/// </summary>
public static class SceneLoaderTarget
{
    // Index preset to valid for convinience. Otherwise loader will stuck
    public static int sceneIndex = 1;
    public static string sceneName = string.Empty;

    /// <summary>
    /// Loads scene by index
    /// </summary>
    /// <param name="index">Index.</param>
    public static void LoadSceneByIndex(int index)
    {
        // Ignore indices outside the level list
        if ((index < 0) || (index >= Application.levelCount))
        {
            return;
        }
        sceneIndex = index;
        // Calling this allows to get around multithreading issues with async scene loading
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Loads scene by name
    /// </summary>
    /// <param name="name">Name.</param>
    public static void LoadSceneByName(string name)
    {
        // Clears the index so SceneLoader uses the name.
        sceneIndex = -1;
        sceneName = name;
        // Calling this allows to get around multithreading issues with async scene loading
        Application.LoadLevel(0);
    }
}
