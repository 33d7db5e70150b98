// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>On a click, sends functionName (with this button's object) to target, or to itself.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
