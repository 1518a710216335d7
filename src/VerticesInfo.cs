using UnityEngine;

[System.Serializable]
public class  VerticesInfo {
	
	/// <summary>
	/// The vertex the deltas below apply to.
	/// </summary>
	public int			index;
	public Vector3		diff;
	public Vector2		uv1diff;
	public Vector2		uv2diff;
	public Vector3		ndiff;
	public Vector4		tdiff;
	public Color		cdiff;

	/// <summary>
	/// Flags in order: position, uv, uv2, normal, tangent, colour; a delta is applied only where
	/// its flag is set and the matching refresh flag on the mesh is on.
	/// </summary>
	public bool[]		diffs;
	
	public	VerticesInfo() {

		diffs = new bool[] {true,false,false,true,false,false};
	}
}
