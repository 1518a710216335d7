/*
 * Builds a new mesh from a source mesh by moving the listed vertices by their stored position
 * deltas scaled by a weight. The weight is optionally clamped to minApply..maxApply, and the
 * two-argument overload always clamps.
 */
using UnityEngine;

[System.Serializable]
public class  MorphTarget {

	public string			name;
	public VerticesInfo[] 	verticesInfo;
	public float 			minApply;
	public float			maxApply;
	public string			targetMeshID;

	public virtual Mesh ApplyMorph(Mesh inOrigMesh, float value, bool clamp) {

		if(clamp) value = Mathf.Clamp(value, minApply, maxApply);
	
		Mesh m = new Mesh();
		// Starts from the source positions, so vertices not listed stay where they are.
		Vector3[] tmpVertices = inOrigMesh.vertices;
	
		
		for(int i = 0; i < verticesInfo.Length; i++ ) {
			// The delta is scaled linearly: with diff (0,2,0) and value 0.25, the vertex moves up
			// by 0.5.
			tmpVertices[verticesInfo[i].index ] = tmpVertices[ verticesInfo[i].index ] + verticesInfo[i].diff * value;
		}
		
		m.vertices = tmpVertices;
		m.triangles = inOrigMesh.triangles;
		m.uv = inOrigMesh.uv;
		m.uv2 = inOrigMesh.uv2;
		// Normals are recomputed from the moved positions rather than copied from the source mesh.
		m.RecalculateNormals();
		m.RecalculateBounds();
		
		return m;
	}
	
	public virtual Mesh ApplyMorph(Mesh inOrigMesh, float value){
		return ApplyMorph(inOrigMesh, value, true);
	}	
}
