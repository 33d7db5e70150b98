// Stand-in for the Unity engine written for this game (plain, no rendering): the Windows-Store serialization weaver members (no-ops) and attributes.
using System;

namespace UnityEngine
{
	public interface IUnitySerializable
	{
		void Unity_Serialize();
		void Unity_Deserialize();
		void Unity_RemapPPtrs();
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.Serialization
{
	/// <summary>Weaver artefact: writing does nothing.</summary>
	public sealed class SerializedStateWriter
	{
		public static readonly SerializedStateWriter Instance = new SerializedStateWriter();
		public void WriteInt32(int value) { }
		public void WriteBoolean(bool value) { }
		public void WriteSingle(float value) { }
		public void WriteUnityEngineObject(object value) { }
		public void Align() { }
	}

	/// <summary>Weaver artefact: reads give default values.</summary>
	public sealed class SerializedStateReader
	{
		public static readonly SerializedStateReader Instance = new SerializedStateReader();
		public int ReadInt32() { return 0; }
		public bool ReadBoolean() { return false; }
		public float ReadSingle() { return 0f; }
		public object ReadUnityEngineObject() { return null; }
		public void Align() { }
	}

	/// <summary>Weaver artefact: references map to themselves.</summary>
	public sealed class PPtrRemapper
	{
		public static readonly PPtrRemapper Instance = new PPtrRemapper();
		public object GetNewInstanceToReplaceOldInstance(object value) { return value; }
	}
}
