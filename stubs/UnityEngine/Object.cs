// Stand-in for the Unity engine written for this game (plain, no rendering): Object, ScriptableObject and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceID;
		private readonly int m_InstanceID;
		private string m_Name = "";
		internal bool m_Destroyed;

		public Object() { m_InstanceID = ++s_NextInstanceID; }

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return m_Name; }
		internal virtual void SetName(string value) { m_Name = value ?? ""; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return CompareBaseObjects(this, o);
		}

		private static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_Destroyed;
			bool bNull = (object)b == null || b.m_Destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }

		#region instantiate / destroy / find
		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }

		/// <summary>Components and GameObjects on active objects (disabled behaviours included), in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			T[] r = new T[all.Length];
			for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
			return r;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		#endregion
	}

	public class ScriptableObject : Object
	{
		public ScriptableObject() { }

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.CallMessage(so, "Awake");
			Engine.CallMessage(so, "OnEnable");
			return so;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	/// <summary>Instantiate's copy: a GameObject hierarchy with all components; references inside the copy point at the copies.</summary>
	internal static class Cloner
	{
		private sealed class RefComparer : IEqualityComparer<object>
		{
			public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
		private static readonly object Keep = new object();

		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(new RefComparer());
			if (original is GameObject || original is Component)
			{
				GameObject src = original is GameObject g ? g : ((Component)original).m_GameObject;
				CloneHierarchy(src, placed, position, rotation, map);
				return (Object)map[original];
			}
			Object copy = (Object)CreateBlank(original.GetType(), null);
			map[original] = copy;
			CopyFields(original, copy, map, 0);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		private static GameObject CloneHierarchy(GameObject src, bool placed, Vector3 position, Quaternion rotation, Dictionary<object, object> map)
		{
			List<KeyValuePair<GameObject, GameObject>> nodes = new List<KeyValuePair<GameObject, GameObject>>();
			GameObject root = CloneNode(src, map, nodes);
			root.name = src.name + "(Clone)";
			Transform rt = root.m_Transform, st = src.m_Transform;
			rt.m_LocalPosition = placed ? position : st.position;
			rt.m_LocalRotation = placed ? rotation : st.rotation;
			rt.m_LocalScale = st.m_LocalScale;

			foreach (KeyValuePair<GameObject, GameObject> n in nodes)
			{
				for (int i = 1; i < n.Key.m_Components.Count; i++)
				{
					Component sc = n.Key.m_Components[i];
					if (sc.m_Destroyed || !map.TryGetValue(sc, out object dc)) continue;
					CopyFields(sc, dc, map, 0);
					if (sc is Behaviour sb) ((Behaviour)dc).m_Enabled = sb.m_Enabled;
				}
			}
			foreach (KeyValuePair<GameObject, GameObject> n in nodes) n.Value.m_ActiveSelf = n.Key.m_ActiveSelf;
			if (root.activeInHierarchy) Engine.Activate(root);
			return root;
		}

		private static GameObject CloneNode(GameObject s, Dictionary<object, object> map, List<KeyValuePair<GameObject, GameObject>> nodes)
		{
			GameObject g = new GameObject(s.name);
			g.m_ActiveSelf = false;
			g.tag = s.tag;
			g.layer = s.layer;
			map[s] = g;
			map[s.m_Transform] = g.m_Transform;
			nodes.Add(new KeyValuePair<GameObject, GameObject>(s, g));
			Transform st = s.m_Transform, gt = g.m_Transform;
			gt.m_LocalPosition = st.m_LocalPosition;
			gt.m_LocalRotation = st.m_LocalRotation;
			gt.m_LocalScale = st.m_LocalScale;
			foreach (Component sc in s.m_Components)
			{
				if (sc is Transform || sc.m_Destroyed) continue;
				Component c = (Component)CreateBlank(sc.GetType(), g);
				c.m_GameObject = g;
				g.m_Components.Add(c);
				map[sc] = c;
			}
			foreach (Transform child in st.m_Children)
			{
				GameObject cg = CloneNode(child.m_GameObject, map, nodes);
				cg.m_Transform.m_Parent = gt;
				gt.m_Children.Add(cg.m_Transform);
			}
			return g;
		}

		private static object CreateBlank(Type t, GameObject owner)
		{
			GameObject saved = Engine.s_Constructing;
			Engine.s_Constructing = owner;
			try
			{
				if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return Activator.CreateInstance(t, true);
				return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			}
			finally { Engine.s_Constructing = saved; }
		}

		private static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(ScriptableObject) || t == typeof(GameObject) || t == typeof(Transform) || t == typeof(object) || t == typeof(ValueType);
		}

		/// <summary>Fields (any visibility, not readonly, not [NonSerialized], not delegates) from src to dst.</summary>
		private static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			// Unlike Unity, whose Instantiate copies only serialized fields (public ones or those
			// marked SerializeField), this also copies private unmarked fields; readonly fields
			// keep what the copy's constructor set.
			for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					object v = CopyValue(f.GetValue(src), map, depth);
					// Keep comes back for values Unity cannot serialize, such as dictionaries and
					// non-serializable classes: the copy keeps its own constructed value, but
					// where that is null this stub shares the source's object, whereas Unity would
					// leave the field null.
					if (ReferenceEquals(v, Keep))
					{
						if (f.GetValue(dst) != null) continue;
						v = f.GetValue(src);
					}
					f.SetValue(dst, v);
				}
			}
		}

		private static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (v is Delegate) return null;
			if (depth > 7) return v;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array a)
			{
				Array na;
				if (a.Rank == 1)
				{
					na = Array.CreateInstance(t.GetElementType(), a.Length);
					map[v] = na;
					for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); na.SetValue(ReferenceEquals(e, Keep) ? a.GetValue(i) : e, i); }
				}
				else na = (Array)a.Clone();
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object item in (IList)v) { object e = CopyValue(item, map, depth + 1); nl.Add(ReferenceEquals(e, Keep) ? item : e); }
				return nl;
			}
			if (t.IsSerializable && t.Assembly != typeof(object).Assembly && !typeof(IEnumerable).IsAssignableFrom(t))
			{
				object n = CreateBlank(t, null);
				map[v] = n;
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return Keep;
		}
	}
}
