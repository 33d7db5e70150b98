using UnityEngine;

/// <summary>
/// Simple generic widget container that doesn't have any actual functionality.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Widget Container")]
public class UIWidgetContainer : MonoBehaviour, UnityEngine.IUnitySerializable
{
    public UIWidgetContainer() { }
    public UIWidgetContainer(System.UIntPtr dummy) : base(dummy) { }
    /// <summary>
    /// These stay empty because the class has no fields to save, restore or remap; it only groups
    /// widgets under one object.
    /// </summary>
    public override void Unity_Serialize()
    {
    }
    public override void Unity_Deserialize()
    {
    }
    public override void Unity_RemapPPtrs()
    {
    }
}
