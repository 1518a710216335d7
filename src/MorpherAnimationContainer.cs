/*
 * Holds one weight that MorpherAnimator reads as a target's value.
 */
using UnityEngine;

[System.Serializable]
public class  MorpherAnimationContainer : MonoBehaviour {

	public float 			weight;
}
