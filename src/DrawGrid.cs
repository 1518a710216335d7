/*
 * Draws a red screen-space grid over the camera's image after it renders, with one line every 64
 * pixels in each direction and one line along each screen edge, using immediate-mode GL with the
 * assigned material.
 */
using UnityEngine;

public class DrawGrid : MonoBehaviour {
	public Material mat;
	int gridPixelSize = 64;
	
	void OnPostRender(){
		if (!mat) {
	            Debug.LogError("Please Assign a material on the inspector");
	            return;
	        }
        GL.PushMatrix();
        // Set material
        mat.SetPass( 0 );
	
        // Setup Ortho mode
        GL.LoadOrtho();
        GL.Begin( GL.LINES );
		// Red
        GL.Color( Color.red );
		// With a screen 640 pixels high this gives 10 lines at t = 0, 0.1 … 0.9, so the loop stops
		// before t = 1 and the top edge comes from the edge lines below.
		int lineCount = Screen.height/gridPixelSize;
		for(int i=0; i<lineCount; i++){
			float t = (float)i/lineCount;
			GL.Vertex(new Vector3(0, t, 0));
			GL.Vertex(new Vector3(1, t, 0));
		}
		lineCount = Screen.width/gridPixelSize;
		for(int i=0; i<lineCount; i++){
			float t = (float)i/lineCount;
			GL.Vertex(new Vector3(t, 0, 0));
			GL.Vertex(new Vector3(t, 1, 0));
		}
		// Half a pixel in normalized units, so the four edge lines land on the outermost pixel row
		// or column.
		float w = 1f/(Screen.width*2f);
		float h = 1f/(Screen.height*2f);
		
		GL.Vertex(new Vector3(0,0+h,0));
		GL.Vertex(new Vector3(1,0+h,0));
		
		GL.Vertex(new Vector3(0,1-h,0));
		GL.Vertex(new Vector3(1,1-h,0));
		
		GL.Vertex(new Vector3(0+w,0,0));
		GL.Vertex(new Vector3(0+w,1,0));
		
		GL.Vertex(new Vector3(1-w,1,0));
		GL.Vertex(new Vector3(1-w,0,0));
		
        GL.End();
        GL.PopMatrix();
	}
}
