/*
 * Pins this object to one vertex of a mesh by inserting a generated parent, named after the object
 * with "_binder", under its old parent. Every frame RefreshParent moves that parent to the vertex
 * position read from sharedMesh. When followRotation is set, it also turns the parent to a frame
 * built from the vertex tangent, normal and their cross product. The gizmo draws that frame as
 * red, green and blue rays in the mesh's space.
 */
using UnityEngine;

public class VertexBinder : MonoBehaviour {

	public MeshFilter targetObj;
	public int targetVertexIndex = 0;
	public bool followRotation = true;
	
	private Transform parentTransform;
	Vector3 x;
	Vector3 y;
	Vector3 z;
	Matrix4x4 vertexMatrix = Matrix4x4.zero;
	
	void  Start (){
		GameObject tmpGO = new GameObject();
		tmpGO.name = this.gameObject.name + "_binder";
		parentTransform = tmpGO.transform;
		parentTransform.parent = this.transform.parent;
		
		// Placing the binder first means the reparent below, which keeps the world pose, stores
		// the object's current offset from the vertex as its local pose.
		RefreshParent();
		
		this.transform.parent = parentTransform;
	}
	
	void  Update (){
		RefreshParent();
	}
	
	public virtual void RefreshParent(){
		if(followRotation){
		
		z = targetObj.sharedMesh.normals[targetVertexIndex];
		x = targetObj.sharedMesh.tangents[targetVertexIndex];
		y = Vector3.Cross(z,x);
		
		// The single-index setter fills the matrix column by column. Tangent, cross product and
		// normal therefore become the local x, y and z axes of the rotation.
		vertexMatrix[0] = x.x;
		vertexMatrix[1] = x.y;
		vertexMatrix[2] = x.z;
		vertexMatrix[3] = 0;
		
		vertexMatrix[4] = y.x;
		vertexMatrix[5] = y.y;
		vertexMatrix[6] = y.z;
		vertexMatrix[7] = 0;
		
		vertexMatrix[8] = z.x;
		vertexMatrix[9] = z.y;
		vertexMatrix[10] = z.z;
		vertexMatrix[11] = 0;
		
		vertexMatrix[12] = 0;
		vertexMatrix[13] = 0;
		vertexMatrix[14] = 0;
		vertexMatrix[15] = 1;
		
		parentTransform.localRotation = QuaternionFromMatrix(vertexMatrix);
		}
		
		parentTransform.localPosition = targetObj.sharedMesh.vertices[targetVertexIndex];
	}
	
	
	public virtual Quaternion QuaternionFromMatrix(Matrix4x4 m) {
	    Quaternion q = new Quaternion();
	    // Each component's magnitude comes from the diagonal, clamped at zero before the square
	    // root. w is kept non-negative, and the signs of x, y and z come from the off-diagonal
	    // differences.
	    q.w = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] + m[1,1] + m[2,2] ) ) / 2; 
	    q.x = Mathf.Sqrt( Mathf.Max( 0, 1 + m[0,0] - m[1,1] - m[2,2] ) ) / 2; 
	    q.y = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] + m[1,1] - m[2,2] )  ) / 2; 
	    q.z = Mathf.Sqrt( Mathf.Max( 0, 1 - m[0,0] - m[1,1] + m[2,2] ) ) / 2; 
	    q.x = q.x * Mathf.Sign( q.x * ( m[2,1] - m[1,2] ) );
	    q.y = q.y * Mathf.Sign( q.y * ( m[0,2] - m[2,0] ) );
	    q.z = q.z * Mathf.Sign( q.z * ( m[1,0] - m[0,1] ) );
	    return q;
	}
	
	void OnDrawGizmosSelected () {
		z = targetObj.sharedMesh.normals[targetVertexIndex];
		x = targetObj.sharedMesh.tangents[targetVertexIndex];
		y = Vector3.Cross(z,x);
        Gizmos.matrix = targetObj.gameObject.transform.localToWorldMatrix;
		Gizmos.color = Color.red;
		Gizmos.DrawRay(targetObj.sharedMesh.vertices[targetVertexIndex],x * .1f);
		
		Gizmos.color = Color.green;
		Gizmos.DrawRay(targetObj.sharedMesh.vertices[targetVertexIndex],y * .1f);
		
		Gizmos.color = Color.blue;
		Gizmos.DrawRay(targetObj.sharedMesh.vertices[targetVertexIndex],z * .1f);
	}
}
