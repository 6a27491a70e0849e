// Stand-in for the Unity engine's built-in components and assets (camera, renderer, material, mesh, audio): plain data, nothing is drawn or heard.
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public bool orthographic;
		public static Camera main {
			get { GameObject o = Player.objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy); return o == null ? null : o.camera; }
		}
	}

	public class Renderer : Component {
		Material shared;
		public Material material {
			get { return shared ?? (shared = new Material()); }
			set { shared = value; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);
		public Shader shader = Shader.Find("Diffuse");
		public Texture mainTexture;
	}

	public class Shader : Object {
		/// <summary>
		/// Always returns a shader with that name, while Unity returns null when no shader has it.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public enum TextureWrapMode { Repeat, Clamp }
	public class Texture : Object {
		public TextureWrapMode wrapMode;
	}
	public class Texture2D : Texture { }

	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		/// <summary>
		/// Empty here, while Unity computes the normals.
		/// </summary>
		public void RecalculateNormals() { }
	}
	public class MeshFilter : Component {
		public Mesh sharedMesh;
	}
	public class BoxCollider : Component { }

	public class AudioClip : Object { }
	public class AudioSource : Behaviour {
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
	}
}
