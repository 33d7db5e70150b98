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
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { componentMenu = menuName; }
		public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; }
		public string componentMenu { get; private set; }
		public int componentOrder { get; private set; }
	}
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string name) { menuItem = name; } public string menuItem { get; private set; } }
	public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class MultilineAttribute : PropertyAttribute { public readonly int lines; public MultilineAttribute() { lines = 3; } public MultilineAttribute(int lines) { this.lines = lines; } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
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
		public void WriteString(string value) { }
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
		public string ReadString() { return null; }
		public object ReadUnityEngineObject() { return null; }
		public void Align() { }
	}

	/// <summary>Weaver artefact: references map to themselves.</summary>
	public sealed class PPtrRemapper
	{
		public static readonly PPtrRemapper Instance = new PPtrRemapper();
		public object GetNewInstanceToReplaceOldInstance(object value) { return value; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAsAttribute : Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
		public string oldName { get; private set; }
	}
}
