// Stand-in for the Unity engine written for this game (plain, no rendering): Screen and Camera (screen/world maths only).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
		public int refreshRate { get; set; }
	}

	public static class Screen
	{
		private static int s_Width = 480, s_Height = 800;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static float dpi { get; set; } = 160f;
		public static bool fullScreen { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; }
		public static bool showCursor { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height, refreshRate = 60 }; } }

		public static void SetResolution(int width, int height, bool fullscreen) { SetResolution(width, height, fullscreen, 0); }
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
		{
			s_Width = width;
			s_Height = height;
			fullScreen = fullscreen;
		}
	}

	public struct Ray
	{
		private Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Color = 2, Depth = 3, Nothing = 4 }

	/// <summary>Screen maths from orthographicSize (or fieldOfView), Screen size and the camera's transform; looks down +z.</summary>
	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Color backgroundColor = new Color(0.192156866f, 0.3019608f, 0.474509805f, 0f);
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		[System.NonSerialized] private float m_Aspect = -1f;

		public float aspect { get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; } set { m_Aspect = value; } }
		public void ResetAspect() { m_Aspect = -1f; }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }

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
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return new List<Camera>(Enabled()).ToArray(); } }
		public static int allCamerasCount { get { return allCameras.Length; } }
		private static IEnumerable<Camera> Enabled()
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components)
					if (c is Camera cam && !cam.m_Destroyed && cam.m_Enabled) yield return cam;
			}
		}

		/// <summary>World units per screen pixel at the given depth in front of the camera.</summary>
		private float UnitsPerPixel(float depth)
		{
			float halfHeight = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return 2f * halfHeight / Screen.height;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float u = UnitsPerPixel(p.z);
			Vector3 local = new Vector3((p.x - Screen.width * 0.5f) * u, (p.y - Screen.height * 0.5f) * u, p.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
			float u = UnitsPerPixel(local.z);
			if (u == 0f) u = 1f;
			return new Vector3(local.x / u + Screen.width * 0.5f, local.y / u + Screen.height * 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 p) { return ScreenToWorldPoint(ViewportToScreenPoint(p)); }
		public Vector3 WorldToViewportPoint(Vector3 p) { return ScreenToViewportPoint(WorldToScreenPoint(p)); }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1f));
			return new Ray(near, far - near);
		}
		public Ray ViewportPointToRay(Vector3 p) { return ScreenPointToRay(ViewportToScreenPoint(p)); }

		public void Render() { }
	}
}
