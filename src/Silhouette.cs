/*
 * Swaps every renderer in an object's hierarchy to a new silhouette-contour material and back,
 * keeping the originals in a static map keyed by object. Both methods recurse through children
 * before handling the object itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class Silhouette {
	static Dictionary<GameObject, Material> modelsMaterials = new Dictionary<GameObject, Material>();
	
	public static void SetSilhouetteMode(GameObject go){
		if(go.transform.childCount > 0){
			foreach(Transform child in go.transform){
				SetSilhouetteMode(child.gameObject);
			}
		}
		if(go.renderer){
			// Dictionary.Add throws on an existing key, so an object must be reset before it is
			// set again.
			modelsMaterials.Add(go, go.renderer.material);
			go.renderer.material = new Material(Shader.Find("Custom/Silhouette_contour"));
		}
	}
	
	public static void ResetSilhouetteMode(GameObject go){
		if(go.transform.childCount > 0){
			foreach(Transform child in go.transform){
				ResetSilhouetteMode(child.gameObject);
			}
		}
		if(go.renderer && modelsMaterials.ContainsKey(go)){
			// The silhouette material was created for this object alone, so it is destroyed before
			// the original comes back.
			Object.Destroy(go.renderer.material);
			go.renderer.material = modelsMaterials[go];
			modelsMaterials.Remove(go);
		}
	}
}
