// Stand-in for the Unity engine written for this game (plain, no rendering): Screen and Camera (screen/world maths only).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		private static int s_Width = 480, s_Height = 800;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			s_Width = width;
			s_Height = height;
		}
	}

	/// <summary>Screen maths (orthographic only) from orthographicSize, Screen size and the camera's transform; looks down +z.</summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.474509805f, 0f);
		[System.NonSerialized] private float m_Aspect = -1f;

		public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; } set { m_Aspect = value; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		/// <summary>First enabled camera on an active object tagged "MainCamera", else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in Enabled())
				{
					if (c.m_GameObject.tag == "MainCamera") return c;
					if (first == null) first = c;
				}
				return first;
			}
		}
		private static IEnumerable<Camera> Enabled()
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled) yield return cam;
			}
		}

		/// <summary>World units per screen pixel (orthographic: the same at every depth).</summary>
		private float UnitsPerPixel()
		{
			return 2f * orthographicSize / Screen.height;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float u = UnitsPerPixel();
			Vector3 local = new Vector3((p.x - Screen.width * 0.5f) * u, (p.y - Screen.height * 0.5f) * u, p.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
			float u = UnitsPerPixel();
			if (u == 0f) u = 1f;
			return new Vector3(local.x / u + Screen.width * 0.5f, local.y / u + Screen.height * 0.5f, local.z);
		}
	}
}
