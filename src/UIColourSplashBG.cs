/*
 * Tints this object's widget with GameView's splash background colour once in Start, keeping the
 * widget's alpha; palette swaps are not followed.
 */
using UnityEngine;

public class UIColourSplashBG : MonoBehaviour {
    private UIWidget _Widget;

    void Awake() {
        this._Widget = base.GetComponent<UIWidget>();
        this._Widget.enabled = true;
    }

    void Start() {
        SetColour();
    }

    void SetColour() {
        if(this._Widget != null) {
            UnityEngine.Color tcol = MonoSingleton<GameView>.Instance.splash_bg;
            tcol.a = this._Widget.color.a;
            this._Widget.color = tcol;
        }
    }
}
