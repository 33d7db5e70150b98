/*
 * Tints this object's widget with the palette positive colour in Start and again on each palette
 * swap event, keeping the widget's own alpha.
 */
using UnityEngine;

public class UIColourPos : MonoBehaviour {
    private UIWidget _Widget;
    void Awake() {
        this._Widget = base.GetComponent<UIWidget>();
        this._Widget.enabled = true;
        MonoSingleton<GameView>.Instance.EventPaletteSwapped += OnPaletteSwapped;
    }

    void Start() {
        SetColour();
    }

    void OnPaletteSwapped() {
        SetColour();
    }

    void SetColour() {
        if(this._Widget != null) {
            UnityEngine.Color tcol = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();
            // Only RGB comes from the palette, so fades set on the widget survive a palette swap.
            tcol.a = this._Widget.color.a;
            this._Widget.color = tcol;
        }
    }
}
