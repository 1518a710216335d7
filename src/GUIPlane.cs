/*
 * Builds a single textured quad in the object's own MeshFilter and MeshRenderer, so a texture
 * region can be drawn as a flat plane. Init first sizes the crop and target size to the full
 * texture when one is set. It then calls GenerateMaterial, which creates an unlit material, and
 * GenerateMesh, which creates a fresh mesh that RefreshMesh fills. After anchor, cropRectangle or
 * targetSize change, RefreshMesh rebuilds vertices and UVs on the existing mesh, while
 * RefreshMaterial only swaps the texture.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class GUIPlane : MonoBehaviour
{
	public Texture2D texture;

	/// <summary>
	/// Pixel region of the texture shown on the quad, with y counted down from the texture's top
	/// edge.
	/// </summary>
	public Rect cropRectangle;

	/// <summary>
	/// Quad size in local units.
	/// </summary>
	public Vector2 targetSize;

	public TextAnchor anchor;

	public GUIPlane()
	{
		this.cropRectangle = new Rect(0f, 0f, 512f, 512f);
		this.targetSize = new Vector2(512f, 512f);
		this.anchor = TextAnchor.MiddleCenter;
	}

	public virtual void Awake()
	{
	}

	public virtual void Init()
	{
		if (this.texture != null)
		{
			this.cropRectangle.x = 0f;
			this.cropRectangle.y = 0f;
			this.cropRectangle.width = this.texture.width;
			this.cropRectangle.height = this.texture.height;
			this.targetSize.x = this.texture.width;
			this.targetSize.y = this.texture.height;
		}
		this.GenerateMaterial();
		this.GenerateMesh();
	}

	public virtual void GenerateMesh()
	{
		Mesh mesh = new Mesh();
		mesh.name = this.gameObject.name;
		MeshFilter meshFilter = (MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter));
		meshFilter.sharedMesh = mesh;
		this.RefreshMesh();
	}

	public virtual void RefreshMesh()
	{
		MeshFilter meshFilter = (MeshFilter)this.gameObject.GetComponent(typeof(MeshFilter));
		// edges holds multipliers of targetSize as left, right, top, bottom, so the anchor point
		// lands on the local origin; for MiddleCenter at 512 by 512 the quad spans -256 to 256 on
		// both axes.
		float[] edges = null;
		if (this.anchor == TextAnchor.UpperLeft)
		{
			edges = new float[]
			{
				0f,
				1f,
				0f,
				-1f
			};
		}
		if (this.anchor == TextAnchor.UpperCenter)
		{
			edges = new float[]
			{
				-0.5f,
				0.5f,
				0f,
				-1f
			};
		}
		if (this.anchor == TextAnchor.UpperRight)
		{
			edges = new float[]
			{
				-1f,
				0f,
				0f,
				-1f
			};
		}
		if (this.anchor == TextAnchor.MiddleLeft)
		{
			edges = new float[]
			{
				0f,
				1f,
				0.5f,
				-0.5f
			};
		}
		if (this.anchor == TextAnchor.MiddleCenter)
		{
			edges = new float[]
			{
				-0.5f,
				0.5f,
				0.5f,
				-0.5f
			};
		}
		if (this.anchor == TextAnchor.MiddleRight)
		{
			edges = new float[]
			{
				-1f,
				0f,
				0.5f,
				-0.5f
			};
		}
		if (this.anchor == TextAnchor.LowerLeft)
		{
			edges = new float[]
			{
				0f,
				1f,
				1f,
				0f
			};
		}
		if (this.anchor == TextAnchor.LowerCenter)
		{
			edges = new float[]
			{
				-0.5f,
				0.5f,
				1f,
				0f
			};
		}
		if (this.anchor == TextAnchor.LowerRight)
		{
			edges = new float[]
			{
				-1f,
				0f,
				1f,
				0f
			};
		}
		meshFilter.sharedMesh.vertices = new Vector3[]
		{
			new Vector3(edges[0] * this.targetSize.x, edges[2] * this.targetSize.y, 0f),
			new Vector3(edges[1] * this.targetSize.x, edges[2] * this.targetSize.y, 0f),
			new Vector3(edges[0] * this.targetSize.x, edges[3] * this.targetSize.y, 0f),
			new Vector3(edges[1] * this.targetSize.x, edges[3] * this.targetSize.y, 0f)
		};
		// Vertices run top-left, top-right, bottom-left, bottom-right, so triangles 0-1-2 and
		// 2-1-3 cover the quad.
		meshFilter.sharedMesh.triangles = new int[]
		{
			0,
			1,
			2,
			2,
			1,
			3
		};
		meshFilter.sharedMesh.normals = new Vector3[]
		{
			-Vector3.forward,
			-Vector3.forward,
			-Vector3.forward,
			-Vector3.forward
		};
		// UVs divide the crop by the texture size and flip v because the UV origin is bottom-left;
		// a 0,0,256,256 crop of a 512 texture gives u 0 to 0.5 and v 1 to 0.5, its top-left
		// quarter.
		meshFilter.sharedMesh.uv = new Vector2[]
		{
			new Vector2(this.cropRectangle.xMin / this.texture.width, 1f - this.cropRectangle.yMin / this.texture.height),
			new Vector2(this.cropRectangle.xMax / this.texture.width, 1f - this.cropRectangle.yMin / this.texture.height),
			new Vector2(this.cropRectangle.xMin / this.texture.width, 1f - this.cropRectangle.yMax / this.texture.height),
			new Vector2(this.cropRectangle.xMax / this.texture.width, 1f - this.cropRectangle.yMax / this.texture.height)
		};
	}

	public virtual void GenerateMaterial()
	{
		MeshRenderer meshRenderer = (MeshRenderer)this.gameObject.GetComponent(typeof(MeshRenderer));
		meshRenderer.sharedMaterial = new Material(Shader.Find("Unlit/Texture"));
		if (this.texture != null)
		{
			meshRenderer.sharedMaterial.SetTexture("_MainTex", this.texture);
		}
	}

	public virtual void RefreshMaterial()
	{
		MeshRenderer meshRenderer = (MeshRenderer)this.gameObject.GetComponent(typeof(MeshRenderer));
		if (this.texture != null)
		{
			meshRenderer.sharedMaterial.SetTexture("_MainTex", this.texture);
		}
	}
}
