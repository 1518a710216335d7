/*
 * Routes scene changes through scene 0: ReturnToMenu clears the static target and
 * LoadSceneWithScreen sets it, and each then loads scene 0. There, Start asynchronously loads the
 * named scene, or build index 1 when the name is empty.
 */
using System;
using UnityEngine;

[Serializable]
public class AutoLoadScene : MonoBehaviour
{
    [NonSerialized]
    public static string SCENE_TO_LOAD = string.Empty;
    public virtual void Start()
    {
        if (SCENE_TO_LOAD == string.Empty)
        {
            Application.LoadLevelAsync(1);
        }
        else
        {
            Debug.Log("Loading level: " + SCENE_TO_LOAD);
            Application.LoadLevelAsync(SCENE_TO_LOAD);
        }
    }

    public static void ReturnToMenu()
    {
        SCENE_TO_LOAD = string.Empty;
        Application.LoadLevel(0);
    }

    public static void LoadSceneWithScreen(string targetScene)
    {
        Debug.Log("Load scene: " + targetScene);
        SCENE_TO_LOAD = targetScene;
        Application.LoadLevel(0);
    }
}
