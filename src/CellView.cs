/*
 * Draws one board cell as four child meshes (shape, ending marker, outline, negative ring),
 * colours them from the current palette, and animates them with HOTween. Awake subscribes to
 * orientation, grid, touch, palette and level-end events on singletons, and OnDestroy unsubscribes
 * from those that still exist; each handler returns early unless _enabled is set between OnSpawned
 * and OnDespawned. InitView must run before any handler does real work, since they all read
 * _CellDefinition and _CellPos. One shared _cached_colours list is the scratch buffer for every
 * per-vertex colour fill and is cleared before each use.
 */
using System;
using UnityEngine;
using Delegates;
using Holoville.HOTween;

public class CellView : MonoBehaviour
{
    public const float _AnimTime = 0.5f;            //!< Animation length for a normal transform animation
    protected const float _NegAnimTime = 1f;         //!< "		"		"	"  negative animation
    private const float _NegScaleGoal = 2.5f;        //!< Scale goal for the negative ring animation

    //!< Vectors for target rotations
    private Vector3 _RotNorm = Vector3.zero;
    /// <summary>
    /// Base z rotations chosen by GetTargetRotation: portrait 0, landscape left 90, landscape right
    /// 270, upside down 180.
    /// </summary>
    private Vector3 _RotLeft = new Vector3(0f, 0f, 90f);
    private Vector3 _RotRight = new Vector3(0f, 0f, 270f);
    private Vector3 _RotDown = new Vector3(0f, 0f, 180f);

    public MeshFilter shapeMesh = null;                 //!< Shape sub mesh object
    public MeshFilter outlineMesh = null;               //!< Outline sub mesh object
    public MeshFilter endingMesh = null;                //!< Ending sub mesh object
    public MeshFilter negMesh = null;                   //!< negative animation mesh
    public Material shader_norm;
    public Material shader_alpha;
    protected BoardCell _CellDefinition = null;          //!< Corresponing board cell object
    protected IntVector2 _CellPos;
    private Tweener _Tweener = null;                     //!< Active animation tweener
    private Tweener _NegTweener = null;                  //!< Negative animation tweener

    protected bool _enabled;                             //!< control lifecycle events
    /// <summary>
    /// Set by UpdateMesh from GameBoard; it decides outline visibility and whether the negative
    /// ring plays.
    /// </summary>
    protected bool _CellComplete = false;                //!< Cell complete tracking

    //!< animation handles
    [HideInInspector] public Color _AnimColourHandle = Color.white;
    /// <summary>
    /// These handles are tweened by HOTween through their name strings, so renaming them breaks the
    /// tweens that target them.
    /// </summary>
    [HideInInspector] public float _AnimNegScale = 1f;
    public float _AnimNegAlpha = 1f;

    //!< cached timeconsuming stuff
    private BetterList<Color> _cached_colours = new BetterList<Color>();
    /// <summary>
    /// Holds the relative spin for the current touch rotation, reset at each StartRotateAnim.
    /// </summary>
    private Vector3 _TargetRot = Vector3.zero;

    protected virtual void Awake()
    {
        // Every subscription here is matched by an unsubscribe in OnDestroy.
        MonoSingleton<InputOrientation>.Instance.EventOrientationChanged += OnOrientationChanged;
        MonoSingleton<TargetManager>.Instance.EventGridUpdated += OnGridUpdated;
        MonoSingleton<TargetManager>.Instance.EventTargetTouched += OnTargetTouched;
        MonoSingleton<GameView>.Instance.EventPaletteSwapped += OnPaletteSwapped;
        MonoSingleton<StateGame>.Instance.EventEndingLevelEnter += OnGameEndEnter;
    }

    #region allocation and deallocation

    private void OnSpawned()
    {
        // Snapping to the orientation angle before enabling makes a reused cell start upright for
        // the current device orientation.
        transform.localRotation = Quaternion.Euler(GetTargetRotation());
        _enabled = true;
    }

    private void OnDespawned()
    {
        // Once cleared, every event handler below ignores events until the next OnSpawned.
        _enabled = false;
    }

    private void OnDestroy()
    {
        // The Exists checks mean a singleton already gone during teardown is not touched.
        if (MonoSingleton<InputOrientation>.Exists) MonoSingleton<InputOrientation>.Instance.EventOrientationChanged -= OnOrientationChanged;
        if (MonoSingleton<TargetManager>.Exists) MonoSingleton<TargetManager>.Instance.EventGridUpdated -= OnGridUpdated;
        if (MonoSingleton<TargetManager>.Exists) MonoSingleton<TargetManager>.Instance.EventTargetTouched -= OnTargetTouched;
        if (MonoSingleton<GameView>.Exists) MonoSingleton<GameView>.Instance.EventPaletteSwapped -= OnPaletteSwapped;
        if (MonoSingleton<StateGame>.Exists) MonoSingleton<StateGame>.Instance.EventEndingLevelEnter -= OnGameEndEnter;
    }
    #endregion

    private void OnGridUpdated()
    {
        if (!_enabled) return;
        // Grid changes only recolour and toggle meshes; geometry is rebuilt only through InitView.
        UpdateMesh();
    }

    private void OnTargetTouched(IntVector2 a_Index)
    {
        if (!_enabled) return;

        // Every cell hears every touch; only the cell whose stored position matches the touched
        // index spins.
        if (IntVector2.Equals(a_Index, _CellPos))
            StartRotateAnim();
    }

    private void OnOrientationChanged()
    {
        if (!_enabled) return;

        // Finishing a running spin first lets its completion callback round the angle before this
        // tween replaces _Tweener.
        if (_Tweener != null)
            _Tweener.Complete();

        TweenParms parms = new TweenParms();
        parms.Ease(EaseType.EaseInOutQuad);
        // The target is an absolute orientation angle, so spin added by StartRotateAnim is not
        // kept after an orientation change.
        parms.NewProp("localRotation", GetTargetRotation());
        _Tweener = HOTween.To(transform, _AnimTime, parms);
    }


    #region End animation
    protected virtual void OnGameEndEnter()
    {
        if (!_enabled) return;
        StartEndAnimation();
    }

    /*!<
    * @brief
    *	Animate the cells into the positive colour
    */
    private void StartEndAnimation()
    {
        // Cells of type NULL take no part in the end animation.
        if (_CellDefinition.type == BoardCell.CellType.NULL) return;



        // The fade starts from the shape's current first-vertex colour, so it begins from whatever
        // the cell shows now.
        _AnimColourHandle = shapeMesh.mesh.colors[0];

        TweenParms parms = new TweenParms();
        parms.NewProp("_AnimColourHandle",MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour());
        parms.Ease(EaseType.EaseOutQuad);
        parms.OnUpdate(OnEndAnimationUpdate);

        // HOTween writes _AnimColourHandle over 0.5 s and OnEndAnimationUpdate pushes it into the
        // mesh each frame.
        HOTween.To(this,0.5f, parms);
    }

    private void OnEndAnimationUpdate()
    {
        _cached_colours.Clear();
        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
        {
            // For TYPE1 only the first three vertices take the animated colour; the rest are
            // copied from shape1_colours at the same index, so that array must be at least as long
            // as the mesh's colour array.
            for (int i = 0; i < 3; i++)
                _cached_colours.Add(_AnimColourHandle);

            for(int i=3;i<shapeMesh.mesh.colors.Length;i++)
                _cached_colours.Add(MonoSingleton<GameView>.Instance.shape1_colours[i]);
        }
        else
        {
            for (int i = 0; i < shapeMesh.mesh.colors.Length; i++)
                _cached_colours.Add(_AnimColourHandle);
        }

        // Mesh colours must be reassigned as a whole array for the change to show.
        shapeMesh.mesh.colors = _cached_colours.ToArray();
    }
    #endregion

    private void OnPaletteSwapped()
    {
        if (!_enabled) return;
        // A palette swap rebuilds every sub-mesh with the stored definition and position, which
        // also resets rotation and hides the negative ring.
        InitView(_CellDefinition, _CellPos);
    }

    #region Mesh Init and Update
    /*!<
    * @brief
    *   Initialise all sub meshes for the cell view mesh objects
    */
    public virtual void InitView(BoardCell a_CellDef, IntVector2 a_Pos)
    {
        // Stored first because each Init method below reads them.
        _CellDefinition = a_CellDef;
        _CellPos = a_Pos;

        InitShapeMesh();
        InitEndingMesh();
        InitOutineMesh();
        InitNegMesh();

        transform.localRotation = Quaternion.Euler(GetTargetRotation());
    }

    private Vector3 GetTargetRotation()
    {
        Vector3 retval = _RotNorm;
        switch (MonoSingleton<InputOrientation>.Instance.currOrientation)
        {
            case InputOrientation.Orientation.Portrait: retval = _RotNorm; break;
            case InputOrientation.Orientation.PortraitUpsideDown: retval = _RotDown; break;
            case InputOrientation.Orientation.LandscapeLeft: retval = _RotLeft; break;
            case InputOrientation.Orientation.LandscapeRight: retval = _RotRight; break;
        }
        // An orientation not matched by any case keeps _RotNorm.
        return retval;
    }

    /*!<
    * @brief
    *   Initialise the main shape mesh
    */
    private void InitShapeMesh()
    {
        GameView.Shape shape = MonoSingleton<GameView>.Instance.GetShape(_CellDefinition.type);


        if (shapeMesh.mesh == null)
            shapeMesh.mesh = new Mesh();
        // Clearing first drops the old triangles so they never index past a shorter new vertex
        // array.
        shapeMesh.mesh.Clear();
        shapeMesh.mesh.vertices = shape._Verts;
        shapeMesh.mesh.triangles = shape._Tris;

        _cached_colours.Clear();
        // TYPE1 takes a prebuilt per-vertex colour array; other types get one palette colour
        // repeated once per vertex so the colour count matches the vertex count.
        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            shapeMesh.mesh.colors = MonoSingleton<GameView>.Instance.shape1_colours;
        else
        {
            Color col = MonoSingleton<GameView>.Instance.currentPalette.GetCellColour(_CellDefinition.type);
            for (int i = 0; i < shape._Verts.Length; i++)
                _cached_colours.Add(col);
            shapeMesh.mesh.colors = _cached_colours.ToArray();
        }

        // TYPE1 is drawn with shader_alpha, every other type with shader_norm.
        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            shapeMesh.renderer.material = shader_alpha;
        else
            shapeMesh.renderer.material = shader_norm;
    }

    private void InitEndingMesh()
    {
        if (endingMesh.mesh == null)
            endingMesh.mesh = new Mesh();
        // Cleared before the isEnding check, so a non-ending cell, including one reused from an
        // ending cell, ends up with an empty mesh that draws nothing.
        endingMesh.mesh.Clear();

        if (!_CellDefinition.isEnding) return;

        GameView.Shape shape = MonoSingleton<GameView>.Instance.GetEndingShape(_CellDefinition.type);

        endingMesh.mesh.vertices = shape._Verts;
        endingMesh.mesh.triangles = shape._Tris;
        _cached_colours.Clear();
        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            endingMesh.mesh.colors = MonoSingleton<GameView>.Instance.shape1_ending_colours;
        else
        {
            // Non-TYPE1 ending markers use the palette's positive colour, not the cell colour.
            Color col = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();
            for (int i = 0; i < shape._Verts.Length; i++)
                _cached_colours.Add(col);
            endingMesh.mesh.colors = _cached_colours.ToArray();
        }

        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            endingMesh.renderer.material = shader_alpha;
        else
            endingMesh.renderer.material = shader_norm;
    }


    /*!<
    * @brief
    *   Initialise the main outline mesh
    */
    private void InitOutineMesh()
    {

        if (outlineMesh.mesh == null)
            outlineMesh.mesh = new Mesh();
        outlineMesh.mesh.Clear();
        _cached_colours.Clear();
        GameView.Shape shape = MonoSingleton<GameView>.Instance.GetOutlineShape(_CellDefinition.type);

        outlineMesh.mesh.vertices = shape._Verts;
        outlineMesh.mesh.triangles = shape._Tris;
        // At init the outline shows only on ending cells; UpdateMesh later also shows it for
        // completed cells.
        outlineMesh.gameObject.SetActive(_CellDefinition.isEnding);

        _cached_colours.Clear();
        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            outlineMesh.mesh.colors = MonoSingleton<GameView>.Instance.shape1_outline_colours;
        else
        {
            Color col = MonoSingleton<GameView>.Instance.currentPalette.GetCellAltColour(_CellDefinition.type);
            for (int i = 0; i < shape._Verts.Length; i++)
                _cached_colours.Add(col);
            outlineMesh.mesh.colors = _cached_colours.ToArray();
        }

        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            outlineMesh.renderer.material = shader_alpha;
        else
            outlineMesh.renderer.material = shader_norm;
    }

    /*!<
    * @brief
    *   Initialise the negative mesh
    */
    private void InitNegMesh()
    {
        if (negMesh.mesh == null)
            negMesh.mesh = new Mesh();
        negMesh.mesh.Clear();
        // Built at scale 1 and hidden; StartNegAnim shows it and OnNegAnimUpdate reshapes it.
        GameView.Shape shape = MonoSingleton<GameView>.Instance.GetNegShape(_CellDefinition.type,1f);
        _cached_colours.Clear();
        Color col = MonoSingleton<GameView>.Instance.currentPalette.GetNegativeColour();

        for (int i = 0; i < shape._Verts.Length; i++)
            _cached_colours.Add(col);
        negMesh.mesh.vertices = shape._Verts;
        negMesh.mesh.triangles = shape._Tris;
        negMesh.mesh.colors = _cached_colours.ToArray();

        negMesh.gameObject.SetActive(false);
    }

    /*!<
    * @brief
    *   Update all relevant meshes for this cell
    */
    protected virtual void UpdateMesh()
    {
        _CellComplete = MonoSingleton<GameBoard>.Instance.CellComplete(_CellPos);


        // Example: a completed non-ending cell shows the outline; an incomplete non-ending cell
        // hides it.
        if(_CellComplete || _CellDefinition.isEnding)
            outlineMesh.gameObject.SetActive(true);
        else
            outlineMesh.gameObject.SetActive(false);

        Color col = MonoSingleton<GameView>.Instance.currentPalette.GetCellAltColour(_CellDefinition.type);
        bool isPathComplete = MonoSingleton<TargetManager>.Instance.IsPathComplete(_CellDefinition.type);

        // Once every cell of this type's path is done, the outline switches from the alternate
        // cell colour to the positive colour.
        if (isPathComplete)
            col = MonoSingleton<GameView>.Instance.currentPalette.GetPositiveColour();

        int index = 0;
        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            index = 4;
        // The rebuild is skipped when the sampled vertex already has the wanted colour; the length
        // check avoids indexing an empty colour array.
        if (outlineMesh.mesh.colors.Length > 0 && col != outlineMesh.mesh.colors[index])
        {
            _cached_colours.Clear();
            for (int i = 0; i < outlineMesh.mesh.vertices.Length; i++)
            {
                if (_CellDefinition.type == BoardCell.CellType.TYPE1)
                {
                    // TYPE1 outlines copy whole prebuilt arrays indexed by vertex instead of using
                    // col.
                    if(isPathComplete)
                        _cached_colours.Add(MonoSingleton<GameView>.Instance.shape1_outline_pos_colours[i]);
                    else
                        _cached_colours.Add(MonoSingleton<GameView>.Instance.shape1_outline_colours[i]);
                }
                else
                    _cached_colours.Add(col);
            }
            outlineMesh.mesh.colors = _cached_colours.ToArray();

        }

        // Runs on every grid update, so StartNegAnim must ignore calls while its ring is already
        // expanding.
        if (MonoSingleton<TargetManager>.Instance.IsAllPathsComplete() && !_CellComplete)
            StartNegAnim();
    }
    #endregion


    public virtual void StartNegAnim()
    {
        // Returns while a previous ring tween is still running.
        if (_NegTweener != null && !_NegTweener.isComplete) return;
        _AnimNegScale = 1f;
        _AnimNegAlpha = 1f;
        // Drawing once at scale 1 and full alpha before activation stops the previous frame's ring
        // from flashing.
        OnNegAnimUpdate();
        negMesh.gameObject.SetActive(true);
        TweenParms parms = new TweenParms();
        // Scale goes from 1 to 2.5; this tween alone carries the completion callback that hides
        // the ring.
        parms.NewProp("_AnimNegScale", _NegScaleGoal);
        parms.Ease(EaseType.EaseOutQuad);
        parms.OnUpdate(OnNegAnimUpdate);
        parms.OnComplete(OnNegAnimComplete);

        _NegTweener = HOTween.To(this, _NegAnimTime, parms);

        parms = new TweenParms();
        parms.Ease(EaseType.EaseOutQuad);
        parms.NewProp("_AnimNegAlpha", 0f);

        // The alpha fade from 1 to 0 runs in parallel with the same length and is not stored, so
        // the re-entry check depends only on the scale tween.
        HOTween.To(this, _NegAnimTime, parms);
    }

    private void OnNegAnimUpdate()
    {
        if (negMesh.mesh == null) return;
        // Each frame regenerates vertex positions at the current scale; the triangles set in
        // InitNegMesh stay as they are.
        GameView.Shape shape = MonoSingleton<GameView>.Instance.GetNegShape(_CellDefinition.type, _AnimNegScale);
        _cached_colours.Clear();
        Color col = MonoSingleton<GameView>.Instance.currentPalette.GetNegativeColour();
        // The palette's negative colour keeps its RGB and takes the tweened alpha.
        col.a = _AnimNegAlpha;
        for (int i = 0; i < shape._Verts.Length; i++)
            _cached_colours.Add(col);
        negMesh.mesh.vertices = shape._Verts;
        negMesh.mesh.colors = _cached_colours.ToArray();
    }

    private void OnNegAnimComplete()
    {
        negMesh.gameObject.SetActive(false);
        // Alpha is left at 0 here; StartNegAnim resets it to 1 before the next ring.
        _AnimNegScale = 1f;
    }

    #region  Rotation animation
    /*!< 
    * @brief
    * create rotation anim
    */
    private void StartRotateAnim()
    {
        // Touches are ignored while any tween in _Tweener runs, including an orientation tween.
        if (_Tweener != null && !_Tweener.isComplete) return;
        TweenParms parms = new TweenParms();

        _TargetRot = Vector3.zero;

        // TYPE1 turns by 119.988 degrees, TYPE2, TYPE3 and MULTI by 90, every other type by 180.
        if (_CellDefinition.type == BoardCell.CellType.TYPE1)
            _TargetRot = new Vector3(0f, 0f, 119.988f);
        else if (_CellDefinition.type == BoardCell.CellType.TYPE2)
            _TargetRot = new Vector3(0f, 0f, 90f);
        else if (_CellDefinition.type == BoardCell.CellType.TYPE3)
            _TargetRot = new Vector3(0f, 0f, 90f);
        else if (_CellDefinition.type == BoardCell.CellType.MULTI)
            _TargetRot = new Vector3(0f, 0f, 90f);
        else
            _TargetRot = new Vector3(0f, 0f, 180f);

        // The true argument makes the rotation relative to the current angle, so repeated touches
        // keep adding spin.
        parms.NewProp("localRotation", _TargetRot, true);
        parms.Ease(EaseType.EaseInOutQuad);
        parms.OnComplete(OnRotateAnimComplete);
        _Tweener = HOTween.To(transform, _AnimTime, parms);
    }

    protected virtual void OnRotateAnimComplete()
    {
        // eulerAngles.z lies in 0 to 360; rounding it to a whole degree stops drift from piling
        // up. Example: 0 plus 119.988 ends near 119.988 and is rounded to 120, and the next touch
        // gives 239.988, which becomes 240.
        float z = transform.localRotation.eulerAngles.z;
        z = (float)Math.Round(z, MidpointRounding.AwayFromZero);
        transform.localRotation = Quaternion.Euler(0, 0, z);
    }
    #endregion
}
