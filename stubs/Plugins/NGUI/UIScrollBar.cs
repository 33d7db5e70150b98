// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.
using UnityEngine;

/// <summary>Scroll bar; the game only keeps a reference to one.</summary>
public class UIScrollBar : MonoBehaviour
{
}
