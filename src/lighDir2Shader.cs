/*
 * Each frame, in edit mode too, publishes this object's forward direction as a global shader
 * vector named Light plus lightIndex, with w set to 0.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class lighDir2Shader : MonoBehaviour
{
	public int lightIndex;

	private Vector3 lightVector;

	public virtual void Update()
	{
		this.lightVector = this.transform.TransformPoint(Vector3.forward) - this.transform.position;
		Debug.DrawRay(this.transform.position, this.lightVector, Color.blue, 1f);
		Shader.SetGlobalVector("Light" + this.lightIndex.ToString(), new Vector4(this.lightVector.x, this.lightVector.y, this.lightVector.z, 0f));
	}
}
