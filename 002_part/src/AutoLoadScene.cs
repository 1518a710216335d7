using UnityEngine;

[System.Serializable]
public class AutoLoadScene : MonoBehaviour {
    [System.NonSerialized]
	public static string SCENE_TO_LOAD = string.Empty;

	public virtual void Start () {
		// Empty means no scene was requested, so build index 1 loads; a requested name loads in
		// the background instead.
		if (SCENE_TO_LOAD == string.Empty) Application.LoadLevelAsync(1);
		else Application.LoadLevelAsync(SCENE_TO_LOAD);
	}

	public static void ReturnToMenu () {
		SCENE_TO_LOAD = string.Empty;
		Application.LoadLevel(1);
	}

	public static void LoadSceneWithScreen (string targetScene) {
		Debug.Log("Load scene: " + targetScene);
		SCENE_TO_LOAD = targetScene;
		// Build index 0 is the loading screen; its Start reads SCENE_TO_LOAD, so set it first.
		Application.LoadLevel(0);
	}
}
