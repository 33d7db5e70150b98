/*
 * Keeps a UISlider and the global NGUITools.soundVolume in step. Awake sets the slider from the
 * stored volume, then registers OnChange so each later slider change writes the value back.
 */
using UnityEngine;

/// <summary>
/// Sound volume control.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Sound Volume")]
[RequireComponent(typeof(UISlider))]
public class UISoundVolume : MonoBehaviour, UnityEngine.IUnitySerializable
{
	UISlider mSlider;

	public UISoundVolume() { }

	void Awake ()
	{
		mSlider = GetComponent<UISlider>();
		mSlider.value = NGUITools.soundVolume;
		EventDelegate.Add(mSlider.onChange, OnChange);
	}

	void OnChange ()
	{
		// OnChange is registered only on mSlider.onChange, so the current bar here is this slider.
		NGUITools.soundVolume = UIProgressBar.current.value;
	}
    public UISoundVolume(System.UIntPtr dummy) : base(dummy) { }
    public override void UnityFastInvoke_Awake()
    {
        // An exception from Awake goes to HandleFastCallException instead of propagating to the
        // caller.
        try
        {
            this.Awake();
        }
        catch (System.Exception e)
        {
            UnityEngine.MonoBehaviour.HandleFastCallException(e);
        }
    }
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
