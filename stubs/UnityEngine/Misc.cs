// Stand-in for the Unity engine written for this game (plain, no rendering): plain holders - Mesh, renderers, materials, textures, fonts, colliders, audio.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// Clear(bool) ignores its argument and empties vertices, colors and triangles alike, whereas
	/// in Unity keepVertexLayout decides whether the vertex layout survives the clear.
	/// </summary>
	public sealed class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Color[] m_Colors = new Color[0];
		private int[] m_Triangles = new int[0];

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
		public Color[] colors { get { return Copy(m_Colors); } set { if (FitsVertices(value, "colors")) m_Colors = Copy(value); } }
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

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Colors = new Color[0]; m_Triangles = new int[0];
		}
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
				if (m_Mesh != null && !m_OwnsMesh) { m_Mesh = Instantiate(m_Mesh); m_OwnsMesh = true; }
				return m_Mesh;
			}
			set { m_Mesh = value; m_OwnsMesh = true; }
		}
	}

	public class Renderer : Component
	{
		private bool m_Enabled = true;
		private Material[] m_Materials = new Material[0];
		[NonSerialized] private bool m_OwnsMaterial;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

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
				// The copy keeps the shared material's name unchanged here, while Unity names such
				// a per-renderer instance with an " (Instance)" suffix.
				if (m != null && !m_OwnsMaterial) { m = new Material(m); m_Materials = new Material[] { m }; m_OwnsMaterial = true; }
				return m;
			}
			set { m_Materials = new Material[] { value }; m_OwnsMaterial = true; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public class Material : Object
	{
		/// <summary>
		/// Only the name is copied in this stub; Unity's copy constructor also takes over the
		/// source's shader and all its properties.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
		}
		/// <summary>
		/// The shader text passed in is ignored here, unlike Unity, where this constructor builds
		/// the material from that shader source.
		/// </summary>
		public Material(string contents) { }
	}

	public enum FontStyle { Normal = 0 }

	public sealed class Font : Object
	{
		public delegate void FontTextureRebuildCallback();

		private readonly HashSet<string> m_Requested = new HashSet<string>();

		public Font() { }
		public Font(string name) { this.name = name; }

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
	}

	public class Collider : Component
	{
		private bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isTrigger { get; set; }
	}

	public sealed class BoxCollider : Collider
	{
		private Vector3 m_Center = Vector3.zero;
		private Vector3 m_Size = Vector3.one;
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}
}
