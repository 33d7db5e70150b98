// Stand-in for the Unity engine written for this game (plain, no rendering): Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		[NonSerialized] internal bool m_Awoken, m_EnabledCalled, m_Started;

		/// <summary>
		/// Takes its object from Engine.s_Constructing, which AddComponent and the GameObject
		/// constructor set while creating; in Unity a component made with new has no object, and
		/// only AddComponent attaches one.
		/// </summary>
		public Component() { m_GameObject = Engine.s_Constructing; }
		public Component(UIntPtr dummy) : this() { }

		internal override string GetName() { return m_GameObject != null ? m_GameObject.name : base.GetName(); }
		internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }
		internal virtual bool IsEnabledFlag() { return true; }

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }

		public Renderer renderer { get { return m_GameObject.renderer; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public Behaviour() { }
		public Behaviour(UIntPtr dummy) : base(dummy) { }

		internal override bool IsEnabledFlag() { return m_Enabled; }

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour, IUnitySerializable
	{
		public MonoBehaviour() { }
		public MonoBehaviour(UIntPtr dummy) : base(dummy) { }

		#region Windows-Store weaver members (the engine stand-in calls Awake by name instead)
		public virtual void UnityFastInvoke_Awake() { }
		public virtual void Unity_Serialize() { }
		public virtual void Unity_Deserialize() { }
		public virtual void Unity_RemapPPtrs() { }
		public static void HandleFastCallException(Exception ex) { Debug.LogException(ex); }
		#endregion

		#region coroutines
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		#endregion
	}
}
