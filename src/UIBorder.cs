/*
 * Sizes and places four sliced sprite bars as a frame around the screen, with thickness taken as a
 * fraction of screen height from the GameView singleton. Awake caches the bars' transforms and
 * every UIAnchor in the scene. Resize runs in Start and again from Update whenever the screen size
 * differs from the last cached size, then shifts those anchors inward so anchored UI sits inside
 * the frame.
 */
using System;
using UnityEngine;

public class UIBorder : MonoBehaviour {
    public UIWidget top;
    public UIWidget down;
    public UIWidget left;
    public UIWidget right;

    /// <summary>
    /// Border thickness in pixels, recomputed by each Resize and reused by UpdateAllUIAnchors as
    /// the offset amount.
    /// </summary>
    private int _border_size_pixel;

    private Transform _top_trans;
    private Transform _down_trans;
    private Transform _left_trans;
    private Transform _right_trans;

    /// <summary>
    /// Filled only in Awake, so anchors created after that are not offset by UpdateAllUIAnchors.
    /// </summary>
    private UIAnchor[] _scene_anchors;
    /// <summary>
    /// Screen size at the last Resize; Update compares the live size against it every frame to spot
    /// a resolution or window change.
    /// </summary>
    private IntVector2 _cached_screen_size = new IntVector2(0, 0);

    void Awake() {
        this.top.enabled = true;
        this.down.enabled = true;
        this.left.enabled = true;
        this.right.enabled = true;

        this.top.GetComponent<UISprite>().type = UISprite.Type.Sliced;
        this.down.GetComponent<UISprite>().type = UISprite.Type.Sliced;
        this.left.GetComponent<UISprite>().type = UISprite.Type.Sliced;
        this.right.GetComponent<UISprite>().type = UISprite.Type.Sliced;

        this._top_trans = this.top.transform;
        this._down_trans = this.down.transform;
        this._left_trans = this.left.transform;
        this._right_trans = this.right.transform;

        this._scene_anchors = UnityEngine.Object.FindObjectsOfType<UIAnchor>();
    }

    void Start() {
        this.Resize();
    }

    void Update() {
        if(this._cached_screen_size != new IntVector2(UnityEngine.Screen.width, UnityEngine.Screen.height)) {
            this.Resize();
        }
    }

    private void Resize() {
        // For example, a height of 720 with border_size 0.05 gives 36 px; the int cast truncates
        // any fraction.
        this._border_size_pixel = (int)(UnityEngine.Screen.height * MonoSingleton<GameView>.Instance.border_size);

        // Worked for 1280x720 with a 36 px border: height_half is 360.25 and border_half is 18, so
        // top sits at y = round(342.25) = 342 and down at -342; width_half 640.25 puts left at x =
        // -622 and right at 622, each bar centred half its thickness in from the edge.
        float height_half = (UnityEngine.Screen.height + 0.5f) * 0.5f;
        float width_half = (UnityEngine.Screen.width + 0.5f) * 0.5f;
        float border_half = this._border_size_pixel * 0.5f;

        this._top_trans.localPosition = new Vector3(0, UnityEngine.Mathf.RoundToInt(height_half - border_half), 0);
        this._down_trans.localPosition = new Vector3(0, UnityEngine.Mathf.RoundToInt(-height_half + border_half), 0);
        this._left_trans.localPosition = new Vector3(UnityEngine.Mathf.RoundToInt(-width_half + border_half), 0, 0);
        this._right_trans.localPosition = new Vector3(UnityEngine.Mathf.RoundToInt(width_half - border_half), 0, 0);

        // Incremented after the positions are set, so the extra pixel widens the bars and the
        // anchor offsets without moving the bars.
        if(MonoSingleton<GameView>.Instance.offsetForWindows) {
            this._border_size_pixel++;
        }

        this.top.width = UnityEngine.Screen.width;
        this.top.height = this._border_size_pixel;

        this.down.width = UnityEngine.Screen.width;
        this.down.height = this._border_size_pixel;

        this.left.width = this._border_size_pixel;
        this.left.height = UnityEngine.Screen.height;

        this.right.width = this._border_size_pixel;
        this.right.height = UnityEngine.Screen.height;

        // A high depth so the bars draw over widgets with lower depth.
        this.top.depth = 1000;
        this.down.depth = 1000;
        this.left.depth = 1000;
        this.right.depth = 1000;

        // Cached before the anchor update so Update stops calling Resize until the size changes
        // again.
        this._cached_screen_size = new IntVector2(UnityEngine.Screen.width, UnityEngine.Screen.height);

        this.UpdateAllUIAnchors();
    }

    /// <summary>
    /// Each anchor's offsets are cleared first, so repeated resizes replace the border offset
    /// instead of adding to it.
    /// </summary>
    void UpdateAllUIAnchors() {
        for(int i = 0; i < this._scene_anchors.Length; ++i) {
            this._scene_anchors[i].relativeOffset = UnityEngine.Vector2.zero;
            this._scene_anchors[i].pixelOffset.x = 0;
            this._scene_anchors[i].pixelOffset.y = 0;

            // Bottom-edge anchors move up by the border and top-edge ones move down; Left, Right
            // and other sides keep y at zero.
            if(this._scene_anchors[i].side == UIAnchor.Side.Bottom ||
                this._scene_anchors[i].side == UIAnchor.Side.BottomLeft ||
                this._scene_anchors[i].side == UIAnchor.Side.BottomRight) {
                this._scene_anchors[i].pixelOffset.y = this._border_size_pixel;
            }
            else if(this._scene_anchors[i].side == UIAnchor.Side.Top ||
                this._scene_anchors[i].side == UIAnchor.Side.TopLeft ||
                this._scene_anchors[i].side == UIAnchor.Side.TopRight) {
                this._scene_anchors[i].pixelOffset.y = -this._border_size_pixel;
            }

            // Likewise left-edge anchors move right and right-edge ones move left; corner sides
            // match one branch here and one above, so they get both offsets.
            if(this._scene_anchors[i].side == UIAnchor.Side.Left ||
                this._scene_anchors[i].side == UIAnchor.Side.BottomLeft ||
                this._scene_anchors[i].side == UIAnchor.Side.TopLeft) {
                this._scene_anchors[i].pixelOffset.x = this._border_size_pixel;
            }
            else if(this._scene_anchors[i].side == UIAnchor.Side.Right ||
                this._scene_anchors[i].side == UIAnchor.Side.BottomRight ||
                this._scene_anchors[i].side == UIAnchor.Side.TopRight) {
                this._scene_anchors[i].pixelOffset.x = -this._border_size_pixel;
            }
        }
    }
}
