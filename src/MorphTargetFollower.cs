/*
 * Copies one morph target's value from another Morpher onto a target of this object's Morpher
 * whenever that value changes.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Morpher))]
public class MorphTargetFollower : MonoBehaviour
{
	public string thisMorphTargetName = string.Empty;

	private int thisMorphTargetIndex;

	public Morpher targetMorpher;

	public string targetMorphTargetName = string.Empty;

	private Morpher morpher;

	private int targetMorphTargetIndex;

	private float currentValue;

	private float oldValue;

	public virtual void Start()
	{
        morpher = (Morpher)this.gameObject.GetComponent(typeof(Morpher));
		// Both names are resolved to indices once here; Update then reads and writes by index
		// only.
		this.thisMorphTargetIndex = Convert.ToInt32(morpher.targetsIndexTable[this.thisMorphTargetName]);
		this.targetMorphTargetIndex = Convert.ToInt32(targetMorpher.targetsIndexTable[this.targetMorphTargetName]);
		morpher.autoRefresh = false;
	}

	public virtual void Update()
	{
		this.currentValue = this.targetMorpher.morpherMesh.morphValues[this.targetMorphTargetIndex];
		// The mesh is rebuilt only when the followed value differs from the last copied one;
		// oldValue starts at 0, so a followed value of 0 is not copied on the first frame.
		if (this.oldValue != this.currentValue)
		{
			this.morpher.SetValue(this.thisMorphTargetIndex, this.currentValue);
			this.morpher.RefreshMesh();
			this.oldValue = this.currentValue;
		}
	}
}
