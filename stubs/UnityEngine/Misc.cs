// Stand-in for the Unity engine written for this game (plain, no rendering): plain holders - Mesh, renderers, materials, textures, fonts, colliders, audio.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Vector3[] m_Normals = new Vector3[0];
		private Vector4[] m_Tangents = new Vector4[0];
		private Vector2[] m_Uv = new Vector2[0];
		private Vector2[] m_Uv2 = new Vector2[0];
		private Color[] m_Colors = new Color[0];
		private int[] m_Triangles = new int[0];
		private Bounds m_Bounds;

		public Mesh() { }

		private static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }
		private bool FitsVertices<T>(T[] a, string what)
		{
			if (a == null || a.Length == 0 || a.Length == m_Vertices.Length) return true;
			Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
			return false;
		}

		/// <summary>Like Unity, getters return copies; a vertex array smaller than the triangles need is refused.</summary>
		public Vector3[] vertices
		{
			get { return Copy(m_Vertices); }
			set
			{
				Vector3[] v = Copy(value);
				foreach (int i in m_Triangles)
					if (i >= v.Length) { Debug.LogError("Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."); return; }
				m_Vertices = v;
			}
		}
		public int vertexCount { get { return m_Vertices.Length; } }
		public Vector3[] normals { get { return Copy(m_Normals); } set { if (FitsVertices(value, "normals")) m_Normals = Copy(value); } }
		public Vector4[] tangents { get { return Copy(m_Tangents); } set { if (FitsVertices(value, "tangents")) m_Tangents = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_Uv); } set { if (FitsVertices(value, "uv")) m_Uv = Copy(value); } }
		public Vector2[] uv1 { get { return uv2; } set { uv2 = value; } }
		public Vector2[] uv2 { get { return Copy(m_Uv2); } set { if (FitsVertices(value, "uv2")) m_Uv2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_Colors); } set { if (FitsVertices(value, "colors")) m_Colors = Copy(value); } }
		public Color32[] colors32
		{
			get { Color32[] r = new Color32[m_Colors.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Colors[i]; return r; }
			set
			{
				if (!FitsVertices(value, "colors32")) return;
				Color[] c = new Color[value == null ? 0 : value.Length];
				for (int i = 0; i < c.Length; i++) c[i] = value[i];
				m_Colors = c;
			}
		}
		public int[] triangles
		{
			get { return Copy(m_Triangles); }
			set
			{
				int[] t = Copy(value);
				if (t.Length % 3 != 0) { Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3."); return; }
				foreach (int i in t)
					if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
				m_Triangles = t;
			}
		}
		public int subMeshCount { get { return 1; } set { } }
		public int[] GetTriangles(int submesh) { return triangles; }
		public int[] GetIndices(int submesh) { return triangles; }
		public void SetTriangles(int[] tris, int submesh) { triangles = tris; }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0];
			m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0]; m_Colors = new Color[0]; m_Triangles = new int[0];
			m_Bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}
		public void RecalculateNormals() { }
		public void Optimize() { }
		public void MarkDynamic() { }
	}

	public sealed class MeshFilter : Component
	{
		private Mesh m_Mesh;
		[NonSerialized] private bool m_OwnsMesh;

		/// <summary>Like Unity, reading mesh gives this filter its own copy of a shared mesh.</summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh != null && !m_OwnsMesh) { m_Mesh = (Mesh)Instantiate(m_Mesh); m_OwnsMesh = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_OwnsMesh = true; }
		}
		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_OwnsMesh = false; } }
	}

	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material[] m_Materials = new Material[0];
		[NonSerialized] private bool m_OwnsMaterial;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Bounds bounds
		{
			get
			{
				MeshFilter mf = GetComponent<MeshFilter>();
				Bounds b = mf != null && mf.sharedMesh != null ? mf.sharedMesh.bounds : new Bounds();
				return new Bounds(transform.TransformPoint(b.center), Vector3.Scale(b.size, transform.lossyScale));
			}
		}

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { m_Materials = new Material[] { value }; m_OwnsMaterial = false; }
		}
		/// <summary>Like Unity, reading material gives this renderer its own copy of a shared material.</summary>
		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m != null && !m_OwnsMaterial) { m = new Material(m); m_Materials = new Material[] { m }; m_OwnsMaterial = true; }
				return m;
			}
			set { m_Materials = new Material[] { value }; m_OwnsMaterial = true; }
		}
		public Material[] sharedMaterials { get { return (Material[])m_Materials.Clone(); } set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_OwnsMaterial = false; } }
		public Material[] materials
		{
			get
			{
				if (!m_OwnsMaterial)
				{
					for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]);
					m_OwnsMaterial = true;
				}
				return (Material[])m_Materials.Clone();
			}
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); m_OwnsMaterial = true; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
		public bool isSupported { get { return true; } }
		public static int PropertyToID(string name) { return name.GetHashCode(); }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

	public class Texture : Object
	{
		protected int m_Width, m_Height;
		[XmlIgnore] public int width { get { return m_Width; } set { m_Width = value; } }
		[XmlIgnore] public int height { get { return m_Height; } set { m_Height = value; } }
		[XmlIgnore] public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		[XmlIgnore] public TextureWrapMode wrapMode { get; set; }
		[XmlIgnore] public int anisoLevel { get; set; } = 1;
	}

	public sealed class Texture2D : Texture
	{
		private Color[] m_Pixels;
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; m_Pixels = new Color[width * height]; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		public static Texture2D whiteTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_Pixels[i] = Color.white; return t; } }
		public static Texture2D blackTexture { get { Texture2D t = new Texture2D(4, 4); for (int i = 0; i < 16; i++) t.m_Pixels[i] = Color.black; return t; } }
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = c; }
		public Color GetPixel(int x, int y) { return (x >= 0 && y >= 0 && x < m_Width && y < m_Height) ? m_Pixels[y * m_Width + x] : Color.clear; }
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void SetPixels(Color[] colors) { if (colors != null && colors.Length == m_Pixels.Length) m_Pixels = (Color[])colors.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = new Color[width * height]; return true; }
	}

	public class Material : Object
	{
		private readonly Dictionary<string, object> m_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			renderQueue = source.renderQueue;
			foreach (KeyValuePair<string, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
		}
		public Material(string contents) { color = Color.white; }

		[XmlIgnore] public Shader shader { get; set; }
		[XmlIgnore] public int renderQueue { get; set; } = -1;
		[XmlIgnore] public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		[XmlIgnore] public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		[XmlIgnore] public Vector2 mainTextureOffset { get { return Get("_MainTex_ST_o", Vector2.zero); } set { m_Props["_MainTex_ST_o"] = value; } }
		[XmlIgnore] public Vector2 mainTextureScale { get { return Get("_MainTex_ST_s", Vector2.one); } set { m_Props["_MainTex_ST_s"] = value; } }

		private T Get<T>(string key, T fallback) { return m_Props.TryGetValue(key, out object v) && v is T t ? t : fallback; }
		public bool HasProperty(string propertyName) { return m_Props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color c) { m_Props[propertyName] = c; }
		public Color GetColor(string propertyName) { return Get(propertyName, Color.white); }
		public void SetFloat(string propertyName, float v) { m_Props[propertyName] = v; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetInt(string propertyName, int v) { m_Props[propertyName] = (float)v; }
		public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }
		public void SetVector(string propertyName, Vector4 v) { m_Props[propertyName] = v; }
		public Vector4 GetVector(string propertyName) { return Get(propertyName, Vector4.zero); }
		public void SetTexture(string propertyName, Texture t) { m_Props[propertyName] = t; }
		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetPass(int pass) { }
		public void CopyPropertiesFromMaterial(Material mat) { foreach (KeyValuePair<string, object> kv in mat.m_Props) m_Props[kv.Key] = kv.Value; }
	}

	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public struct CharacterInfo
	{
		public int index;
		public float width;
		public int size;
		public FontStyle style;
		public bool flipped;
		public Rect uv;
		public Rect vert;
	}

	public sealed class Font : Object
	{
		public delegate void FontTextureRebuildCallback();

		private readonly HashSet<string> m_Requested = new HashSet<string>();

		public Font() { }
		public Font(string name) { this.name = name; }

		[XmlIgnore] public Material material { get; set; }
		[XmlIgnore] public string[] fontNames { get; set; }
		[XmlIgnore] public CharacterInfo[] characterInfo { get; set; } = new CharacterInfo[0];
		public bool dynamic { get { return true; } }
		public int fontSize { get { return 16; } }
		public int ascent { get { return 16; } }
		public int lineHeight { get { return 20; } }

		/// <summary>Unity 4: an instance callback, called when new characters are put in the font texture.</summary>
		[XmlIgnore] public FontTextureRebuildCallback textureRebuildCallback { get; set; }

		public void RequestCharactersInTexture(string characters) { RequestCharactersInTexture(characters, 0, FontStyle.Normal); }
		public void RequestCharactersInTexture(string characters, int size) { RequestCharactersInTexture(characters, size, FontStyle.Normal); }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
			bool added = false;
			foreach (char c in characters ?? "")
				if (m_Requested.Add(c + "|" + size + "|" + (int)style)) added = true;
			if (added && textureRebuildCallback != null) textureRebuildCallback();
		}
		public bool HasCharacter(char c) { return true; }
		public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			int s = size > 0 ? size : fontSize;
			info = new CharacterInfo { index = ch, size = size, style = style, width = s * 0.6f, vert = new Rect(0f, 0f, s * 0.6f, -s) };
			return true;
		}
	}

	public class Collider : Component
	{
		private bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public sealed class BoxCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(m_Size, transform.lossyScale)); }
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed class AudioClip : Object
	{
		[XmlIgnore] public float length { get; set; }
		[XmlIgnore] public int samples { get; set; }
		[XmlIgnore] public int channels { get; set; } = 1;
		[XmlIgnore] public int frequency { get; set; } = 44100;
	}

	/// <summary>No sound: records what it was asked to play.</summary>
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		[NonSerialized] private bool m_Playing;

		public bool isPlaying { get { return m_Playing; } }
		public void Play() { m_Playing = clip != null; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}
}
