/*
 * Drives a Morpher from an array of weight components: while isAnimating, each frame copies the
 * weights into a buffer, clamped to each target's range, and rebuilds the mesh from it. Container
 * i feeds target i, so the two arrays are matched by position.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof (Morpher))]

public class  MorpherAnimator : MonoBehaviour {
	
	public Morpher							morpher;
	public MorpherAnimationContainer[] 	animationObjs;
	public bool								isAnimating;

	private float[] animValues;

	// Use this for initialization
	public virtual void   Start () {

		InitializeValues();
	}
	
	// Update is called once per frame
	public virtual void   Update () {
		
		if(isAnimating) {
			RefreshValues();
			morpher.RefreshMesh(animValues);
		}
	}
	
	public virtual void InitializeValues() {
		
		// The buffer has one slot per container; since rebuilding reads one value per target and
		// clamping reads one target per container, the counts must match.
		animValues = new float[animationObjs.Length];
		
		RefreshValues();
	}
	
	public virtual void RefreshValues(bool clamp) {
		for(int i = 0; i < animationObjs.Length; i++) {
			// With minApply 0 and maxApply 1, a weight of 1.5 becomes 1.
			if(clamp)
				animValues[i] = Mathf.Clamp(animationObjs[i].weight, morpher.morpherMesh.morphTargets[i].minApply, morpher.morpherMesh.morphTargets[i].maxApply);
			else
				animValues[i] = animationObjs[i].weight;
			
		}
	}
	
	public virtual void RefreshValues() {
		
		RefreshValues(true);
		
	}
}
