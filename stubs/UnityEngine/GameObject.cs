// Stand-in for the Unity engine written for this game (plain, no rendering): GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		private string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			base.name = name;
			GameObject saved = Engine.s_Constructing;
			Engine.s_Constructing = this;
			try { m_Transform = new Transform(); }
			finally { Engine.s_Constructing = saved; }
			m_Transform.m_GameObject = this;
			m_Transform.m_Awoken = true;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}
		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// Any string is kept as the tag and null becomes "Untagged"; Unity throws for a tag not
		/// defined in the tag manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is kept as the layer in this stub; Unity accepts only 0 to 31 and logs an error
		/// for other values.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		#region components
		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType == typeof(Transform))
			{
				Debug.LogError("AddComponent asking for invalid type " + componentType);
				return null;
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && req != componentType && GetComponent(req) == null && !req.IsAbstract) AddComponent(req);
			Component c;
			GameObject saved = Engine.s_Constructing;
			Engine.s_Constructing = this;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			finally { Engine.s_Constructing = saved; }
			c.m_GameObject = this;
			m_Components.Add(c);
			if (activeInHierarchy) Engine.ComponentActivated(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform t in m_Transform.m_Children)
			{
				c = t.m_GameObject.GetComponentInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			CollectInChildren(type, includeInactive, r);
			return r.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		private void CollectInChildren(Type type, bool includeInactive, List<Component> into)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) into.Add(c);
			foreach (Transform t in m_Transform.m_Children) t.m_GameObject.CollectInChildren(type, includeInactive, into);
		}

		internal static T[] Cast<T>(Component[] a)
		{
			T[] r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		#endregion

		#region messages
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { SendMessage(methodName, value, options, true); }
		private void SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool got = activeInHierarchy && Engine.SendToObject(this, methodName, value, hasValue);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options, false); }
		private void BroadcastMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
		{
			bool got = Broadcast(this, methodName, value, hasValue);
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		private static bool Broadcast(GameObject go, string methodName, object value, bool hasValue)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return false;
			bool got = Engine.SendToObject(go, methodName, value, hasValue);
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (Broadcast(t.m_GameObject, methodName, value, hasValue)) got = true;
			return got;
		}

		#endregion

		#region find
		/// <summary>An active object by name, or by path "a/b/c" from a root.</summary>
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.Objects.ToArray())
				{
					if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.name != rootName || !go.activeInHierarchy) continue;
					Transform t = slash < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(slash + 1));
					if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.Objects.ToArray())
				if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}
		#endregion
	}
}
