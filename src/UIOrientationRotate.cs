using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// this script rotates the put script to face whatever the current device orientation (portrait, landscape left, landscape right)
/// attach the the UI elements that need to be oriented on screen rotation
/// </summary>
public class UIOrientationRotate : MonoBehaviour 
{
    private const float _AnimTime = 0.5f;
    private Tweener _Tweener = null;

    private Vector3 _RotNorm = Vector3.zero;
    /// <summary>
    /// Angles are z rotations in degrees, turning the element within the screen plane.
    /// </summary>
    private Vector3 _RotLeft = new Vector3(0, 0, 90);
    private Vector3 _RotRight = new Vector3(0, 0, 270);
    private Vector3 _RotDown = new Vector3(0, 0, 180);

    private void Start()
    {

        // Rotation is only set when a change event fires, so until the first one the element keeps
        // its scene rotation.
        MonoSingleton<InputOrientation>.Instance.EventOrientationChanged += this.OnOrientationChanged;
    }

    private void OnDestroy()
    {
        if (MonoSingleton<InputOrientation>.Exists)
            MonoSingleton<InputOrientation>.Instance.EventOrientationChanged -= this.OnOrientationChanged;
    }

    private void OnOrientationChanged()
    {
        // make sure not in case we are not done
        if (_Tweener != null)
            _Tweener.Complete();

        // Built only after the old swing is completed, so the new swing starts from a settled
        // angle rather than from midway.
        TweenParms params_ = new TweenParms()
                                .Ease(EaseType.EaseInOutQuad)
                                .NewProp("localRotation", this.GetTargetRotation());

        _Tweener = HOTween.To(this.transform, _AnimTime, params_);
    }

    private Vector3 GetTargetRotation()
    {
        // Any orientation not matched below keeps the upright rotation.
        Vector3 targetOrientation = _RotNorm;

        switch (MonoSingleton<InputOrientation>.Instance.currOrientation)
        {
            case InputOrientation.Orientation.Portrait:
                targetOrientation = _RotNorm;
                break;

            case InputOrientation.Orientation.PortraitUpsideDown:
                targetOrientation = _RotDown;
                break;

            case InputOrientation.Orientation.LandscapeLeft:
                targetOrientation = _RotLeft;
                break;

            case InputOrientation.Orientation.LandscapeRight:
                targetOrientation = _RotRight;
                break;
        }

        return targetOrientation;
    }
}
