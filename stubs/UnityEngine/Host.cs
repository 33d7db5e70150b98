// Stand-in for the Unity engine written for this game (plain, no rendering): the frame loop the host steps, messages, coroutines, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Not Unity API: the host (example, tests) drives the engine with this.</summary>
	public static class Host
	{
		/// <summary>Fixed deltaTime of one frame.</summary>
		public static float FrameTime = 1f / 30f;

		public static bool QuitRequested { get; internal set; }

		/// <summary>Live GameObjects in creation order.</summary>
		public static IEnumerable<GameObject> Objects { get { return Engine.Objects.ToArray(); } }

		public static void Step() { Engine.Step(); }

		public static void Wait(float seconds)
		{
			double target = Engine.s_Time + seconds;
			if (FrameTime <= 0f) { Engine.Step(); return; }
			long frames = (long)Math.Ceiling(seconds / FrameTime), n = 0;
			// timeScale 0 would never reach the target: stop after the frames real time would take
			while (Engine.s_Time + 1e-6 < target && (n < frames || (Engine.s_TimeScale > 0f && n < 10000000))) { Engine.Step(); n++; }
		}

		public static void Reset() { Engine.Reset(); }

		public static void PressKey(KeyCode key) { Input.QueueKey(key); }

		public static void SetPointer(Vector3 screenPos, bool down) { Input.QueuePointer(screenPos, down); }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.s_Time; } }
		public static float deltaTime { get { return Engine.s_DeltaTime; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Www, Child }
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		internal Wait m_Wait;
		internal int m_YieldFrame;
		internal double m_Until;
		internal WWW m_Www;
		internal Coroutine m_Child;
		internal List<Coroutine> m_Waiters;
		internal Coroutine() { }
	}

	/// <summary>Engine internals: object registry, life cycle, messages, coroutines, destroy queue.</summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static GameObject s_Constructing;
		internal static double s_Time;
		internal static float s_DeltaTime = 1f / 30f, s_TimeScale = 1f;
		internal static int s_Frame;
		internal static bool s_InFrame;

		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();

		#region frame
		internal static void Step()
		{
			if (s_InFrame) throw new InvalidOperationException("Host.Step called from inside a frame");
			s_InFrame = true;
			try
			{
				s_Frame++;
				// The step is always Host.FrameTime times timeScale here, unlike Unity, where
				// deltaTime follows the real time the last frame took; with FrameTime at 1/30 and
				// timeScale 0.5, every frame advances Time.time by about 0.0167.
				s_DeltaTime = Host.FrameTime * s_TimeScale;
				s_Time += s_DeltaTime;
				Input.BeginFrame();

				// Start before the first Update (repeat so components added by a Start also start this frame)
				for (int pass = 0; pass < 16; pass++)
				{
					bool any = false;
					foreach (MonoBehaviour mb in Behaviours())
					{
						if (mb.m_Started || !mb.m_Awoken || !mb.m_Enabled || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) continue;
						mb.m_Started = true;
						any = true;
						CallMessage(mb, "Start");
					}
					if (!any) break;
				}
				// No FixedUpdate phase runs in this stub, unlike Unity, which calls FixedUpdate on
				// its fixed-rate physics steps alongside Update, so code that depends on
				// FixedUpdate never runs here.
				RunPhase("Update");
				RunCoroutines(false);
				RunPhase("LateUpdate");
				RunCoroutines(true);
				RunDestroys(false);
			}
			finally
			{
				Input.EndFrame();
				s_InFrame = false;
			}
		}

		private static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb && !mb.m_Destroyed && ReferenceEquals(mb.m_GameObject, go)) yield return mb;
			}
		}

		private static void RunPhase(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.m_Started || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy) continue;
				MethodInfo m = FindMethods(mb.GetType(), message).m0;
				if (m != null) Call(m, mb, null);
			}
		}

		internal static void Reset()
		{
			if (s_InFrame) throw new InvalidOperationException("Host.Reset called from inside a frame");
			foreach (GameObject go in Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			foreach (GameObject go in Objects.ToArray()) DestroyNow(go);
			Objects.Clear();
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_Time = 0; s_Frame = 0; s_TimeScale = 1f; s_DeltaTime = Host.FrameTime;
			Input.Reset();
			Application.s_LogCallback = null;
			Host.QuitRequested = false;
			Random.seed = 0;
		}
		#endregion

		#region messages
		internal sealed class Methods { public MethodInfo m0, m1; }
		private static readonly Dictionary<(Type, string), Methods> s_Methods = new Dictionary<(Type, string), Methods>();

		/// <summary>Most derived method of that name with 0 and with 1 parameter, private ones and base classes included (scripts only).</summary>
		internal static Methods FindMethods(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out Methods found)) return found;
			Methods r = new Methods();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && r.m0 == null) r.m0 = m;
					else if (n == 1 && r.m1 == null) r.m1 = m;
				}
			}
			s_Methods[(type, name)] = r;
			return r;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			object result = null;
			try { result = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { Debug.LogException(e, target as Object); return null; }
			if (result is IEnumerator routine && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator))
				StartCoroutine(mb, routine, m.Name);
			return result;
		}

		/// <summary>A life-cycle message without parameters.</summary>
		internal static void CallMessage(Object target, string name)
		{
			MethodInfo m = FindMethods(target.GetType(), name).m0;
			if (m != null) Call(m, target, null);
		}

		/// <summary>Calls the method on one component; true if it had one.</summary>
		internal static bool SendTo(Component c, string name, object value, bool hasValue)
		{
			if (!(c is MonoBehaviour) || c.m_Destroyed) return false;
			Methods ms = FindMethods(c.GetType(), name);
			MethodInfo m1 = ms.m1;
			if (m1 != null && (hasValue || ms.m0 == null))
			{
				Type pt = m1.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg))
				{
					try { arg = Convert.ChangeType(arg, pt); }
					catch (Exception) { if (ms.m0 == null) { Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": the parameter does not fit"); return true; } arg = null; }
				}
				if (arg != null || !pt.IsValueType) { Call(m1, c, new object[] { arg }); return true; }
			}
			if (ms.m0 != null) { Call(ms.m0, c, null); return true; }
			return false;
		}

		internal static bool SendToObject(GameObject go, string name, object value, bool hasValue)
		{
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
				if (ReferenceEquals(c.m_GameObject, go) && SendTo(c, name, value, hasValue)) any = true;
			return any;
		}
		#endregion

		#region activation
		/// <summary>Awake (once) then OnEnable for each component of a hierarchy that just became active.</summary>
		internal static void Activate(GameObject go)
		{
			if (go.m_Destroyed || !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				ComponentActivated(c);
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (go.activeInHierarchy && ReferenceEquals(t.m_Parent, go.m_Transform)) Activate(t.m_GameObject);
		}

		internal static void ComponentActivated(Component c)
		{
			if (c.m_Destroyed || c.m_GameObject == null || !c.m_GameObject.activeInHierarchy) return;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				CallMessage(c, "Awake");
			}
			if (c.IsEnabledFlag() && !c.m_EnabledCalled && !c.m_Destroyed && c.m_GameObject.activeInHierarchy)
			{
				c.m_EnabledCalled = true;
				CallMessage(c, "OnEnable");
			}
		}

		/// <summary>OnDisable for each enabled component of a hierarchy that just became inactive; its coroutines stop.</summary>
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb) StopCoroutines(mb, null);
				if (c.m_EnabledCalled) { c.m_EnabledCalled = false; CallMessage(c, "OnDisable"); }
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf) Deactivate(t.m_GameObject);
		}

		internal static void EnabledChanged(Component c, bool value)
		{
			if (c.m_GameObject == null || !c.m_Awoken || !c.m_GameObject.activeInHierarchy) return;
			if (value && !c.m_EnabledCalled) { c.m_EnabledCalled = true; CallMessage(c, "OnEnable"); }
			else if (!value && c.m_EnabledCalled) { c.m_EnabledCalled = false; CallMessage(c, "OnDisable"); }
		}

		internal static void Register(GameObject go) { Objects.Add(go); }
		#endregion

		#region destroy
		internal static void Destroy(Object obj, float delay)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, s_Time + Math.Max(0f, delay)));
		}

		private static void RunDestroys(bool all)
		{
			for (int guard = 0; guard < 32 && s_PendingDestroy.Count > 0; guard++)
			{
				List<Object> due = new List<Object>();
				for (int i = 0; i < s_PendingDestroy.Count; i++)
				{
					if (all || s_PendingDestroy[i].Value <= s_Time + 1e-6) { due.Add(s_PendingDestroy[i].Key); s_PendingDestroy.RemoveAt(i); i--; }
				}
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				Collect(go, all);
				bool active = go.activeInHierarchy;
				if (active) Deactivate(go);
				foreach (GameObject g in all)
					foreach (Component c in g.m_Components.ToArray())
						if (c.m_Awoken && !c.m_Destroyed) CallMessage(c, "OnDestroy");
				if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
				foreach (GameObject g in all)
				{
					foreach (Component c in g.m_Components) Kill(c);
					g.m_Destroyed = true;
					Objects.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
				if (c.m_EnabledCalled) { c.m_EnabledCalled = false; CallMessage(c, "OnDisable"); }
				if (c.m_Awoken) CallMessage(c, "OnDestroy");
				Kill(c);
				if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
			}
			else
			{
				if (obj is ScriptableObject) { CallMessage(obj, "OnDisable"); CallMessage(obj, "OnDestroy"); }
				obj.m_Destroyed = true;
			}
		}

		private static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (Transform t in go.m_Transform.m_Children) Collect(t.m_GameObject, into);
		}

		private static void Kill(Component c)
		{
			c.m_Destroyed = true;
			if (c is MonoBehaviour mb) StopCoroutines(mb, null);
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine continue failure: the routine is null"); return null; }
			if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner.m_GameObject != null ? owner.m_GameObject.name : "") + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
			s_Coroutines.Add(co);
			Advance(co);
			return co;
		}

		private static void Advance(Coroutine co)
		{
			while (!co.m_Done)
			{
				bool more;
				try { more = co.m_Routine.MoveNext(); }
				catch (Exception e) { Debug.LogException(e, co.m_Owner); more = false; }
				if (co.m_Done) return;
				if (!more) { Finish(co); return; }
				object y = co.m_Routine.Current;
				co.m_YieldFrame = s_Frame;
				if (y is IEnumerator nested && !(y is Coroutine))
				{
					y = StartCoroutine(co.m_Owner, nested, null);
					if (y == null) continue;
				}
				if (y is Coroutine child)
				{
					if (child.m_Done || child == co) continue;
					co.m_Wait = Coroutine.Wait.Child;
					co.m_Child = child;
					(child.m_Waiters ??= new List<Coroutine>()).Add(co);
					return;
				}
				if (y is WaitForSeconds w) { co.m_Wait = Coroutine.Wait.Seconds; co.m_Until = s_Time + w.m_Seconds; return; }
				if (y is WaitForEndOfFrame) { co.m_Wait = Coroutine.Wait.EndOfFrame; return; }
				if (y is WWW www) { co.m_Wait = Coroutine.Wait.Www; co.m_Www = www; return; }
				co.m_Wait = Coroutine.Wait.Frame;
				return;
			}
		}

		private static void Finish(Coroutine co)
		{
			co.m_Done = true;
			s_Coroutines.Remove(co);
			if (co.m_Waiters == null) return;
			foreach (Coroutine w in co.m_Waiters.ToArray())
			{
				if (w.m_Done || w.m_Child != co) continue;
				w.m_Child = null;
				Advance(w);
			}
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				MonoBehaviour owner = co.m_Owner;
				if (owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) { Stop(co); continue; }
				bool go;
				switch (co.m_Wait)
				{
					case Coroutine.Wait.EndOfFrame: go = endOfFrame; break;
					case Coroutine.Wait.Frame: go = !endOfFrame && s_Frame > co.m_YieldFrame; break;
					case Coroutine.Wait.Seconds: go = !endOfFrame && s_Frame > co.m_YieldFrame && s_Time + 1e-5 >= co.m_Until; break;
					case Coroutine.Wait.Www: go = !endOfFrame && s_Frame > co.m_YieldFrame && co.m_Www.isDone; break;
					default: go = false; break;
				}
				if (go) Advance(co);
			}
		}

		private static void Stop(Coroutine co)
		{
			if (co.m_Done) return;
			co.m_Done = true;
			s_Coroutines.Remove(co);
			if (co.m_Waiters == null) return;
			foreach (Coroutine w in co.m_Waiters)
				if (!w.m_Done && w.m_Child == co) { w.m_Child = null; w.m_Wait = Coroutine.Wait.Frame; w.m_YieldFrame = s_Frame; }
		}

		/// <summary>match: null = all of the owner's, a string = by method name, an IEnumerator or Coroutine = that one.</summary>
		internal static void StopCoroutines(MonoBehaviour owner, object match)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (!ReferenceEquals(co.m_Owner, owner)) continue;
				if (match == null || (match is string s && co.m_MethodName == s) || ReferenceEquals(match, co.m_Routine) || ReferenceEquals(match, co))
					Stop(co);
			}
		}
		#endregion
	}
}
