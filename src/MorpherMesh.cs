/*
 * Keeps an original mesh and a working copy, and rebuilds the copy from the original by adding
 * each target's per-vertex deltas scaled by its weight. Each rebuild starts again from the
 * original's arrays, so deltas from several targets add up within one call but never pile up
 * across calls. Which channels change is set both per vertex, by the diffs flags, and for the
 * whole mesh, by the refresh switches. SetValue only stores weights; a later RefreshMesh applies
 * them.
 */
using UnityEngine;

[System.Serializable]
public class  MorpherMesh {

	public string 			name;
	public Mesh 			origMesh;
	public string			baseMeshID;
	public Mesh 			targetMesh;
	public MorphTarget[] 	morphTargets;
	public float[] 			morphValues;
	public float[]			defaultMorphValues;
	
	public bool[]			viewMorph;
	
	public bool				refreshPositions;
	public bool				refreshUVs1;
	public bool				refreshUVs2;
	public bool				refreshNormals;
	public bool				refreshTangents;
	public bool				refreshColors;
	public bool				refreshBounds;
	
	private Vector3[] tmpVertices;
	private Vector2[] tmpUVs1;
	private Vector2[] tmpUVs2;
	private Vector3[] tmpNormals;
	private Vector4[] tmpTangents;
	private Color[] tmpColors;

	Mesh outMesh ;
 	
	public	MorpherMesh() {
		
		// Positions and normals are on by default, matching the per-vertex diffs flags' defaults.
		refreshPositions = true;
		refreshNormals = true;
	}
	
	public virtual Mesh InitializeMorphings(float[] values) {

		// Instantiate copies the original, so morphing only ever writes to targetMesh.
		targetMesh = (Mesh)Object.Instantiate(origMesh);
		
		RefreshMesh();
		
		return targetMesh;
	}
	
	public virtual Mesh InitializeMorphings() {
		
		return InitializeMorphings(morphValues);		
	}
	
	public virtual void RefreshMesh(float[] values) {
		
		// Unity's Mesh array getters return copies, so the edits below leave origMesh untouched.
		tmpVertices = origMesh.vertices;
		tmpUVs1 = origMesh.uv;
		tmpUVs2 = origMesh.uv2;
		tmpNormals = origMesh.normals;
		tmpTangents = origMesh.tangents;
		tmpColors = origMesh.colors;
		
		// Targets are summed: if two targets move vertex 5 by (0,1,0) at weight 0.5 and by (1,0,0)
		// at weight 1, it ends at its original position plus (1,0.5,0).
		for(int i = 0; i < morphTargets.Length; i++) {
			
			for(int ii=0; ii<morphTargets[i].verticesInfo.Length; ii++) {
							
				// A channel is changed only when both the vertex's flag and the matching switch
				// are set; the flag order is position, uv, uv2, normal, tangent, color.
				if(morphTargets[i].verticesInfo[ii].diffs[0] && refreshPositions) tmpVertices[ morphTargets[i].verticesInfo[ii].index ] = tmpVertices[ morphTargets[i].verticesInfo[ii].index ] + morphTargets[i].verticesInfo[ii].diff * values[i];
				if(morphTargets[i].verticesInfo[ii].diffs[1] && refreshUVs1) tmpUVs1[ morphTargets[i].verticesInfo[ii].index ] = tmpUVs1[ morphTargets[i].verticesInfo[ii].index ] + morphTargets[i].verticesInfo[ii].uv1diff * values[i];
				if(morphTargets[i].verticesInfo[ii].diffs[2] && refreshUVs2) tmpUVs2[ morphTargets[i].verticesInfo[ii].index ] = tmpUVs2[ morphTargets[i].verticesInfo[ii].index ] + morphTargets[i].verticesInfo[ii].uv2diff * values[i];
				if(morphTargets[i].verticesInfo[ii].diffs[3] && refreshNormals) tmpNormals[ morphTargets[i].verticesInfo[ii].index ] = tmpNormals[ morphTargets[i].verticesInfo[ii].index ] + morphTargets[i].verticesInfo[ii].ndiff * values[i];
				if(morphTargets[i].verticesInfo[ii].diffs[4] && refreshTangents) tmpTangents[ morphTargets[i].verticesInfo[ii].index ] = tmpTangents[ morphTargets[i].verticesInfo[ii].index ] + morphTargets[i].verticesInfo[ii].tdiff * values[i];
				// Any channel that is switched on must exist on origMesh, since its array is
				// indexed by vertex.
				if(morphTargets[i].verticesInfo[ii].diffs[5] && refreshColors) tmpColors[ morphTargets[i].verticesInfo[ii].index ] = tmpColors[ morphTargets[i].verticesInfo[ii].index ] + morphTargets[i].verticesInfo[ii].cdiff * values[i];
			}
			
			// Keeps morphValues equal to what was last applied; when values is morphValues this
			// changes nothing.
			morphValues[i] = values[i];
		}

		// All six arrays are written back; channels that are switched off still hold the
		// original's data.
		targetMesh.vertices = tmpVertices;
		targetMesh.uv = tmpUVs1;
		targetMesh.uv2 = tmpUVs2;
		targetMesh.normals = tmpNormals;
		targetMesh.tangents = tmpTangents;
		targetMesh.colors = tmpColors;
		
		// These bounds are what Morpher's gizmo draws.
		if(refreshBounds) targetMesh.RecalculateBounds();
		
	}
	
	public virtual void RefreshMesh() {
		
		RefreshMesh(morphValues);
		
	}

	public virtual void ResetMorpher() {
		// A copy, so later SetValue calls leave defaultMorphValues as they are.
		morphValues = (float[])defaultMorphValues.Clone();
		// Rebuilds at once, unlike SetValue, which only stores weights.
		RefreshMesh();
	}

	public virtual MorphTarget GetMorphTargetByName(string inMorphName){
		
		for(int i = 0; i < morphTargets.Length; i++){
			// Linear search returning the first match; Morpher's hashtables keep the last match
			// instead.
			if(morphTargets[i].name == inMorphName) return morphTargets[i];
		}
		
		return null;
	}
	
	public virtual int GetMorphTargetIndex(string inMorphName){
		
		for(int i = 0; i < morphTargets.Length; i++){
			if(morphTargets[i].name == inMorphName) return i;
		}
		
		// -1 is the not-found value that the name overload of SetValue checks.
		return -1;
	}
	
	public virtual bool SetValue(int inMorphIdx, float inValue, bool clamp) {
		// An out-of-range index changes nothing and reports false.
		if(inMorphIdx < 0 || inMorphIdx >= morphTargets.Length) return false;
		
		// With minApply 0 and maxApply 1, 1.3 is stored as 1 when clamping and as 1.3 when not.
		morphValues[inMorphIdx] = clamp ?
			Mathf.Clamp(inValue, morphTargets[inMorphIdx].minApply, morphTargets[inMorphIdx].maxApply)
		:
		 	inValue;

		return true;
	}

	public virtual bool SetValue(string inMorphName, float inValue, bool clamp) {

		int idx = GetMorphTargetIndex(inMorphName);
		if(idx == -1) return false;
		
		morphValues[idx] = clamp ?
			Mathf.Clamp(inValue, morphTargets[idx].minApply, morphTargets[idx].maxApply)
		:
		 	inValue;

		return true;
	}
	
	public virtual bool SetValue(string inMorphName, float inValue) {
		// Clamps by default.
		return SetValue(inMorphName, inValue, true);
	}
}
