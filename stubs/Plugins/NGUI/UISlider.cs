// Stand-in for the NGUI plug-in (not the real code): only the members this game calls.

/// <summary>Draggable progress bar; here only its value and onChange (from UIProgressBar).</summary>
public class UISlider : UIProgressBar
{
}
