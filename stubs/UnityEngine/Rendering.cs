// Stand-in for Unity's renderers, materials, textures and meshes: plain holders of the values the game sets and reads.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class RenderTexture : Texture { }

	public struct WebCamDevice
	{
		public string name;
		public bool isFrontFacing;
	}
	public class WebCamTexture : Texture
	{
		/// <summary>
		/// No device is ever listed in this stub, while Unity's WebCamTexture.devices lists the
		/// cameras the machine has.
		/// </summary>
		public static WebCamDevice[] devices { get { return new WebCamDevice[0]; } }
		public WebCamTexture(string deviceName) { name = deviceName; }
		public void Play() { }
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = new Vector2(1f, 1f);
		public Shader shader;
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name; }
		public Material(Shader shader) { this.shader = shader; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Material material
		{
			get { if (ownMaterial == null && sharedMaterial != null) ownMaterial = new Material(sharedMaterial); return ownMaterial ?? sharedMaterial; }
			set { ownMaterial = sharedMaterial = value; }
		}
		private Material ownMaterial;
		public Material[] materials = new Material[0];
		/// <summary>
		/// Always false in this stub; in Unity it turns true while any camera sees the renderer.
		/// </summary>
		public bool isVisible { get { return false; } }
		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		public int sortingOrder;
	}
	public class MeshRenderer : Renderer { }
	public class MeshFilter : Component
	{
		public Mesh mesh, sharedMesh;
	}

	public static class Graphics
	{
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
	}

	public static class Cursor
	{
		public static bool visible = true;
	}
}
