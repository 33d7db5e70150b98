/*
 * Sets this camera's background to the GameView palette's background colour once in Start, when a
 * GameView exists.
 */
using UnityEngine;

public class CameraColour : MonoBehaviour {
    private UnityEngine.Camera _Cam;

    void Awake() {
        _Cam = base.GetComponent<UnityEngine.Camera>();
    }

    void Start() {
        if(MonoSingleton<GameView>.Exists) {
            _Cam.backgroundColor = MonoSingleton<GameView>.Instance.currentPalette.GetBackgroundColour();
        }
    }
}
