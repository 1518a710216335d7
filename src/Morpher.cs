/*
 * Component that owns a MorpherMesh and, on Awake, puts the MorpherMesh's morphed copy on the
 * renderer and on any MeshCollider. Each frame with autoRefresh on, it compares morphValues with a
 * cached snapshot and rebuilds the mesh only when some value changed. SetValue only stores a
 * weight, so the mesh changes later, through Update or an explicit RefreshMesh. Name lookups go
 * through two hashtables built from the target names after initialization.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class  Morpher : MonoBehaviour {
	
	public MorpherMesh			morpherMesh;
	public bool					updateCollider;
	public bool					autoRefresh = true;
	/// <summary>
	/// Reset at the start of every auto-refresh pass, so it only reports changes found in the
	/// current frame.
	/// </summary>
	private bool				refreshThisFrame;
	public bool					showBounds	= false;
	public Color				boundsColor	= Color.red;
	public int					targetCount;
	public Hashtable			targetsTable = new Hashtable();
	public Hashtable			targetsIndexTable = new Hashtable();
	
	[HideInInspector]
	public bool					isSkinned;
	[HideInInspector]
	public SkinnedMeshRenderer	skinnedMeshRenderer;
	[HideInInspector]
	public MeshFilter			meshFilter;
	[HideInInspector]
	public MeshCollider			meshCollider;
	[HideInInspector]
	public MeshCollider			tmpMeshCollider;
	[HideInInspector]
	public float[]				oldValues;

	// Use this for initialization
	public virtual void   Awake () {

		Initialize();
	}

	virtual public int TargetCount() {
		return targetCount;
	}

	virtual public void Initialize() {
		
		// Returns a fresh copy of origMesh with the current morphValues already applied.
		Mesh tmpMesh = morpherMesh.InitializeMorphings();

		if(isSkinned) {
			// If the renderer still shows the source mesh it is only swapped; any other mesh there
			// is destroyed first, so the source asset itself is never destroyed.
			if(skinnedMeshRenderer.sharedMesh == morpherMesh.origMesh)
				skinnedMeshRenderer.sharedMesh = tmpMesh;
			else {
				Destroy(skinnedMeshRenderer.sharedMesh);
				skinnedMeshRenderer.sharedMesh = tmpMesh;
			}
			meshCollider = (MeshCollider)skinnedMeshRenderer.gameObject.GetComponent(typeof(MeshCollider));
		}
		else {
			if(meshFilter.mesh == morpherMesh.origMesh)
				meshFilter.mesh = tmpMesh;	
			else {
				DestroyImmediate(meshFilter.mesh);
				meshFilter.mesh = tmpMesh;
			}
			meshCollider = (MeshCollider)meshFilter.gameObject.GetComponent(typeof(MeshCollider));
		}
	
		if(meshCollider != null) meshCollider.sharedMesh = tmpMesh;
		
		// Seeded from morphValues so the first Update finds no difference and skips a rebuild.
		oldValues = new float[morpherMesh.morphTargets.Length];		
		
		for(int i=0; i<morpherMesh.morphTargets.Length; i++)
			oldValues[i] = morpherMesh.morphValues[i];
			
		// Bounds every index check and the loop in Update; set before the hashtables are filled.
		targetCount = morpherMesh.morphTargets.Length;
		
		generateHashTables();		
	}
	
	virtual public void Update () {
		
		if(autoRefresh) {
			
			refreshThisFrame = false;
			
			// Every changed entry is copied before the rebuild, so several changes in one frame
			// cost a single RefreshMesh.
			for(int i=0; i<targetCount; i++) {
				if(oldValues[i] != morpherMesh.morphValues[i]) {
					oldValues[i] = morpherMesh.morphValues[i];
					refreshThisFrame = true;
				}
			}
			
			if(refreshThisFrame) RefreshMesh();
		}
		
	}
	
	virtual public void OnDrawGizmos() {
		
		if(showBounds) {

			Gizmos.color = boundsColor;
			
			// Bounds are in mesh space, so the object's matrix is applied to make the box follow
			// its transform.
			Mesh m = isSkinned ? skinnedMeshRenderer.sharedMesh : meshFilter.sharedMesh ;

			Gizmos.matrix = isSkinned ? skinnedMeshRenderer.transform.localToWorldMatrix : meshFilter.transform.localToWorldMatrix;
			
			Gizmos.DrawWireCube(( m.bounds.center), ( m.bounds.size) );

		}
		
	}

	virtual public void RefreshCollider() {
		if(meshCollider != null && updateCollider) {
			// Clearing first makes the next line a real change of mesh even when the same
			// reference is assigned again.
			meshCollider.sharedMesh = null;
			if(isSkinned) meshCollider.sharedMesh = skinnedMeshRenderer.sharedMesh;
			else meshCollider.sharedMesh= meshFilter.sharedMesh;
		}
	}
	
	/// <summary>
	/// The given values are copied into morphValues by MorpherMesh, so they become the stored
	/// weights.
	/// </summary>
	virtual public void RefreshMesh(float[] values) {
		
		morpherMesh.RefreshMesh(values);
		RefreshCollider();
		
	}	

	virtual public void RefreshMesh() {
		
		morpherMesh.RefreshMesh();
		RefreshCollider();
		
	}
	
	/// <summary>
	/// Maps each target name to its index and to the target; with duplicate names the later target
	/// wins in both tables.
	/// </summary>
	virtual public void generateHashTables() {
		
		for(int i=0; i<morpherMesh.morphTargets.Length; i++) {
			targetsIndexTable[morpherMesh.morphTargets[i].name] = i;
			targetsTable[morpherMesh.morphTargets[i].name] = morpherMesh.morphTargets[i];
		}
			
	}
	
	/// <summary>
	/// Valid indices are 0 to targetCount-1; anything else logs a warning and yields null.
	/// </summary>
	virtual public MorphTarget GetTarget(int index) {
		if(index < 0 || index >= targetCount) {
			Debug.LogWarning("The target "+index+" doesn't exist.");
			return null;
		}
		
		return morpherMesh.morphTargets[index];
	}
	
	virtual public MorphTarget GetTarget(string name) {
		// A Hashtable returns null for a missing key, so this catches unknown names.
		if(targetsIndexTable[name] == null) {
			Debug.LogWarning("The target "+name+" doesn't exist.");
			return null;
		}
		
		return (MorphTarget)targetsTable[name];		
	}
	
	/// <summary>
	/// Stores the weight without clamping and without rebuilding; every path returns null.
	/// </summary>
	virtual public object SetValue(int index, float value) {
		if(index < 0 || index >= targetCount) {
			Debug.LogWarning("The target "+index+" doesn't exist.");
			return null;
		}
		
		morpherMesh.morphValues[index] = value;
		return null;
	}
	
	virtual public object SetValue(string name, float value) {
		if(targetsTable[name] == null) {
			Debug.LogWarning("The target "+name+" doesn't exist.");
			return null;
		}
		// The index was stored boxed as an int, so it is unboxed back to int here.
		morpherMesh.morphValues[(int)targetsIndexTable[name]] = value;
		return null;
	}
}
