// Stand-in for Unity 4's rendering types (UnityEngine): Renderer, MeshRenderer, SkinnedMeshRenderer, Mesh, Material,
// Shader, Texture, Texture2D, Camera, Light, ParticleSystem. They hold state only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture() { }
		public Texture(string name) { this.name = name; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(string name) : base(name) { }
	}

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();
		Shader() { }

		/// The same Shader object for the same name, as with Unity's built-in shaders.
		public static Shader Find(string name)
		{
			if (name == null) return null;
			// Shader.Find here makes and keeps a new Shader for any name it has not seen, so it
			// never gives null for a non-null name, unlike Unity, which gives null when no shader
			// of that name exists.
			if (!byName.TryGetValue(name, out Shader s)) byName[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		internal Renderer owner; // the renderer this is an instance of (made by its `material` getter)
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public Color GetColor(string propertyName) { colors.TryGetValue(propertyName, out Color c); return c; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { offsets.TryGetValue(propertyName, out Vector2 v); return v; }
	}

	public class Mesh : Object
	{
		/// <summary>
		/// These arrays are stored and returned as they are, so changing an element of a returned
		/// array changes the mesh here, unlike Unity, whose mesh getters return copies; colors and
		/// colors32 are also kept apart, while in Unity they set the same vertex colours.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
	}

	public class Renderer : Component
	{
		Material[] m_materials = new Material[0];

		public bool enabled { get; set; } = true;

		public Material sharedMaterial
		{
			get { return m_materials.Length > 0 ? m_materials[0] : null; }
			set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_materials.Clone(); }
			set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		// As in Unity, reading `material(s)` gives this renderer its own copies of the shared materials, once.
		Material Own(int i)
		{
			Material m = m_materials[i];
			if (m != null && m.owner != this)
			{
				m = new Material(m) { name = m.name + " (Instance)", owner = this };
				m_materials[i] = m;
			}
			return m;
		}
		public Material material
		{
			get { return m_materials.Length > 0 ? Own(0) : null; }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_materials.Length; i++) Own(i); return (Material[])m_materials.Clone(); }
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public sealed class Camera : Behaviour
	{
		public int cullingMask = -1;
		public float farClipPlane = 1000f;

		/// The first enabled Camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.Objects)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public sealed class Light : Behaviour
	{
	}

	public sealed class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		bool playing;

		public void Stop() { playing = false; }
		void Awake() { if (playOnAwake) playing = true; }
	}
}
