// Stand-in for Unity's graphics and scene components (not the real engine): textures with real pixels and PNG
// through the served Stb packages, meshes with real arrays, cameras with real projection, colliders as boxes.
// Nothing is drawn: a camera's Render fills its target with the background colour.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32, RGB24, RGBA32 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		internal Color[] pixels = new Color[0];
		protected void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
		/// <summary>Pixel (x, y) counted from the bottom left, as Unity counts.</summary>
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// The format and mipmap flag are ignored here, unlike Unity; every texture holds float
		/// colours.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		/// <summary>
		/// Empty here: Unity uploads the pixels to the GPU, but this stub reads the pixel array
		/// directly, so there is nothing to upload.
		/// </summary>
		public void Apply() { }

		/// <summary>Copies a block of the active render texture to (destX, destY) of this texture.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture from = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int sx = (int)source.x + x, sy = (int)source.y + y, dx = destX + x, dy = destY + y;
					if (dx >= width || dy >= height) continue;
					pixels[dy * width + dx] = from != null && sx < from.width && sy < from.height ? from.pixels[sy * from.width + sx] : Color.black;
				}
		}

		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 4;
					data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b); data[i + 3] = ToByte(c.a);
				}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}

		static byte ToByte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		/// <summary>Decodes a PNG or JPG; the texture takes the image's size.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try { image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Resize(image.Width, image.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = (y * width + x) * 4;
					pixels[(height - 1 - y) * width + x] = new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f);
				}
			return true;
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		/// <summary>
		/// The depth buffer size is ignored.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { Resize(width, height); }
		internal void Fill(Color c) { for (int i = 0; i < pixels.Length; i++) pixels[i] = c; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
		/// <summary>
		/// Unlike Unity, which returns null for a shader it cannot find, this stub always returns a
		/// new shader carrying the name. So a shader name never fails here.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { globals[propertyName] = vec; }
		public static Vector4 GetGlobalVector(string propertyName) { Vector4 v; globals.TryGetValue(propertyName, out v); return v; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Shader shader;
		public Color color = Color.white;
		public Material(Shader shader) { this.shader = shader; name = shader == null ? string.Empty : shader.name; }
		public Material(Material source) { shader = source.shader; color = source.color; name = source.name; foreach (var t in source.textures) textures[t.Key] = t.Value; }
		/// <summary>
		/// Always true here, and nothing is bound, unlike Unity, where it activates the material's
		/// pass for drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
	}

	public class Mesh : Object
	{
		Vector3[] verticesValue = new Vector3[0], normalsValue = new Vector3[0];
		Vector4[] tangentsValue = new Vector4[0];
		Vector2[] uvValue = new Vector2[0], uv2Value = new Vector2[0];
		Color[] colorsValue = new Color[0];
		int[] trianglesValue = new int[0];

		public Vector3[] vertices { get { return (Vector3[])verticesValue.Clone(); } set { verticesValue = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])normalsValue.Clone(); } set { normalsValue = (Vector3[])value.Clone(); } }
		public Vector4[] tangents { get { return (Vector4[])tangentsValue.Clone(); } set { tangentsValue = (Vector4[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvValue.Clone(); } set { uvValue = (Vector2[])value.Clone(); } }
		public Vector2[] uv2 { get { return (Vector2[])uv2Value.Clone(); } set { uv2Value = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])colorsValue.Clone(); } set { colorsValue = (Color[])value.Clone(); } }
		public int[] triangles { get { return (int[])trianglesValue.Clone(); } set { trianglesValue = (int[])value.Clone(); } }
		public int vertexCount { get { return verticesValue.Length; } }
		public Bounds bounds { get; set; }

		/// <summary>Each vertex normal is the normalized sum of the area-weighted normals of its triangles.</summary>
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verticesValue.Length];
			for (int t = 0; t + 2 < trianglesValue.Length; t += 3)
			{
				int a = trianglesValue[t], b = trianglesValue[t + 1], c = trianglesValue[t + 2];
				Vector3 face = Vector3.Cross(verticesValue[b] - verticesValue[a], verticesValue[c] - verticesValue[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normalsValue = n;
		}

		public void RecalculateBounds()
		{
			if (verticesValue.Length == 0) { bounds = new Bounds(); return; }
			Vector3 min = verticesValue[0], max = verticesValue[0];
			foreach (Vector3 v in verticesValue)
			{
				min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
				max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		internal override Object Clone()
		{
			Mesh m = (Mesh)base.Clone();
			m.verticesValue = vertices; m.normalsValue = normals; m.tangentsValue = tangents;
			m.uvValue = uv; m.uv2Value = uv2; m.colorsValue = colors; m.trianglesValue = triangles;
			return m;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Unity's mesh getter gives the filter its own copy of the shared mesh on first access.
		/// Here it returns the shared mesh itself, so edits through it reach every user of that
		/// mesh.
		/// </summary>
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}

	public class Renderer : Component
	{
		bool instanced;
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>The first read gives the renderer its own copy of the shared material, as Unity does.</summary>
		public Material material
		{
			get { if (!instanced && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); instanced = true; } return sharedMaterial; }
			set { sharedMaterial = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, transform.lossyScale); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds WorldBounds() { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); }
	}

	public class MeshCollider : Collider { public Mesh sharedMesh; }

	/// <summary>
	/// Always false: no animation ever plays in this stub.
	/// </summary>
	public class Animation : Behaviour { public bool isPlaying { get { return false; } } }
	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Unity plays the clip; this stub only counts the call in Host.SoundsPlayed.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { Host.SoundsPlayed++; }
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;

		internal static List<Camera> Enabled()
		{
			List<Camera> list = new List<Camera>();
			foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).enabled) list.Add((Camera)o);
			return list;
		}

		public static Camera main { get { return Enabled().Find(c => c.tag == "MainCamera"); } }

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		/// <summary>Screen pixels from the bottom left of the screen; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			Rect r = pixelRect;
			float aspect = r.width / r.height, halfHeight = orthographic ? orthographicSize : local.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(r.x + (local.x / (halfHeight * aspect) * 0.5f + 0.5f) * r.width, r.y + (local.y / halfHeight * 0.5f + 0.5f) * r.height, local.z);
		}

		/// <summary>There is no renderer: the target texture is cleared to the background colour.</summary>
		public void Render() { if (targetTexture != null) targetTexture.Fill(backgroundColor); }
	}

	public static class GL
	{
		public const int LINES = 1;
		static readonly List<Vector3> vertices = new List<Vector3>();
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
		public static void Color(Color c) { }
		/// <summary>
		/// The mode is ignored, unlike Unity: End always pairs the vertices as lines, and an odd
		/// last vertex is dropped.
		/// </summary>
		public static void Begin(int mode) { vertices.Clear(); }
		public static void Vertex(Vector3 v) { vertices.Add(v); }
		/// <summary>Hands the line pairs to the host's record of this frame.</summary>
		public static void End()
		{
			for (int i = 0; i + 1 < vertices.Count; i += 2) Host.Lines.Add(new[] { vertices[i], vertices[i + 1] });
			vertices.Clear();
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static Matrix4x4 matrix;
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	/// <summary>Stand-in art: what a prefab asset gives when it is loaded (a small cube model with a material).</summary>
	public static class Placeholder
	{
		public static Mesh Cube()
		{
			Mesh mesh = new Mesh();
			List<Vector3> v = new List<Vector3>();
			for (int i = 0; i < 8; i++) v.Add(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
			mesh.vertices = v.ToArray();
			mesh.triangles = new[] { 0, 2, 1, 1, 2, 3, 4, 5, 6, 5, 7, 6, 0, 1, 4, 1, 5, 4, 2, 6, 3, 3, 6, 7, 0, 4, 2, 2, 4, 6, 1, 3, 5, 3, 7, 5 };
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}

		public static GameObject Model(string name)
		{
			GameObject go = new GameObject(name, false);
			go.AddComponent<MeshFilter>().sharedMesh = Cube();
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			return go;
		}
	}
}
