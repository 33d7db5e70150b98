// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>
/// Sends pointer events to widget objects. The host decides what was hit and calls Notify or Click.
/// </summary>
public class UICamera : MonoBehaviour
{
	public float mouseClickThreshold = 10f;
	public float touchDragThreshold = 40f;

	/// <summary>Sends funcName (with obj) to go, if go is active; no receiver needed.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>A full click on go: OnPress(true), OnPress(false), then OnClick.</summary>
	public static void Click(GameObject go)
	{
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
	}
}
