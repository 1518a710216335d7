/*
 * Maps normalized UI values onto named targets of the Morpher on the same object, and deactivates
 * the object when no Morpher is found.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class NGUI2Morpher : MonoBehaviour
{
	public Morpher morpher;

	public virtual void Awake()
	{
		morpher = (Morpher)this.gameObject.GetComponent(typeof(Morpher));
		if (morpher == null)
		{
			this.gameObject.SetActive(false);
		}
	}

	public virtual void OnValueChange(ArrayList inArgs)
	{
		this.SetValueInRange(inArgs[0] as string, Convert.ToSingle(inArgs[1]));
	}

	public virtual void SetValueInRange(string targetName, float val)
	{
		MorphTarget target = this.morpher.GetTarget(targetName);
		if (target == null)
		{
			Debug.LogWarning("Target not found.");
			return;
		}
		// Scales val from 0..1 into the target's apply range; with minApply -1 and maxApply 1, an
		// input of 0.25 gives -0.5.
		val = val * (target.maxApply - target.minApply) + target.minApply;
		this.morpher.SetValue(targetName, val);
		this.morpher.RefreshMesh();
	}
}
