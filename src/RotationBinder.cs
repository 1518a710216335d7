/*
 * Turns this transform about one local axis according to one morph weight of a Morpher. The angle
 * is zeroRotationValue plus the weight times the span up to oneRotationValue.
 */
using UnityEngine;

public class RotationBinder : MonoBehaviour {

	public RotationAxis rotationAxis = RotationAxis.X;
	private Vector3 rotationVector;
	
	public float zeroRotationValue = 0;
	public float oneRotationValue = 90;
	
	private float oneRotationRange;
	
	public Morpher targetMorpher;
	public string targetMorphName = "MorphName";
	private int targetMorphIndex;
	
	// Use this for initialization
	void  Start (){
		// Disables itself when the Morpher or the named target is missing, so Update never runs
		// without a valid index.
		if(targetMorpher == null) { this.enabled = false; return; }
		
		if(targetMorpher.GetTarget(targetMorphName) == null) this.enabled = false;
		else{
			targetMorphIndex = (int)(targetMorpher.targetsIndexTable[targetMorphName]);
			oneRotationRange = oneRotationValue - zeroRotationValue;
			
			if(rotationAxis == RotationAxis.X) rotationVector = Vector3.right;
			if(rotationAxis == RotationAxis.Y) rotationVector = Vector3.up;
			if(rotationAxis == RotationAxis.Z) rotationVector = Vector3.forward;
		}
	}
	
	// Update is called once per frame
	void  Update (){
		// A weight of 0.5 with the defaults 0 and 90 gives 45 degrees about the chosen axis. The
		// other two Euler angles are set to zero.
		this.transform.localEulerAngles = rotationVector * ( zeroRotationValue + targetMorpher.morpherMesh.morphValues[targetMorphIndex] * oneRotationRange);
	}
}
